/*
 * Fixed description of one projectile type. ProjectileEffects is keyed by level. MovementSpeed and
 * ArcHeight together give the flight time in SpawnProjectileCommand. DestinationType decides
 * whether UpdateProjectilesCommand keeps following a moving target.
 */
using core.spriteanimations;
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.projectile
{
    public class ProjectileImmutableModel : ITypeable, IHaveID
    {
        public int ID { get; set; }
        public EntityType Type { get; set; }
        public string PrefabPath { get; set; }
        
        public IReadOnlyDictionary<int, IProjectileEffect> ProjectileEffects;
        public float AttackCooldown;
        public float MovementSpeed { get; set; }

        public ProjectileDestinationType DestinationType { get; set; }

        public ProjectileType ProjectileType  { get; set; }

        public float ArcHeight { get; set; }

        public int TileColumns { get; set; }
        
        public int TileRows { get; set; }
        
        public float TileTimeSwitchDelay { get; set; }
        
        public int BurstShotCount ;
        public float BurstShotTimeGap ;
    }
}
