/*
 * Unity scene component that builds this scene's StrangeIoC context when Start runs, passing
 * itself as the context's root view.
 */
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class EditDefaultLayoutContextView : ContextView
    {
        public Camera camera;
        
        public EditDefaultLayoutContextView()
        {
        }

        void Start()
        {
            context = new EditDefaultLayoutContext(this);
        }
    }
}
