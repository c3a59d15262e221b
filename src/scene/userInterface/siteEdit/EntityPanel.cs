/*
 * A clickable palette entry that remembers one EntityType and raises OnClick with it when its
 * button is pressed. The button listener is attached only while the object is enabled. SetIcon
 * loads a sprite from Resources by path, while SetText hides the image and shows a name instead.
 */
using System;
using jalnemex.strategy.entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface.siteEdit {
    public class EntityPanel : MonoBehaviour {
        [SerializeField] private Image Image;
        [SerializeField] private TextMeshProUGUI AmountRemaining;
        [SerializeField] private TextMeshProUGUI Level;
        [SerializeField] private Button Button;
        [SerializeField] private TextMeshProUGUI Name;

        private EntityType _entityType;

        public event Action<EntityType> OnClick;
        
        private void OnEnable() {
            Button.onClick.AddListener(OnButtonClicked);
        }
        
        private void OnDisable() {
            Button.onClick.RemoveListener(OnButtonClicked);
        }
        
        /// <summary>
        /// Does nothing when there are no subscribers. The type sent is whatever SetType last
        /// stored, or the enum's default value if SetType was never called.
        /// </summary>
        private void OnButtonClicked() {
            if(OnClick != null) {
                OnClick(_entityType);
            }
        }
        
        public void SetType(EntityType entityType) {
            _entityType = entityType;
        }

        /// <summary>
        /// Resources.Load returns null when no sprite exists at the path, which leaves the image
        /// without a sprite.
        /// </summary>
        public void SetIcon(string path) {
            Image.sprite = Resources.Load<Sprite>(path);
        }

        public void SetText(string name) {
            Image.gameObject.SetActive(false);
            Name.text = name;
        }
    }
}
