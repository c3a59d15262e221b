/*
 * Registers with the hint service every Hintable under this object, including inactive ones, as
 * soon as the mediator is registered, and can unregister the same set later.
 */
using jalnemex.strategy.missions;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class UIMediator : Mediator
    {
        private Hintable[] _hints;


        [Inject]
        public HintService HintService { get; set; }

        public override void OnRegister()
        {
            RegisterHints();
        }

        public void RegisterHints()
        {
            // The array is cached so that RemoveHints unregisters exactly the hints found here.
            _hints = GetComponentsInChildren<Hintable>(true);

            if (_hints != null)
            {
                // Every hint is registered (with false) before any is updated, so each Update call
                // runs with the whole set already known to the service.
                for (int i = 0; i < _hints.Length; i++)
                {
                    HintService.Register(_hints[i], false);
                }

                for (int i = 0; i < _hints.Length; i++)
                {
                    HintService.Update(_hints[i]);
                }
            }
        }

        public void RemoveHints()
        {
            if (_hints != null)
            {
                for (int i = 0; i < _hints.Length; i++)
                {
                    HintService.Unregister(_hints[i]);
                }
            }
        }
    }
}
