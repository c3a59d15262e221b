/*
 * Mediator for the shop menu. It sets the localized header and computes the new-entity count for
 * each category in ShopMenuModel.EntitiesByCategory through NewEntityModel. It recomputes those
 * counts whenever NewEntitiesUpdatedSignal fires. A category button shows the screen type the
 * button carries, the close button hides the menu, and button sounds go to PlaySoundTypeSignal.
 * The subscriptions are removed in OnRemove before the base removal runs.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;
using jalnemex.strategy.entity.newEntity;

namespace jalnemex.strategy.scene.userInterface {
public class ShopMenuMediator : UIMediator {

    [Inject]
    public ShopMenuView View { get; set; }
    [Inject]
    public ShopMenuModel ShopMenuModel { get; set; }
    [Inject]
    public UIControllerNew UIController { get; set; }
    [Inject]
    public LocalizationModel LocalizationModel { get; set; }
    [Inject]
    public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

    [Inject]
    public NewEntityModel NewEntityModel { get; set; }
    [Inject]
    public NewEntitiesUpdatedSignal NewEntitiesUpdatedSignal { get; set; }

    public override void OnRegister() {

        this.View.SetHeader(this.LocalizationModel.GetLocalizedValue("Shop"));
        // The counts are computed once at registration, so the badges are correct before any
        // update signal arrives.
        UpdateNewEntityCount();

        this.View.CloseButtonClicked += this.HandleCloseButtonClicked;
        this.View.ButtonClicked += this.HandleSound;
        this.View.MenuButtonClicked.AddListener(this.HandleMenuButtonClicked);
        this.NewEntitiesUpdatedSignal.AddListener(HandleNewEntitiesUpdatedSignal);

        base.OnRegister();
    }

    public override void OnRemove() {
        this.View.CloseButtonClicked -= this.HandleCloseButtonClicked;
        this.View.ButtonClicked -= this.HandleSound;
        this.View.MenuButtonClicked.RemoveListener(this.HandleMenuButtonClicked);
        this.NewEntitiesUpdatedSignal.RemoveListener(HandleNewEntitiesUpdatedSignal);
        base.OnRemove();
    }

    private void HandleNewEntitiesUpdatedSignal( int num) {
        // The signal's number is ignored, and all categories are recounted.
        UpdateNewEntityCount();
    }


    private void UpdateNewEntityCount()
    {
        Dictionary<ShopCategory, int> countPerCategory = new Dictionary<ShopCategory, int>();
        foreach (var item in ShopMenuModel.EntitiesByCategory) {
            // Add throws if the same category key appears twice in the enumeration.
            countPerCategory.Add(item.Key, NewEntityModel.GetNewEntityCount(item.Value));
        }
        this.View.SetNewEntityCountPerCategory(countPerCategory);
    }


    private void HandleMenuButtonClicked(UserInterfaceStateType screenType) {
        // Shows the chosen screen without hiding the menu, so the menu stays open beneath it.
        UIController.Show(screenType);
    }


    private void HandleCloseButtonClicked() {
        UIController.Hide(UserInterfaceStateType.ShopMenu);
    }

    private void HandleSound(UISoundType type) {
        this.PlaySoundTypeSignal.Dispatch(type);
    }
}

}
