/*
 * Ranks offence responses for target selection. One comparer sorts by raw coordinate distance,
 * another by a distance score that it also exposes through GetValue, and a third yields each
 * response's stored cost as its value. Each class keeps a single shared instance that its Default
 * property creates on first read. That instance has no fields set, so the scoring multipliers read
 * as zero and the services as null until someone assigns them.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;

namespace jalnemex.strategy.ai.targeting
{
    public class OffenceResponseDistanceComparer : IComparer<OffenceResponse>
    {
        private static OffenceResponseDistanceComparer _default;

        public static OffenceResponseDistanceComparer Default
        {
            get { return _default ?? (_default = new OffenceResponseDistanceComparer()); }
        }

        /// <summary>
        /// Sorts ascending by CoordinateDistance, so the nearer response comes first, and equal
        /// distances compare as 0.
        /// </summary>
        public int Compare(OffenceResponse x, OffenceResponse y)
        {
            if (x.CoordinateDistance > y.CoordinateDistance)
            {
                return 1;
            }
            else if (x.CoordinateDistance < y.CoordinateDistance)
            {
                return -1;
            }

            return 0;
        }
    }

    public class DistanceAndPathComparer : IComparer<OffenceResponse>, IComparableValue<OffenceResponse>
    {
        public GameEntityService GameEntityService;

        public EntityHealthService HealthService;

        public float HpScoreMultiplier;

        public float DistanceScoreMultiplier;

        private static DistanceAndPathComparer _default;

        public static DistanceAndPathComparer Default
        {
            get { return _default ?? (_default = new DistanceAndPathComparer()); }
        }

        /// <summary>
        /// A null x sorts before anything and a null y after anything; otherwise both are scored
        /// through GetValue and the lower score comes first.
        /// </summary>
        public int Compare(OffenceResponse x, OffenceResponse y)
        {
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            var valueX = GetValue(x);
            var valueY = GetValue(y);

            if (valueX > valueY)
            {
                return 1;
            }
            else if (valueX < valueY)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The score is the distance times DistanceScoreMultiplier; for example, a distance of 4
        /// with a multiplier of 1.5 gives 6.
        /// </summary>
        public float GetValue(OffenceResponse response)
        {
            float score = 0.0f;
            score = response.CoordinateDistance * DistanceScoreMultiplier;
            return score;
        }

        /// <summary>
        /// Adds up the hit points of every building standing on a path coordinate; both services
        /// must be assigned before this is called.
        /// </summary>
        protected float GetPathWallHp(OffenceResponse response)
        {
            float score = 0;
            var path = response.Path;
            for (int i = 0; i < path.Count; i++)
            {
                var coordinate = path[i];
                GameEntity entity;
                if (GameEntityService.GetBuildingAtPosition(coordinate, out entity))
                {
                    float hp = HealthService.GetHitpoints(entity);
                    score += hp;
                }
            }

            return score;
        }
    }

    public class OffenceResponseCostComparer : IComparableValue<OffenceResponse>
    {
        private static OffenceResponseCostComparer _default;

        public static OffenceResponseCostComparer Default
        {
            get { return _default ?? (_default = new OffenceResponseCostComparer()); }
        }

        public float GetValue(OffenceResponse source)
        {
            return source.Cost;
        }
    }
}
