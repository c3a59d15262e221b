using System.Text;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Roman numerals for league divisions: 1 gives "I", 4 gives "IV", 9 gives "IX".
    /// </summary>
    public static class RomanNumber
    {
        private static readonly int[] Values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] Numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        /// <summary>
        /// Zero and negative numbers have no numeral and give an empty string.
        /// </summary>
        public static string FromInt(int number)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < Values.Length; i++)
            {
                while (number >= Values[i])
                {
                    builder.Append(Numerals[i]);
                    number -= Values[i];
                }
            }

            return builder.ToString();
        }
    }
}
