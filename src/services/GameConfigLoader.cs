/*
 * Reports that configs are loaded once every ILoader in Data says it is ready.
 */
using System.Collections.Generic;
using jalnemex.core.persistance;

namespace jalnemex.strategy.services
{
    public class GameConfigLoader
    {
        public List<ILoader> Data;

        /// <summary>
        /// Stops at the first loader that is not ready; an empty Data returns true, and a null Data
        /// throws.
        /// </summary>
        public bool IsReady()
        {
            for (int index = 0; index < Data.Count; index++)
            {
                var loader = Data[index];
                if (!loader.IsReady())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the same result as IsReady.
        /// </summary>
        public bool Success()
        {
            return IsReady();
        }
    }
}
