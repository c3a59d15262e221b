/*
 * The generic half of UIView that holds typed state. SetState stores a new value and marks the
 * view dirty only when object.Equals reports a difference, so assigning an equal value does not
 * cause a re-render on the next Update.
 */
using jalnemex.core.ui;
using UnityEngine;
using UnityEngine.Events;

namespace jalnemex.core.ui
{
    public abstract partial class UIView<T> : UIView, IUIView<T>
    {
        public T State { get; set; }

        #region ISetState

        public virtual void SetState(T state)
        {
            if (object.Equals(State, state))
            {
                return;
            }

            this.State = state;
            this.IsDirty = true;
        }

        #endregion
    }
}
