/*
 * Plays requested sounds on AudioSources added to the context view GameObject, keeping one source
 * per SoundBehaviourType. It listens to four signals from PostConstruct, which must run before any
 * of them is dispatched. The source map is shared by all handlers. Stopping and resuming only
 * touch sources that have already been created.
 */
using System.Collections.Generic;
using jalnemex.strategy.settings;
using strange.extensions.context.api;
using UnityEngine;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Plays each requested sound on an AudioSource of the Loading scene's root, one source per
    /// behaviour, while its setting (music for ambience, effects for clips) is on; stops and
    /// resumes the ambience and stops the effects.
    /// </summary>
    public class SoundController {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public SettingsModel SettingsModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public StopAmbienceSignal StopAmbienceSignal { get; set; }

        [Inject]
        public ResumeAmbienceSignal ResumeAmbienceSignal { get; set; }

        [Inject]
        public StopSfxSignal StopSfxSignal { get; set; }

        /// <summary>
        /// Each behaviour gets one source, reused by later requests. A new sound for the same
        /// behaviour takes over that source from the previous one.
        /// </summary>
        private readonly Dictionary<SoundBehaviourType, AudioSource> _sources = new Dictionary<SoundBehaviourType, AudioSource>();

        [PostConstruct]
        public void PostConstruct() {
            ExecuteRequestedSoundSignal.AddListener(OnSoundRequested);
            // Lambdas are added here, and the same instances are never kept.
            StopAmbienceSignal.AddListener(() => Stop(true));
            ResumeAmbienceSignal.AddListener(OnResumeAmbience);
            StopSfxSignal.AddListener(() => Stop(false));
        }

        private static bool IsAmbience(SoundBehaviourType behaviour) {
            return behaviour == SoundBehaviourType.Ambience_A || behaviour == SoundBehaviourType.Ambience_B;
        }

        private void OnSoundRequested(SoundImmutableModelBase sound, SoundBehaviourType behaviour, float delay) {
            // Ambience_A and Ambience_B check the music setting, and every other behaviour checks
            // the effects setting. A disabled request is dropped before any source is created.
            if (IsAmbience(behaviour) ? !SettingsModel.MusicEnabled : !SettingsModel.SoundEffectsEnabled) {
                return;
            }

            AudioSource source;
            if (!_sources.TryGetValue(behaviour, out source)) {
                // Created lazily on first use, so a behaviour never requested has no source to
                // stop or resume.
                source = ContextView.AddComponent<AudioSource>();
                _sources.Add(behaviour, source);
            }

            // The clip path is loaded from Resources each time. Volume and looping come from the
            // sound model on every play.
            source.clip = Resources.Load<AudioClip>(sound.Path);
            source.volume = sound.Volume;
            source.loop = sound.Repeat;
            // The delay is passed as is; a delay of 0 starts playback right away.
            source.PlayDelayed(delay);
        }

        /// <summary>
        /// With true, only ambience sources stop. With false, every non-ambience source stops.
        /// </summary>
        private void Stop(bool ambience) {
            foreach (var pair in _sources) {
                if (IsAmbience(pair.Key) == ambience) {
                    pair.Value.Stop();
                }
            }
        }

        private void OnResumeAmbience() {
            foreach (var pair in _sources) {
                // Only ambience sources that are not already playing start again. Play runs the
                // clip from its start.
                if (IsAmbience(pair.Key) && !pair.Value.isPlaying) {
                    pair.Value.Play();
                }
            }
        }
    }
}
