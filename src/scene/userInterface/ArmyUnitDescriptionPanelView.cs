/*
 * View holding one text field for a unit's description, filled by its mediator.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.core;
using jalnemex.strategy.scene;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;

public class ArmyUnitDescriptionPanelView : View
{
    [SerializeField] 
    private TextMeshProUGUI entityDescriptionText;

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        
    }

    /// <summary>
    /// Overwrites the whole text; no formatting is applied.
    /// </summary>
    internal void SetEntityDescription(string description)
    {
        this.entityDescriptionText.text = description;
    }
}
}
