/*
 * Shows one selectable shield entry in the shield info panel. SetShieldInfo gives it a shield
 * type, a name and an icon, a click sends that type through ShieldInfoSignal, and SetActive
 * restyles it once it is told which type is selected. The click listener is attached only while
 * the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using strange.extensions.signal.impl;
using jalnemex.strategy.shield;
using jalnemex.strategy.scene.userInterface;

public class ShieldInfoButton : MonoBehaviour
{
    [SerializeField] private Button _infoButton;
    [SerializeField] private TextMeshProUGUI _shieldName;
    [SerializeField] private Image _shieldIcon;
    [SerializeField] private Transform _shieldTransform;
    [SerializeField] public Vector3 Scale;
    [SerializeField] public Color Nonactive;

    ShieldStateType _state;
    string _name;
    public Signal<ShieldStateType> ShieldInfoSignal = new Signal<ShieldStateType>();


    void OnEnable()
    {
        _infoButton.onClick.AddListener(OnInfoButtonClick);
    }

    void OnDisable()
    {
        _infoButton.onClick.RemoveListener(OnInfoButtonClick);
    }

    internal void SetShieldInfo(ShieldInfoViewData shieldData)
    {
        _state = shieldData.ShieldType;
        _name = shieldData.Name;
        SetIcoSprite(shieldData.Icon);
    }


    void OnInfoButtonClick()
    {
        if (ShieldInfoSignal != null)
            ShieldInfoSignal.Dispatch(_state);
    }

    public void SetActive(ShieldStateType type)
    {
        // Only the button whose own type matches the selected type is drawn white at unit scale
        // with its name shown; each other button gets the Nonactive tint, the Scale size and an
        // empty name.
        _shieldIcon.color = _state == type ? Color.white : Nonactive;
        _shieldTransform.localScale = _state == type ? Vector3.one : Scale;
        SetName(_state == type ? _name : string.Empty);
    }


    void SetName(string name)
    {
        _shieldName.text = name;
    }

    void SetIcoSprite(string path)
    {
        _shieldIcon.sprite = Resources.Load<Sprite>(path);
    }
}
