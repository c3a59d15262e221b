/*
 * Animates each projectile as a single particle flying from origin to target on a sine arc, with
 * its texture-sheet row chosen from eight flight directions. DoSpawn emits the particle with a
 * lifetime equal to the flight time and records how long death sub-emitters run. Update
 * repositions the first particle of each view's system every frame and expires the view once
 * damage time plus that offset has passed.
 */
using UnityEngine;
using System;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.projectile;

namespace jalnemex.strategy.core.particles
{
	public class MultipleEmitterParticleHost : BaseParticleHost
	{
		protected UnindexedComponentRepository<ProjectileViewFascade, ProjectileView> Projectiles;
		protected ParticleSystem.Particle[] Particles;
		/// <summary>
		/// Shared by all views; each DoSpawn with a particle system overwrites it with that
		/// system's death offset.
		/// </summary>
		protected float DeathOffset;

		public MultipleEmitterParticleHost()
		{
			Projectiles = new UnindexedComponentRepository<ProjectileViewFascade, ProjectileView>(x => x.ProjectileView);
			// Single slot, so only the first particle of a system is read and rewritten.
			Particles = new ParticleSystem.Particle[1];
		}

		public override void Update()
		{
			var expired = ListPool<ProjectileView>.Allocate();

			for (
				var projectileViewindex = 0;
				projectileViewindex < Views.Count;
				projectileViewindex++
			)
			{
				var view = Views[projectileViewindex];
				var fascade = Projectiles.FindByKey(view);
				var resource = fascade.Resource;
				var ps = resource.GetComponent<ParticleSystem>();

				var particlesOnScene = ps.GetParticles(Particles);
				// Seconds remaining until damage, which turn negative once the damage time has
				// passed.
				var lifetime = (float) (view.DamageTimestamp - DateTime.Now).TotalSeconds;
				if (particlesOnScene > 0)
				{
					var particle = Particles[0];
					var spentTime = (float) (DateTime.Now - view.SpawnTimestamp).TotalSeconds;
					var totalTime = (float) (view.DamageTimestamp - view.SpawnTimestamp).TotalSeconds;
					// Runs from 0 at spawn to 1 at damage and is not clamped, so it goes above 1
					// afterwards.
					var factor = spentTime / totalTime;
					// The sine term is 0 at both ends and ArcHeight at the midpoint, so factor 0.5
					// with ArcHeight 2 lifts y by 2 above the straight line.
					var selfMovementOffset = (Mathf.Sin(factor*Mathf.PI)) * view.ArcHeight;
					var worldOffset = view.OriginWorldPosition +
					                  (view.TargetWorldPosition - view.OriginWorldPosition) * factor;
					worldOffset = new Vector3(worldOffset.x, worldOffset.y + selfMovementOffset, worldOffset.z);
					// Setting the remaining lifetime to the time left makes the particle die at
					// damage time. Zero velocity stops the system from moving it away from the
					// computed position.
					particle.remainingLifetime = lifetime;
					particle.position = worldOffset;
					particle.velocity = Vector3.zero;
					Particles[0] = particle;

					ps.SetParticles(Particles, 1);
				}

				// Expires DeathOffset seconds after damage; with an offset of 1.2, lifetime must
				// fall below -1.2.
				if (lifetime < -DeathOffset)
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
			var obj = ResourceProvider.Get(Path);
			obj.AsTransform().parent = null;
			var fascade = SharedPools.Default<ProjectileViewFascade>().Allocate();
			fascade.ProjectileView = projectileView;
			fascade.Resource = obj;

			var ps = obj.GetComponent<ParticleSystem>();
			
			if (ps != null)
			{
				var dir = (projectileView.TargetWorldPosition - projectileView.OriginWorldPosition).normalized;
				var rot = Mathf.Atan2(dir.y, dir.x);
				// Atan2 returns radians in -π..π, which is scaled to eighths of a turn and shifted
				// by 8 to stay positive before rounding mod 8. A direction of (0,1) gives π/2 → 10
				// → row 2, (-1,0) gives 4, and (1,-1) gives 7.
				var directionCardinal = Mathf.RoundToInt(8f * rot / (2f * Mathf.PI) + 8f) % 8;
				var textureSheetAnimationModule = ps.textureSheetAnimation;
				// The module value is a handle, so setting rowIndex on this local changes the
				// particle system itself.
				textureSheetAnimationModule.rowIndex = directionCardinal;
				
				var lifetime = (float)(projectileView.DamageTimestamp - projectileView.SpawnTimestamp).TotalSeconds;
				ps.Emit(new ParticleSystem.EmitParams()
				{
					startLifetime = lifetime,
					position = projectileView.OriginWorldPosition
				}, 1);
				DeathOffset = GetDeathOffset(ps);
			}

			Projectiles.Add(fascade);

		}

		public override void Clear()
		{
			// Views is copied first because each Remove call edits it.
			var expired = ListPool<ProjectileView>.Allocate();

			expired.AddRange(Views);
			
			for (var forIndex = 0; forIndex < expired.Count; forIndex++)
			{
				var view = expired[forIndex];
				Remove(view);
			}

			ListPool<ProjectileView>.Free(ref expired);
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

		protected class ProjectileViewFascade
		{
			public ProjectileView ProjectileView;
			public PooledUnityObject Resource;
		}
	}
}
