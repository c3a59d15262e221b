/*
 * Window for the special quests popup. It exposes SpecialQuestsMain's dispatcher as its own event
 * source and returns true for ShouldBubbleToContext.
 */
using jalnemex.core.ui;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
  public class SpecialQuestsView : UIWindow<SpecialQuestsView.ViewData>
  {
    public class ViewData
    {
      public SpecialQuestsMain.ViewData MainData;
    }

    [SerializeField] public SpecialQuestsMain SpecialQuestsMain;

    public override bool ShouldBubbleToContext => true;

    public override IEventDispatcher<UIEventArgs> EventDispatcher => SpecialQuestsMain.UIEventDispatcher;
  }
}
