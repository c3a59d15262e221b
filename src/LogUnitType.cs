/*
 * Displays one troop entry in a battle log: icon, level number and an amount prefixed with "x", so
 * 5 shows as "x5".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LogUnitType : MonoBehaviour {
    [SerializeField] private Image ArmyUnitIcon;
    [SerializeField] private TextMeshProUGUI LevelText;
    [SerializeField] private TextMeshProUGUI UnitAmountText;

    public void Initialize(int amount, int level, Sprite sprite)
    {
        UnitAmountText.text = string.Format("x{0}", amount.ToString());
        LevelText.text = level.ToString();
        ArmyUnitIcon.sprite = sprite;
    }
}
