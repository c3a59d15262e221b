/*
 * View for the shop menu. Awake collects every ShopMenuButton under it, and OnEnable and OnDisable
 * attach and detach their clicks, which are re-sent as the MenuButtonClicked signal with the
 * button's screen type. SetNewEntityCountPerCategory writes the per-category counts into the
 * buttons' badges.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.sound;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface {

public class ShopMenuView : SoundView {

    public Signal<UserInterfaceStateType> MenuButtonClicked = new Signal<UserInterfaceStateType>();
    public event Action CloseButtonClicked;

    [SerializeField]
    private Button closeButton;
    private ShopMenuButton[] _menuButtons;
    [SerializeField]
    private TextMeshProUGUI HeaderText;

    private void Awake() {
        // Passing true includes inactive children. Awake runs before OnEnable, so the array is
        // filled before the first subscription.
        _menuButtons = transform.GetComponentsInChildren<ShopMenuButton>(true);
    }

    protected override void OnEnable() {
        base.OnEnable();
        closeButton.onClick.AddListener(OnCloseButtonClicked);

        for (int i = 0; i < _menuButtons.Length; i++) {
            _menuButtons[i].Clicked += HandleMenuButtonClicked;
        }
    }

    private void OnDisable() {
        closeButton.onClick.RemoveListener(OnCloseButtonClicked);

        for (int i = 0; i < _menuButtons.Length; i++) {
            _menuButtons[i].Clicked -= HandleMenuButtonClicked;
        }
    }

    public void SetHeader(string text){
        HeaderText.text = text;
    }

    public void SetNewEntityCountPerCategory(Dictionary<ShopCategory, int> countPerCategory) {
        for (int i = 0; i < _menuButtons.Length; i++) {
            ShopCategory category = _menuButtons[i].Category;
            if (countPerCategory.ContainsKey(category)) {
                _menuButtons[i].SetNewEntitiesText(countPerCategory[category]);
            } else {
                _menuButtons[i].SetNewEntitiesText(0);
            }
        }
    }

    private void HandleMenuButtonClicked(UserInterfaceStateType screenType) {
        if (MenuButtonClicked != null) {
            MenuButtonClicked.Dispatch(screenType);
        }
    }

    private void OnCloseButtonClicked() {
        if (this.CloseButtonClicked != null) {
            this.CloseButtonClicked();
        }
    }
}

}
