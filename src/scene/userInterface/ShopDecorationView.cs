/*
 * View for the decoration shop. CreateButtons instantiates one prefab button per entity type under
 * the container and subscribes to each button's Clicked event. The view forwards entity, menu and
 * close clicks as C# events. The buttons list is the state shared between CreateButtons and the
 * enable and disable handlers, which attach and detach the entity handlers across re-enables.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.entity;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface {
	public class ShopDecorationView : View {

		[SerializeField]
        private GameObject buttonPrefab;
        [SerializeField]
        private Transform buttonContainer;
		[SerializeField]
		private Button menuButton;
        [SerializeField]
        private Button closeButton;

        /// <summary>
        /// Stays null until CreateButtons runs, so the enable and disable handlers skip the entity
        /// buttons until then.
        /// </summary>
        private List<ShopEntityButton> buttons;

        public event Action<EntityType> EntityButtonClicked;
        public event Action MenuButtonClicked;
        public event Action CloseButtonClicked;

		/// <summary>
		/// Entity button handlers are attached in CreateButtons and attached again here after
		/// a disable and re-enable.
		/// </summary>
		private void OnEnable() {
            Debug.Log("OnEnable");
			this.menuButton.onClick.AddListener(this.OnMenuButtonClicked);
            this.closeButton.onClick.AddListener(this.OnCloseButtonClicked);
            if(this.buttons != null) {
                for(int i = 0; i < this.buttons.Count; i++) {
                    // Removing the handler before adding it keeps exactly one subscription, even
                    // when CreateButtons has already attached one.
                    this.buttons[i].Clicked -= this.OnEntityButtonClicked;
                    this.buttons[i].Clicked += this.OnEntityButtonClicked;
                }
            }
		}

		private void OnDisable() {
            if(this.buttons != null) {
                for(int i = 0; i < this.buttons.Count; i++) {
                    this.buttons[i].Clicked -= this.OnEntityButtonClicked;
                }
            }

			this.menuButton.onClick.RemoveListener(this.OnMenuButtonClicked);
            this.closeButton.onClick.RemoveListener(this.OnCloseButtonClicked);
		}

        private void OnEntityButtonClicked(EntityType obj) {
            if(this.EntityButtonClicked != null) {
                this.EntityButtonClicked(obj);
            }
        }

		private void OnMenuButtonClicked() {
			if (this.MenuButtonClicked != null) {
				this.MenuButtonClicked();
			}
		}

		private void OnCloseButtonClicked() {
			if (this.CloseButtonClicked != null) {
				this.CloseButtonClicked();
			}
		}

        internal void CreateButtons(List<EntityType> list) {
            // The list is replaced rather than cleared, so the handlers in OnEnable and OnDisable
            // reach only the buttons from the latest call.
            this.buttons = new List<ShopEntityButton>();
            for(int i =0;i < list.Count; i++){
                GameObject go = GameObject.Instantiate(this.buttonPrefab);
                go.name = string.Format("Button ({0})", i);
                // SetParent keeps the world transform by default, so position and scale are reset
                // afterwards to place the button at the container's origin at unit scale.
                go.transform.SetParent(this.buttonContainer);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;            
                // Rotation is set in world space to identity, not relative to the container.
                go.transform.rotation = Quaternion.identity;

                ShopEntityButton shopBut = go.GetComponent<ShopEntityButton>();
                shopBut.EntityType = list[i];
                shopBut.SetNameText(list[i].ToString());
                buttons.Add(shopBut);
                buttons[i].Clicked += this.OnEntityButtonClicked;
            }
        }
    }

  

}
