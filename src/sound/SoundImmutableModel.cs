/*
 * SoundImmutableModelBase holds the playback fields shared by every sound table.
 * SoundImmutableModel adds the UI sound type, which is fixed at construction.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    public class SoundImmutableModelBase {
        public string Path;
        public float Volume;
        public bool Repeat;
        public bool Override;
        public float TonedDownVolume;
    }

    public class SoundImmutableModel : SoundImmutableModelBase {

        public SoundImmutableModel(UISoundType type) {
            Type = type;
        }

        public UISoundType Type { get; private set; }
    }
}
