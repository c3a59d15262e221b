using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.pools;
using LitJson;


namespace core.spriteanimations
{
    public partial class EntityAnimationSetupSerializer : ISmartSerializer<EntityAnimationSetup>
    {

        public bool Deserialize(JsonData jsonData, IList<EntityAnimationSetup> buffer)
        {
            // Every entry in "keys" becomes its own setup, but all setups are built from the same
            // top-level "parts" array, so they share one composition and differ only by key.
            var data = jsonData.GetByKey("keys");
            if (data.IsArray)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    var setup = new EntityAnimationSetup();
                    var keyData = data[i];
                    if (keyData.IsString)
                    {
                        setup.Key = keyData.ToString();
                    }
                    // Pooled list; it is freed right after the dictionary is built, so nothing may
                    // keep a reference to it past that point.
                    List<ObjectPart> parts = ListPool<ObjectPart>.Allocate();
                    var partsData = jsonData.GetByKey("parts");
                    if (partsData.IsArray) // read the layers / entity composition
                    {
                        for (int j = 0; j < partsData.Count; j++)
                        {
                            var partData = partsData[j];
                            var part = new ObjectPart();
                            List<AnimationDirection> animationDirections = ListPool<AnimationDirection>.Allocate();
                            var directionData = partData.GetByKey("directions");
                            if (directionData != null)
                            {
                                for (int k = 0; k < directionData.Count; k++)
                                {
                                    var direction = directionData[k];
                                    // A direction missing "order" or "flipX" falls back to order 0
                                    // and no flip instead of failing.
                                    animationDirections.Add(new AnimationDirection(direction["order"].TryInt(0), direction["flipX"].TryBool(false)));
                                }
                            }
                            part.Host = partData.GetByKey("host").TryString();
                            // Copied into an array before the pooled list goes back to the pool,
                            // since the pool reuses that list.
                            part.Directions = animationDirections.ToArray();
                            part.DirectionCount = partData.GetByKey("directionCount").TryInt(0);
                            ListPool<AnimationDirection>.Free(ref animationDirections);
                            var animations = partData.GetByKey("animations");//get all animations of part and dictionarise them
                            List<AnimationPlaybackDescription> playbackDescriptions = ListPool<AnimationPlaybackDescription>.Allocate();
                            // Unlike "directions", "animations" is not null-checked, so a part
                            // must carry this key.
                            for (int k = 0; k < animations.Count; k++)
                            {
                                var animation = animations[k];
                                var effects = animation.GetByKey("effects");//make effect info of sprite animation
                                // Events stay null, not empty, when an animation has no "effects"
                                // array; readers must check for null.
                                List<AnimationEventInfo> events = null;
                                if (effects != null && effects.IsArray)
                                {
                                    events = new List<AnimationEventInfo>();
                                    for (int l = 0; l < effects.Count; l++)
                                    {
                                        var effect = effects[l];
                                        events.Add(new AnimationEventInfo
                                        {
                                            Frame = effect.GetByKey("frame").TryInt(0),
                                            EffectName = effect.GetByKey("name").TryString(),
                                            Action = effect.StringtoEnum<PartEventAction>( "action"),
                                            End = effect.StringtoEnum<PartEventEnd>( "end")
                                        });
                                    }
                                }
                                var desc = new AnimationPlaybackDescription
                                {
                                    Frames = animation.GetByKey("frames").TryInt(0),
                                    Time = animation.GetByKey("time").TryFloat(0f),
                                    AnimationType = animation.GetByKey("type").TryString(),
                                    PlaybackType = animation.StringtoEnum<AnimationPlaybackType>("playback"),
                                    Events = events
                                };
                                playbackDescriptions.Add(desc);
                            }
                            // Animations are keyed by their "type" string; two clips of a part
                            // with the same type collide here.
                            part.Animations = playbackDescriptions.MakeDictionary(x => x.AnimationType, StringEqualityComparer.Default, false);
                            ListPool<AnimationPlaybackDescription>.Free(ref playbackDescriptions);
                            parts.Add(part);
                        }
                    }
                    // Parts are keyed by "host"; a part without a host yields a null key.
                    setup.Parts = parts.MakeDictionary(x => x.Host, StringEqualityComparer.Default, false);
                    ListPool<ObjectPart>.Free(ref parts);
                    buffer.Add(setup);
                }
            }
            
            // Returns true even when "keys" is not an array and nothing is added to the buffer.
            return true;
        }
    }
}
