using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// What a dialog set needs to show one building's pop-up: which building, the dialog type and
    /// prefab, the building's size and coordinates to place it by, and whether it is shown.
    /// </summary>
    public class BaseDialogViewData
    {
        public int EntityId;
        public DialogType DialogType;
        public string DialogPrefabPath;
        public int EntitySize;
        public Vector2 EntityViewCoordinates;
        public bool IsDialogVisible;
    }
}
