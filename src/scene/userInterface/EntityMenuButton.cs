using jalnemex.core.extensions;
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// One button of the entity menu. A click is sent as a CLICK event carrying the button's data,
    /// so the mediator reads the action from it.
    /// </summary>
    public class EntityMenuButton : UIView<EntityMenuButton.EntityButtonData>
    {
        [SerializeField] protected Button Button;
        [SerializeField] protected TextMeshProUGUI ActionText;
        [SerializeField] protected GameObject CostPanel;
        [SerializeField] protected TextMeshProUGUI CostText;
        [SerializeField] protected Image CurrencyIcon;
        [SerializeField] protected GameObject TimePanel;
        [SerializeField] protected TextMeshProUGUI TimeText;
        [SerializeField] protected GameObject MaxLevelPanel;
        [SerializeField] protected GameObject SecondaryStatePanel;
        [SerializeField] protected Color AffordableColor = Color.white;
        [SerializeField] protected Color UnaffordableColor = Color.red;

        private void Awake()
        {
            Button.TrySubscribe(this, "ENTITY_MENU_BUTTON", UIEvents.CLICK);
        }

        /// <summary>
        /// The cost shows unless the level is maxed or there is no cost; the time shows while it
        /// is set (a running boost) and the button is then not clickable.
        /// </summary>
        public override void Render()
        {
            ActionText.TrySetText(State.ActionText);
            var showCost = !State.LevelMaxReached && !State.Cost.IsNullOrEmpty();
            CostPanel.TrySetActive(showCost);
            CostText.TrySetText(State.Cost);
            CostText.TrySetColor(State.CanAfford ? AffordableColor : UnaffordableColor);
            CurrencyIcon.TrySetSprite(State.CurrencyIcon);
            var showTime = !State.Time.IsNullOrEmpty();
            TimePanel.TrySetActive(showTime);
            TimeText.TrySetText(State.Time);
            MaxLevelPanel.TrySetActive(State.LevelMaxReached);
            SecondaryStatePanel.TrySetActive(State.SecondaryState);
            Button.TrySetInteractable(!showTime);
        }

        /// <summary>
        /// A default (all-empty) value means the mediator filled nothing for the action.
        /// </summary>
        public struct EntityButtonData
        {
            public EntityActionType Action;
            public string ActionText;
            public Sprite CurrencyIcon;
            public string Cost;
            public string Time;
            public bool CanAfford;
            public bool LevelMaxReached;
            public bool SecondaryState;
            public bool Hidden;
        }
    }
}
