/*
 * Wraps a set of particle systems and counts as finished when the array is null or empty, or when
 * no system in it is still alive. Play restarts each non-null system. The members are virtual so
 * that subclasses can change this.
 */
using UnityEngine;

namespace jalnemex.strategy.animation
{
    public class ParticleAnimationHost : IAnimationHostObject
    {
        public ParticleSystem[] ParticleSystems;
        
        private bool AllSystemsFinishedPlaying()
        {
            bool areMoreParticlesAlive = false;

            for (int i = 0; i < ParticleSystems.Length; i++)
            {
                ParticleSystem particleSystem = ParticleSystems[i];

                // Null entries are skipped, and the first live system ends the scan.
                if (particleSystem != null && particleSystem.IsAlive())
                {
                    areMoreParticlesAlive = true;
                    break;
                }
            }
            
            return !areMoreParticlesAlive;
        }

        public virtual void Update()
        {
            
        }

        public virtual bool Dispose()
        {
            // A null or empty array counts as finished at once, so such a host is released on the
            // next update.
            return (ParticleSystems == null || ParticleSystems.Length == 0 || AllSystemsFinishedPlaying());
        }

        public virtual void Play()
        {
            // Playing each system again restarts the effect when the view replays an existing
            // host.
            for (int i = 0; i < ParticleSystems.Length; i++)
            {
                ParticleSystem particleSystem = ParticleSystems[i];

                if (particleSystem != null)
                {
                    particleSystem.Play();
                }
            }
        }
    }
}
