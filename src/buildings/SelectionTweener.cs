using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.buildings
{
    /// <summary>
    /// Selection highlight of a sprite-animated building, advanced by Update once per frame: the
    /// transforms get a short scale punch (0.05 over 0.3 s) and the renderers a brightness pulse
    /// from 1.0 down to 0.6 and back over 1.4 s, repeated until Reset.
    /// </summary>
    public class SelectionTweener
    {
        private const float PunchDuration = 0.3f;
        private const float MinBrightness = 0.6f;
        private const float MaxBrightness = 1.0f;
        private const float FadeDuration = 0.7f;

        private static readonly Vector3 PunchAmount = new Vector3(.05f, .05f, 0);

        private readonly List<Transform> _transforms = new List<Transform>();
        private readonly List<Vector3> _scales = new List<Vector3>();
        private readonly List<SpriteRenderer> _renderers = new List<SpriteRenderer>();
        private readonly List<Color> _colors = new List<Color>();
        private float _time;

        /// <summary>
        /// Restores the parts of a previous selection, then starts on these.
        /// </summary>
        public void Initialize(List<Transform> transforms, List<SpriteRenderer> renderers)
        {
            Reset();
            Clear();
            for(var i = 0; i < transforms.Count; ++i)
            {
                _transforms.Add(transforms[i]);
                _scales.Add(transforms[i].localScale);
            }
            for(var i = 0; i < renderers.Count; ++i)
            {
                _renderers.Add(renderers[i]);
                _colors.Add(renderers[i].color);
            }
        }

        public void Update()
        {
            _time += Time.deltaTime;

            // The punch swells and settles back once; afterwards the scale stays at rest.
            var punch = _time < PunchDuration ? Mathf.Sin(Mathf.PI * _time / PunchDuration) : 0f;
            for(var i = 0; i < _transforms.Count; ++i)
            {
                _transforms[i].localScale = _scales[i] + PunchAmount * punch;
            }

            var phase = _time % (2f * FadeDuration);
            var brightness = phase < FadeDuration
                ? Mathf.Lerp(MaxBrightness, MinBrightness, phase / FadeDuration)
                : Mathf.Lerp(MinBrightness, MaxBrightness, (phase - FadeDuration) / FadeDuration);
            for(var i = 0; i < _renderers.Count; ++i)
            {
                SetBrightness(i, brightness);
            }
        }

        /// <summary>
        /// Puts the held parts back to the scale and colour they had at Initialize.
        /// </summary>
        public void Reset()
        {
            _time = 0f;
            for(var i = 0; i < _transforms.Count; ++i)
            {
                _transforms[i].localScale = _scales[i];
            }
            for(var i = 0; i < _renderers.Count; ++i)
            {
                _renderers[i].color = _colors[i];
            }
        }

        /// <summary>
        /// Forgets the held parts without touching them.
        /// </summary>
        public void Clear()
        {
            _transforms.Clear();
            _scales.Clear();
            _renderers.Clear();
            _colors.Clear();
        }

        private void SetBrightness(int index, float brightness)
        {
            var color = _colors[index];
            _renderers[index].color = new Color(color.r * brightness, color.g * brightness, color.b * brightness, color.a);
        }
    }
}
