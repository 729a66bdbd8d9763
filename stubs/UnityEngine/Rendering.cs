// Stand-in for the Unity engine (UnityEngine): camera, GUI elements, renderers, textures, particles, animation, audio.
using System;

namespace UnityEngine
{
	// Perspective camera looking along its forward axis; all three mappings share it.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public float aspect => (float)Screen.width / Screen.height;
		float HalfHeight(float depth) => depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.comps)
				{
					if (c is Camera cam && cam.enabled && Engine.Active(cam) && cam.gameObject.tag == "MainCamera")
					{
						return cam;
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3((l.x / (h * aspect) + 1) * 0.5f * Screen.width, (l.y / h + 1) * 0.5f * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float h = HalfHeight(s.z);
			Vector3 l = new Vector3((s.x / Screen.width * 2 - 1) * h * aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 s) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Placed as Unity does: position and scale are screen fractions, pixelInset adds pixels.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float sw = s.x * Screen.width, sh = s.y * Screen.height;
			return new Rect(p.x * Screen.width - sw / 2 + pixelInset.x, p.y * Screen.height - sh / 2 + pixelInset.y, sw + pixelInset.width, sh + pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
	}

	// As in Unity, adding a TextMesh adds a MeshRenderer.
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		public Bounds bounds => transform.WorldBox(Vector3.zero, Vector3.one);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public void Apply()
		{
		}

		// Takes the size from a PNG header.
		public bool LoadImage(byte[] data)
		{
			// JPEG data gives false, and pixels are never decoded, unlike Unity, which loads both
			// PNG and JPEG into the texture's pixels.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				return false;
			}
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public struct Particle
	{
		public Vector3 position;
		public float size;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public float minEmission, maxEmission;
		Particle[] parts = new Particle[0];

		public Particle[] particles
		{
			get { return (Particle[])parts.Clone(); }
			set { parts = (Particle[])value.Clone(); }
		}

		public void Emit(int count)
		{
			int n = parts.Length;
			Array.Resize(ref parts, n + count);
			for (int i = n; i < parts.Length; i++)
			{
				parts[i] = new Particle { position = transform.position, size = 1, color = Color.white };
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		string playing;

		public bool Play(string animation)
		{
			// Every name returns true and nothing animates, unlike Unity, which returns false when
			// no clip of that name exists.
			playing = animation;
			return true;
		}

	}

	public class AudioClip : Object
	{
	}

	// The sound device's stand-in prints what would play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine("AudioSource plays " + (clip == null ? "null" : clip.name));
	}
}
