/*
 * Groups projectiles by one of eight flight directions and gives each direction its own
 * SingleEmitterParticleHost. Each subhost is built once, with a resource whose texture-sheet row
 * is set to that direction. Spawn routes each view to its direction's subhost, while Update,
 * Clear, GetProjectileViews and FindByProjectileID fan out over all subhosts through a pooled
 * buffer. ResourceProvider and Path must be set before the first Spawn of a new direction, since
 * creating a subhost reads both.
 */
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;

namespace jalnemex.strategy.core.particles
{
	public class NewMultipleEmitterParticleHost : IParticleHost
	{
		MapService _mapService;
		SortingOrderService _sortingOrderService;

		/// <summary>
		/// Keyed by direction index 0..7, so there are at most eight subhosts. They are created on
		/// demand and not removed here.
		/// </summary>
		public IReadWriteDictionary<int, SingleEmitterParticleHost> Subhosts;
		
		public NewMultipleEmitterParticleHost(SortingOrderService sortingOrderService, MapService mapService)
		{
			Subhosts = new ReadWriteDictionary<int, SingleEmitterParticleHost>();
			_mapService = mapService;
			_sortingOrderService = sortingOrderService;
		}
		
		public void Update()
		{
			var buffer = ListPool<SingleEmitterParticleHost>.Allocate();
			if (Subhosts.GetValues(buffer))
			{
				for (int hostIndex = 0; hostIndex < buffer.Count; hostIndex++)
				{
					SingleEmitterParticleHost host = buffer[hostIndex];
					host.Update();
				}
			}
			ListPool<SingleEmitterParticleHost>.Free(ref buffer);
		}

		public void Spawn(ProjectileView projectileView, int id)
		{
			var indexCardinal = GetProjectileIndex(projectileView);

			if (!Subhosts.ContainsKey(indexCardinal))
			{
				var res = GetProjectileResource(projectileView, indexCardinal);
				// The subhost copies this host's ResourceProvider at creation; changing the
				// property later does not reach existing subhosts.
				Subhosts[indexCardinal] = new SingleEmitterParticleHost(_sortingOrderService, _mapService)
				{
					PooledUnityObject = res,
					ResourceProvider = ResourceProvider
				};
			}

			var host = Subhosts.TryGet(indexCardinal);
			if (host != null)
			{
				host.Spawn(projectileView, id);
			}
		}

		public void Clear()
		{
			var buffer = ListPool<SingleEmitterParticleHost>.Allocate();
			if (Subhosts.GetValues(buffer))
			{
				for (int hostIndex = 0; hostIndex < buffer.Count; hostIndex++)
				{
					SingleEmitterParticleHost host = buffer[hostIndex];
					host.Clear();
				}
			}
			ListPool<SingleEmitterParticleHost>.Free(ref buffer);
		}

		/// <summary>
		/// Appends to the caller's buffer without clearing it. Returns true as soon as any subhost
		/// exists, even if none holds a view.
		/// </summary>
		public bool GetProjectileViews(IList<ProjectileView> buffer)
		{
			var hasData = false;
			var subBuff = ListPool<SingleEmitterParticleHost>.Allocate();
			if (Subhosts.GetValues(subBuff))
			{
				for (int hostIndex = 0; hostIndex < subBuff.Count; hostIndex++)
				{
					SingleEmitterParticleHost host = subBuff[hostIndex];
					host.GetProjectileViews(buffer);
					hasData = true;
				}
			}
			ListPool<SingleEmitterParticleHost>.Free(ref subBuff);

			return hasData;
		}

		/// <summary>
		/// Returns the first match found across subhosts, or null when none holds the id.
		/// </summary>
		public ProjectileView FindByProjectileID(int id)
		{
			ProjectileView result = null;
			
			var subBuff = ListPool<SingleEmitterParticleHost>.Allocate();
			if (Subhosts.GetValues(subBuff))
			{
				for (int hostIndex = 0; hostIndex < subBuff.Count; hostIndex++)
				{
					SingleEmitterParticleHost host = subBuff[hostIndex];
					result = host.FindByProjectileID(id);
					if (result != null)
					{
						break;
					}
				}
			}
			
			ListPool<SingleEmitterParticleHost>.Free(ref subBuff);

			return result;
		}

		public IResourceProvider ResourceProvider { get; set; }

		public string Path { get; set; }

		protected PooledUnityObject GetProjectileResource(ProjectileView projectileView, int directionCardinal)
		{
			var resource = ResourceProvider.Get(Path);
			resource.AsTransform().parent = null;

			var ps = resource.GetComponent<ParticleSystem>();
			
			if (ps != null)
			{
				var textureSheetAnimationModule = ps.textureSheetAnimation;
				textureSheetAnimationModule.rowIndex = directionCardinal;
			}
			
			return resource;
		}

		/// <summary>
		/// Uses the same eight-way rounding as MultipleEmitterParticleHost, so a target straight to
		/// the left of the origin gives index 4.
		/// </summary>
		protected int GetProjectileIndex(ProjectileView projectileView)
		{
			var dir = (projectileView.TargetWorldPosition - projectileView.OriginWorldPosition).normalized;
			var rot = Mathf.Atan2(dir.y, dir.x);
			var directionCardinal = Mathf.RoundToInt(8f * rot / (2f * Mathf.PI) + 8f) % 8;
			
			return directionCardinal;
		}
	}
}
