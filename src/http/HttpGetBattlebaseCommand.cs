/*
 * Requests multiplayer opponents from the matchmaking server. Execute registers the command in
 * HttpBattleSiteModel.RequestCommands, writes the player's battle army as a JSON array into the
 * Army field, and sends "get_battlebase2". On success the "opponents" array becomes BattleEntry
 * values, which are dispatched through LoadMultiplayerOpponentSignal. Success and failure both
 * remove the command from RequestCommands, and failure also calls ConnectionLost.
 */
using jalnemex.strategy.army;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.multiplayer;

using LitJson;
using strange.extensions.signal.impl;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http 
{
	public class HttpGetBattlebaseCommand : HttpBaseRequestCommand
	{
        public const string Key_Opponents = "opponents";

        [Inject] public HttpBattleSiteModel HttpBattleSiteModel { get; set; }
        [Inject] public jalnemex.strategy.multiplayer.LoadMultiplayerOpponentSignal LoadMultiplayerOpponentSignal { get; set; }
        [Inject] public UnitService UnitService { get; set; }
        [Inject] public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

		public override void Execute()
		{		
			method = "get_battlebase2";	
			// Registered before sending, so the command stays listed as pending until Success or
			// Failure removes it.
			HttpBattleSiteModel.RequestCommands.Add(this);

			WriteArmyList();      
			MakeRequest(HttpModel.Servers.Matchmaking);
		}

		/// <summary>
		/// Builds an array with one object per battle unit type that has type data and at least one
		/// unit, such as [{"type":T,"level":L,"count":N}]. Types with no units add nothing, so an
		/// empty army sends [].
		/// </summary>
		void WriteArmyList()
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter jw = new JsonWriter(sb);
			jw.WriteArrayStart();
			foreach(EntityType entityType in UnitService.GetBattleUnitTypes())
			{
				// Types without a UnitTypeData are skipped before any pooled list is taken.
				if (!UnitTypeDatas.ExistsByOwner(entityType))
					continue;
				var unitRuntimeDatas = ListPool<UnitRuntimeData>.Allocate();
				UnitTypeData unitTypeData = UnitTypeDatas.GetByOwner(entityType);
				bool anyUnits = UnitService.GetUnitsByMutableEntityId(unitTypeData.ID, unitRuntimeDatas);
				if(!unitRuntimeDatas.IsNullOrEmpty())
				{
					jw.WriteObjectStart();
					jw.WritePropertyName("type");
					jw.Write((int)entityType);
					jw.WritePropertyName("level");
					// The level is sent one higher than stored: a type stored at Level 0 with 5
					// units goes out as level 1, count 5.
					jw.Write(unitTypeData.Level + 1);
					jw.WritePropertyName("count");
					jw.Write(unitRuntimeDatas.Count);
					jw.WriteObjectEnd();
				}				
				// The pooled list goes back to the pool on every pass, including passes that wrote
				// nothing.
				ListPool<UnitRuntimeData>.Free(ref unitRuntimeDatas);	
			}
			jw.WriteArrayEnd();
			AddField("Army", sb.ToString());
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetBattlebaseCommand: " + www.error);
			HttpBattleSiteModel.RequestCommands.Remove(this);
			ConnectionLost();
		}

        private struct Response
        {
            public BattleEntry[] opponents;
        }

        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning("HttpSuccess: HttpGetBattlebaseCommand: " + www.downloadHandler.text);
            JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);

            JsonData jsonOpponents = jsonData[Key_Opponents];
            // The array is sized from the JSON count so that Deserialize can fill it in place.
            BattleEntry[] opponents = new BattleEntry[jsonOpponents.Count];
            BattleSerializer.Deserialize(jsonOpponents, opponents);
            LoadMultiplayerOpponentSignal.Dispatch(opponents);
            HttpBattleSiteModel.RequestCommands.Remove(this);
        }
    }
}
