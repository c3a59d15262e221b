using System;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy
{
    /// <summary>
    /// A screen whose buttons carry ButtonClickSound scripts: their clicks are raised as
    /// ButtonClicked while the view is enabled, for the mediator to play the sound.
    /// </summary>
    public class SoundView : View
    {
        [SerializeField] public ButtonClickSound[] soundScripts = new ButtonClickSound[0];

        public event Action<UISoundType> ButtonClicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            InitializeSoundScripts();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            for (int i = 0; i < soundScripts.Length; i++)
            {
                if (soundScripts[i] != null)
                {
                    soundScripts[i].ButtonClicked -= OnSoundButtonClicked;
                }
            }
        }

        /// <summary>
        /// Listens to every script in soundScripts; call again after replacing the array. A
        /// script already listened to is not listened to twice.
        /// </summary>
        public void InitializeSoundScripts()
        {
            for (int i = 0; i < soundScripts.Length; i++)
            {
                if (soundScripts[i] != null)
                {
                    soundScripts[i].ButtonClicked -= OnSoundButtonClicked;
                    soundScripts[i].ButtonClicked += OnSoundButtonClicked;
                }
            }
        }

        private void OnSoundButtonClicked(UISoundType type)
        {
            ButtonClicked?.Invoke(type);
        }
    }
}
