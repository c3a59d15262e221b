/*
 * Starts the layout-editing scene by creating its EditSiteLayoutContext from this view in Unity's
 * Start.
 */
using strange.extensions.context.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace jalnemex.strategy.scene.editSiteLayout
{
	public class EditSiteLayoutContextView : ContextView
    {
        public Camera camera;

        void Start()
		{
			context = new EditSiteLayoutContext(this);
		}
	}
}
