/*
 * Column indices for collector currency entries: 0 is entity type, 1 is currency type.
 */
namespace jalnemex.strategy.entity.collector
{
    enum EntryCurrencyColumns
    {
        EntityType,
        CurrencyType
    }
}
