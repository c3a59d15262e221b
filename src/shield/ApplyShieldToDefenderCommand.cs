/*
 * After an attack, grants the defender an award shield, but only while no shield or guard is
 * active. It asks the model for an award that matches the attack's destruction and army values,
 * switches to the award's state, adds its hours and saves.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
	public class ApplyShieldToDefenderCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

		[Inject] public Attack Attack { get; set; }

		public override void Execute ()
		{
			var currentShield = ShieldSetModel.ShieldInstance;

			if (currentShield.ShieldStateType == ShieldStateType.None)
			{
				var shield = ShieldSetModel.GetShieldAwardDescription (Attack.Destruction, Attack.ArmyDeployed);

				// When no award matches, the state stays None and nothing is saved.
				if (shield != null)
				{
					var type = shield.ShieldType;

					if (type == ShieldStateType.Shield)
					{
						ShieldSetModel.ResetShieldInstance (ShieldCommandType.ToShield);
					}

					if (type == ShieldStateType.Guard)
					{
						ShieldSetModel.ResetShieldInstance (ShieldCommandType.ToGuard);
					}
                    
					// The hours go to the reference captured before any reset.
					currentShield.AddShieldTime (shield.DurationInHours);

                    SaveShieldSetModelSignal.Dispatch();
				}
			}
		}
	}
}
