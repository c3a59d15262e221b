using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Confirms that a bought offer has been delivered.
    /// </summary>
    public class PurchaseSuccessView : SoundView
    {
        [UnityEngine.SerializeField] public Button OkButton;
        [UnityEngine.SerializeField] public Button CloseButton;
        [UnityEngine.SerializeField] public Button BackgroundButton;
    }
}
