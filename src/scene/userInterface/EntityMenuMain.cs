using jalnemex.core.ui;
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The head of the entity menu: the selected entity's name (with its level).
    /// </summary>
    public class EntityMenuMain : UIView<EntityMenuMain.EntityMenuData>
    {
        [SerializeField] protected TextMeshProUGUI EntityNameText;

        public override void Render()
        {
            EntityNameText.TrySetText(State.EntityName);
        }

        public struct EntityMenuData
        {
            public string EntityName;
        }
    }
}
