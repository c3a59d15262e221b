/*
 * Lets callers grant shield hours directly, outside the purchase and award flows. AddShieldTime
 * moves the instance toward Shield and adds the hours if the captured shield is no longer None. It
 * then dispatches a save and a request for defenses.
 */
using UnityEngine;
using jalnemex.strategy.http;

namespace jalnemex.strategy.shield
{
    /// <summary>
    /// This controller manages manual calls that affect the shield model.
    /// </summary>
    public class ShieldController
    {
        #region Injection

        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }
        [Inject] public RequestGetDefensesSignal RequestGetDefensesSignal { get; set; }

        #endregion

        #region Construction

        [PostConstruct]
        private void PostConstruct()
        {
        }

        #endregion

        #region Public Methods

        public void AddShieldTime(float durationInHours)
        {
            var activeShield = ShieldSetModel.ShieldInstance;

            // The checks below use the reference captured above, read after each reset. A reset
            // that changes this same object therefore changes what the later checks see.
            if (activeShield.ShieldStateType != ShieldStateType.Shield)
            {
                ShieldSetModel.ResetShieldInstance(ShieldCommandType.ToShield);
            }

            // Reached when the state is still None after the Shield reset, in which case Guard is
            // tried instead.
            if (activeShield.ShieldStateType == ShieldStateType.None)
            {
                ShieldSetModel.ResetShieldInstance(ShieldCommandType.ToGuard);
            }

            if (activeShield.ShieldStateType != ShieldStateType.None)
            {
                activeShield.AddShieldTime(durationInHours);
            }

            // The save and the defenses request are both dispatched even when no hours were added.
            SaveShieldSetModelSignal.Dispatch();

            RequestGetDefensesSignal.Dispatch();
        }

        #endregion
    }
}
