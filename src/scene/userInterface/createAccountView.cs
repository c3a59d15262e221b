/*
 * Account-creation view whose enable and disable hooks only call the base View versions, so it
 * behaves like a plain View.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine.Events;

    public class createAccountView : View
    {
        public createAccountView()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
    }
}
