using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
    /// <summary>
    /// IsCompleted always returns false, so a boost received while registered never raises OnDone.
    /// </summary>
    public class BoostTask : Task
    {

        private EntityType _entityType;

        public BoostTask()
        {
        }

        public override void Setup()
        {
            string entityType = _data["entityType"].ToString();
        }

        public override void Register()
        {
            Context.EntityBoostedSignal.AddListener(HandleEntityBoosted);
        }

        public override void Unregister()
        {
            Context.EntityBoostedSignal.RemoveListener(HandleEntityBoosted);
        }

        public override bool IsCompleted()
        {
            return false;
        }

        private void HandleEntityBoosted(int entityId)
        {
            if (IsCompleted())
            {
                OnDone(this);
            }
        }
    }
}
