/*
 * Null-tolerant setters for Unity UI and TextMeshPro components. Each one returns without effect
 * when the target is null and writes the property only when the new value differs from the current
 * one.
 */
using jalnemex.core.extensions;
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.core.ui
{
    public static class UnityUiExtensions
    {
        public static void TrySetText(this TextMeshProUGUI textUi, string text)
        {
            if (textUi == null)
            {
                return;
            }

            // A null text is ignored rather than clearing the label; pass an empty string to clear
            // it.
            if (text == null)
            {
                return;
            }

            if (textUi.text == text)
            {
                return;
            }

            textUi.text = text;
        }

        public static void TrySetColor(this TextMeshProUGUI textUi, Color color)
        {
            if (textUi == null)
            {
                return;
            }

            if (textUi.color == color)
            {
                return;
            }

            textUi.color = color;
        }

        public static void TrySetSprite(this Image image, Sprite sprite)
        {
            if (image == null)
            {
                return;
            }

            if (image.sprite == sprite)
            {
                return;
            }

            image.sprite = sprite;
        }
        public static void TrySetActive(this GameObject gameObject, bool state)
        {
            if (gameObject == null)
            {
                return;
            }

            // Compares activeSelf, not activeInHierarchy, so an object under an inactive parent
            // counts as already active if its own flag is set.
            if (gameObject.activeSelf == state)
            {
                return;
            }

            gameObject.SetActive(state);
        }
        
        /// <summary>
        /// Acts on the component's whole GameObject, so hiding a Text this way hides every sibling
        /// component on that object too.
        /// </summary>
        public static void TrySetGameObjectActive(this Component component, bool state)
        {
            if (component == null)
            {
                return;
            }

            var gameObject = component.gameObject;

            TrySetActive(gameObject, state);
        }

        public static void TrySetInteractable(this Button button, bool state)
        {
            if (button == null)
            {
                return;
            }

            if (button.interactable == state)
            {
                return;
            }

            button.interactable = state;
        }
    }
}
