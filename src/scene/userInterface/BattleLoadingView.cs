/*
 * Loading screen view whose only job is to set the text of its TextMeshPro loading label.
 */
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleLoadingView : View
    {
        [SerializeField] private TextMeshProUGUI LoadingText = default;

        public void SetLoadingText(string text)
        {
            LoadingText.text = text;
        }
    }
}
