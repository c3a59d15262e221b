/*
 * Setup reads the target entity type name from the task data. Between Register and Unregister the
 * task listens for boost events. On each event it checks the whole entity model for any instance
 * of that type in the Boosting state and reports done through OnDone.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
    /// <summary>
    /// Completes when an entity of the task's type is boosted.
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
            // Enum.Parse without the ignore-case flag throws if the name does not match an
            // EntityType member exactly.
            _entityType = (EntityType)System.Enum.Parse(typeof(EntityType), entityType);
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
            // Counts any Boosting instance of the type, not only the entity that raised the
            // signal.
            return Context.EntitySetModel.GetEntityInstanceCount(_entityType, EntityStateType.Boosting) > 0;
        }

        private void HandleEntityBoosted(int entityId)
        {
            // entityId is ignored; the check is model-wide.
            if (IsCompleted())
            {
                OnDone(this);
            }
        }
    }
}
