/*
 * View holding the text field for a generic entity description.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.core;
using jalnemex.strategy.scene;
using UnityEngine.UI;
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.core.ui;

public class GenericDescriptionPanelView : View
{
    [SerializeField] 
    private TextMeshProUGUI entityDescriptionText;
    
    /// <summary>
    /// The text is written through TrySetText rather than by assigning the text property directly.
    /// </summary>
    internal void SetEntityDescription(string description)
    {
        this.entityDescriptionText.TrySetText(description);
    }
}
}
