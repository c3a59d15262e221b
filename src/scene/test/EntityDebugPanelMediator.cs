/*
 * Connects the entity debug panel's two button events to signals that act on whichever entity
 * EntityService reports as selected. Handlers are attached in OnRegister and detached in OnRemove.
 * Each click reads the selection at that moment instead of caching it, so a selection changed
 * while the panel is open is honoured.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// Removes or downgrades the selected entity through the test panel's signals; with nothing
    /// selected a click does nothing.
    /// </summary>
    public class EntityDebugPanelMediator : Mediator
    {
        [Inject] public EntityDebugPanelView View { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public RemoveEntityUsingTestPanelSignal RemoveEntityUsingTestPanelSignal { get; set; }
        [Inject] public DowngradeEntitySignal DowngradeEntitySignal { get; set; }

        public override void OnRegister()
        {
            View.RemoveButtonClicked += HandleRemoveButtonClicked;
            View.DowngradeButtonClicked += HandleDowngradeButtonClicked;
        }

        public override void OnRemove()
        {
            View.RemoveButtonClicked -= HandleRemoveButtonClicked;
            View.DowngradeButtonClicked -= HandleDowngradeButtonClicked;
        }

        /// <summary>
        /// Removal sends both the ID and the entity type to its signal.
        /// </summary>
        private void HandleRemoveButtonClicked()
        {
            EntityMutableModel entityModel = EntityService.GetSelectedInstance();
            if (entityModel != null)
            {
                RemoveEntityUsingTestPanelSignal.Dispatch(entityModel.ID, entityModel.Type);
            }
        }

        /// <summary>
        /// Downgrade sends only the ID; how far the entity drops is not decided here.
        /// </summary>
        private void HandleDowngradeButtonClicked()
        {
            EntityMutableModel entityModel = EntityService.GetSelectedInstance();
            if (entityModel != null)
            {
                DowngradeEntitySignal.Dispatch(entityModel.ID);
            }
        }
    }
}
