/*
 * Holds serialized references to three text labels; nothing in this class reads or writes them.
 */
using TMPro;
using UnityEngine;

public class BattleDefencePlayerPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Level;
    [SerializeField]
    private TextMeshProUGUI PlayerName;
    [SerializeField]
    private TextMeshProUGUI TimeAgo;
}
