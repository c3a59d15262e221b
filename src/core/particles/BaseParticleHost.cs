/*
 * Base for hosts that track projectile views. Spawn records each view under its projectile id and
 * in an ordered list, then hands it to the subclass's DoSpawn, and Remove undoes both records.
 * Subclasses decide when a view expires in Update and then call Remove. GetDeathOffset lets them
 * keep a view alive while its death sub-emitters play out.
 */
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene;
using jalnemex.strategy.services;

namespace jalnemex.strategy.core.particles
{
	public abstract class BaseParticleHost : IParticleHost
	{
		/// <summary>
		/// Maps projectile id to view, and several ids may point to the same view, which is why
		/// Remove scans every entry instead of removing a single key.
		/// </summary>
		private readonly Dictionary<int, ProjectileView> Fascades;

		protected BaseParticleHost()
		{
			Views = new List<ProjectileView>();
			Fascades = new Dictionary<int, ProjectileView>();
		}

		public IResourceProvider ResourceProvider { get; set; }

		public string Path { get; set; }

		protected List<ProjectileView> Views { get; private set; }

		public void Spawn(ProjectileView projectileView, int id)
		{
			// A reused id overwrites its mapping, but the earlier view is not taken out of Views.
			Fascades[id] = projectileView;
			Views.Add(projectileView);
			DoSpawn(projectileView);
		}

		public abstract void Update();

		/// <summary>
		/// Appends to the caller's buffer without clearing it, and returns false only for a null
		/// buffer, true even when no views exist.
		/// </summary>
		public bool GetProjectileViews(IList<ProjectileView> buffer)
		{
			if (buffer == null)
			{
				return false;
			}

			buffer.AddRange(Views);
			return true;
		}

		public ProjectileView FindByProjectileID(int id)
		{
			return Fascades.TryGet(id);
		}

		/// <summary>
		/// Drops the view from the list and removes every id lookup entry that points to it.
		/// </summary>
		protected virtual void Remove(ProjectileView view)
		{
			Views.Remove(view);
			// Matching keys are collected first because removing from a dictionary while
			// enumerating it throws.
			var keys = ListPool<int>.Allocate();
			foreach (var pair in Fascades)
			{
				if (pair.Value == view)
				{
					keys.Add(pair.Key);
				}
			}

			for (int i = 0; i < keys.Count; i++)
			{
				Fascades.Remove(keys[i]);
			}
			ListPool<int>.Free(ref keys);
		}

		protected abstract void DoSpawn(ProjectileView projectileView);

		/// <summary>
		/// Returns the longest main duration among Death-type sub-emitters, or 0 when there are
		/// none. For example, durations 0.5 and 1.2 give 1.2. Sub-emitters of other types are
		/// ignored.
		/// </summary>
		protected float GetDeathOffset(ParticleSystem particleSystem)
		{
			float lifetime = 0.0f;
			for (int i = 0, iMax = particleSystem.subEmitters.subEmittersCount; i < iMax; i++)
			{
				var subEmitterType = particleSystem.subEmitters.GetSubEmitterType(i);
				if (subEmitterType == ParticleSystemSubEmitterType.Death)
				{
					var subEmitterSystem = particleSystem.subEmitters.GetSubEmitterSystem(i);
					if (lifetime < subEmitterSystem.main.duration)
					{
						lifetime = subEmitterSystem.main.duration;
					}
				}
			}

			return lifetime;
		}

		public abstract void Clear();
	}
}
