/*
 * Shows one research level row: Initialize copies a view-data record into three text fields and
 * formats the level as "Lvl N". It then tints all three fields with either the active or the
 * inactive color.
 */
using jalnemex.strategy.scene.userInterface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResearchItemLevelPanel : MonoBehaviour 
{
	[SerializeField]
	TextMeshProUGUI _levelTextField;

	[SerializeField]
	TextMeshProUGUI _bonus;

	[SerializeField]
	TextMeshProUGUI _totalBonus;

	[Header("Colors")]
	[SerializeField]
	Color _activeTextColor;

	[SerializeField]
	Color _inactiveTextColor;

	public void Initialize(ResearchLevelViewData data)
	{
		SetLevelText( data.Level );

		SetBonus( data.Bonus );

		SetTotalBonus( data.TotalBonus );

		SetCurrentLevel( data.Active );
	}

	public void SetLevelText(int level)
	{
		_levelTextField.text = string.Format( "Lvl {0}", level);
	}

	internal void SetBonus(string text)
	{
		_bonus.text = text;
	}

	public void SetTotalBonus(string text)
	{
		_totalBonus.text = text;
	}

	/// <summary>
	/// Level, bonus and total texts get the same color, so a later call overrides any color set
	/// earlier.
	/// </summary>
	public void SetCurrentLevel(bool state)
	{
		Color col = state ? _activeTextColor : _inactiveTextColor;
		_levelTextField.color = col;
		_bonus.color = col;
		_totalBonus.color = col;
	}
}
