/*
 * Fills one battle-log entry from a LogPlateData. It sets win or loss styling, the player's name,
 * clan and cups, a row of loot entries and a row of troop entries built from prefabs, the star
 * rating, damage, cup change and elapsed time, and whether the replay button shows. Initialize
 * calls every Setup method in turn and records each instantiated loot and troop object so
 * DeInitialize can destroy them later. Initialize starts fresh lists, so DeInitialize has to run
 * before a plate is filled again or the earlier objects stop being tracked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LogPlate : MonoBehaviour
{
    #region Result
    [Header("Result")]
    [SerializeField] private Image OpponentPanel;
    [SerializeField] private Image OutcomePanel;
    [SerializeField] private Image OpponentPanelGold;
    [SerializeField] private Image OutcomePanelGold;
    [SerializeField] private TextMeshProUGUI ResultText;
    [SerializeField] private Color LostTextColor;
    [SerializeField] private Color WinTextColor;
    #endregion

    #region Player
    [Header("Player")]
    [SerializeField] private TextMeshProUGUI PlayerName;
    [SerializeField] private TextMeshProUGUI PlayerCups;
    #endregion

    #region Clan
    [Header("Clan")]
    [SerializeField] private Image ClanIcon;
    [SerializeField] private TextMeshProUGUI ClanName;
    #endregion

    #region Loot
    [Header("Loot")]
    [SerializeField] private GameObject CurrencyPrefab;
    [SerializeField] private Transform CurrencyContainer;
    #endregion

    #region Troops
    [Header("Troops")]
    [SerializeField] private GameObject UnitPrefab;
    [SerializeField] private Transform UnitContainer;
    #endregion

    #region DamageDone
    [Header("DamageDone")]
    [SerializeField] private BattleSelectionStars Stars;
    [SerializeField] private TextMeshProUGUI DamageDone;
    [SerializeField] private TextMeshProUGUI CupsResult;
    [SerializeField] private TextMeshProUGUI TimeAgo;

    #endregion

    #region Replay
    [SerializeField] private Button ReplayButton;
    #endregion

    #region References
    /// <summary>
    /// Instances created by AddTroop and AddCurrency, kept only so DeInitialize can destroy them.
    /// </summary>
    private List<GameObject> UnitObjects;
    private List<GameObject> LootObjects;
    #endregion

    #region Methods
    public void Initialize(jalnemex.strategy.scene.userInterface.LogPlateData data)
    {
        UnitObjects = new List<GameObject>();
        LootObjects = new List<GameObject>();

        // A victory swaps both panels to their gold variants and colours the result text with
        // WinTextColor; a loss shows the plain panels with LostTextColor.
        if (data.Victory)
        {
            OpponentPanel.gameObject.SetActive(false);
            OutcomePanel.gameObject.SetActive(false);
            OpponentPanelGold.gameObject.SetActive(true);
            OutcomePanelGold.gameObject.SetActive(true);
            ResultText.color = WinTextColor;
        }
        else
        {
            OpponentPanel.gameObject.SetActive(true);
            OutcomePanel.gameObject.SetActive(true);
            OpponentPanelGold.gameObject.SetActive(false);
            OutcomePanelGold.gameObject.SetActive(false);
            ResultText.color = LostTextColor;
        }

        ResultText.text = data.StatusText;
        SetupPlayer(data.Name, data.Clan,data.Cups);
        SetupLoot(data.Currencies);
        SetupTroops(data.Troops);
        SetupReplay(data.Replay);
        SetupDamageDone(data.Stars,data.Damage, data.LootCups, data.TimeString);
    }

    public void DeInitialize()
    {
        // Null checks cover a plate whose Initialize never ran.
        if (UnitObjects != null)
        {
            for (int i = 0; i < UnitObjects.Count; i++)
            {
                GameObject item = UnitObjects[i];
                Destroy(item);
            }
        }

        if (LootObjects != null)
        {
            for (int i = 0; i < LootObjects.Count; i++)
            {
                GameObject item = LootObjects[i];
                Destroy(item);
            }
        }

    }

    public void SetupReplay(bool replay)
    {
        ReplayButton.gameObject.SetActive(replay);
    }

    public void SetupPlayer(string name, string clan, int cups)
    {
        PlayerName.text = name;
        // Cup count goes through the ToSpaceString extension, the same formatting used for loot
        // amounts.
        PlayerCups.text = cups.ToSpaceString();
        ClanName.text = clan;
    }
    
    public void SetupLoot(List<jalnemex.strategy.scene.userInterface.LootTypeData> currencies)
    {
        // currencies must not be null; an empty list leaves the loot row empty.
        foreach (jalnemex.strategy.scene.userInterface.LootTypeData currency in currencies)
        {
            AddCurrency(currency);
        }
    }

    private void AddCurrency(jalnemex.strategy.scene.userInterface.LootTypeData data)
    {
        // The entry is parented to CurrencyContainer, then reset to zero local position and unit
        // scale, so reparenting leaves no leftover offset or scale.
        GameObject entry = Instantiate(CurrencyPrefab);
        LootObjects.Add(entry);
        entry.transform.SetParent(CurrencyContainer);
        entry.transform.localPosition = Vector3.zero;
        entry.transform.localScale = Vector3.one;
        // The prefab must carry a LootType component; the amount is formatted here and passed to
        // it as text.
        LootType component = entry.GetComponent<LootType>();
        component.Initialize(data.Amount.ToSpaceString(), data.Icon);
    }

    public void SetupTroops(List<jalnemex.strategy.scene.userInterface.LogUnitData> troops)
    {
        foreach (jalnemex.strategy.scene.userInterface.LogUnitData unit in troops)
        {
            AddTroop(unit);
        }
    }

    private void AddTroop(jalnemex.strategy.scene.userInterface.LogUnitData data)
    {
        // Same steps as AddCurrency, but the amount, level and icon go to LogUnitType as raw
        // values.
        GameObject entry = Instantiate(UnitPrefab);
        UnitObjects.Add(entry);
        entry.transform.SetParent(UnitContainer);
        entry.transform.localPosition = Vector3.zero;
        entry.transform.localScale = Vector3.one;
        LogUnitType component = entry.GetComponent<LogUnitType>();
        component.Initialize(data.Amount, data.Level, data.Icon);
    }

    public void SetupDamageDone(int stars, float damageDone, int cups, string time)
    {
        Stars.SetStars(stars);
        // Damage is floored before formatting, so 99.7 shows as "99%" and never rounds up to 100%.
        DamageDone.text = string.Format("{0}%", Mathf.Floor( damageDone));
        // Unlike the cup count in SetupPlayer, the cup result uses plain ToString.
        CupsResult.text = cups.ToString();
        TimeAgo.text = time;
    }
    #endregion
}
