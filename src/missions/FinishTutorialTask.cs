
/*
 * Completes as soon as the tutorial is no longer active, and Finished only reports done to its
 * owner with no other cleanup.
 */
namespace jalnemex.strategy.missions
{
    public class FinishTutorialTask : Task
    {
        public FinishTutorialTask()
        {
        }

        public override void Setup()
        {
        }

        public override void Register()
        {
        }

        public override void Unregister()
        {
        }

        public override bool IsCompleted()
        {
            return Context.Tutorial.Active == false;
        }

        public override void Finished()
        {
            OnDone(this);
        }      
    }
}
