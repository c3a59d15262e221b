/*
 * Records a purchase of the injected shield type so its cooldown can be tracked. A new purchase
 * model is added only when none exists for that type and the type's cooldown is nonzero. The
 * addition signal and the save are dispatched in every case.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
	public class AddShieldPurchaseModelCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public ShieldType ShieldType { get; set; }

		[Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

		[Inject] public ShieldPurchaseAddedSignal ShieldPurchaseAddedSignal { get; set; }

		public override void Execute ()
		{
			var instance = ShieldSetModel.GetShieldPurchaseModelByType (ShieldType); 

			var description = ShieldSetModel.GetShieldDescriptionByType (ShieldType);

			// A zero cooldown keeps no record, and an existing record for the type is never
			// replaced.
			if (instance == null && description.CooldownInHours != 0f)
			{
                var shieldPurchaseModel = new ShieldPurchaseMutableModel (ShieldType);

				ShieldSetModel.AddShieldPurchase (shieldPurchaseModel);
			}

			ShieldPurchaseAddedSignal.Dispatch ();

			SaveShieldSetModelSignal.Dispatch ();
		}
	}
}
