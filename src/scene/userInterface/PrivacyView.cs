using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The privacy policy notice; it stays until the policy is accepted.
    /// </summary>
    public class PrivacyView : SoundView
    {
        [UnityEngine.SerializeField] public Button AcceptButton;
    }
}
