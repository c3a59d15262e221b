/*
 * Mediator for the special quests popup. The CLOSE event hides the popup, and TO_MISSIONS hides it
 * and then opens the mission screen on the special quests tab. Subscriptions are made at
 * registration and cleared at removal.
 */
using jalnemex.core.ui;
using jalnemex.strategy.missions;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
  public class SpecialQuestsMediator : Mediator
  {
    [Inject]
    public SpecialQuestsView View { get; set; }

    [Inject]
    public UIControllerNew UIController { get; set; }

    [Inject]
    public Quests Quests { get; set; }
    
    private void OnMissionButtonClick()
    {
      HandleClose();
      Quests.OpenMissionScreen(MissionTabType.SpecialQuests);
    }

    private void HandleClose()
    {
      UIController.Hide(UserInterfaceStateType.SpecialQuests);
    }

    public override void OnRegister()
    {
      View.EventDispatcher.Subscribe("CLOSE", HandleClose);
      View.EventDispatcher.Subscribe("TO_MISSIONS", OnMissionButtonClick);
    }

    public override void OnRemove()
    {
      View.EventDispatcher.ClearListeners();
    }
  }
}
