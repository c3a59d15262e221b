/*
 * Binds a list of data items to a fixed list of child UIView elements: item i goes to element i,
 * and elements past the data count are hidden. On Awake it gathers each element's dispatcher into
 * a proxy, so subscribing on the group subscribes to every child. Render is empty here, and
 * SetActive calls it only when IsDirty is set, which this class never does itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace jalnemex.core.ui
{
    public class UIGroupView<T> : MonoBehaviour, IGroupView<T>
    {
        public List<UIView> Elements;
        public bool IsDirty { get; protected set; }
        protected bool Active;

        public IEventDispatcher<UIEventArgs> UIEventDispatcher;

        #region IActive

        public bool IsActive()
        {
            return Active;
        }

        public void SetActive(bool state)
        {
            Active = state;
            if (IsDirty)
            {
                Render();
            }

            gameObject.SetActive(state);
        }

        #endregion

        #region ISetViewData

        /// <summary>
        /// Example: with 5 elements and 3 items, elements 3 and 4 are deactivated and elements 0 to
        /// 2 are activated and given their data. With 2 elements and 4 items, items 2 and 3 are
        /// dropped by the early return.
        /// </summary>
        public virtual void SetState(IList<T> viewDatas)
        {
            var elements = Elements;
            for (var viewIndex = 0; viewIndex < elements.Count; viewIndex++)
            {
                if (viewIndex < viewDatas.Count)
                {
                    continue;
                }

                var view = elements[viewIndex];
                view.SetActive(false);
            }

            for (var dataIndex = 0; dataIndex < viewDatas.Count; dataIndex++)
            {
                if (elements.Count <= dataIndex)
                {
                    return;
                }

                var elementView = elements[dataIndex];

                // Each element must implement IUIView<T>; otherwise this cast throws
                // InvalidCastException.
                var view = (IUIView<T>) elementView;

                if (elementView != null)
                {
                    elementView.TrySetGameObjectActive(true);
                }


                var data = viewDatas[dataIndex];
                view.SetState(data);
            }
        }

        #endregion

        public virtual void Render()
        {
        }

        #region Unity methods

        private void Awake()
        {
            // Reads Elements during Awake, so the list must already be filled, typically from the
            // inspector. Each element's dispatcher is created lazily by UIView's getter.
            var list = new List<IEventDispatcher<UIEventArgs>>();
            for (int i = 0; i < Elements.Count; i++)
            {
                var view = Elements[i];
                list.Add((IEventDispatcher<UIEventArgs>) view.UIEventDispatcher);
            }

            UIEventDispatcher = new UIEventDispatcherProxy<UIEventArgs>()
            {
                Dispatchers = list,
            };
        }

        #endregion
    }
}
