/*
 * Adds a debug speed-up for contracts. Initialize finds or creates a named GameObject, attaches a
 * ContractCheats component and subscribes to it; pressing Ctrl+Keypad Plus then moves the end time
 * of every running contract five seconds earlier.
 */
using System;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using Object = UnityEngine.Object;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Service for setting cheats for contracts.
    /// </summary>
    public class ContractCheatHost
    {
        [Inject]
        public ICrudRepository<Contract> Contracts { get; set; }

        public void Initialize()
        {
            const string name = "CHEAT_SPEEDUP";
            var go = UnityEngine.GameObject.Find(name);
            if (go == null)
            {
                go = new UnityEngine.GameObject(name);
            }

            // Each call to Initialize adds another component and subscription, so calling it twice
            // makes one key press subtract ten seconds.
            var cheats = go.AddComponent<ContractCheats>();
            cheats.Speedup += ContractCheatsOnSpeedup;
        }

        private void ContractCheatsOnSpeedup()
        {
            foreach (var contract in Contracts.Items())
            {
                if (contract.State == ContractState.Running)
                {
                    contract.EndTime = contract.EndTime.Subtract(TimeSpan.FromSeconds(5));
                }
            }
        }
    }

    public class ContractCheats : UnityEngine.MonoBehaviour
    {
        public event Action Speedup;

        private void Awake()
        {
            // Keeps the object across scene loads so the subscription outlives scene changes.
            DontDestroyOnLoad(gameObject);
        }

        private void OnGUI()
        {
            var e = UnityEngine.Event.current;
            // OnGUI can run several times per frame, but a KeyDown event is delivered once per
            // press.
            var combo = e.type == UnityEngine.EventType.KeyDown && e.control && e.keyCode == UnityEngine.KeyCode.KeypadPlus;
            if (combo && Speedup != null)
            {
                Speedup();
            }
        }
    }
}
