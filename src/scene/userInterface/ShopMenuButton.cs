/*
 * Shop menu button that reports its configured screen type through Clicked and shows a badge with
 * the number of new entities in its category. The Category field lets the menu view match the
 * badge counts to each button.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface {

public class ShopMenuButton : MonoBehaviour {

    public Action<UserInterfaceStateType> Clicked;

    [Header("Shop menu category")]

    [SerializeField] public ShopCategory Category;

    [SerializeField] private GameObject _newPanel;
    [SerializeField] private TextMeshProUGUI _newText;
    [SerializeField] private UserInterfaceStateType command;


    /// <summary>
    /// The listener is added once, in Awake, and is never removed.
    /// </summary>
    private void Awake() {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick() {
        if (Clicked != null) {
            Clicked(command);
        }
    }

    public void SetNewEntitiesText(int count) {
        // A count of zero hides the badge. A count of 3 shows the badge with "3".
        if(count == 0){
            _newPanel.SetActive(false);
        } else {
            _newText.text = count.ToString();
            _newPanel.SetActive(true);
        }
    }
}

}
