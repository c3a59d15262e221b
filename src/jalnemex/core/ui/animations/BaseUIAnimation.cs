/*
 * Abstract base for UI animations triggered by a string event type. APPEAR and DISAPPEAR are the
 * two named event strings defined here.
 */
using UnityEngine;

namespace jalnemex.core.ui.animations
{
    public abstract class BaseUIAnimation : MonoBehaviour
    {
        public static class UIAnimationType
        {
            public static string APPEAR = "APPEAR";
            public static string DISAPPEAR = "DISAPPEAR";
        }

        public abstract void Execute(string eventType);
    }
}
