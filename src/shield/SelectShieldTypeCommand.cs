/*
 * Sets the selected shield type to the injected type, but only when the game configs hold a shield
 * config for that type. An unknown type leaves the previous selection unchanged.
 */
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.strategy.currency;
using jalnemex.core.persistance;

namespace jalnemex.strategy.shield
{
	public class SelectShieldTypeCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public ShieldType ShieldType { get; set; }

        [Inject] public GameConfigs GameConfigs { get; set; }

        public override void Execute ()
		{
            var shieldConfig = GameConfigs.Get<ShieldImmutableModel, ShieldType>(this.ShieldType, null);

            if(shieldConfig != null)
            {
                ShieldSetModel.SelectedShieldType = this.ShieldType;
            }
		}
	}
}
