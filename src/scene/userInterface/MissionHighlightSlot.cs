/*
 * Switches a mission slot between its active and inactive objects. Setup shows exactly one of them
 * and defaults to inactive.
 */
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {
    
    internal class MissionHighlightSlot : MonoBehaviour {
        [SerializeField] private GameObject ActiveSlot;
        [SerializeField] private GameObject InactiveSlot;

        public void Setup(bool active = false)
        {
            ActiveSlot.SetActive(active);
            InactiveSlot.SetActive(active == false);
        }
    }
}
