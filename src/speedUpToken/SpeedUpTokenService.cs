/*
 * Reads and changes the speed-up token inventory held in SpeedUpTokenSetModel and gives access to
 * token configs. Missing inventory entries count as zero, and every AddTokens call dispatches the
 * save signal.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using UnityEngine;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenService
	{
		[Inject]
		public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

		[Inject]
		public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }

		[Inject]
		public IComponentRepository<SpeedupTokenConfig, SpeedUpTokenType> SpeedupTokenConfigs { get; set; }

		public bool HasInventory(SpeedUpTokenType tokenType)
		{
			return SpeedUpTokenSetModel.Inventory.ContainsKey(tokenType);
		}

		public int GetInventoryAmount(SpeedUpTokenType tokenType)
		{
			return HasInventory(tokenType) ? SpeedUpTokenSetModel.Inventory[tokenType] : 0;
		}

		/// <summary>
		/// Looked up through GameConfigs by token type, not through the injected repository.
		/// </summary>
		public SpeedupTokenConfig GetDescription(SpeedUpTokenType tokenType)
		{
			return GameConfigs.Get<SpeedupTokenConfig, SpeedUpTokenType>(tokenType);
		}

		/// <summary>
		/// Creates the entry on the first add; otherwise adds count to the existing amount.
		/// </summary>
		public void AddTokens(SpeedUpTokenType tokenType, int count)
		{
			if (HasInventory(tokenType))
			{
				SpeedUpTokenSetModel.Inventory[tokenType] += count;
			}
			else
			{
				SpeedUpTokenSetModel.Inventory.Add(tokenType, count);
			}
			SaveSpeedUpTokenInventorySignal.Dispatch();
		}

		internal SpeedUpTargetType GetTarget()
		{
			return SpeedUpTokenSetModel.Target;
		}

		public TargetDescription GetTargetDescription()
		{
			return SpeedUpTokenSetModel.TargetDescription;
		}

		/// <summary>
		/// Appends one type per config in repository order without clearing the buffer, so the
		/// caller must clear or allocate it.
		/// </summary>
		public void GetTokenTypes(List<SpeedUpTokenType> buffer)
		{
			for (int i = 0; i < SpeedupTokenConfigs.Count(); i++)
			{
				var tokenConfig = SpeedupTokenConfigs[i];
				buffer.Add(tokenConfig.Type);
			}
		}
	}
}
