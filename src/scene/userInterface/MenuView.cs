/*
 * Menu view that relays clicks on its game button into the GameButtonClicked Strange signal,
 * adding the click listener on enable and removing it on disable.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class MenuView : View
    {
        [SerializeField]
        private Button gameButton;

        public Signal GameButtonClicked = new Signal();
        
        private void OnEnable()
        {
            this.gameButton.onClick.AddListener(this.OnGameButtonClicked);
        }

        private void OnDisable()
        {
            this.gameButton.onClick.RemoveListener(this.OnGameButtonClicked);
        }

        private void OnGameButtonClicked()
        {
            // The public field can be reassigned, so a null check guards the dispatch.
            if (GameButtonClicked != null)
            {
                GameButtonClicked.Dispatch();
            }
        }
    }
}
