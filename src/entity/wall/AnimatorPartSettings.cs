/*
 * Provides fixed bit patterns for the Construction, Upgrade, Idle, Rubble and Invisible states,
 * and maps sprite key names to AnimatorPartType values. Each pattern is rebuilt by OR-ing single
 * bits on every read, so callers get a fresh long each time. BuildingBattleMediator passes Idle,
 * Invisible and Rubble to a view's SetPattern.
 */
namespace jalnemex.strategy.entity.wall
{
    public static class AnimatorPartSettings
    {
        /// <summary>
        /// Combines to 14, from bits 2, 4 and 8.
        /// </summary>
        public static long Construction
        {
            get
            {
                long pattern = 0;
                pattern |= 4L;
                pattern |= 2L;
                pattern |= 8L;
                return pattern;
            }
        }

        /// <summary>
        /// Combines to 4235.
        /// </summary>
        public static long Upgrade
        {
            get
            {
                long pattern = 0;
                pattern |= 1L;
                pattern |= 2L;
                pattern |= 128L;
                pattern |= 8L;
                pattern |= 4096L;
                return pattern;
            }
        }

        /// <summary>
        /// Combines to 30947; 128 is OR-ed twice, which has no further effect.
        /// </summary>
        public static long Idle
        {
            get
            {
                long pattern = 0;
                pattern |= 1L;
                pattern |= 2L;
                pattern |= 128L;
                pattern |= 32L;
                pattern |= 64L;
                pattern |= 128L;
                pattern |= 2048L;
                pattern |= 4096L;
                pattern |= 8192L;
                pattern |= 16384L;
                return pattern;
            }
        }

        /// <summary>
        /// Combines to 82.
        /// </summary>
        public static long Rubble
        {
            get
            {
                long pattern = 0;
                pattern |= 2L;
                pattern |= 64L;
                pattern |= 16L;
                return pattern;
            }
        }

        /// <summary>
        /// Always 0, so no bit is set.
        /// </summary>
        public static long Invisible
        {
            get
            {
                long pattern = 0;
                return pattern;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: part keys are upper case, while the listed unit
        /// names map to Unit in their own casing. "RUINS" gives Rubble and "CONSTRUCTION" gives
        /// ConstructionSite. Any other key, such as "unit" in lower case, returns None.
        /// </summary>
        public static AnimatorPartType GetByKey(string key)
        {
            switch (key)
            {
                case "DOMAIN":
                    return AnimatorPartType.Domain;
                case "SHADOW":
                    return AnimatorPartType.Shadow;
                case "CARPET":
                    return AnimatorPartType.Carpet;
                case "GUN":
                    return AnimatorPartType.Gun;
                case "RUINS":
                    return AnimatorPartType.Rubble;
                case "FENCE":
                    return AnimatorPartType.Fence;
                case "CONSTRUCTION":
                    return AnimatorPartType.ConstructionSite;
                case "UNIT":
                case "Gunner":
                case "Sniper":
                case "Goliath":
                case "Thief":
                case "Bomber":
                case "AirBomber":
                case "FlameThrowerUnit":
                case "Aviator":
                    return AnimatorPartType.Unit;
                case "STORAGE":
                    return AnimatorPartType.StorageIndicator;
                case "LEFT":
                    return AnimatorPartType.WallLeftSide;
                case "RIGHT":
                    return AnimatorPartType.WallRightSide;
                case "UNITSHADOW":
                    return AnimatorPartType.UnitShadow;
                case "SAND":
                    return AnimatorPartType.Sand;
                case "FX":
                    return AnimatorPartType.Particle;
                default:
                    return AnimatorPartType.None;
            }
        }

        /// <summary>
        /// Animation, Domain, Gun, Sand, StorageIndicator, Unit and both wall sides count as
        /// building parts, and every other type, including None, Particle and UnitShadow, returns
        /// false. GetByKey never returns Animation.
        /// </summary>
        public static bool IsBuildingPart(AnimatorPartType animatorPartType)
        {
            switch (animatorPartType)
            {
                case AnimatorPartType.Animation:
                case AnimatorPartType.Domain:
                case AnimatorPartType.Gun:
                case AnimatorPartType.Sand:
                case AnimatorPartType.StorageIndicator:
                case AnimatorPartType.Unit:
                case AnimatorPartType.WallLeftSide:
                case AnimatorPartType.WallRightSide:
                    return true;

                case AnimatorPartType.ConstructionSite:
                case AnimatorPartType.Rubble:
                case AnimatorPartType.Shadow:
                case AnimatorPartType.Carpet:
                case AnimatorPartType.Fence:
                    return false;

                default:
                    return false;
            }
        }
    }
}
