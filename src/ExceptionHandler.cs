/*
 * Subscribes a handler to Unity's log messages on Awake and keeps this GameObject alive across
 * scene loads. The handler filters for Exception entries and then checks whether the static
 * ReloadGameSignal has been set.
 */
using jalnemex.strategy.scene.loading;
using UnityEngine;

namespace jalnemex.strategy
{
    public class ExceptionHandler: MonoBehaviour
    {
        public static ReloadGameSignal ReloadGameSignal;

        void Awake()
        {
            Application.logMessageReceived += HandleException;
            DontDestroyOnLoad(gameObject);
        }

        void HandleException(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                if (ReloadGameSignal != null)
                {
                }
            }
        }
    }
}
