/*
 * Resets EntitySetModel's interaction state. It enables selection and deselection, clears the
 * moving flag and the selection lists, then replaces both state machines with fresh ones. The
 * entity machine links Idle with each of Upgrading, Building and Boosting: each is entered by its
 * own command and left by ToIdle. No transition is defined here directly between those three
 * states. Entity instances themselves are not touched here.
 */
using strange.extensions.command.impl;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Command for initializing entity finite state machine.
    /// </summary>
    public class InitializeEntitySetModelCommand : Command
    {
        #region Injects
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        #endregion Injects

        public override void Execute()
        {
            Initialize();
        }

        public void Initialize()
        {
            EntitySetModel.EntityDeselectionEnabled = true;
            EntitySetModel.EntitySelectionEnabled = true;
            // Cleared so that the next single-entity drag treats its first tile change as the
            // start of a move and dispatches EntityViewMovedSignal.
            EntitySetModel.EntityIsBeingMoved = false;
            EntitySetModel.ClearSelectedEntityIDs();
            InitialiseEntityStateMachine();
            InitialiseEntityViewStateMachine();
        }

        private void InitialiseEntityStateMachine()
        {
            // A new machine is assigned rather than reused, so calling Initialize again discards
            // any transitions added earlier.
            EntitySetModel.EntityStateMachine = new EntityFiniteStateMachine();
            EntitySetModel.EntityStateMachine.CreateUndirectedTransition(EntityStateType.Idle, EntityCommandType.ToUpgrading, EntityStateType.Upgrading, EntityCommandType.ToIdle);
            EntitySetModel.EntityStateMachine.CreateUndirectedTransition(EntityStateType.Idle, EntityCommandType.ToBuilding, EntityStateType.Building, EntityCommandType.ToIdle);
            EntitySetModel.EntityStateMachine.CreateUndirectedTransition(EntityStateType.Idle, EntityCommandType.ToBoosting, EntityStateType.Boosting, EntityCommandType.ToIdle);
        }

        /// <summary>
        /// A view is selected from Idle (or None, the state of a loaded entity), dragged while
        /// selected, and can be removed from any of these states.
        /// </summary>
        private void InitialiseEntityViewStateMachine()
        {
            EntitySetModel.EntityViewStateMachine = new EntityViewFiniteStateMachine();
            EntitySetModel.EntityViewStateMachine.CreateUndirectedTransition(EntityViewStateType.Idle, EntityViewCommandType.ToSelected, EntityViewStateType.Selected, EntityViewCommandType.ToIdle);
            EntitySetModel.EntityViewStateMachine.CreateDirectedTransition(EntityViewStateType.None, EntityViewCommandType.ToSelected, EntityViewStateType.Selected);
            EntitySetModel.EntityViewStateMachine.CreateUndirectedTransition(EntityViewStateType.Selected, EntityViewCommandType.ToDragging, EntityViewStateType.Dragging, EntityViewCommandType.ToSelected);
            // Removed appears only as a target, so no transition defined here leads out of it.
            EntitySetModel.EntityViewStateMachine.CreateDirectedTransition(new[] { EntityViewStateType.None, EntityViewStateType.Idle, EntityViewStateType.Selected, EntityViewStateType.Dragging }, EntityViewCommandType.ToRemoved, EntityViewStateType.Removed);
        }
    }
}
