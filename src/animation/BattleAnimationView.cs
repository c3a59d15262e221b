/*
 * Extends AnimationView with inspector-assigned prefabs that the battle mediator picks from for
 * each effect. Its spawn method can build the object from a prefab and not only from a path.
 */
using System.Linq;
using jalnemex.core.pools;
using jalnemex.strategy.animation;
using strange.extensions.mediation.impl;
using UnityEngine;
using SharedPools = jalnemex.core.pools.SharedPools;

namespace animation
{
    public class BattleAnimationView : AnimationView
	{
		[SerializeField] public GameObject Blast2x2;
		[SerializeField] public GameObject Blast3x3;
		[SerializeField] public GameObject Blast4x4;
		[SerializeField] public GameObject Blast5x5;
		[SerializeField] public GameObject BlastArmyCamp;
		[SerializeField] public GameObject Targeting;
		[SerializeField] public GameObject BlastWall;
		[SerializeField] public GameObject CollectWater;
		[SerializeField] public GameObject CollectGold;
		[SerializeField] public GameObject UnitBirth;	
		[SerializeField] public GameObject UnitDeath;	
		[SerializeField] public GameObject Bomber;	

		/// <summary>
		/// Works like Spawn, except that a non-null prefab is instantiated, activated and parented
		/// under this view. The new object is then handed to the provider together with the path.
		/// With a null prefab, or when Get gets only the path, the object comes from the provider
		/// as in Spawn. A new copy of the prefab is made only when no host exists yet for the ID
		/// and path pair. A repeated call replays the existing host.
		/// </summary>
		public void SpawnWithPrefab(int ID, string path, Vector3 worldCoordinates, GameObject prefab = null)
		{
			if (!PooleObjectPaths.Contains(path))
			{
				PooleObjectPaths.Add(path);			
			}

			AnimationHost animationHost = AnimationPool.FirstOrDefault(x => (x.ID == ID && x.Path == path));

			if (animationHost == null)
			{
				animationHost = SharedPools.Default<AnimationHost>().Allocate();
				animationHost.ID = ID;
				animationHost.Path = path;

				if (prefab != null)
				{
					GameObject obj = Instantiate(prefab);
					obj.SetActive(true);
					obj.transform.SetParent(transform);
					animationHost.PooledUnityObject = ResourceProvider.Get(path, obj);
				}
				else
				{
					animationHost.PooledUnityObject = ResourceProvider.Get(path);
				}
				
				Transform transf = animationHost.PooledUnityObject.AsTransform();
				
				// Vector3 is copied by value, so the caller's z stays unchanged.
				worldCoordinates.z        = -1;
				transf.position = worldCoordinates;
				transf.parent   = transform;
                                
				Animator animator = animationHost.PooledUnityObject.GetComponent<Animator>();

				// Animator first, then particle systems, as in the base Spawn.
				if (animator != null)
				{
					jalnemex.strategy.animation.AnimatorAnimationHost animatorAnimationHost = new jalnemex.strategy.animation.AnimatorAnimationHost();
					animatorAnimationHost.Animator = animator;
					animationHost.AnimationHostObject = animatorAnimationHost;
				}
				else
				{
					ParticleSystem[] particleSystems = transf.GetComponentsInChildren<ParticleSystem>();

					if (particleSystems != null && particleSystems.Length > 0)
					{
						jalnemex.strategy.animation.ParticleAnimationHost particleAnimationHost = new jalnemex.strategy.animation.ParticleAnimationHost();
						particleAnimationHost.ParticleSystems = particleSystems;
						animationHost.AnimationHostObject = particleAnimationHost;
					}

					for (int i = 0; i < particleSystems.Length; i++)
					{
						// The same fixed sorting order as the base view, so battle particles sort
						// alike.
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
				animationHost.Play();
			}
		}
	}
}
