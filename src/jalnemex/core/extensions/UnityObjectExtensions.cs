using UnityEngine;

namespace jalnemex.core.extensions
{
    public static class UnityObjectExtensions
    {
        /// <summary>
        /// Destroys the game object; a null (or already destroyed) object is ignored.
        /// </summary>
        public static void Destroy(this GameObject gameObject)
        {
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Destroys the game object the component is on; a null component is ignored.
        /// </summary>
        public static void Destroy(this Component component)
        {
            if (component != null)
            {
                Object.Destroy(component.gameObject);
            }
        }
    }
}
