/*
 * View for the character dialog; it passes text to the tutorial dialog panel and exposes the
 * background button that the mediator listens to.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class CharacterDialogView : View
    {
        [SerializeField]
        public TutorialDialogPanel TutorialDialogPanel;

        [SerializeField]
        public Button BackgroundButton;

        public void Setup(string text)
        {
            TutorialDialogPanel.SetText(text);
        }

        public void UpdateText(string text)
        {
            TutorialDialogPanel.UpdateText(text);
        }
    }
}
