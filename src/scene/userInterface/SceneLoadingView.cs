/*
 * Loading screen view driven by SceneLoadingMediator: it swaps the status text, shows or hides the
 * cancel button, and on SetLoaded fires the animator's loaded trigger.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
	public class SceneLoadingView : View
	{
		[SerializeField]
		public UnityEngine.Animator animator;

		[SerializeField]
		public Image background;

		[SerializeField]
		public Button cancelButton;

		[SerializeField]
		public TextMeshProUGUI textField;

		private const string LOADED = "loaded";

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		public void SetLoaded()
		{
			// This name has to match a trigger parameter in the animator controller, or the loaded
			// transition does not run.
			animator.SetTrigger("loaded");
			SetCancelButtonActive(state: false);
		}

		public void SetCancelButtonActive(bool state)
		{
			((Component)cancelButton).gameObject.SetActive(state);
		}

		public void SetText(string text)
		{
			textField.text = text;
		}
	}
}
