/*
 * Clears the active shield. A Shield state is reset through the instance's own ResetShield, and
 * any other state goes through the model's reset to None. Afterwards a save is dispatched and
 * ShieldRemovedSignal fires. With no instance, nothing happens.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
	/// <summary>
	/// Removes the shield.
	/// </summary>
	public class RemoveActiveShieldCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public ShieldRemovedSignal ShieldRemovedSignal { get; set; }

		[Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

        [Inject] public ExecuteShieldStateTransitionSignal ExecuteShieldStateTransitionSignal { get; set; }

		public override void Execute ()
		{
			var activeShield = ShieldSetModel.ShieldInstance;

			if (activeShield != null)
			{
                if (activeShield.ShieldStateType == ShieldStateType.Shield)
                {
                    activeShield.ResetShield();
                }

                else
			    {
			        ShieldSetModel.ResetShieldInstance(ShieldCommandType.ToNone);
			    }

                // The save is dispatched before the removal signal, so listeners run after the
                // save request.
                SaveShieldSetModelSignal.Dispatch();

			    ShieldRemovedSignal.Dispatch();
			}
		}
	}
}
