/*
 * Reports clicks on a UI button by raising an event that carries the sound type chosen in the
 * inspector, so a subscriber can play the matching sound.
 */
using jalnemex.strategy.sound;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.userInterface
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private UISoundType _type;

        public event Action<UISoundType> ButtonClicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            ButtonClicked?.Invoke(_type);
        }
    }
}
