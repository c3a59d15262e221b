using LitJson;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.enemyRaid
{
    /*
     * Display enemy raid data model
     */
    public struct EnemyRaids
    {
        /// <summary>
        /// Raid entries shown on screen.
        /// </summary>
        public EnemyRaidEntry[] defenses;
    }
}
