/*
 * Starts the main context and reports focus changes: Initialize turns off Unity logging, then
 * builds and starts a MainContext with manual mapping, and each Unity focus callback is passed on
 * to ApplicationFocusChanged subscribers.
 */
using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.main
{
	public class MainContextView : ContextView, ICoroutineRunner
	{
		public event Action<Boolean> ApplicationFocusChanged;

		private void OnApplicationFocus(Boolean hasFocus)
		{
			if (ApplicationFocusChanged != null)
			{
				ApplicationFocusChanged(hasFocus);
			}
		}

		public void Initialize()
		{
			Debug.unityLogger.logEnabled = false;
			context = new MainContext(this, ContextStartupFlags.MANUAL_MAPPING);
			context.Start();
		}
	}
}
