/*
 * Keeps one particle host per prefab path and routes projectile work to it. SpawnProjectile finds
 * or lazily creates the host that matches the projectile type. It copies the projectile's
 * immutable and runtime data into a fresh ProjectileView and hands that view to the host with the
 * projectile ID. Update must be called every frame so each host can advance its views. UpdateView
 * retargets a live projectile, and RemoveProjectiles and Clear empty hosts before dropping them
 * from the repository.
 */
using System;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.core.particles
{
	public class PartileProjectileSystem
	{
		protected readonly	IResourceProvider					ResourceProvider;
		protected			IUnindexedComponentRepository<IParticleHost, string>	ParticleHosts;
		protected			SortingOrderService					SortingOrderService;
		protected readonly	MapService							MapService;

		public PartileProjectileSystem(IResourceProvider resourceProvider, SortingOrderService sortingOrderService, MapService mapService)
		{
			MapService = mapService;
			ResourceProvider = resourceProvider;
			SortingOrderService = sortingOrderService;
			// Hosts are keyed by their Path, so FindByKey and Remove both take the prefab path.
			ParticleHosts = new UnindexedComponentRepository<IParticleHost, string>(x => x.Path);
		}

		public void Update()
		{
			for (int i = 0; i < ParticleHosts.Count(); i++)
			{
				var particleHost = ParticleHosts[i];
				particleHost.Update();
			}
		}

		public bool RemoveProjectiles(string path)
		{
			var particleHost = ParticleHosts.FindByKey(path);
			// Clearing first lets the host remove its views and hand back its pooled object before
			// it leaves the repository. Remove still runs when no host exists and reports whether
			// one was dropped.
			if (particleHost != null)
				particleHost.Clear();

			return ParticleHosts.Remove(path);
		}

		public bool SpawnProjectile(ProjectileImmutableModel data, ProjectileMutableModel runtimeData)
		{
			var particleHost = GetOrCreate(data.ProjectileType, data.PrefabPath);

			// GetOrCreate returns null for a projectile type with no matching host, so nothing is
			// spawned and the caller gets false.
			if (particleHost == null)
				return false;

			ProjectileView projectileView = new ProjectileView();

			projectileView.ArcHeight = data.ArcHeight;
			projectileView.DamageTimestamp = runtimeData.DamageTimestamp;
			projectileView.OriginWorldPosition = runtimeData.OriginCoordinates;
			projectileView.TargetWorldPosition = runtimeData.TargetCoordinates;
			projectileView.Path = data.PrefabPath;
			projectileView.ProjectileType = data.ProjectileType;
			projectileView.SpawnTimestamp = runtimeData.SpawnTimestamp;
			projectileView.TileColumns = data.TileColumns;
			projectileView.TileRows = data.TileRows;
			projectileView.TileTimeSwitchDelay = data.TileTimeSwitchDelay;
			particleHost.Spawn(projectileView, runtimeData.ID);

			return true;
		}

		protected IParticleHost GetOrCreate(ProjectileType projectileType, string path)
		{
			// Lookup is by path alone: if two projectile types share a prefab path, the second
			// reuses the host built for the first type.
			IParticleHost item = ParticleHosts.FindByKey(path);

			if (item == null)
			{
				switch (projectileType)
				{
					case ProjectileType.Mine:
						item = new MineParticleHost();
						break;
					case ProjectileType.Line:
						item = new LineEmitterParticleHost();
						break;
					case ProjectileType.MissileSingle:
						item = new SingleEmitterParticleHost(SortingOrderService, MapService);
						break;
					case ProjectileType.MissileMultiple:
						item = new NewMultipleEmitterParticleHost(SortingOrderService, MapService);
						break;
				}

				if (item != null)
				{
					// The host needs ResourceProvider and Path before its first spawn, because
					// loading the prefab uses both.
					item.ResourceProvider = ResourceProvider;
					item.Path = path;
					ParticleHosts.Add(item);
				}
			}

			return item;
		}

		public void UpdateView(int ID, Vector3 targetWorldPosition)
		{
			for (int i = 0; i < ParticleHosts.Count(); i++)
			{
				var particleHost = ParticleHosts[i];

				var projectileView = particleHost.FindByProjectileID(ID);

				// Stops at the first host that holds a view with this ID, so any later hosts are
				// not searched.
				if (projectileView != null)
				{
					projectileView.TargetWorldPosition = targetWorldPosition;
					break;
				}
			}
		}

		public void Clear()
		{
			for (int i = 0; i < ParticleHosts.Count(); i++)
			{
				var particleHost = ParticleHosts[i];
				particleHost.Clear();
			}

			ParticleHosts.Clear();
		}
	}
}
