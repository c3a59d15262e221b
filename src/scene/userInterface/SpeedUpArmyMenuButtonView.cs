/*
 * A button view that forwards clicks as the Clicked event and shows or hides itself as a whole.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.mediation.impl;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class SpeedUpArmyMenuButtonView : View
    {
        public event Action Clicked;
        [SerializeField]
        private Button button;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            button.onClick.AddListener(OnClick);
        }

        protected override void OnDisable()
        {
            button.onClick.RemoveListener(OnClick);
            base.OnDisable();
        }

        private void OnClick()
        {
            if (Clicked != null)
            {
                Clicked();
            }
        }

        /// <summary>
        /// Hiding deactivates the GameObject, which runs OnDisable and detaches the click listener
        /// until the button is shown again.
        /// </summary>
        internal void SetVisibility(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }
    }
}
