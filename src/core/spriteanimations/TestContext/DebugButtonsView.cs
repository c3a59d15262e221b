/*
 * Builds the debug panel's button lists by cloning template GameObjects (Type, Level, Animation)
 * into their containers, and forwards clicks to Action fields that the mediator assigns.
 * SetViewData adds unit buttons without removing old ones. SetLevels and SetAnimations first
 * destroy the active children of their containers and then rebuild from the given list. Each
 * button's click closure captures its own copy of the value it reports.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace core.spriteanimations.TestContext
{
    public class DebugButtonsView : View
    {
        public Action<int> OnUnitSelected;
        public Action<int> LevelSelected;
        public Action<string> AnimationSelected;
        
        public GameObject Animations;
        public GameObject Animation;

        public GameObject Level;
        
        public GameObject Levels;
        /// <summary>
        /// Awake creates this list empty, and none of the methods here add to it.
        /// </summary>
        public List<GameObject> Buttons;
        public GameObject Type;
        public GameObject UnitTypesContainer;
        protected override void Awake()
        {
            base.Awake();
            this.Buttons = new List<GameObject>();
        }

        internal void SetViewData(List<DebugButtonsViewData> debugButtonsViewDatas)
        {
            for(var i = 0; i < debugButtonsViewDatas.Count; i++)
            {
                var data = debugButtonsViewDatas[i];
                
                // The clone is activated explicitly, so the template itself can stay inactive.
                var gameObject = Instantiate(Type);
                gameObject.SetActive(true);
                // Passing false keeps the template's local layout relative to the new container
                // instead of preserving its world position.
                gameObject.transform.SetParent(UnitTypesContainer.transform, false);
                var text = gameObject.GetComponentInChildren<Text>();
                text.text = data.Name;
                
                var button = gameObject.GetComponentInChildren<Button>();
                // data is declared inside the loop body, so each lambda captures its own entry
                // rather than the last one.
                button.onClick.AddListener(() => Call(data));
            }

            
            
        }

        public void SetLevels(List<int> levels)
        {
            var childCount = this.Levels.transform.childCount;
            // Only children active in the hierarchy are destroyed, so an inactive child, such as a
            // template kept under the container, survives the rebuild.
            for (var i = childCount-1; i >= 0; i--)
            {
                var child = this.Levels.transform.GetChild(i);
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Destroy();
                }
            }

            foreach (var level in levels)
            {
                var gameObject = Instantiate(Level);
                gameObject.SetActive(true);
                gameObject.transform.SetParent(Levels.transform, false);
                var text = gameObject.GetComponentInChildren<Text>();
                text.text = level.ToString();
                
                var button = gameObject.GetComponentInChildren<Button>();
                // The loop value is copied into a local before it is captured, so each listener
                // reports its own level.
                int level1 = level;
                button.onClick.AddListener(() => OnLevelSelected(level1));
            }
            
        }

        public void SetAnimations(List<string> list)
        {
            var childCount = this.Animations.transform.childCount;
            for (var i = childCount-1; i >= 0; i--)
            {
                var child = this.Animations.transform.GetChild(i);
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Destroy();
                }
            }

            foreach (var level in list)
            {
                var gameObject = Instantiate(Animation);
                gameObject.SetActive(true);
                gameObject.transform.SetParent(Animations.transform, false);
                var text = gameObject.GetComponentInChildren<Text>();
                text.text = level;
                
                var button = gameObject.GetComponentInChildren<Button>();
                string level1 = level;
                // A click sends the same animation name that is shown as the button's text.
                button.onClick.AddListener(() => this.AnimationSelected(level1));
            }
            
        }

        private void OnLevelSelected(int level1)
        {
            // Level clicks do nothing until a handler has been assigned.
            if (LevelSelected != null)
            {
                LevelSelected(level1);
            }
        }

        private void Call(DebugButtonsViewData id)
        {
            OnUnitSelected(id.ID);
        }

        internal class DebugButtonsViewData
        {
            public int ID;
            public string Name;
            public List<int> Levels { get; set; }
        }
    }
}
