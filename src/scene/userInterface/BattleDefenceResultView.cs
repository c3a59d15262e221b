/*
 * Holds serialized references for a defence result view: two buttons, info and score texts, a
 * scroller content object and a BattleDefencePlayerPanel prefab.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleDefenceResultView : View
    {
        [SerializeField]
        private Button CloseButton;
        [SerializeField]
        private Button OkButton;
        [SerializeField]
        private TextMeshProUGUI InfoText;
        [SerializeField]
        private TextMeshProUGUI Score;
        [SerializeField]
        private GameObject ScrollerContent;
        [SerializeField]
        private BattleDefencePlayerPanel ScrollerPrefab;
    }
}
