/*
 * Runs short one-shot effects, each kept as an AnimationHost keyed by an entity ID and a resource
 * path and wrapping an object taken from the resource provider. Initialize must run before Spawn,
 * Remove, Reposition or Deinitialize, because it creates both lists. Spawn creates a host on the
 * first request for an ID and path pair and replays it on later requests. Each frame Update
 * returns the object of any finished host and frees the host back to the shared pool. Deinitialize
 * returns what is still live and clears every path that was ever spawned.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.pools;
using strange.extensions.mediation.impl;
using UnityEngine;
using SharedPools = jalnemex.core.pools.SharedPools;

namespace jalnemex.strategy.animation
{
    public class AnimationView : View
    {
        #region Injections
        
        /// <summary>
        /// Source of the pooled objects; each one taken must go back through Return.
        /// </summary>
        protected IResourceProvider    ResourceProvider;
        /// <summary>
        /// Live hosts; at most one per ID and path pair, since Spawn looks up the pair before it
        /// allocates.
        /// </summary>
        protected IList<AnimationHost> AnimationPool;
        /// <summary>
        /// Every distinct path used so far, so that Deinitialize can clear each of the provider's
        /// pools.
        /// </summary>
        protected IList<string> PooleObjectPaths;
        
        #endregion
        
        public AnimationView()
        {
            
        }
        
        public void Initialize(IResourceProvider resourceProvider)
        {
            ResourceProvider = resourceProvider;
            AnimationPool    = new List<AnimationHost>();
            PooleObjectPaths = new List<string>();
        }

        /// <summary>
        /// Leaves the path list as it is while emptying the host list.
        /// </summary>
        public void Deinitialize()
        {
            for (int i = 0; i < AnimationPool.Count; i++)
            {
                AnimationHost animationHost = AnimationPool[i];
                ResourceProvider.Return(ref animationHost.PooledUnityObject);
            }
            
            for (int i = 0; i < PooleObjectPaths.Count; i++)
            {
                ResourceProvider.Clear(PooleObjectPaths[i]);
            }
            
            AnimationPool.Clear();
        }
        
        public void Spawn(int ID, string path, Vector3 worldCoordinates)
        {
            // The path is recorded even when the host already exists, so the list holds each path
            // once.
            if (!PooleObjectPaths.Contains(path))
            {
                PooleObjectPaths.Add(path);
            }

            // Lookup is by both ID and path, so one entity can run several different effects at
            // once.
            AnimationHost animationHost = AnimationPool.FirstOrDefault(x => (x.ID == ID && x.Path == path));

            if (animationHost == null)
            {
                animationHost = SharedPools.Default<AnimationHost>().Allocate();
                animationHost.ID = ID;
                animationHost.Path = path;

                animationHost.PooledUnityObject = ResourceProvider.Get(path);

                Transform transf = animationHost.PooledUnityObject.AsTransform();
                
                // Vector3 is a struct, so forcing z to -1 changes only this copy and not the
                // caller's value.
                worldCoordinates.z        = -1;
                transf.position = worldCoordinates;
                // Setting Transform.parent keeps the world position, so the position set above
                // stays in place.
                transf.parent   = transform;
                
                // An Animator takes priority; particle systems are searched only when there is
                // none, and with neither the host gets no AnimationHostObject.
                Animator animator = animationHost.PooledUnityObject.GetComponent<Animator>();

                if (animator != null)
                {
                    AnimatorAnimationHost animatorAnimationHost = new AnimatorAnimationHost();
                    animatorAnimationHost.Animator = animator;
                    animationHost.AnimationHostObject = animatorAnimationHost;
                }
                else
                {
                    ParticleSystem[] particleSystems = transf.GetComponentsInChildren<ParticleSystem>();

                    if (particleSystems != null && particleSystems.Length > 0)
                    {
                        ParticleAnimationHost particleAnimationHost = new ParticleAnimationHost();
                        particleAnimationHost.ParticleSystems = particleSystems;
                        animationHost.AnimationHostObject = particleAnimationHost;
                    }
                    
                    for (int i = 0; i < particleSystems.Length; i++)
                    {
                        // Every particle renderer gets the same fixed sorting order, overriding
                        // whatever the prefab had.
                        particleSystems[i].GetComponent<ParticleSystemRenderer>().sortingOrder = 1500;
                    }
                }

                if (!AnimationPool.Contains(animationHost))
                {
                    AnimationPool.Add(animationHost);
                }
            }
            else
            {
                // A repeated request restarts the existing effect in place; its position is not
                // updated here.
                animationHost.Play();
            }
        }

        private void Update()
        {
            if (AnimationPool != null && AnimationPool.Count > 0)
            {
                for (int i = 0; i < AnimationPool.Count; i++)
                {
                    AnimationHost animationHost = AnimationPool[i];
                    
                    // Finished hosts release their object to the provider and their AnimationHost
                    // to the shared pool in the same step.
                    if (animationHost.Dispose)
                    {
                        if (AnimationPool.Contains(animationHost))
                        {
                            ResourceProvider.Return(ref animationHost.PooledUnityObject);
                            AnimationPool.Remove(animationHost);
                            SharedPools.Default<AnimationHost>().Free(ref animationHost);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends an effect early; a pair that is not found is ignored.
        /// </summary>
        public void Remove(int entityId, string path)
        {
            AnimationHost animationHost = AnimationPool.FirstOrDefault(x => (x.ID == entityId && x.Path == path));
            
            if (animationHost != null)
            {
                ResourceProvider.Return(ref animationHost.PooledUnityObject);
                AnimationPool.Remove(animationHost);
                SharedPools.Default<AnimationHost>().Free(ref animationHost);
            }
        }

        public void Reposition(int ID, Vector3 newCoordinates)
        {
            // Matches only by ID, so if entity 7 has two effects, only the first one in the list
            // moves.
            AnimationHost animationHost = AnimationPool.FirstOrDefault(x => (x.ID == ID));

            if (animationHost == null)
            {
                return;
            }
            
            Transform transf = animationHost.PooledUnityObject.AsTransform();	
			// Same z as at spawn, so a moved effect keeps its depth.
			newCoordinates.z = -1;
            transf.position = newCoordinates;
        }
    }
}
