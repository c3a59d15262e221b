/*
 * Links DisplayMessageSignal to an AlertSetView. While the mediator is registered, each dispatched
 * text and alert type goes straight to View.SetMessage.
 */
using strange.extensions.mediation.impl;
using jalnemex.strategy.alerts;

namespace jalnemex.strategy.scene.userInterface
{
    public class AlertSetMediator : Mediator
    {
        [Inject] public AlertSetView View { get; set; }
        [Inject] public DisplayMessageSignal DisplayMessageSignal { get; set; }

        public override void OnRegister()
        {
            DisplayMessageSignal.AddListener(HandleDisplayMessageSignal);
        }

        /// <summary>
        /// Removing the listener here stops the signal from calling into a view that has been
        /// removed.
        /// </summary>
        public override void OnRemove()
        {
            DisplayMessageSignal.RemoveListener(HandleDisplayMessageSignal);
        }

        private void HandleDisplayMessageSignal(string alertText, AlertType alertType)
        {
            View.SetMessage(alertText, alertType);
        }
    }
}
