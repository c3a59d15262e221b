/*
 * Shows one unlocked research entry with a description, an icon and an info button. SetResearch
 * stores a research type and army type pair. A click on the button raises InfoButtonClicked with
 * that stored pair, so SetResearch has to run before any click for the event to carry the intended
 * values.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockedResearchPanelView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private Image iconImage;
    [SerializeField] private Button infoButton;

    private ResearchType _researchType;
    private EntityType _armyType;

    public event Action<ResearchType, EntityType> InfoButtonClicked;

    /// <summary>
    /// The listener is attached on enable and detached on disable, so the panel raises nothing
    /// while it is inactive.
    /// </summary>
    private void OnEnable()
    {
        infoButton.onClick.AddListener(HandleInfoButtonClicked);
    }

    private void OnDisable()
    {
        infoButton.onClick.RemoveListener(HandleInfoButtonClicked);
    }

    public void SetDescription(string text)
    {
        descriptionText.text = text;
    }

    public void SetSprite(Sprite sprite)
    {
        iconImage.sprite = sprite;
    }

    private void HandleInfoButtonClicked()
    {
        if (InfoButtonClicked != null)
        {
            InfoButtonClicked(_researchType, _armyType);
        }
    }

    public void SetResearch(ResearchType type, EntityType armyType)
    {
        _researchType = type;
        _armyType = armyType;
    }
}
