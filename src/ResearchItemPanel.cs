/*
 * Drives one research entry in a list. Initialize stores the research type and fills in the name,
 * icon, level, requirement text and lock state from a view-data record. A button click is
 * forwarded through ResearchButtonClicked with the stored type, so Initialize must run first for a
 * click to carry a meaningful type. Listeners are added in OnEnable and removed in OnDisable, so a
 * disabled panel raises no events.
 */
using TMPro;
using UnityEngine.UI;
using System;
using UnityEngine;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.userInterface;

public class ResearchItemPanel : MonoBehaviour
{
	[SerializeField]
	Button _researchButton;

	[SerializeField]
	Image _researchIcon;
	[SerializeField]
	TextMeshProUGUI _levelTextField;
	[SerializeField]
	TextMeshProUGUI _levelRequiredTextField;

	[SerializeField]
	TextMeshProUGUI _nameTextField;

	[Header("Transforms")]
	[SerializeField]
	Transform _lockedPanel;
	[SerializeField]
	Transform _unlockedPanel;

	[Header("Colors")]
	[SerializeField]
	Color _inactiveTextColor;
	[SerializeField]
	Color _activeTextColor;

	/// <summary>
	/// Set by Initialize and passed out on every click; it stays at the enum default until then.
	/// </summary>
	ResearchType _researchType;
	EntityInfoViewImmutableModel _entityInfoImmutableModel;

	public event Action<ResearchType> ResearchButtonClicked;

	#region Event Listeners

	void OnEnable()
	{
		_researchButton.onClick.AddListener(HandleResearchButtonClicked);
	}

	void OnDisable()
	{
		_researchButton.onClick.RemoveListener(HandleResearchButtonClicked);
	}

	void HandleResearchButtonClicked()
	{
		if (ResearchButtonClicked != null)
			ResearchButtonClicked(_researchType);
	}

	#endregion

	public void Initialize(ResearchViewData data)
	{
		_researchType = data.Type;

        _nameTextField.text = data.Name;
		UpdateResearchIcon(data.ResearchIconPath);

		// For multi-research entries, the count text below replaces the level text written here,
		// so the order of these calls matters.
		UpdateLevelText(data.Level, data.MaxLevel);
		UpdateLaboratoryLevelRequiredText(data.RequiredLevel, data.LevelMaxed);
		SetResearchLocked(data.FirstTimeLock);

		// some research panels has the muliresearch option which shows the count instead of the lab level.
		if (data.MultiResearch)
			UpdateTroopResearchCount(data.ResearchCount);
	}

	#region Public Interface

	internal void SetResearchLocked(bool state)
	{
		_lockedPanel.gameObject.SetActive(state);
		_unlockedPanel.gameObject.SetActive(!state);
	}

	public void UpdateResearchIcon(string iconPath)
	{
		_researchIcon.sprite = Resources.Load<Sprite>(iconPath);
	}

	public void UpdateLevelText(int level, int maxLevel)
	{
		// Example: level 3 and maxLevel 10 show "3/10".
		_levelTextField.text = string.Format("{0}/{1}", level, maxLevel);
	}

	public void UpdateTroopResearchCount(string countText)
	{
		_levelTextField.text = countText;
	}

	/// <summary>
	/// The required level shown is one above the given level, so 4 displays "Level 5 Research
	/// Center Required". When maxLevelReached is true, the max-level text replaces it entirely.
	/// </summary>
	public void UpdateLaboratoryLevelRequiredText(int level, bool maxLevelReached)
	{
		if (maxLevelReached)
		{
			// Update the text to reflect the max level has been reached
			_levelRequiredTextField.text = "Max Level Reached";
		}
		else
			_levelRequiredTextField.text = string.Format("Level {0} Research Center Required", level + 1);
	}

	#endregion
}
