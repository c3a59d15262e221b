using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// One troop type in the battle's troop bar: icon, count left, level and a frame when selected.
    /// A tap reports the panel, whose EntityId names the troop type's common entity.
    /// </summary>
    public class UnitPanel : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _troopIcon;
        [SerializeField] private TextMeshProUGUI _countText;
        [SerializeField] private TextMeshProUGUI _levelText;
        [SerializeField] private GameObject _selectedFrame;

        public event Action<UnitPanel> UnitPanelClicked;

        public int EntityId { get; private set; }

        private void Awake()
        {
            _button.onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            _button.onClick.RemoveListener(OnClick);
        }

        private void OnClick()
        {
            UnitPanelClicked?.Invoke(this);
        }

        public void Setup(BattleUnitsView.ViewData viewData)
        {
            EntityId = viewData.EntityId;
            _troopIcon.sprite = viewData.TroopIcon;
            _countText.text = string.Format("x{0}", viewData.Count);
            _levelText.text = viewData.Level.ToString();
            _selectedFrame.SetActive(viewData.Selected);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
