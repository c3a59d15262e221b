/*
 * Builds research panels from a prefab under a shared parent and forwards each panel's info-button
 * click through its own InfoButtonClicked event. The panels it created are kept in a list so their
 * click subscriptions can be removed while the view is disabled and restored when it is enabled
 * again.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class LaboratoryUpgradeDescriptionPanelView : View
    {
        [SerializeField]
        private GameObject _unlockedResearchPanelPrefab;

        [SerializeField]
        private Transform _panelParent;

        private readonly List<UnlockedResearchPanelView> _unlockedResearchPanels = new List<UnlockedResearchPanelView>();

        public event Action<ResearchType, EntityType> InfoButtonClicked;

        #region Public methods

        public void LoadUnlockedEntityPanel(Sprite sprite, string description, ResearchType type, EntityType armyType)
        {
            var instance = Instantiate(_unlockedResearchPanelPrefab);
            instance.transform.SetParent(_panelParent);

            // Reset after SetParent, which keeps world position, so the panel takes the prefab's
            // local position and scale.
            instance.transform.localPosition = _unlockedResearchPanelPrefab.transform.localPosition;
            instance.transform.localScale = _unlockedResearchPanelPrefab.transform.localScale;

            var researchPanel = instance.GetComponent<UnlockedResearchPanelView>();
            researchPanel.SetSprite(sprite);
            researchPanel.SetDescription(description);
            researchPanel.SetResearch(type, armyType);
            // Each panel is subscribed here, unsubscribed in OnDisable and subscribed again in
            // OnEnable.
            researchPanel.InfoButtonClicked += HandleInfoButtonClicked;

            _unlockedResearchPanels.Add(researchPanel);
        }


        #endregion

        private void HandleInfoButtonClicked(ResearchType type, EntityType armyType)
        {
            // With no subscriber the event is null and Invoke would throw.
            if (InfoButtonClicked != null)
                InfoButtonClicked.Invoke(type, armyType);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            for(int i = 0; i < _unlockedResearchPanels.Count; i++)
            {
                // Removing first means a panel that is already subscribed, such as one loaded
                // while enabled, is not subscribed twice.
                _unlockedResearchPanels[i].InfoButtonClicked -= HandleInfoButtonClicked;
                _unlockedResearchPanels[i].InfoButtonClicked += HandleInfoButtonClicked;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            for(int i = 0; i < _unlockedResearchPanels.Count; i++)
            {
                // A disabled view stops forwarding clicks until it is enabled again.
                _unlockedResearchPanels[i].InfoButtonClicked -= HandleInfoButtonClicked;
            }
        }
    }
}
