using UnityEngine;

namespace jalnemex.core.extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Reads "x;y" (with the given delimiter) into a Vector2; false unless there are exactly
        /// two parts and both are numbers.
        /// </summary>
        public static bool Vector2FromString(this string value, char delimiter, out Vector2 vector2)
        {
            vector2 = Vector2.zero;
            string[] split = value.Split(delimiter);
            if (split.Length != 2)
            {
                return false;
            }

            float x;
            float y;
            if (float.TryParse(split[0], out x) && float.TryParse(split[1], out y))
            {
                vector2 = new Vector2(x, y);
                return true;
            }

            return false;
        }
    }
}
