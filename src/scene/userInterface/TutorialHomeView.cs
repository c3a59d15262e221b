/*
 * Relays input from the home screen upward. Pointer down/up/drag from the mouse handler become C#
 * events, and attack and shop clicks become Strange signals. The settings and profile buttons are
 * exposed for the mediator to subscribe to directly. Handlers are attached in OnEnable and
 * detached in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
	public class TutorialHomeView : SoundView
	{
		#region Outlets

		[SerializeField]
		private MouseHandler mouseHandler = null;


		[SerializeField]
		private Button shopButton = null;
		#endregion

		[SerializeField]
		public Button AttackButton = null;

		[SerializeField]
		public Button SettingsButton = null;

		[SerializeField]
		public Button ProfileButton = null;

		/// <summary>
		/// Created at field initialisation, so the null checks in the click handlers pass unless a
		/// field is reassigned.
		/// </summary>
		public Signal AttackButtonClicked = new Signal();
		public Signal ShopButtonClicked = new Signal();

		public event Action<PointerEventData> DownedPointer;
		public event Action<PointerEventData> UppedPointer;
		public event Action<PointerEventData> DraggedPointer;

		protected override void OnEnable ()
		{
			base.OnEnable ();
			base.OnEnable ();
			this.AttackButton.onClick.AddListener(OnAttackButtonClicked);
			this.shopButton.onClick.AddListener(OnShopButtonClicked);
			this.mouseHandler.DownedPointer += HandlePointerDowned;
			this.mouseHandler.UppedPointer += HandlePointerUpped;
			this.mouseHandler.DraggedPointer += HandlePointerDragged;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			this.AttackButton.onClick.RemoveListener(OnAttackButtonClicked);
			this.shopButton.onClick.RemoveListener(OnShopButtonClicked);
			this.mouseHandler.DownedPointer -= HandlePointerDowned;
			this.mouseHandler.UppedPointer -= HandlePointerUpped;
			this.mouseHandler.DraggedPointer -= HandlePointerDragged;
		}

		/// <summary>
		/// The events are invoked without a null check, so each pointer event needs a subscriber,
		/// such as TutorialHomeMediator, before the mouse handler fires.
		/// </summary>
		private void HandlePointerUpped(PointerEventData eventData)
		{
			UppedPointer(eventData);
		}

		private void HandlePointerDowned(PointerEventData eventData)
		{
			DownedPointer(eventData);
		}

		private void HandlePointerDragged(PointerEventData eventData)
		{
			DraggedPointer(eventData);
		}

		private void OnAttackButtonClicked()
		{
			if(this.AttackButtonClicked != null)
			{
				this.AttackButtonClicked.Dispatch();
			}
		}

		private void OnShopButtonClicked()
		{
			if(this.ShopButtonClicked != null)
			{
				this.ShopButtonClicked.Dispatch();
			}
		}
	}
}
