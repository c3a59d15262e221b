/*
 * Copies every level's mutable battle model out of the injected set model, serializes the array
 * with LitJson and passes the text to the resource saver under the single-player battle models
 * resource type.
 */
using System.Linq;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Saves the player's progress on every single-player level as the JSON array that
    /// SinglePlayerBattleService.DeserializeBattleInstances reads.
    /// </summary>
    public class SaveSinglePlayerBattleSetModelCommand : Command
    {
        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        public override void Execute()
        {
            // Only the dictionary's values are written; its keys are not part of the saved JSON.
            BattleMutableModel[] instances = SinglePlayerBattleSetModel.Instances.Values.ToArray();
            ResourceSaverService.SaverFileString(ResourceType.SinglePlayerBattleModels, JsonMapper.ToJson(instances));
        }
    }
}
