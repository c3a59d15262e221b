/*
 * Shows a mine projectile as one particle emitted from a pooled particle system and moved to the
 * target. A view is removed once that system is no longer alive. Each view gets a pooled fascade
 * holding its resource. DoSpawn emits the particle, Update polls IsAlive, and Remove returns the
 * resource and fascade to their pools.
 */
using UnityEngine;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.projectile;

namespace jalnemex.strategy.core.particles
{
	public class MineParticleHost : BaseParticleHost
	{
		protected UnindexedComponentRepository<ProjectileViewFascade, ProjectileView> Projectiles;
		/// <summary>
		/// Holds up to 10 particles, so GetParticles reads at most 10.
		/// </summary>
		protected ParticleSystem.Particle[] Buffer;

		public MineParticleHost()
		{
			Projectiles = new UnindexedComponentRepository<ProjectileViewFascade, ProjectileView>(x => x.ProjectileView);
			Buffer = new ParticleSystem.Particle[10];
		}

		public override void Update()
		{
			var expired = ListPool<ProjectileView>.Allocate();

			for (var projectileViewindex = 0; projectileViewindex < Views.Count; projectileViewindex++)
			{
				var view = Views[projectileViewindex];
				var fascade = Projectiles.FindByKey(view);
				var resource = fascade.Resource;
				// No null check is made here, because DoSpawn removes any view whose resource is
				// not ready or has no ParticleSystem.
				var ps = resource.GetComponent<ParticleSystem>();
				
				if (!ps.IsAlive())
				{
					expired.Add(view);
				}
			}

			for (var viewIndex = 0; viewIndex < expired.Count; viewIndex++)
			{
				var view = expired[viewIndex];
				Remove(view);
			}

			ListPool<ProjectileView>.Free(ref expired);
		}

		protected override void DoSpawn(ProjectileView projectileView)
		{
			// Loads the view's own Path, unlike the other hosts, which use the host's Path.
			var resource = ResourceProvider.Get(projectileView.Path);
			var fascade = SharedPools.Default<ProjectileViewFascade>().Allocate();
			fascade.ProjectileView = projectileView;
			fascade.Resource = resource;
			Projectiles.Add(fascade);
			
			if (!resource.IsNullOrNotReady() && resource.GetComponent<ParticleSystem>() != null)
			{
				var ps = resource.GetComponent<ParticleSystem>();

				ps.Emit(1);
				// After emitting one particle, this reads back the alive particles and moves only
				// the first one in the buffer to the target. Particle is a struct, so the edited
				// copy must be written back before SetParticles.
				var particlesOnScene = ps.GetParticles(Buffer);
				if (particlesOnScene > 0)
				{
					var particle = Buffer[0];
					particle.position = projectileView.TargetWorldPosition;
					Buffer[0] = particle;

					ps.SetParticles(Buffer, particlesOnScene);
				}
			}
			else
			{
				// The view is undone immediately. Base Spawn has already recorded it in Views and
				// the id lookup, and this Remove clears both as well as the fascade.
				Remove(projectileView);
			}

		}

		protected override void Remove(ProjectileView projectileView)
		{
			var fascade = Projectiles.FindByKey(projectileView);
			if (fascade.Resource != null)
			{
				ResourceProvider.Return(ref fascade.Resource);
			}

			Projectiles.Remove(fascade);
			SharedPools.Default<ProjectileViewFascade>().Free(ref fascade);

			base.Remove(projectileView);
		}

		public override void Clear()
		{
			
		}

		protected class ProjectileViewFascade
		{
			public ProjectileView ProjectileView;
			public PooledUnityObject Resource;
		}
	}
}
