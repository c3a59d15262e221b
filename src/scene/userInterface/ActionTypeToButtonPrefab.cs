/*
 * Serializable pairing of an entity action type with a button prefab, editable in the Unity
 * Inspector.
 */
using System;

namespace jalnemex.strategy.scene.userInterface
{
    using UnityEngine;

    [Serializable]
    class ActionTypeToButtonPrefab
    {
        [SerializeField]
        public EntityActionType Type;

        [SerializeField]
        public GameObject Prefab;
    }
}
