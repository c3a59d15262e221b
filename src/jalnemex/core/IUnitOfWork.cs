/*
 * A batch of changes that is either committed or rolled back.
 */
namespace jalnemex.core
{
    public interface IUnitOfWork
    {
        void Commit();

        void Rollback();
    }
}
