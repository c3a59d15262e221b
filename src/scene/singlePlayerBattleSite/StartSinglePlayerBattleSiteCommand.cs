using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.site;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Last step of the single-player battle site's start: hands the scene camera to the camera
    /// model, then announces that the site has started.
    /// </summary>
    public class StartSinglePlayerBattleSiteCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public BattleSiteStartedSignal BattleSiteStartedSignal { get; set; }

        [Inject]
        public SiteStartedSignal SiteStartedSignal { get; set; }

        public override void Execute()
        {
            CameraModel.Camera = ContextView.GetComponent<SinglePlayerBattleSiteContextView>().camera;
            BattleSiteStartedSignal.Dispatch();
            SiteStartedSignal.Dispatch();
        }
    }
}
