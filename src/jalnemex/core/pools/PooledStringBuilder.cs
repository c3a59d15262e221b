using System.Text;

namespace jalnemex.core.pools
{
    /// <summary>
    /// A StringBuilder taken from a shared pool with GetInstance; ToStringAndFree returns the text
    /// and gives the builder back, cleared.
    /// </summary>
    public class PooledStringBuilder
    {
        private static readonly ObjectPool<PooledStringBuilder> Pool = new ObjectPool<PooledStringBuilder>(() => new PooledStringBuilder(), 32);

        public readonly StringBuilder Builder = new StringBuilder();

        private PooledStringBuilder()
        {
        }

        public static PooledStringBuilder GetInstance()
        {
            return Pool.Allocate();
        }

        public string ToStringAndFree()
        {
            var result = Builder.ToString();
            Builder.Clear();
            Pool.Free(this);
            return result;
        }
    }
}
