/*
 * Drives a two-slot special-offer banner whose animator alternates between the states Swap1 and
 * Swap2. Update watches layer 0, and once the tracked state is 10% played it flips the tracked
 * name and raises OnLoadNext so listeners can fill the slot coming into view. SetIcon and SetTheme
 * use the tracked name to tell the current left/right image from the next one. ResetAnimator
 * restarts both the animator and that tracking. Button clicks are forwarded as OnClick while the
 * component is enabled.
 */
using System;
using jalnemex.core.ui;
using jalnemex.strategy.scene.userInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOffersHomePanel : MonoBehaviour
{
    public event Action OnClick;
    public event Action OnLoadNext;
    
    [SerializeField] private Button _button;
    [SerializeField] private TextMeshProUGUI _timerText;

    [SerializeField] public Image IconLeft;
    [SerializeField] public Image IconRight;
    [SerializeField] public Image BackgroundLeft;
    [SerializeField] public Image BackgroundRight;
    
    [SerializeField] public Sprite RedBackground;
    [SerializeField] public Sprite BlueBackground;
    
    [SerializeField] public Sprite DefaultSprite;
    
    [SerializeField] public Animator Animator;
    

    private const string State1 = "Swap1";
    private const string State2 = "Swap2";
    /// <summary>
    /// Name of the animator state the panel expects next; it decides which slot counts as current.
    /// </summary>
    private string _currState = State1;
    
    private void OnEnable()
    {
        _button.onClick.AddListener(OnButtonClick);
    }

    private void OnDisable()
    {
        _button.onClick.RemoveListener(OnButtonClick);
    }

    public void ResetAnimator()
    {
        _currState = State1;
        Animator.Rebind();
    }

    private void Update()
    {
        if (Animator.enabled)
        {
            var state = Animator.GetCurrentAnimatorStateInfo(0);
            if (state.IsName(_currState) && state.normalizedTime >= .1f)
            {
                // Flipping the name makes the check wait for the other state, so OnLoadNext fires
                // once per swap rather than on every frame past 10%.
                _currState = _currState == State1 ? State2 : State1;
                OnLoadNext?.Invoke();
            }
        }
    }

    private void OnButtonClick() => OnClick?.Invoke();

    public void UpdateTimer(string text) => _timerText.text = text;

    public void SetIcon(Sprite iconSprite, bool next)
    {
        Image icon = null;
        if (next)
        {
            // While Swap1 is tracked, the right images are the next slot and the left ones the
            // current slot; Swap2 reverses this. A null sprite falls back to DefaultSprite.
            icon = _currState == State1 ? IconRight : IconLeft;
        }
        else
        {
            icon = _currState == State1 ? IconLeft : IconRight;
        }
        icon.sprite = iconSprite != null ? iconSprite : DefaultSprite;
    }
    public void SetIconState(bool state)
    {
        IconRight.TrySetGameObjectActive(state);
        IconLeft.TrySetGameObjectActive(state);
    }

    public void SetTheme(SpecialOfferThemeType theme, bool next)
    {
        Image background = null;
        if (next)
        {
            background = _currState == State1 ? BackgroundRight : BackgroundLeft;
        }
        else
        {
            background = _currState == State1 ? BackgroundLeft : BackgroundRight;
        }
        background.sprite = (theme == SpecialOfferThemeType.Blue) ? BlueBackground : RedBackground;       
    }
}
