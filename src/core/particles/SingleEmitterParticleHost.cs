/*
 * Drives many projectiles from one pooled prefab's ParticleSystem, with one particle per
 * ProjectileView. DoSpawn loads the prefab on first use and caches its main system plus the
 * ParticleSystems under its birth, death and trail children. It then emits the projectile's
 * particle and plays the birth effects. Each frame, Update moves every particle along an arced
 * path from spawn time to damage time and re-sorts renderers by the tile beneath them. It also
 * fires death effects, removes views whose damage time has passed and writes the surviving
 * particles back. Clear removes every view and returns the prefab to the resource provider.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.core.particles
{
	public class SingleEmitterParticleHost : BaseParticleHost
	{
		protected ParticleSystem.Particle[]	Particles;
		protected ParticleSystem			ParticleSystem;
		protected List<ParticleSystem>		BirthParticleSystems;
		protected List<ParticleSystem>		DeathParticleSystems;
		protected List<Renderer>			TrailRenderers;
		protected float						DeathOffset;

		public	PooledUnityObject		PooledUnityObject;

		private	SortingOrderService	_sortingOrderService;
		private	MapService			_mapService;

		public SingleEmitterParticleHost(SortingOrderService sortingOrderService, MapService mapService)
		{
			_sortingOrderService = sortingOrderService;
			_mapService = mapService;

			// Shared buffer of 1000 particles. It is used both to read particles back after an
			// emit and to push the updated set to the system.
			Particles = new ParticleSystem.Particle[1000];
			BirthParticleSystems = new List<ParticleSystem>();
			DeathParticleSystems = new List<ParticleSystem>();
			TrailRenderers = new List<Renderer>();
		}

		public override void Update()
		{
			if (ParticleSystem == null)
				return;

			// Finished views are collected here and removed after the loop, because removing them
			// inside it would shift Views while it is being indexed.
			List<ProjectileView> finished = ListPool<ProjectileView>.Allocate();

            int viewCount = Views.Count;

			for (int i = 0; i < viewCount; i++)
			{
				ProjectileView view = Views[i];

				ParticleSystem.Particle particle = view.Particle;
				float remainingLifetime = (float)(view.DamageTimestamp - DateTime.Now).TotalSeconds;
				float age = (float)(DateTime.Now - view.SpawnTimestamp).TotalSeconds;
				float lifetime = (float)(view.DamageTimestamp - view.SpawnTimestamp).TotalSeconds;
				// Progress t runs from 0 at SpawnTimestamp to 1 at DamageTimestamp. For example, a
				// 2 s flight checked 0.5 s after spawn gives t = 0.25.
				float t = age / lifetime;
				// Sine of t·π adds 0 at both ends and the full ArcHeight at t = 0.5, so the
				// projectile flies a hump above the straight line from origin to target.
				float arc = Mathf.Sin(t * Mathf.PI) * view.ArcHeight;
				Vector3 position = view.OriginWorldPosition + (view.TargetWorldPosition - view.OriginWorldPosition) * t;
				position = new Vector3(position.x, position.y + arc, position.z);
				particle.position = position;
				particle.velocity = Vector3.zero;

				// Each renderer is re-sorted from the map tile under the particle's current
				// position, so it keeps layering correctly against the background as it moves.
				if (view.Renderers != null)
				{
					Vector2 tileMapCoordinates = _mapService.ConvertWorldToMapTileCoordinates(position);
					int backgroundSortingOrder = _sortingOrderService.GetOrder(tileMapCoordinates);

					for (int j = 0; j < view.Renderers.Count; j++)
					{
						Renderer rendererA = view.Renderers[j];
						_sortingOrderService.UpdateSortingOrder(backgroundSortingOrder, 999, rendererA);
						_sortingOrderService.UpdateSortingOrder(backgroundSortingOrder, 999, rendererA.transform);
					}
				}

				// Once DamageTimestamp has passed, death effects play at the target and the
				// particle gets a negative lifetime.
				if (remainingLifetime < 0f)
				{
					EmitMany(DeathParticleSystems, view.TargetWorldPosition);

					particle.remainingLifetime = -1f;

					finished.Add(view);
				}
				else
				{
					particle.remainingLifetime = remainingLifetime;
				}

				// Particle is a struct, so the edited copy must be stored back on the view or the
				// changes are lost.
				view.Particle = particle;
			}

			//move all trail renderers to the front
			for (int i = 0; i < TrailRenderers.Count; i++)
			{
				Renderer trailRenderer = TrailRenderers[i];
				Vector2 tileMapCoordinates = _mapService.ConvertWorldToMapTileCoordinates(trailRenderer.transform.position);
				int backgroundSortingOrder = _sortingOrderService.GetOrder(tileMapCoordinates);
				_sortingOrderService.UpdateSortingOrder(backgroundSortingOrder, 999, trailRenderer);
				_sortingOrderService.UpdateSortingOrder(backgroundSortingOrder, 999, trailRenderer.transform);
			}

			for (int i = 0; i < finished.Count; i++)
			{
				ProjectileView view = finished[i];
				Remove(view);
			}

			// Surviving views are packed into the buffer in Views order. SetParticles with
			// Views.Count then leaves the system holding exactly one particle per live view.
			for (int i = 0; i < Views.Count; i++)
			{
				ProjectileView view = Views[i];
				Particles[i] = view.Particle;
			}

			ListPool<ProjectileView>.Free(ref finished);

			ParticleSystem.SetParticles(Particles, Views.Count);
		}

		protected override void DoSpawn(ProjectileView projectileView)
		{
			//prepare the assets for the first time
			if (PooledUnityObject == null)
			{
				PooledUnityObject = ResourceProvider.Get(Path);
				// Clearing the parent puts the pooled object at the scene root, so no former
				// parent moves it.
				PooledUnityObject.AsTransform().parent = null;
			}
			
			// Component lookup and child scanning run only once per host; later spawns reuse the
			// cached lists.
			if (ParticleSystem == null)
			{
				ParticleSystem = PooledUnityObject.GetComponent<ParticleSystem>();

				List<Transform> childs = ListPool<Transform>.Allocate();

				// Children named birth, death and trail go into separate lists, and children
				// without a ParticleSystem are skipped.
				if (PooledUnityObject.GetChildren("birth", childs))
				{
					for (int i = 0; i < childs.Count; i++)
					{
						var subEmitter = childs[i].GetComponent<ParticleSystem>();
						if (subEmitter != null)
						{
							BirthParticleSystems.Add(subEmitter);
						}
					}
				}

				
				// The shared list is emptied before the next group is collected, so birth children
				// do not end up among the death ones.
				childs.Clear();

				if (PooledUnityObject.GetChildren("death", childs))
				{
					for (int i = 0; i < childs.Count; i++)
					{
						var subEmitter = childs[i].GetComponent<ParticleSystem>();
						if (subEmitter != null)
						{
							DeathParticleSystems.Add(subEmitter);
						}
					}
				}

				childs.Clear();

				if (PooledUnityObject.GetChildren("trail", childs))
				{
					for (int i = 0; i < childs.Count; i++)
					{
						var emitter = childs[i].GetComponent<ParticleSystem>();
						if (emitter != null)
						{
							Renderer trailRenderer = emitter.GetComponent<Renderer>();
							if (trailRenderer != null)
							{
								trailRenderer.sortingLayerName = "Default";
								TrailRenderers.Add(trailRenderer);
							}
						}
					}
				}

				ListPool<Transform>.Free(ref childs);
			}

			//update renderers
			List<Renderer> renderers = new List<Renderer>();

			// The particle lives exactly as long as the flight, from spawn time to damage time.
			float lifetime = (float)(projectileView.DamageTimestamp - projectileView.SpawnTimestamp).TotalSeconds;

			ParticleSystem.Emit(new ParticleSystem.EmitParams()
			{
				startLifetime = lifetime,
				position = projectileView.OriginWorldPosition
			}, 1);

			var mainRenderer = ParticleSystem.GetComponent<Renderer>();
			if (mainRenderer != null)
			{
				mainRenderer.sortingLayerName = "Default";
				renderers.Add(mainRenderer);	
			}

			// The particle in the last filled slot of the read-back buffer becomes the view's
			// starting particle state.
			int particleCount = ParticleSystem.GetParticles(Particles);
			ParticleSystem.Particle particle = Particles[particleCount - 1];
			projectileView.Particle = particle;

			//update sub emitters
			ParticleSystem.SubEmittersModule subEmitters = ParticleSystem.subEmitters;
			// Only Birth sub-emitters join the renderer list. Their renderers go on the Default
			// layer and are re-sorted together with the main renderer in Update.
			if (subEmitters.enabled)
			{
				for (int i = 0; i < subEmitters.subEmittersCount; i++)
				{
					ParticleSystemSubEmitterType subEmitterType = subEmitters.GetSubEmitterType(i);

					if (subEmitterType == ParticleSystemSubEmitterType.Birth)
					{
						ParticleSystem subEmitter = subEmitters.GetSubEmitterSystem(i);
						Renderer subEmitterRenderer = subEmitter.GetComponent<Renderer>();
						subEmitterRenderer.sortingLayerName = "Default";

						renderers.Add(subEmitterRenderer);
					}
				}
			}

			projectileView.Renderers = renderers;

			// Birth effects play once per spawn, at the origin.
			EmitMany(BirthParticleSystems, projectileView.OriginWorldPosition);
		}

		/// <summary>
		/// Emits one particle from each system at the given position; an empty list emits nothing.
		/// </summary>
		protected void EmitMany(IList<ParticleSystem> systems, Vector3 position)
		{
			for (int i = 0; i < systems.Count; i++)
			{
				var system = systems[i];

				system.Emit(new ParticleSystem.EmitParams()
				{
					position = position
				}, 1);
			}
		}

		public override void Clear()
		{
			List<ProjectileView> views = ListPool<ProjectileView>.Allocate();
			// Views is copied first because Remove changes it during the loop.
			views.AddRange(Views);

			for (int i = 0; i < views.Count; i++)
			{
				var view = views[i];
				Remove(view);
			}

			ListPool<ProjectileView>.Free(ref views);

			Views.Clear();

			if (ParticleSystem != null)
				ParticleSystem.Clear();

			// The pooled prefab goes back to the provider only after its particles are cleared.
			if (ResourceProvider != null)
				ResourceProvider.Return(PooledUnityObject);
		}
	}
}
