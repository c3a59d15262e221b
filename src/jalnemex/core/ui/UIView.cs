/*
 * Base class for UI elements with a dirty-flag render cycle: a state change sets IsDirty, and
 * Unity's Update calls Render once and clears the flag. The event dispatcher is created on first
 * access.
 */
using jalnemex.core.ui;
using UnityEngine;
using UnityEngine.Events;

namespace jalnemex.core.ui
{
    public abstract partial class UIView : MonoBehaviour, IUIView
    {
        protected bool Active;
        private UIEventDispatcher<UIEventArgs> _uiEventDispatcher;

        #region ISetState

        public bool IsDirty { get; protected set; }
        public UIEventDispatcher<UIEventArgs> UIEventDispatcher
        {
            get
            {
                if (_uiEventDispatcher == null)
                {
                    _uiEventDispatcher = new UIEventDispatcher<UIEventArgs>();
                }

                return _uiEventDispatcher;
            }
        }

        #endregion

        public abstract void Render();

        #region IActive

        public bool IsActive()
        {
            return Active;
        }

        /// <summary>
        /// Renders at once when dirty but leaves IsDirty set, so if the object stays active, Update
        /// renders again on the next frame.
        /// </summary>
        public void SetActive(bool state)
        {
            this.Active = state;
            if (IsDirty)
            {
                Render();
            }
            gameObject.SetActive(state);
        }

        #endregion

        #region Unity methods

        private void Update()
        {
            // Unity calls Update only while the object is active, so changes made while hidden are
            // rendered after reactivation.
            if (IsDirty)
            {
                this.Render();
                this.IsDirty = false;
            }
        }

        #endregion
    }
}
