/*
 * Layout editing panel. It re-raises save clicks as SaveButtonClicked and creates EntityPanel
 * entries from a prefab under _content. The save listener is attached on enable and detached on
 * disable.
 */
using System;
using jalnemex.strategy.scene.userInterface.siteEdit;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class LayoutEditView : View
    {
        [SerializeField] private GameObject _prefab;
        [SerializeField] private Transform _content;
        [SerializeField] private Button _saveButton;
        public event Action SaveButtonClicked;
        protected override void OnEnable()
        {
            base.OnEnable();
            _saveButton.onClick.AddListener(OnSaveButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _saveButton.onClick.RemoveListener(OnSaveButtonClicked);
        }

        private void OnSaveButtonClicked()
        {
            SaveButtonClicked?.Invoke();
        }

        /// <summary>
        /// Parents the new object without keeping its world position, resets its local position to
        /// zero and its scale to one, and activates it in case the prefab is inactive. Returns the
        /// object's EntityPanel component, which is null if the prefab has none. The caller
        /// configures the returned panel.
        /// </summary>
        public EntityPanel CreateButton()
        {
            GameObject go = Instantiate(_prefab);
            go.transform.SetParent(_content, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            return go.GetComponent<EntityPanel>();
        }
    }
}
