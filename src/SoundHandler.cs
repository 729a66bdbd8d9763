/*
 * Plays clips through the one AudioSource held by the instance set in Awake.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
	public static SoundHandler self;
	
	public AudioClip clip_typewriter;
	public AudioClip clip_pop;
	public AudioClip clip_button;
	public AudioSource source;
	
	void Awake()
	{
		self = this;
	}
	
	public static void playClip(AudioClip clip, bool oneShot, float volume)
	{
		// Calls made before Awake, or with a null clip, do nothing.
		if (self == null || clip == null)
		{
			return;
		}
		if (oneShot)
		{
			self.source.PlayOneShot(clip, volume);
		}
		else
		{
			// Replaces the current clip, whereas one-shots overlap it.
			self.source.clip = clip;
			self.source.volume = volume;
			self.source.Play();
		}
	}
}
