/*
 * Steers the live particles of every particle system on a host toward a target point after a short
 * delay. It reports through ParticleArrived when the first particle reaches the target and again
 * when all systems have emptied afterwards. SetTarget must run before Update, because it allocates
 * the particle buffer and resets the timers and flags that Update reads.
 */
using System;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.animation
{
    public class DirectedCurrencyParticleHost : ParticleAnimationHost
    {
        /// <summary>
        /// Fires with FIRST_PARTICLE at the first arrival and with LAST_PARTICLE once all systems
        /// are empty, each at most once per SetTarget.
        /// </summary>
        public event Action<CurrencyType, int> ParticleArrived;

        public int ID;
        public string Path;
        public PooledUnityObject PooledUnityObject;
        public CurrencyType CurrencyType;

        private ParticleSystem.Particle[] _particles;
        private Vector3 _target;
        private float _delayTime;
        private float _maxSpeed = 120f;
        private float _accelerationTime = 60f;
        private float _minSpeed = 0f;
        private float _time;
        private float _currentSpeed;

        public const int FIRST_PARTICLE = 1;
        public const int LAST_PARTICLE = -1;

        private bool _firstArrived;
        private bool _lastArrived;
        

        public void SetTarget(Vector3 target)
        {
            _particles = new ParticleSystem.Particle[1000];
            _target = target;
            _delayTime = 0.5f;
            _time = 0f;
            _currentSpeed = 0f;

            _firstArrived = false;
            _lastArrived = false;
        }

        public override void Update()
        {
            base.Update();

            // For half a second after SetTarget, particles move only under their own systems.
            if(_delayTime >= 0f)
            {
                _delayTime -= Time.deltaTime;
                return;
            }

            int length = ParticleSystems.Length;
            int zeroCountParticleSystems = 0;
                
            for (int i = 0; i < length; i++)
            {
                var particleSystem = ParticleSystems[i];
                var count = particleSystem.GetParticles(_particles);

                for (int p = 0; p < count; p++)
                {
                    var step = _particles[p];
                    var direction = _target - step.position;
                    // Speed eases from _minSpeed to _maxSpeed as _time grows against 60 times the
                    // particle's start lifetime; with a 1 s lifetime it reaches 120 units per
                    // second when _time hits 60.
                    _currentSpeed = Mathf.SmoothStep(_minSpeed, _maxSpeed, _time / (_accelerationTime * step.startLifetime));
                    
                    var deltaPosition = direction.normalized * _currentSpeed * Time.deltaTime;

                    // Within one unit of the target, a particle is snapped onto it and given zero
                    // remaining lifetime, so its system removes it.
                    if(Vector3.Distance(_particles[p].position, _target) > 1)
                    {
                        _particles[p].position += deltaPosition;
                    }
                    else
                    {
                        if (!_firstArrived)
                        {
                            if (ParticleArrived != null)
                            {
                                ParticleArrived(CurrencyType, FIRST_PARTICLE);
                            }

                            _firstArrived = true;
                        }

                        _particles[p].position = _target;
                        _particles[p].remainingLifetime = 0f;
                    }

                    _time += Time.deltaTime;
                }

                // A system counts as finished only after the first arrival, so a host whose
                // particles never arrive never reports LAST_PARTICLE.
                if (_firstArrived && count <= 0 && !_lastArrived)
                {
                    zeroCountParticleSystems++;
                }

                particleSystem.SetParticles(_particles, count);
            }

            if (zeroCountParticleSystems == length && !_lastArrived)
            {
                if (ParticleArrived != null)
                {
                    ParticleArrived(CurrencyType, LAST_PARTICLE);
                }

                _lastArrived = true;
            }
        }

        /// <summary>
        /// Clears all handlers, including the one UIAnimationView adds at spawn, before that view
        /// frees the host.
        /// </summary>
        public void Unsubscribe()
        {
            ParticleArrived = null;
        }
    }
}
