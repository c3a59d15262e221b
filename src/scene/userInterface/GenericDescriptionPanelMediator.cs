/*
 * Shows the localized description of the selected entity instance when the panel is enabled. When
 * nothing is selected, or the type has no entry, it logs which of the two checks failed.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.strategy.localization;
using strange.extensions.mediation.impl;
using UnityEngine;

public class GenericDescriptionPanelMediator : Mediator
{
    [Inject]
    public GenericDescriptionPanelView View { get; set; }
    [Inject]
    public EntityService EntityService { get; set; }
    [Inject]
    public EntityInfoViewSetModel EntityInfoSetModel { get; set; }
    [Inject]
    public LocalizationModel LocalizationModel { get; set; }
    [Inject] 
    public UIControllerNew UIController { get; set; }

    public override void OnEnabled()
    {
        base.OnEnabled();
        EntityMutableModel selectedInstance = this.EntityService.GetSelectedInstance();

        // The null check comes first, so the type lookup is only done for a real instance.
        if (selectedInstance != null && this.EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey(selectedInstance.Type))
        {
            EntityInfoViewImmutableModel entityInfoView = this.EntityInfoSetModel.EntityInfoViewDescriptions[selectedInstance.Type];

            this.View.SetEntityDescription(LocalizationModel.GetLocalizedValue(entityInfoView.GetDescription()));
        }
        else
        {
            // The log shows whether an instance exists and, only then, whether its type has an
            // entry; with no selection the second part is empty.
            Debug.LogError(string.Format("Error {0} {1}", selectedInstance != null, selectedInstance !=null? this.EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey(selectedInstance.Type).ToString():string.Empty));
        }
    }
}
}
