namespace jalnemex.core.collections
{
    /*
    T model to parse value
    */
    public interface IComparableValue<in T>
    {
        /// <summary>
        /// Maps a source object to a float used for ordering or comparison.
        /// </summary>
        float GetValue(T source);
    }
}
