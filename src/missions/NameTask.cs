/*
 * Completes once the profile name is anything other than the default "Player". The name-changed
 * listener exists only between Register and Unregister and reports done on the first change that
 * passes that test.
 */
namespace jalnemex.strategy.missions
{
	public class NameTask : Task
	{
		public NameTask()
		{
		}

		public override void Setup()
		{
		}

		public override void Register()
		{
			Context.PlayerNameChangedSignal.AddListener(HandleNameChanged);
		}

		public override void Unregister()
		{
			Context.PlayerNameChangedSignal.RemoveListener(HandleNameChanged);
		}

		public override bool IsCompleted()
		{
			return Context.PlayerProfileModel.Name != "Player";
		}

        private void HandleNameChanged(string name)
        {
            if (IsCompleted() == true)
            {
                OnDone(this);
            }
        }
    }
}
