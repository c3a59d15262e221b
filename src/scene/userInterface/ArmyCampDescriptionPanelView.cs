/*
 * Shows battle unit entries in a fixed array of serialized troop panels and re-raises each panel's
 * remove click as one RemoveButtonClicked event.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyCampDescriptionPanelView : View
    {
        [SerializeField] private SmallTroopPanel[] _armyCampTroopPanels;

        public event Action<int> RemoveButtonClicked;

        /// <summary>
        /// Data beyond the number of panels is dropped. Then only panels with an index below
        /// data.Count stay active. For example, with 3 panels and 2 entries, panels 0 and 1 are
        /// filled and shown, and panel 2 is hidden.
        /// </summary>
        public void UpdateData(List<QueueItem.ViewData> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                var viewData = data[i];
                
                if (_armyCampTroopPanels.Length > i)
                {
                    _armyCampTroopPanels[i].Initialize(viewData);
                }
            }

            for (var i = 0; i < _armyCampTroopPanels.Length; i++)
            {
                _armyCampTroopPanels[i].gameObject.SetActive(i < data.Count);
            }
        }

        /// <summary>
        /// Subscribes on enable and unsubscribes on disable, so a panel never holds more than one
        /// handler from this view.
        /// </summary>
        private void OnEnable()
        {
            for (var i = 0; i < _armyCampTroopPanels.Length; i++)
            {
                _armyCampTroopPanels[i].RemoveButtonClicked += HandleRemoveButtonClicked;
            }
        }

        private void OnDisable()
        {
            for (var i = 0; i < _armyCampTroopPanels.Length; i++)
            {
                _armyCampTroopPanels[i].RemoveButtonClicked -= HandleRemoveButtonClicked;
            }
        }
        
        private void HandleRemoveButtonClicked(int entityID)
        {
            RemoveButtonClicked?.Invoke(entityID);
        }
    }
}
