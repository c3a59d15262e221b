/*
 * Names one effect and holds its Transform and particle system renderers.
 */
using UnityEngine;

namespace core.spriteanimations
{
    public struct AnimationEffect
    {
        public Transform Transform;
        public string Name;
        public ParticleSystemRenderer[] ParticleRenderers;
    }
}
