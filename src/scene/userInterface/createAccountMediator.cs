/*
 * Mediator for the account-creation view; it receives the view by injection, and its registration
 * and removal hooks do nothing.
 */
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;

    public class createAccountMediator : Mediator
    {
        [Inject]
        public createAccountView View { get; set; }

        public createAccountMediator() { }

        public override void OnRegister()
        {

        }

        public override void OnRemove()
        {

        }
    }
}
