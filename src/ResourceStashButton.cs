/*
 * Raises an event carrying the inspector-set currency type when a UI button is clicked, listening
 * to the button only while the component is enabled.
 */
using System;
using jalnemex.strategy.currency;
using UnityEngine;
using UnityEngine.UI;

public class ResourceStashButton : MonoBehaviour
{
    [SerializeField] 
    private CurrencyType _currencyType;

    [SerializeField] 
    private Button _openButton;
    
    public event Action<CurrencyType> OnOpenButtonClicked;

    private void OnEnable()
    {
        _openButton.onClick.AddListener(OnButtonClick);
    }

    private void OnDisable()
    {
        _openButton.onClick.RemoveListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        OnOpenButtonClicked?.Invoke(_currencyType);
    }
}
