/*
 * A shop category panel that creates entity buttons inside a container from a prefab. It exposes
 * menu and close clicks as plain C# events. The mediator reads Category, calls CreateButton for
 * each entity, and replaces soundScripts afterwards.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopEntityGroupView : SoundView
    {
        [SerializeField] public GameObject buttonPrefab;
        [SerializeField] public Transform buttonContainer;

        [SerializeField] Button menuButton;
        [SerializeField] Button closeButton;
        [SerializeField] TextMeshProUGUI HeaderText;

        [Header("Shop Category type")]
        [SerializeField] public ShopCategory Category;

        public event Action MenuButtonClicked;
        public event Action CloseButtonClicked;

        /// <summary>
        /// Listeners are added on enable and removed on disable, so enabling the panel again does
        /// not stack duplicate handlers.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            menuButton.onClick.AddListener(OnMenuButtonClicked);
            closeButton.onClick.AddListener(OnCloseButtonClicked);
        }

        void OnDisable()
        {
            menuButton.onClick.RemoveListener(OnMenuButtonClicked);
            closeButton.onClick.RemoveListener(OnCloseButtonClicked);
        }

        /// <summary>
        /// Raises the event only when there is a subscriber.
        /// </summary>
        void OnMenuButtonClicked()
        {
            if (MenuButtonClicked != null)
                MenuButtonClicked();
        }

        void OnCloseButtonClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked();
        }

        public void SetHeader(string text)
        {
            HeaderText.text = text;
        }

        public ShopEntityButton CreateButton()
        {
            var instanceObject = Instantiate(buttonPrefab) as GameObject;
            // Passing false keeps the prefab's local layout relative to the container instead of
            // its world position.
            instanceObject.transform.SetParent(buttonContainer, false);

            // Returns the ShopEntityButton component of the new instance. Unity gives null if the
            // prefab does not have one.
            var button = instanceObject.GetComponent<ShopEntityButton>();

            return button;
        }
    }
}
