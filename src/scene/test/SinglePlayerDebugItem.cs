/*
 * One button row in the debug level list. SetData stores an ID and shows a name, and each click
 * raises OnButtonClick with that ID; the click listener is attached only while the component is
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.test
{
    
    public class SinglePlayerDebugItem : MonoBehaviour
    {
        [SerializeField]
        private Button button;

        [SerializeField]
        private Text textfield;

        /// <summary>
        /// Set by SetData; until then a click reports 0.
        /// </summary>
        private int ID;

        public event Action<int> OnButtonClick;
        
        private void OnEnable()
        {
            button.onClick.AddListener(OnButtonClicked);
        }

        private void OnDisable()
        {
            button.onClick.RemoveListener(OnButtonClicked);
        }

        private void OnButtonClicked()
        {
            if (OnButtonClick != null)
            {
                OnButtonClick(this.ID);
            }
        }

        internal void SetData(int id, string name)
        {
            ID = id;
            textfield.text = name;
        }
    }
}
