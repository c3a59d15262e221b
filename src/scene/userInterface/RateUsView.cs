using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Asks the player to rate the game in the store.
    /// </summary>
    public class RateUsView : SoundView
    {
        [UnityEngine.SerializeField] public Button RateButton;
        [UnityEngine.SerializeField] public Button LaterButton;
        [UnityEngine.SerializeField] public Button CloseButton;
        [UnityEngine.SerializeField] public Button BackgroundButton;
    }
}
