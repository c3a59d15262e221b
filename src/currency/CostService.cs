/*
 * Works out the final price of buildings, matchmaking and army training by passing the base price
 * through the research reductions and, for buildings, the VIP reduction, then rounding the result
 * once at the end. It also rounds prices on its own and works out a saving as a whole percentage.
 */
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.vip;

namespace jalnemex.strategy.currency
{
    public class CostService
    {
        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        /// <summary>
        /// The research reduction is applied first and the VIP reduction is applied to that result.
        /// Rounding happens only after both reductions, so they are not rounded separately.
        /// </summary>
        public int GetReducedBuildingCost(int price, bool bypassSubscription = false)
        {
            var cost = VipService.GetReducedBuildingCost(ResearchService.GetReducedBuildingCost(price), bypassSubscription);
            return RoundCost(cost);
        }

        public int GetReducedMatchmakingCost(int price)
        {
            var cost = ResearchService.GetReducedMatchmakingCost(price);
            return RoundCost(cost);
        }

        public int GetReducedArmyTrainingCost(int price)
        {
            var cost = ResearchService.GetReducedArmyTrainingCost(price);
            return RoundCost(cost);
        }

        /// <summary>
        /// Rounds to the nearest multiple of nearestNumber. For example, 123 becomes 123 / 5 =
        /// 24.6, which rounds to 25, giving 125. With the default of 5, the quotient never lands
        /// exactly on .5.
        /// </summary>
        public int RoundCost(int price, int nearestNumber = 5)
        {
            return nearestNumber * (int) System.Math.Round((float) price / nearestNumber);
        }

        /// <summary>
        /// For a price of 80 and an original price of 100: (100 - 80) / 100 * 100 = 20. Equal
        /// prices return 0 without doing the division.
        /// </summary>
        public int GetSavedPercentage(int price, int originalPrice)
        {
            return price != originalPrice ? UnityEngine.Mathf.RoundToInt((float)(originalPrice - price) / originalPrice * 100) : 0;
        }
    }
}
