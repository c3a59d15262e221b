/*
 * Removes the boost from the currently selected entity by dispatching its ID through
 * RemoveBoostFromEntitySignal. With nothing selected, it does nothing.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class RemoveBoostFromSelectedEntityCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public RemoveBoostFromEntitySignal RemoveBoostFromEntitySignal { get; set; }

        public override void Execute()
        {
            if (EntityService.IsAnySelected())
            {
                EntityMutableModel entity = EntityService.GetSelectedInstance();
                RemoveBoostFromEntitySignal.Dispatch(entity.ID);
            }
        }
    }

    public class RemoveBoostFromSelectedEntitySignal : Signal { }
}
