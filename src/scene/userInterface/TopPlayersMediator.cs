/*
 * Mediator bound to the top players view; registration and removal do nothing.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
  public class TopPlayersMediator : Mediator
  {
    [Inject]
    public TopPlayersView view { get; set; }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }
  }
}
