/*
 * Root view of the battle selection screen: it holds the close button and the two tab views, and
 * it inherits the ButtonClicked sound event that its mediator relays.
 */
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionView : SoundView
    {
        [SerializeField]
        public Button CloseButton;

        [SerializeField]
        public BattleSelectionSinglePlayerView SinglePlayerView;

        [SerializeField]
        public BattleSelectionMultiplayerView MultiplayerView;
        
    }
}
