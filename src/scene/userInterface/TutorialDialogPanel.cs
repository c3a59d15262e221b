/*
 * Dialog panel with a character and a speech bubble: SetText only replaces the text, while
 * UpdateText also restarts the character's talk animation and replays the bubble pop. The
 * animators are cached in Awake, so UpdateText relies on Awake having run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
    public class TutorialDialogPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI DialogText;

        [SerializeField]
        private GameObject Character;

        [SerializeField]
        private GameObject Dialog;

        private Animator _characterAnimator;
        private Animator _dialogAnimator;
        
        public void Awake()
        {
            _characterAnimator = Character.GetComponent<Animator>();
            _dialogAnimator = Dialog.GetComponent<Animator>();
        }

        public void SetText(string text)
        {
            DialogText.text = text;
        }

        public void UpdateText(string text)
        {
            _characterAnimator.Play("Tutorial_Man_Idle_Talk");
            // Rebind resets the bubble animator to its default state, so the pop plays from the
            // start even if it is already in that state.
            _dialogAnimator.Rebind();
            _dialogAnimator.Play("Tutorial_Bubble_Pop");
            DialogText.text = text;
        }
    }
}
