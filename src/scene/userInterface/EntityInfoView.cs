/*
 * View for the entity info window: it fills the icon and header texts, toggles the troop and
 * statistics sub-panels, and raises CloseButtonClicked from either the close button or the
 * background button. Listeners are attached in OnEnable and removed in OnDisable.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.core;
using jalnemex.strategy.scene.userInterface;
using UnityEngine.UI;
using TMPro;
using System;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene;
using UnityEngine;

public class EntityInfoView : SoundView
{
    [SerializeField]
    private GameObject _troopEditPanel;
    [SerializeField]
    private GameObject _defenseStatistics;
    [SerializeField]
    private Transform _statisticPanelsParent;
    [SerializeField]
    private Button backgroundButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private TextMeshProUGUI entityHeaderText;
    [SerializeField]
    private Image entityImage;
    [SerializeField]
    private TextMeshProUGUI entityNameText;

    /// <summary>
    /// Raised by both the close button and the background button, so a tap outside the content
    /// closes the window just like the close button.
    /// </summary>
    public event Action CloseButtonClicked;
    
    public override bool shouldRegister
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Overrides the base OnEnable without calling it; sound scripts are set up here before the
    /// close listeners are attached.
    /// </summary>
    protected override void OnEnable()
    {
        this.InitializeSoundScripts();

        this.closeButton.onClick.AddListener(this.OnCloseButtonClicked);

        this.backgroundButton.onClick.AddListener(this.OnCloseButtonClicked);
    }

    private void OnDisable()
    {
        this.closeButton.onClick.RemoveListener(this.OnCloseButtonClicked);
        this.backgroundButton.onClick.RemoveListener(this.OnCloseButtonClicked);
    }

    private void OnCloseButtonClicked()
    {
        CloseButtonClicked?.Invoke();
    }

    /// <summary>
    /// Each flag turns one sub-panel on or off; false hides it.
    /// </summary>
    public struct ViewData
    {
        public bool EnableTroopPanel;
        public bool EnableStatistics;
    }
    
    /// <summary>
    /// Loads the sprite from a Resources path and logs the path first. Resources.Load returns null
    /// when nothing is found at that path.
    /// </summary>
    internal void SetEntityIcon(string spritePath)
    {
        Debug.Log(spritePath);
        entityImage.sprite = Resources.Load<Sprite>(spritePath);
    }

    /// <summary>
    /// The header text combines the name and the level text with a space, while the name field
    /// shows the name alone.
    /// </summary>
    internal void SetEntityHeader(string name, string level)
    {
        this.entityHeaderText.text = $"{name} {level}";
        this.entityNameText.text = name;
    }
    
    public void SetViewData(ViewData viewData)
    {
        this._troopEditPanel.SetActive(viewData.EnableTroopPanel);
        this._defenseStatistics.SetActive(viewData.EnableStatistics);
    }
}
}
