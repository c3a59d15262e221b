/*
 * Builds one panel per call from a prefab under a shared parent, copying the prefab's local
 * position and scale, and sets either a new label or a count on it. A separate text field shows
 * plain debug text.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class HeadquartersUpgradeDescriptionPanelView : View
    {
        [SerializeField]
        private Text _debugText;

        [SerializeField]
        private GameObject _unlockedEntityPanelPrefab;

        [SerializeField]
        private Transform _panelParent;

        private readonly List<UnlockedEntityPanelView> _unlockedEntityPanels = new List<UnlockedEntityPanelView>();

        #region Public methods

        public void DisplayText(string text)
        {
            _debugText.text = text;
        }

        public void LoadUnlockedEntityPanel(Sprite sprite, int count, bool isNew, string newText)
        {
            var g = Instantiate(_unlockedEntityPanelPrefab);
            // SetParent keeps world position by default, so local position and scale are reset
            // from the prefab's own values.
            g.transform.SetParent(_panelParent);

            g.transform.localPosition = _unlockedEntityPanelPrefab.transform.localPosition;
            g.transform.localScale = _unlockedEntityPanelPrefab.transform.localScale;

            var panel = g.GetComponent<UnlockedEntityPanelView>();
            panel.SetSprite(sprite);

            // When isNew is true the count argument is ignored and only the label is shown.
            if (isNew)
                panel.ShowNew(newText);
            else
                panel.SetCount(count);

            _unlockedEntityPanels.Add(panel);
        }

        #endregion
    }
}
