/*
 * A level-up popup split into a StrangeIoC mediator and view. When the mediator is registered, it
 * hooks the background button to hide the VipLevelUp UI state and writes the current VIP level
 * into the view. OnRemove detaches the button listener.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.vip.view
{
    public class VipLevelUpMediator : Mediator
    {
        [Inject]
        public VipLevelUpView View { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        public override void OnRegister()
        {
            View.BackgroundButton.onClick.AddListener(HandleClose);

            // Reads the level once, when the mediator is registered; it is not refreshed
            // afterwards.
            View.SetDescription(VipService.GetVipLevel());
        }

        public override void OnRemove()
        {
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.VipLevelUp);
        }
    }

    public class VipLevelUpView : View
    {
       [SerializeField]
       public Button BackgroundButton;

       [SerializeField]
       private TextMeshProUGUI Description;

       public void SetDescription(int level)
       {
           // The level is shown as plain integer text.
           Description.text = level.ToString();
       }
    }
}
