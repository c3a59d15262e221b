/*
 * Window holding the special offers list. SetState passes the panel list on to Group after the
 * base window receives the whole state. EventDispatcher builds a fresh proxy over the dispatchers
 * of Group and Main each time it is read.
 */
using System.Collections.Generic;
using jalnemex.core.ui;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
  public class SpecialOffersView : UIWindow<SpecialOffersView.ViewData>
  {
    public class ViewData
    {
      public List<SpecialOfferPanel.ViewData> PanelDatas;
    }

    public SpecialOffersMain Main;
    public SpecialOfferPanelGroup Group;

    public override IEventDispatcher<UIEventArgs> EventDispatcher
    {
      get
      {
        return new UIEventDispatcherProxy<UIEventArgs>
        {
          Dispatchers = new List<IEventDispatcher<UIEventArgs>>
          {
            Group.UIEventDispatcher,
            (IEventDispatcher<UIEventArgs>)Main.UIEventDispatcher
          }
        };
      }
    }

    public override void SetState(SpecialOffersView.ViewData state)
    {
      // The base call runs first, so the window's own state is set before the panel group is
      // updated.
      base.SetState(state);

      Group.SetState(state.PanelDatas);
    }
  }
}
