/*
 * A view of a list of items that takes new state, reports whether it is dirty and active, and
 * renders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.ui
{
    public interface IGroupView<T>
    {
        bool IsDirty { get; }

        void SetState(IList<T> viewDatas);

        bool IsActive();

        void SetActive(bool state);

        void Render();
    }
}
