/*
 * Fills the army entity info popup for the troop type held in Selection, and wires the view's
 * close and sound events. On registration it reads the selected type and gets the unit's level
 * from UnitService. Only if EntityInfoSetModel has a description for that type does it ask the
 * view to load the statistics, description and image panels from prefab paths and set the header.
 * Closing hides the ArmyEntityInfo popup through UIControllerNew, and button sounds are forwarded
 * as a signal. OnRemove detaches the same two handlers.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.localization;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
public class ArmyEntityInfoMediator : Mediator
{
  [Inject]
  public ArmyEntityInfoView View { get; set; }

  [Inject]
  public Selection Selection { get; set; }

  [Inject]
  public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

  [Inject]
  public UIControllerNew UIController { get; set; }

  [Inject]
  public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

  [Inject]
  public UnitService UnitService { get; set; }

  [Inject]
  public LocalizationModel LocalizationModel { get; set; }

  [Inject]
  public IComponentRepository<DescriptionPanelData, EntityType> DescriptionPanelDatas { get; set; }

  [Inject]
  public IComponentRepository<StatisticPanelData, EntityType> StatisticPanelDatas { get; set; }
  
  public ArmyEntityInfoMediator()
  {
  }

  public override void OnRegister()
  {
    View.CloseButtonClicked += HandleCloseButtonClicked;
    View.ButtonClicked += HandleSound;

    EntityType entityType = Selection.SelectedTroopType;
    UnitTypeData info = UnitService.GetCommonMutableEntityByType(entityType);
    int level = 0;

    // When the type has no description entry, no panels load and the header keeps whatever the
    // prefab shows.
    if (EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey(entityType))
    {
      EntityInfoViewImmutableModel infoModel = EntityInfoSetModel.EntityInfoViewDescriptions[entityType];
      string infoImagePath = EntityInfoSetModel.ImagePanelDescriptions[entityType];
      StatisticPanelData infoStatisticPath = StatisticPanelDatas.GetByOwner(entityType);
      DescriptionPanelData infoDescriptionDdata = DescriptionPanelDatas.GetByOwner(entityType);

      // Level stays 0 when UnitService returns null.
      if (info != null)
        level = info.Level;

      View.LoadStatisticsPrefabPanel(infoStatisticPath.StatisticsPrefabPath);
      // The description panel is optional: an empty InfoPrefabPath skips it, while the statistics
      // and image panels are requested in every case.
      if(!string.Empty.Equals(infoDescriptionDdata.InfoPrefabPath))
        View.LoadDescriptionPrefabPanel(infoDescriptionDdata.InfoPrefabPath);
      View.LoadImagePrefabPanel(infoImagePath);

      // The displayed level is one more than the stored level: a stored level of 2 asks for the
      // name at 3, and the second string becomes the localized level term followed by 3.
      View.SetEntityHeader(infoModel.GetName(level + 1),
          string.Format("{0} {1}",
            LocalizationModel.GetLocalizedValue(LocalizationTermType.Level), level + 1));
    }

  }

  public override void OnRemove()
  {
    // Removes exactly the handlers added in OnRegister, so a removed mediator no longer reacts to
    // the view.
    View.CloseButtonClicked -= HandleCloseButtonClicked;
    View.ButtonClicked -= HandleSound;
    }

  private void HandleCloseButtonClicked()
  {
    UIController.Hide(UserInterfaceStateType.ArmyEntityInfo);
  }

  private void HandleSound(UISoundType type)
  {
    PlaySoundTypeSignal.Dispatch(type);
  }
}
}
