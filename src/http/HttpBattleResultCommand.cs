/*
 * Reports a finished battle to the server. Execute copies the outcome from BattleModel into form
 * fields and adds the loot and the troops used as JSON-array strings. It then sends the request to
 * the default server. Replies, successful or not, are only logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using jalnemex.strategy.currency;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.services;
using jalnemex.strategy.army;

namespace jalnemex.strategy.http
{
    public class HttpBattleResultCommand : HttpBaseRequestCommand
    {
        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        public override void Execute()
        {
            method = "battle_result";
            // Bools are sent as 1 or 0 through Convert.ToInt32.
            AddField("Victory", System.Convert.ToInt32(BattleModel.Victory));
            AddField("Stars", BattleModel.EarnedStars);
            AddField("Cups", BattleModel.EarnedCups);
            // The destroyed fraction becomes a whole percent rounded to the nearest value: 0.756 ×
            // 100 = 75.6 is sent as 76.
            AddField("Destroyed", System.Convert.ToInt32(BattleModel.DestroyedBuildingPercentage * 100));
            AddField("HqDestroyed", System.Convert.ToInt32(BattleModel.HeadquartersDestroyed));
            WriteLoot();
            WriteTroopsUsed();

            MakeRequest();
        }

        /// <summary>
        /// Writes EarnedResources as an array of objects, each with type (the key as an int) and
        /// amount; no loot gives an empty array.
        /// </summary>
        private void WriteLoot()
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);

            writer.WriteArrayStart();

            var lootList = BattleModel.EarnedResources;

            foreach (var loot in lootList)
            {
                writer.WriteObjectStart();

                writer.WritePropertyName("type");
                writer.Write((int)loot.Key);
                
                writer.WritePropertyName("amount");
                writer.Write(loot.Value);

                writer.WriteObjectEnd();
            }

            writer.WriteArrayEnd();

            AddField("Loot", sb.ToString());
        }
        private void WriteTroopsUsed()
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);

            writer.WriteArrayStart();

            // Each battle unit type is listed once, with how many of its units are
            // AgressiveAttack. Types with no such unit or no type data are left out.
            foreach (var type in UnitService.GetBattleUnitTypes())
            {
                var unitTypeDatas = new List<UnitRuntimeData>();
                if (UnitService.GetUnitsByType(type, unitTypeDatas, UnitType.None))
                {
                    int unitCount = unitTypeDatas.Count(x => x.UnitType == UnitType.AgressiveAttack);
                    
                    UnitTypeData unitType = UnitService.GetCommonMutableEntityByType(type);
                    if (unitType != null && unitCount > 0)
                    {
                        writer.WriteObjectStart();

                        writer.WritePropertyName("type");
                        writer.Write((int)type);

                        writer.WritePropertyName("amount");
                        writer.Write(unitCount);

                        writer.WritePropertyName("level");
                        // Level is sent one higher than stored, so a stored level 0 goes out as 1.
                        writer.Write(unitType.Level + 1);

                        writer.WriteObjectEnd();
                    }
                }
			}

            writer.WriteArrayEnd();

            AddField("Troops", sb.ToString());
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning("HttpFailure: HttpBattleResultCommand: " + www.error);
        }

        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpBattleResultCommand: " + www.downloadHandler.text);
        }

    }
}
