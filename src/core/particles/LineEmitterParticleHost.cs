using System;
using UnityEngine;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.projectile;

namespace jalnemex.strategy.core.particles
{
	public class LineEmitterParticleHost : BaseParticleHost
	{
		/// <summary>
		/// Fascades are keyed by their ProjectileView so Update and Remove can reach a view's
		/// resource and animator.
		/// </summary>
		protected UnindexedComponentRepository<ProjectileViewFascade, ProjectileView> Projectiles;

		public LineEmitterParticleHost()
		{
			Projectiles = new UnindexedComponentRepository<ProjectileViewFascade, ProjectileView>(x => x.ProjectileView);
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
				// Every view in Views is expected to have a fascade, since base Spawn calls
				// DoSpawn right after adding the view.
				var fascade = Projectiles.FindByKey(view);
				var resource = fascade.Resource;
				if (resource != null)
				{
					var lineRenderer = resource.GetComponent<LineRenderer>();
					
					var child = resource.GetChild("Start");
					var origin = view.OriginWorldPosition;
					if (child != null)
					{
						child.position = origin;
					}
					// Only the line's start point gets z = 1; the "Start" child above was placed
					// at the unmodified origin, and the end point keeps the target's z.
					origin.z = 1;
					lineRenderer.SetPosition(0, origin);

					child = resource.GetChild("End");
					if (child != null)
					{
						child.position = view.TargetWorldPosition;
					}
					lineRenderer.SetPosition(1, view.TargetWorldPosition);

					var textureOffsetter = fascade.TextureOffsetter;
					if (textureOffsetter != null)
					{
						textureOffsetter.Update();
					}
				}
				
				//lifetime control
				var temporaryLineDuration = 0.8f;
				// Positive while the line is younger than 0.8 s, so a line spawned 1 s ago gives
				// -0.2 and is marked expired.
				var secondsFromSpawn =
					(view.SpawnTimestamp.AddSeconds(temporaryLineDuration) - DateTime.Now).TotalSeconds;
				if (secondsFromSpawn < 0)
				{
					expired.Add(view);
				}
			}

			// Removal runs after the scan because Remove edits Views, which the loop above
			// indexes.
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
			// Detached from its pooled parent so the line's transform does not follow it.
			obj.AsTransform().parent = null;
			var fascade = SharedPools.Default<ProjectileViewFascade>().Allocate();
			fascade.ProjectileView = projectileView;
			fascade.Resource = obj;

			var lineRenderer = obj.GetComponent<LineRenderer>();
			var mat = lineRenderer.material;
			if (mat != null)
			{
				// The offsetter animates the renderer's material through the projectile's tile
				// grid at the projectile's frame delay.
				var textureOffsetter = SharedPools.Default<TextureOffsetter>().Allocate();
				textureOffsetter.Material = mat;
				textureOffsetter.Columns = projectileView.TileColumns;
				textureOffsetter.Rows = projectileView.TileRows;
				textureOffsetter.SecondsBetweenUpdates = projectileView.TileTimeSwitchDelay;
				fascade.TextureOffsetter = textureOffsetter;
			}

			Projectiles.Add(fascade);
		}

		public override void Clear()
		{
			// Views is copied first because each Remove call takes its view out of Views.
			var keysToRemove = ListPool<ProjectileView>.Allocate();

			keysToRemove.AddRange(Views);

			for (var idIndex = 0; idIndex < keysToRemove.Count; idIndex++)
			{
				var fbId = keysToRemove[idIndex];
				Remove(fbId);
			}

			ListPool<ProjectileView>.Free(ref keysToRemove);
		}

		protected override void Remove(ProjectileView projectileView)
		{
			var fascade = Projectiles.FindByKey(projectileView);
			if (fascade.Resource != null)
			{
				ResourceProvider.Return(ref fascade.Resource);
			}

			Projectiles.Remove(fascade);
			// DoSpawn creates a TextureOffsetter only when the line has a material.
			if (fascade.TextureOffsetter != null)
			{
				// Reset before freeing so a reused offsetter starts at frame 0 and updates on its
				// first call.
				fascade.TextureOffsetter.Reset();
				SharedPools.Default<TextureOffsetter>().Free(ref fascade.TextureOffsetter);
			}
			SharedPools.Default<ProjectileViewFascade>().Free(ref fascade);

			base.Remove(projectileView);
		}

		protected class ProjectileViewFascade
		{
			public ProjectileView ProjectileView;
			public TextureOffsetter TextureOffsetter;
			public PooledUnityObject Resource;
		}
	}
}
