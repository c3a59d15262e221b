/*
 * Exposes the popup's cancel, background and accept buttons for a mediator to wire up; its enable
 * and disable overrides only call the SoundView base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class InventoryConfirmationView : SoundView
    {
        [SerializeField]
        public Button CancelButton;
        
        [SerializeField]
        public Button BackgroundButton;
        
        [SerializeField]
        public Button AcceptButton;
        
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
