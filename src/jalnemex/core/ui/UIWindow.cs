/*
 * A Strange view for whole windows. Its Awake, OnEnable and Start skip the base View handling
 * unless a subclass overrides ShouldBubbleToContext to return true, which is false by default.
 * shouldRegister is fixed to true. SetState is empty here for subclasses to fill, and SetActive
 * records the flag and toggles the GameObject without rendering.
 */
using jalnemex.core.ui;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.core.ui
{
    public class UIWindow<T> : View, ISetState<T>
    {
        protected bool Active;
        public virtual IEventDispatcher<UIEventArgs> EventDispatcher { get; protected set; }

        public override bool shouldRegister => true;

        public virtual bool ShouldBubbleToContext => false;

        #region ISetState

        public virtual void SetState(T state)
        {
        }

        #endregion

        #region IActive

        public bool IsActive()
        {
            return Active;
        }

        public void SetActive(bool state)
        {
            Active = state;
            gameObject.SetActive(state);
        }

        #endregion

        #region Unity methods

        protected override void Awake()
        {
            if (ShouldBubbleToContext)
            {
                base.Awake();
            }
        }

        protected override void OnEnable()
        {
            if (ShouldBubbleToContext)
            {
                base.OnEnable();
            }
        }

        protected override void Start()
        {
            if (ShouldBubbleToContext)
            {
                base.Start();
            }
        }

        #endregion
    }
}
