/*
 * Shows one troop's picture with an info button and reports clicks through InfoButtonClicked,
 * passing the entity type last given to SetType. The button listener is added in OnEnable and
 * removed in OnDisable, so each enable cycle registers it once.
 */
using System;
using jalnemex.strategy.entity;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class TrainingCenterUpgradePanel : MonoBehaviour
    {
        [SerializeField] public Image TroopImage;
        [SerializeField] public Button InfoButton;
        public Action<EntityType> InfoButtonClicked;

        private EntityType entityType;

        private void OnEnable()
        {
            this.InfoButton.onClick.AddListener(OnInfoButtonClick);
        }

        private void OnDisable()
        {
            this.InfoButton.onClick.RemoveListener(OnInfoButtonClick);
        }

        private void OnInfoButtonClick()
        {
            // With no subscriber the click is simply dropped.
            if (this.InfoButtonClicked != null)
            {
                this.InfoButtonClicked.Invoke(this.entityType);
            }
        }

        public void SetTroopImage(Sprite icon)
        {
            this.TroopImage.sprite = icon;
        }

        public void SetType(EntityType entityType)
        {
            this.entityType = entityType;
        }
    }
}
