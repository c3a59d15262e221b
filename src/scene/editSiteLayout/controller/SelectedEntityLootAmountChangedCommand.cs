/*
 * Sets the loot amount for one currency on the currently selected entity, creating that entity's
 * loot model when it has none. Nothing happens when no entity is selected. A zero amount is stored
 * as given; the save step later leaves such entries out.
 */
using jalnemex.core.collections;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine.Networking;
using jalnemex.strategy.currency;

namespace scene.editSiteLayout.controller
{
    public class SelectedEntityLootAmountChangedCommand : Command
    {
        #region Dependency

        [Inject]
        public CurrencyType CurrencyType { get; set; }
        [Inject]
        public int Amount { get; set; }
        [Inject]
        public EntityLootSetModel EntityLootSetModel { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public EntityService EntityService { get; set; }

        #endregion

        #region methods

        public override void Execute()
        {
            if (EntityService.IsAnySelected())
            {
                // The selection is read through the service when the command runs, so the ID used
                // is whatever is selected at that moment.
                EntityLootMutableModel entityLootModel = EntityLootSetModel.GetInstance(EntityService.GetSelectedEntityID());

                if (entityLootModel != null)
                {

                    if (entityLootModel.Currencies.ContainsKey(CurrencyType))
                    {
                        //Update
                        entityLootModel.Currencies[CurrencyType] = Amount;
                    }
                    else
                    {
                        //Add
                        entityLootModel.Currencies.Add(CurrencyType, Amount);
                    }
                }
                else
                {
                    // The new model is keyed in Instances by the same selected ID it is built
                    // with, and it starts with just this one currency.
                    EntityLootMutableModel entityLootMutableModel = new EntityLootMutableModel(EntityService.GetSelectedEntityID());
                    entityLootMutableModel.Currencies.Add(CurrencyType, Amount);

                    EntityLootSetModel.Instances.Add(EntityService.GetSelectedEntityID(), entityLootMutableModel);

                }
            }
        }
        #endregion
    }
}
