using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Asks for the player's name: confirm sets it, later postpones the question.
    /// </summary>
    public class PlayerNameView : SoundView
    {
        [SerializeField] public TMP_InputField NameInput;
        [SerializeField] public Button ConfirmButton;
        [SerializeField] public Button LaterButton;
        [SerializeField] public Button CloseButton;
    }
}
