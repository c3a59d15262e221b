/*
 * Answers queries about single-player battle progress and fills that progress from JSON, keeping
 * everything in the injected SinglePlayerBattleSetModel. Battles holds static descriptions and
 * Instances holds mutable per-battle state (lock, stars, remaining loot), both keyed by battle id.
 * CreateMissingBattleInstances only has work to do once DeserializeBattleDescriptions has filled
 * Battles. It then adds a locked instance for each description that has none, and
 * CalculateLastUnlocked unlocks and selects a level. Lookups by id go through HasInstance,
 * GetInstance and GetDescription, which return false or null for unknown ids instead of throwing.
 */
using System.Collections.Generic;
using LitJson;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.battlesite;
using System;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	public class SinglePlayerBattleService
	{
		[Inject]
		public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

		public int GetSelectedLevelID()
		{
			return SinglePlayerBattleSetModel.SelectedLevelID;
		}

		public int GetLastUnlockedLevelID()
		{
			return SinglePlayerBattleSetModel.LastUnlockedLevelID;
		}

		public int GetTotalStars()
		{
			// The total is the instance count times the per-battle cap, e.g. 20 instances × 5 =
			// 100.
			return SinglePlayerBattleSetModel.Instances.Count * SinglePlayerBattleSetModel.StarCountPerBattle;
		}

		public int GetEarnedStars()
		{
			int returned = 0;
			// Locked instances count too; those built by CreateMissingBattleInstances add 0.
			foreach (var battle in SinglePlayerBattleSetModel.Instances)
			{
				returned += battle.Value.StarsEarned;
			}
			return returned;
		}

		internal BattleEntry GetSelectedEntry()
		{
			// When the selected id lacks an instance or a description, the caller gets a blank
			// entry rather than null.
			BattleEntry returned = new BattleEntry();
			if (HasInstance(SinglePlayerBattleSetModel.SelectedLevelID) && GetDescription(SinglePlayerBattleSetModel.SelectedLevelID) != null)
			{
				BattleMutableModel selectedInstance = GetInstance(SinglePlayerBattleSetModel.SelectedLevelID);
				BattleEntry selectedBattle = GetDescription(SinglePlayerBattleSetModel.SelectedLevelID);

				returned.entities = selectedBattle.entities;
				// Loot comes from the instance, not the description, so it reflects what is still
				// left to collect.
				returned.entityLoot = selectedInstance.AvailableEntityLoot;

				returned.id = selectedBattle.id;
				returned.name = selectedBattle.name;
				returned.trophyPenalty = 0;
				returned.trophyReward = 0;
			}

			return returned;
		}

		/// <summary>
		/// The next level is taken to be battleID + 1; this is null when that id has no instance,
		/// as after the highest level.
		/// </summary>
		internal BattleMutableModel GetNextInstance(int battleID)
		{
			return GetInstance(battleID + 1);
		}

		internal List<int> GetUnlockLevels(int battleID)
		{
			// This is null when a battle unlocks nothing beyond the next id.
			return SinglePlayerBattleSetModel.LevelAdditionalUnlock.ContainsKey(battleID) ? SinglePlayerBattleSetModel.LevelAdditionalUnlock[battleID] : null;
		}

		public Dictionary<CurrencyType, int> GetRemainingBattleLoot(int battleID)
		{
			// An unknown id yields an empty dictionary.
			Dictionary<CurrencyType, int> loot = new Dictionary<CurrencyType, int>();

			BattleMutableModel instance = GetInstance(battleID);
			if (instance != null)
			{
				for (int i = 0; i < instance.AvailableEntityLoot.Length; i++)
				{
					BattleEntityLootEntry lootEntry = instance.AvailableEntityLoot[i];
					// Entries of the same type are summed: two entries of one type with 10 and 5,
					// plus one of another type with 2, give 15 and 2.
					if (!loot.ContainsKey(lootEntry.type))
					{
						loot.Add(lootEntry.type, 0);
					}
					loot[lootEntry.type] += lootEntry.amount;
				}
			}

			return loot;
		}

		public BattleMutableModel GetSelectedInstance()
		{
			return GetInstance(SinglePlayerBattleSetModel.SelectedLevelID);
		}

		public bool HasSelectedInstance()
		{
			return HasInstance(SinglePlayerBattleSetModel.SelectedLevelID);
		}

		public BattleMutableModel GetInstance(int battleID)
		{
			return HasInstance(battleID) ? SinglePlayerBattleSetModel.Instances[battleID] : null;
		}

		public bool HasInstance(int battleID)
		{
			return SinglePlayerBattleSetModel.Instances.ContainsKey(battleID);
		}

		public BattleEntry GetDescription(int battleID)
		{
			return SinglePlayerBattleSetModel.Battles.ContainsKey(battleID) ? SinglePlayerBattleSetModel.Battles[battleID] : null;
		}

		public void DeserializeBattleInstances(string data)
		{
			// An empty string skips parsing and leaves Instances as it is.
			if (data != string.Empty)
			{
				BattleMutableModel[] battles = JsonMapper.ToObject<BattleMutableModel[]>(data);
				for (int i = 0; i < battles.Length; i++)
				{
					// Entries are added rather than replaced, so an id already in Instances makes
					// Dictionary.Add throw.
					SinglePlayerBattleSetModel.Instances.Add(battles[i].ID, battles[i]);
				}
			}
		}

		public void DeserializeBattleDescriptions(string data)
		{
			BattleEntries entries = JsonMapper.ToObject<BattleEntries>(data);
			// Descriptions are replaced wholesale, but Instances is not touched here.
			SinglePlayerBattleSetModel.Battles.Clear();
			for (int i = 0; i < entries.battles.Length; i++)
			{
				SinglePlayerBattleSetModel.Battles.Add(entries.battles[i].id, entries.battles[i]);
			}
		}

		public void CreateMissingBattleInstances()
		{
			foreach (var battle in SinglePlayerBattleSetModel.Battles)
			{
				if (!SinglePlayerBattleSetModel.Instances.ContainsKey(battle.Value.id))
				{
					BattleMutableModel instance = new BattleMutableModel();
					instance.ID = battle.Value.id;
					instance.Locked = true;
					instance.StarsEarned = 0;
					// This assigns the description's array itself, so amounts changed through the
					// instance show through the description as well.
					instance.AvailableEntityLoot = battle.Value.entityLoot;

					SinglePlayerBattleSetModel.Instances.Add(battle.Value.id, instance);
				}

				// A SelectedLevelID of -1 means nothing is selected yet, so the first description
				// visited becomes the selection.
				if (SinglePlayerBattleSetModel.SelectedLevelID == -1)
				{
					SinglePlayerBattleSetModel.SelectedLevelID = battle.Value.id;
				}
			}
		}

		public void CalculateLastUnlocked()
		{
			// A single pass finds the smallest id and the highest unlocked id. Because
			// lastUnlocked starts at -1, unlocked ids below 0 are never counted.
			int firstID = Int32.MaxValue;
			int lastUnlocked = -1;
			foreach (var instance in SinglePlayerBattleSetModel.Instances)
			{
				if (instance.Value.ID < firstID)
				{
					firstID = instance.Value.ID;
				}
				if (instance.Value.ID > lastUnlocked && !instance.Value.Locked)
				{
					lastUnlocked = instance.Value.ID;
				}
			}

			// With nothing unlocked, the smallest id is unlocked, e.g. ids 1–10 all locked gives
			// 1. With 1–3 unlocked the result is 3. If Instances is empty, firstID stays
			// Int32.MaxValue and the indexer throws.
			if (lastUnlocked == -1)
			{
				SinglePlayerBattleSetModel.Instances[firstID].Locked = false;
				SinglePlayerBattleSetModel.LastUnlockedLevelID = firstID;
			}
			else
			{
				SinglePlayerBattleSetModel.LastUnlockedLevelID = lastUnlocked;
			}

			// The selection always moves to the furthest unlocked level.
			SinglePlayerBattleSetModel.SelectedLevelID = SinglePlayerBattleSetModel.LastUnlockedLevelID;
		}
	}
}
