/*
 * Applies a purchased shield type. It looks up the type's description and switches the shield
 * instance to Shield or Guard where needed. It then adds the description's hours to the shield
 * reference captured at the start. A type with no description does nothing, and nothing is saved
 * here.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
	public class AddPurchasedShieldCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public ShieldType ShieldType { get; set; }

		public override void Execute ()
		{
            var activeShield = ShieldSetModel.ShieldInstance;

			var purchasedShieldDescription = ShieldSetModel.GetShieldDescriptionByType (ShieldType); 

		    if (purchasedShieldDescription != null)
		    {
                var purchasedShieldStateType = purchasedShieldDescription.ShieldStateType;

                // A Shield purchase resets to Shield unless a Shield is already active; an active
                // Shield just gains time.
                if (purchasedShieldStateType == ShieldStateType.Shield && activeShield.ShieldStateType != ShieldStateType.Shield)
                {
                    ShieldSetModel.ResetShieldInstance(ShieldCommandType.ToShield);
                }

                // A Guard purchase starts a guard only from None. Over an existing Shield or Guard
                // it only adds time.
                if (purchasedShieldStateType == ShieldStateType.Guard && activeShield.ShieldStateType == ShieldStateType.None)
                {
                    ShieldSetModel.ResetShieldInstance(ShieldCommandType.ToGuard);
                }

                // This reads activeShield's state after any reset above. If that state is still
                // None, a Guard purchase adds no hours.
                if (purchasedShieldStateType != ShieldStateType.Guard || activeShield.ShieldStateType != ShieldStateType.None)
                {
                    activeShield.AddShieldTime(purchasedShieldDescription.DurationInHours);
                }
		    }
		}
	}
}
