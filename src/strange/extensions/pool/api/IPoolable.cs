/*
 * Contract for pooled objects: restore state, retain or release, and read retain.
 */
namespace strange.extensions.pool.api
{
    public interface IPoolable
    {
        void Restore();
        void Retain();
        void Release();
        bool retain
        {
            get;
        }
    }
}
