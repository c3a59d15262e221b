using System.Collections.Generic;
using jalnemex.strategy.scene.site;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Keeps one pop-up over each building it is given, placed by the building's coordinates and
    /// shown or hidden as its view data says.
    /// </summary>
    public class ArmyCampDialogSetView : EntityDialogSetView
    {
        /// <summary>
        /// A building without a pop-up gets one; the view data is not kept, so pooled data may be
        /// freed afterwards.
        /// </summary>
        public void Initialize(List<BaseDialogViewData> viewDatas)
        {
            for (int i = 0; i < viewDatas.Count; i++)
            {
                var viewData = viewDatas[i];
                CreateDialog(viewData.EntityId, viewData.DialogType, viewData.DialogPrefabPath);
                RepositionDialog(viewData.EntityId, viewData.EntitySize, viewData.EntityViewCoordinates);
                SetDialogState(viewData.EntityId, viewData.IsDialogVisible);
            }
        }
    }
}
