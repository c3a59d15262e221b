/*
 * Top players view whose enable and disable handlers are empty.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
  public class TopPlayersView : View
  {
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
  }
}
