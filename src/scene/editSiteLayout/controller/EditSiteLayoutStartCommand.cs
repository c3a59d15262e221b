/*
 * Starts the edit-site-layout scene by handing the camera model the camera assigned on the context
 * view component, then announcing that the site has started. The camera is set first, so
 * site-started listeners can already read it from the model.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.core.persistance;
using strange.extensions.context.api;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.editSiteLayout;
using jalnemex.strategy.scene.site;
using System.Xml.Serialization;
using LitJson;

namespace jalnemex.strategy.scene.editSiteLayout.controller
{
    public class EditSiteLayoutStartCommand : Command
    {
        #region Dependency

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public SiteStartedSignal SiteStartedSignal { get; set; }
        
        #endregion

        #region Methods

        public override void Execute()
        {
            // GetComponent looks for the EditSiteLayoutContextView on the root object injected as
            // the context view.
            EditSiteLayoutContextView contextView = ContextView.GetComponent<EditSiteLayoutContextView>();
            CameraModel.Camera = contextView.camera;

            SiteStartedSignal.Dispatch();

            Debug.LogError("EditSiteLayoutContext::");
        }

        #endregion
    }
}
