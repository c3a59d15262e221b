using UnityEngine;

namespace jalnemex.core.ui
{
    public interface IUIView
    {
        /// <summary>
        /// True when the view needs to be drawn again with Render.
        /// </summary>
        bool IsDirty { get; }

        bool IsActive();

        void SetActive(bool state);

        void Render();
    }

    /// <summary>
    /// A view drawn from a state of type T.
    /// </summary>
    public interface IUIView<T> : IUIView, IHaveState<T>, ISetState<T>
    {
    }
}
