/*
 * Keeps the live currency particle hosts of the HUD, each owning a pooled object loaded by
 * resource path, and advances them every frame until they finish. Spawn either replays the host
 * already alive for an id and path or allocates a new one, places it on the canvas and aims its
 * particles at the target. Update returns finished hosts and their objects to their pools.
 * Initialize must run before Spawn, and Deinitialize returns every remaining object and clears
 * each path ever used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.animation
{
	public class UIAnimationView : View
	{
		public event Action<CurrencyType, int> ParticleArrived;

		[SerializeField]
		public Transform CoinsTransform;
		[SerializeField]
		public Transform WaterTransform;
		[SerializeField]
		public Transform RubyTransform;
		[SerializeField]
		public Transform AttackButtonTransform;
		[SerializeField]
		public RectTransform Canvas;
		[SerializeField]
		public GameObject GoldPrefab;
		[SerializeField]
		public GameObject WaterPrefab;

		protected IResourceProvider ResourceProvider;
		protected IList<DirectedCurrencyParticleHost> AnimationPool;
		/// <summary>
		/// Holds every path passed to Spawn, so Deinitialize can clear each path's pool.
		/// </summary>
		protected IList<string> PooleObjectPaths;

		public void Initialize(IResourceProvider resourceProvider)
		{
			ResourceProvider = resourceProvider;
			AnimationPool = new List<DirectedCurrencyParticleHost>();
			PooleObjectPaths = new List<string>();
		}

		public void Deinitialize()
		{
			for(int i = 0; i < AnimationPool.Count; i++)
			{
				var host = AnimationPool[i];
				ResourceProvider.Return(ref host.PooledUnityObject);
			}

			for(int i = 0; i < PooleObjectPaths.Count; i++)
			{
				ResourceProvider.Clear(PooleObjectPaths[i]);
			}

			AnimationPool.Clear();
		}

		public void Spawn(int ID, string path, Vector3 startCoordinates, Vector3 targetCoordinates, CurrencyType currencyType,
		                  GameObject prefab = null)
		{
			if (!PooleObjectPaths.Contains(path))
			{
				PooleObjectPaths.Add(path);
			}

			var host = AnimationPool.FirstOrDefault(x => x.ID == ID && x.Path == path);

			if (host == null)
			{
				host = SharedPools.Default<DirectedCurrencyParticleHost>().Allocate();
				host.ID = ID;
				host.Path = path;
				host.CurrencyType = currencyType;

				if(prefab != null)
				{
					var go = UnityEngine.Object.Instantiate(prefab);
					go.SetActive(true);
					go.transform.SetParent(transform);

					host.PooledUnityObject = ResourceProvider.Get(path, go);
				}
				else
				{
					host.PooledUnityObject = ResourceProvider.Get(path);
				}

				var objectTransform = host.PooledUnityObject.AsTransform();

				//Positioning
				objectTransform.SetParent(transform);
				objectTransform.localScale = Vector3.one;
				startCoordinates.z = -1f; 
				objectTransform.localPosition = startCoordinates;

				var particleSystems = objectTransform.GetComponentsInChildren<ParticleSystem>();

				if (particleSystems != null && particleSystems.Length > 0)
				{
					host.ParticleSystems = particleSystems;
					// The target is passed as an offset from the spawned object's world position,
					// not as an absolute point.
					host.SetTarget(targetCoordinates - objectTransform.position);
					// Adding the event's current delegate copies the handlers attached at this
					// moment, so later subscribers to this view's event are not reached by this
					// host.
					host.ParticleArrived += ParticleArrived;
				}

				// HACK since the HUD is rendered by a separate camera, I set the sorting order.
				for (int i = 0; i < particleSystems.Length; i++)
				{
					particleSystems[i].GetComponent<ParticleSystemRenderer>().sortingOrder = 1500;	
				}
				
				if (!AnimationPool.Contains(host))
				{
					AnimationPool.Add(host);
				}
			}
			else
			{
				// An existing host for this id and path is replayed rather than duplicated.
				host.Play();
			}
		}

		private void Update()
		{
			if (AnimationPool != null && AnimationPool.Count > 0)
			{
				for (int i = 0; i < AnimationPool.Count; ++i)
				{
					var host = AnimationPool[i];

					if (AnimationPool.Contains(host))
					{
						host.Update();

						// A finished host drops its handlers, gives its object back to the
						// provider, leaves the list and is freed to the shared pool, in that
						// order.
						if (host.Dispose())
						{
							host.Unsubscribe();

							ResourceProvider.Return(ref host.PooledUnityObject);
							AnimationPool.Remove(host);
							SharedPools.Default<DirectedCurrencyParticleHost>().Free(ref host);
						}
					}
				}
			}
		}
	}
}
