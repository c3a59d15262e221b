/*
 * Exposes a read-only integer entity id.
 */
namespace jalnemex.core
{
    public interface IHaveEntityID
    {
        int EntityId { get; }
    }
}
