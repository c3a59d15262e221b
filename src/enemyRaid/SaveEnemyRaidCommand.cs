/*
 * Stores raid data received as a JSON string. It adds the current time from Timing.GetUTC to each
 * raid's AttackTime, turning a relative offset into an absolute time. It then updates RaidQueue
 * and writes the JSON to the enemy raid file.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.enemyRaid
{
    class SaveEnemyRaidCommand : Command 
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public string Content { get; set; }
        [Inject] public EnemyRaidModel EnemyRaidModel { get; set; }
        [Inject] public TimeViewExtension TimeViewExtension { get; set; }

        public override void Execute()
        {
            var timeNow = (int)Timing.GetUTC();
            EnemyRaids enemyRaids = JsonMapper.ToObject<EnemyRaids>(Content);
            EnemyRaidModel.RaidQueue = enemyRaids.defenses;

            foreach (EnemyRaidEntry raid in enemyRaids.defenses)
            {
                // An offset of 3600 saved at time T becomes T + 3600, which the load command
                // treats as an hour after saving.
                raid.AttackTime += timeNow;
            }
            EnemyRaidModel.RaidQueue = enemyRaids.defenses;

            var content = JsonMapper.ToJson(enemyRaids);
            ResourceSaverService.SaverFileString(ResourceType.EnemyRaids, content);
        }
    }

    public class SaveEnemyRaidSignal : Signal<string> { }
}
