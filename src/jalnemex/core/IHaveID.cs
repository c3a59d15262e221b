/*
 * Gives an object a settable integer ID, which the repositories require of their entries.
 */
namespace jalnemex.core
{
    public interface IHaveID
    {
        int ID { get; set; }
    }
}
