/*
 * Holds one entity type's new-item count and flag. The type is fixed at construction, while Count
 * and IsNew stay writable for merges.
 */
namespace jalnemex.strategy.entity.newEntity
{
    public class NewEntityMutableModel
    {
        public NewEntityMutableModel(EntityType type, int count, bool isNew)
        {
            EntityType = type;
            Count = count;
            IsNew = isNew;
        }
        
        public EntityType EntityType { get; private set; }
        public int Count { get; set; }
        public bool IsNew { get; set; }
    }
}
