/*
 * Shows a currency amount as text and as a fill bar, and counts up or down to each new value over
 * one second with a DOTween virtual float. The first value is written at once, with no tween.
 * Every later value starts a new tween from the amount shown so far and a punch-scale on the icon.
 * The maximum must be set before the amount, because the fill is computed from it on every update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyProgressView : MonoBehaviour
    {
        public TextMeshProUGUI Amount;
        public Image Icon;
        public Image Progress;

        /// <summary>
        /// Tweens of the displayed value and of the icon punch; the icon sequence is null whenever
        /// no punch is running.
        /// </summary>
        Sequence _sequence;
        Sequence _iconSequence;

        int currentValue;
        int maxAmount;

        /// <summary>
        /// False until the first amount is drawn, which lets the first value appear directly
        /// instead of counting up from zero.
        /// </summary>
        bool initialized = false;

        public void SetIcon(Sprite iconSprite)
        {
            Icon.sprite = iconSprite;
        }

        public void SetAmount(int amount, int maxAmount)
        {
            // The maximum is set first so that every fill computed during the tween uses the new
            // capacity.
            SetMaxAmount(maxAmount);
            SetAmount(amount);
        }

        public void SetAmount(int amount)
        {
            if (initialized)
            {
                if (_sequence != null)
                {
                    // Kill(false) stops the running count without jumping to its end, so the new
                    // tween starts from the value currently on screen.
                    _sequence.Kill(false);                    
                }
                _sequence = DOTween.Sequence();
                _sequence.Append(DOVirtual.Float(currentValue, amount, 1f, onVirtualUpdate));
                AnimateIcon();
            }
            else
            {
                onVirtualUpdate(amount);
                initialized = true;
            }
        }

        private void AnimateIcon()
        {
            // The null check stops overlapping punches: while one runs, repeated calls from each
            // tween update do nothing. On the first draw initialized is still false, so no punch
            // plays.
            if (_iconSequence == null && initialized)
            {
                _iconSequence = DOTween.Sequence();
                
                _iconSequence.Append(Icon.transform.DOPunchScale(Vector3.one * 0.5f, 1f, 7, 0.5f))
                    .OnKill(() => {
                        _iconSequence = null;
                        Icon.transform.localScale = Vector3.one;
                    });
            }
        }

        public void SetMaxAmount(int maxAmount)
        {
            this.maxAmount = maxAmount;
        }

        private void onVirtualUpdate(float value)
        {
            // The tweened float is truncated, so the text steps through whole numbers while
            // counting.
            currentValue = (int)value;
            Amount.text = currentValue.ToSpaceString();
            if (Progress != null)
            {                
                // The fill is the share of capacity, for example 250 of 1000 gives 0.25.
                Progress.fillAmount = (1.0f / (float)maxAmount) * (float)currentValue;
            }
            AnimateIcon();
        }

        private void OnDisable()
        {
            // Killing the punch here runs its OnKill callback, so a disabled panel does not keep
            // an enlarged icon.
            if (_iconSequence != null)
                _iconSequence.Kill(false);
        }
    }
}
