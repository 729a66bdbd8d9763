/*
 * Builds grass from particles placed at positions taken from three parallel lists. Start emits the
 * particles. Update then runs once, guarded by _canInitialise, reading the particles back, giving
 * each a size and position, and writing them to the emitter.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGrass : MonoBehaviour
{
  public Material [] myMaterial;

  public const int MAX_GRASS = 5000;

  public float m_GrassSize = 0.5f;
  public bool m_UseLocalPosition;

  public int packedGrassCount;
  bool halfMe;

  private int                        _currentGrassCount;

  private bool                       _canInitialise;

  private ParticleEmitter            _emitter;

  private ParticleRenderer           _renderer;

  private Particle[] _particles;
  
  
  
  // Use this for initialization
  void Start()
  {
    _emitter = GetComponent<ParticleEmitter>();

    _renderer = GetComponent<ParticleRenderer>();

    _particles = particleEmitter.particles;


    // Halving uses integer division, so 1001 becomes 500.
    _currentGrassCount = packedGrassCount;
    if (halfMe) {
      _currentGrassCount /= 2;
    }

    _emitter.maxEmission = _currentGrassCount;
    _emitter.minEmission = _currentGrassCount;
    _emitter.enabled = true;
    _emitter.Emit(_currentGrassCount);
    _renderer.enabled = true;

    _canInitialise = true;
  }

  public List<float> xPositions = new List<float>();
  public List<float> yPositions = new List<float>();
  public List<float> zPositions = new List<float>();

  float xPos;
  float yPos;
  float zPos;


  // Update is called once per frame
  void Update()
  {
    if (_canInitialise)
    {
      _canInitialise = false;

      _particles = particleEmitter.particles;

      for (int i = 0; i < _particles.Length; ++i)
      {
        // With halfMe, particle i reads entry 2i (particle 3 reads entry 6), so the lists must
        // hold about twice as many entries as there are particles.
        int ii = i;
        if (halfMe) {
          ii *= 2;
        }

        xPos = xPositions[ii];
        yPos = yPositions[ii];
        zPos = zPositions[ii];

        // Size is between m_GrassSize and 1.5 times that, so 0.5 gives 0.5 to 0.75. Raising y by
        // half the size puts the blade's base at the listed height.
        float localSize = m_GrassSize + Random.value * m_GrassSize * 0.5f;

        _particles[i].size = localSize;
        _particles[i].position = new Vector3(xPos, yPos + localSize * 0.5f, zPos);

        if (m_UseLocalPosition)
        {
          // Treats the listed positions as offsets from this object's position.
          _particles[i].position += transform.position;
        }
      }

      // The edited array takes effect only once it is assigned back.
      _emitter.particles = _particles;
    }

  }
}
