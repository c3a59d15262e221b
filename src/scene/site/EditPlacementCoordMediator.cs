/*
 * Shows the grid coordinates of an entity while it is moved during placement editing, and hides
 * the readout on deselection. Each reposition signal passes its position to the view, which
 * switches the text back on. The entity ID and placeable flag are not used.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.site
{
    public class EditPlacementCoordMediator : Mediator
    {
        [Inject]
        public EditPlacementCoordView View { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        public override void OnRegister()
        {
            EntityViewRepositionedSignal.AddListener(HandleEntityReposition);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
        }

        public override void OnRemove()
        {
            EntityViewRepositionedSignal.RemoveListener(HandleEntityReposition);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
        }

        private void HandleEntityReposition(int entityId, Vector2 position, bool isPlaceable)
        {
            // Every reposition, for any entity, overwrites the label with the newest position.
            View.SetGridCoords(position);
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            View.Hide();
        }
    }
}
