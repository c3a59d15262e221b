using System.Collections.Generic;
using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The menu of the selected entity: its head and one button a configured action. Hidden
    /// actions keep their button hidden; buttons beyond the data are hidden too.
    /// </summary>
    public class EntityMenuWindow : UIWindow<EntityMenuWindow.ViewData>
    {
        public EntityMenuMain Main;

        public List<EntityMenuButton> Buttons;

        protected IEventDispatcher<UIEventArgs> _eventDispatcher;

        /// <summary>
        /// Built once on first read; merges the events of the head and of every button.
        /// </summary>
        public override IEventDispatcher<UIEventArgs> EventDispatcher
        {
            get
            {
                if (_eventDispatcher == null)
                {
                    var dispatchers = new List<IEventDispatcher<UIEventArgs>> { Main.UIEventDispatcher };
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        dispatchers.Add(Buttons[i].UIEventDispatcher);
                    }

                    _eventDispatcher = new UIEventDispatcherProxy<UIEventArgs> { Dispatchers = dispatchers };
                }

                return _eventDispatcher;
            }
        }

        /// <summary>
        /// The button data are copied into the buttons, so the list may go back to its pool after.
        /// </summary>
        public override void SetState(ViewData state)
        {
            base.SetState(state);
            Main.SetState(state.MainMenuData);
            for (int i = 0; i < Buttons.Count; i++)
            {
                var button = Buttons[i];
                if (i >= state.ButtonCount || state.ButtonDatas[i].Hidden)
                {
                    button.TrySetGameObjectActive(false);
                    continue;
                }

                button.TrySetGameObjectActive(true);
                button.SetState(state.ButtonDatas[i]);
            }
        }

        public class ViewData
        {
            public EntityMenuMain.EntityMenuData MainMenuData;

            public List<EntityMenuButton.EntityButtonData> ButtonDatas;

            public int ButtonCount;
        }
    }
}
