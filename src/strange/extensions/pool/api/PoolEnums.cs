/*
 * Pool error kinds, growth modes (increment or double) and overflow handling: throw, warn or
 * ignore.
 */
namespace strange.extensions.pool.api
{
    public enum PoolExceptionType
    {
        OVERFLOW,
        TYPE_MISMATCH,
        NO_INSTANCE_PROVIDER
    }

    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    }

    public enum PoolOverflowBehavior
    {
        EXCEPTION,
        WARNING,
        IGNORE
    }
}
