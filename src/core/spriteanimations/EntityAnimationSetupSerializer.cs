/*
 * Converts an EntityAnimationSetup to and from LitJson data. Serialize writes the setup's key as a
 * one-element "keys" array plus a "parts" array; each part holds its host, direction count,
 * directions and animation playbacks, and a playback may carry effect events. Deserialize reads
 * the same shape but builds one setup for each entry in "keys", each filled from the shared
 * "parts" array, and appends them to the caller's buffer. Both directions borrow temporary lists
 * from ListPool and free each one once its contents have been turned into JSON, an array or a
 * dictionary.
 */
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
        /// <summary>
        /// Writes the setup in the shape Deserialize reads: its key alone in "keys", and its parts.
        /// </summary>
        public void Serialize(EntityAnimationSetup value, JsonData jsonData)
        {
            // The key is wrapped in an array so the output matches what Deserialize reads, and
            // reading it back yields exactly one setup.
            var keys = new JsonData();
            keys.SetJsonType(JsonType.Array);
            keys.Add(value.Key);
            jsonData["keys"] = keys;

            var partsData = new JsonData();
            partsData.SetJsonType(JsonType.Array);
            // This pooled list is filled from the values of the parts dictionary and goes back to
            // the pool after the loop, so nothing may keep a reference to it.
            var parts = ListPool<ObjectPart>.Allocate();
            value.Parts.GetValues(parts);
            for (int i = 0; i < parts.Count; i++)
            {
                var part = parts[i];
                var partData = new JsonData();
                partData["host"] = part.Host;
                partData["directionCount"] = part.DirectionCount;
                var directions = new JsonData();
                directions.SetJsonType(JsonType.Array);
                // Directions are written in array order with no index, so their position in the
                // JSON array is the only thing that restores their order on reading.
                for (int k = 0; k < part.Directions.Length; k++)
                {
                    var direction = new JsonData();
                    direction["order"] = part.Directions[k].Order;
                    direction["flipX"] = part.Directions[k].FlipX;
                    directions.Add(direction);
                }
                partData["directions"] = directions;

                var animations = new JsonData();
                animations.SetJsonType(JsonType.Array);
                var playbacks = ListPool<AnimationPlaybackDescription>.Allocate();
                part.Animations.GetValues(playbacks);
                for (int k = 0; k < playbacks.Count; k++)
                {
                    var playback = playbacks[k];
                    var animation = new JsonData();
                    animation["type"] = playback.AnimationType;
                    animation["frames"] = playback.Frames;
                    // Time is cast to double because LitJson's JsonData has no conversion from
                    // float; Deserialize reads it back with TryFloat.
                    animation["time"] = (double)playback.Time;
                    // Enums are written as their names, to match the string-to-enum lookups in
                    // Deserialize.
                    animation["playback"] = playback.PlaybackType.ToString();
                    // A null Events list leaves out the "effects" member entirely, and Deserialize
                    // turns that back into a null list, not an empty one.
                    if (playback.Events != null)
                    {
                        var effects = new JsonData();
                        effects.SetJsonType(JsonType.Array);
                        for (int l = 0; l < playback.Events.Count; l++)
                        {
                            var evt = playback.Events[l];
                            var effect = new JsonData();
                            effect["frame"] = evt.Frame;
                            effect["name"] = evt.EffectName;
                            effect["action"] = evt.Action.ToString();
                            effect["end"] = evt.End.ToString();
                            effects.Add(effect);
                        }
                        animation["effects"] = effects;
                    }
                    animations.Add(animation);
                }
                ListPool<AnimationPlaybackDescription>.Free(ref playbacks);
                partData["animations"] = animations;
                partsData.Add(partData);
            }
            ListPool<ObjectPart>.Free(ref parts);
            jsonData["parts"] = partsData;
        }


        /// <summary>
        /// Always returns true, and a "keys" value that is not an array adds nothing to the buffer.
        /// For "keys": ["a", "b"], two setups are appended, each with parts built from the same
        /// "parts" array.
        /// </summary>
        public bool Deserialize(JsonData jsonData, IList<EntityAnimationSetup> buffer)
        {
            var data = jsonData.GetByKey("keys");
            if (data.IsArray)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    var setup = new EntityAnimationSetup();
                    var keyData = data[i];
                    // A non-string key entry still produces a setup, with Key left at its default.
                    if (keyData.IsString)
                    {
                        setup.Key = keyData.ToString();
                    }
                    List<ObjectPart> parts = ListPool<ObjectPart>.Allocate();
                    // "parts" is read and rebuilt again for every key, so setups never share
                    // ObjectPart or playback instances.
                    var partsData = jsonData.GetByKey("parts");
                    if (partsData.IsArray) // read the layers / entity composition
                    {
                        for (int j = 0; j < partsData.Count; j++)
                        {
                            var partData = partsData[j];
                            var part = new ObjectPart();
                            List<AnimationDirection> animationDirections = ListPool<AnimationDirection>.Allocate();
                            var directionData = partData.GetByKey("directions");
                            // When GetByKey yields null for "directions", the part gets an empty
                            // Directions array.
                            if (directionData != null)
                            {
                                for (int k = 0; k < directionData.Count; k++)
                                {
                                    var direction = directionData[k];
                                    // Each direction entry gives its order and flipX, with 0 and
                                    // false passed as the fallbacks to TryInt and TryBool.
                                    animationDirections.Add(new AnimationDirection(direction.GetByKey("order").TryInt(0), direction.GetByKey("flipX").TryBool(false)));
                                }
                            }
                            part.Host = partData.GetByKey("host").TryString();
                            // The array is taken before the pooled list is freed just below,
                            // because after Free the list may be handed out again.
                            part.Directions = animationDirections.ToArray();
                            // DirectionCount is read on its own and is not taken from the number
                            // of direction entries.
                            part.DirectionCount = partData.GetByKey("directionCount").TryInt(0);
                            ListPool<AnimationDirection>.Free(ref animationDirections);
                            var animations = partData.GetByKey("animations");//get all animations of part and dictionarise them
                            List<AnimationPlaybackDescription> playbackDescriptions = ListPool<AnimationPlaybackDescription>.Allocate();
                            for (int k = 0; k < animations.Count; k++)
                            {
                                var animation = animations[k];
                                var effects = animation.GetByKey("effects");//make effect info of sprite animation
                                List<AnimationEventInfo> events = null;
                                // Events stay null unless "effects" is an array, which mirrors
                                // Serialize, since Serialize writes that member only for non-null
                                // events.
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
                            // Animations are keyed by their type string and parts by their host,
                            // both through StringEqualityComparer.Default. Each dictionary is made
                            // before its pooled list is returned.
                            part.Animations = playbackDescriptions.MakeDictionary(x => x.AnimationType, StringEqualityComparer.Default, false);
                            ListPool<AnimationPlaybackDescription>.Free(ref playbackDescriptions);
                            parts.Add(part);
                        }
                    }
                    setup.Parts = parts.MakeDictionary(x => x.Host, StringEqualityComparer.Default, false);
                    ListPool<ObjectPart>.Free(ref parts);
                    buffer.Add(setup);
                }
            }
            
            return true;
        }
    }
}
