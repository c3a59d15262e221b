/*
 * Drives the placement canvas in the layout editor. When a map entity is selected, the canvas is
 * shown, positioned over the selected entity and filled with that entity's loot. It is hidden on
 * deselection once nothing is selected any more. Level buttons and currency edits on the view are
 * turned into signals that the scene context binds to commands. The level signals carry the stored
 * selected id. Every listener added in OnRegister is removed again in OnRemove.
 */
using jalnemex.core;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using scene.editSiteLayout.controller;
using strange.extensions.context.api;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.editSiteLayout
{
	public class EditLayoutEntityPlacementCanvasMediator : PlacementCanvasMediator
    {
        public EditLayoutEntityPlacementCanvasMediator() : base()
		{

        }

		/// <summary>
		/// Hides the base class View with the concrete canvas view type. OnRegister copies it into
		/// base.View so that both properties refer to the same injected instance.
		/// </summary>
		[Inject]
		public new EditLayoutEntityPlacementCanvasView View { get; set; }

		[Inject]
        public jalnemex.strategy.entity.loot.EntityLootSetModel EntityLootSetModel { get; set; }

		[Inject]
		public SelectedEntityLootAmountChangedSignal SelectedEntityLootAmountChangedSignal { get; set; }

		[Inject]
		public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

		[Inject]
        public UpgradeEntitySignal UpgradeEntitySignal { get; set; }

        [Inject]
        public DowngradeEntitySignal DowngradeEntitySignal { get; set; }

        public override void OnRegister()
		{
			// This assignment runs before base.OnRegister, so the base registration already sees
			// the injected view rather than an unset property.
			base.View = View;

            base.OnRegister();

			// The selection handler fills the canvas and the deselection handler hides it.
			// Together they decide when the canvas is visible.
			MapEntitySelectedSignal.AddListener(HandleMapEntitySelectedSignal);
			EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            View.IncreaseLevelButtonClicked += HandleIncreaseLevelButtonClicked;
            View.DecreaseLevelButtonClicked += HandleDecreaseLevelButtonClicked;
			View.CurrencyAmountChanged += HandleCurrencyAmountChanged;
		}

		/// <summary>
		/// Detaches exactly the handlers that OnRegister attached, and in the same pairs. The base
		/// class is torn down last, mirroring the registration order.
		/// </summary>
		public override void OnRemove()
		{
			MapEntitySelectedSignal.RemoveListener(HandleMapEntitySelectedSignal);
			EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
			View.IncreaseLevelButtonClicked -= HandleIncreaseLevelButtonClicked;
            View.DecreaseLevelButtonClicked -= HandleDecreaseLevelButtonClicked;
            View.CurrencyAmountChanged -= HandleCurrencyAmountChanged;

			base.OnRemove();
		}

		/// <summary>
		/// Passes the currency and amount on unchanged. The context binds
		/// SelectedEntityLootAmountChangedSignal to SelectedEntityLootAmountChangedCommand, which
		/// acts on the new amount.
		/// </summary>
		private void HandleCurrencyAmountChanged(CurrencyType currencyType, int amount)
		{
            Debug.LogWarning("CurrencyType :: "  +  currencyType);
            SelectedEntityLootAmountChangedSignal.Dispatch(currencyType, amount);
		}

		private void HandleDecreaseLevelButtonClicked()
        {
           // Targets View.SelectedEntiyID, the id stored by the most recent selection. The context
           // binds this signal to DowngradeEntityCommand.
           DowngradeEntitySignal.Dispatch(View.SelectedEntiyID);
            Debug.LogWarning("HandleDecreaseLevelButtonClicked");
        }

        private void HandleIncreaseLevelButtonClicked()
        {
            // Targets the same stored id as the decrease button. The context binds this signal to
            // UpgradeEntityCommand.
            UpgradeEntitySignal.Dispatch(View.SelectedEntiyID);
            Debug.LogWarning("HandleIncreaseLevelButtonClicked");
        }

		private void HandleMapEntitySelectedSignal(int entityID)
		{
			// The id is stored first, so that the level buttons pressed afterwards act on this
			// entity.
			View.SelectedEntiyID = entityID;
			View.ShowCanvas();
            View.RepositionCanvas(EntitySetModel.SelectedEntityViewCoordinates,true);

		    EntityLootMutableModel lootModel = EntityLootSetModel.GetInstance(entityID);

            // Both branches call ResetLoot. An entity with no loot model therefore shows an
            // emptied canvas and never keeps the previous entity's values.
            if (lootModel != null)
            {
                View.ResetLoot();
                // Only the currencies present in the model are updated. Any other currency fields
                // stay cleared.
                foreach (KeyValuePair<CurrencyType, int> kvp in lootModel.Currencies)
                {
                    View.UpdateLoot(kvp.Key, kvp.Value);
                }
            }
            else
            {
                View.ResetLoot();
            }
		}

		private void HandleEntityDeselectedSignal(int entityID)
		{
			// The deselected id is ignored. When one of several selected entities is deselected,
			// the canvas stays open; it hides only when the entity service reports that none are
			// selected.
			if (!EntityService.IsAnySelected())
			{
				View.HideCanvas();
			}
		}
    }
}
