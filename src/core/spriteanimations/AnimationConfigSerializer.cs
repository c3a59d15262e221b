/*
 * Writes each layout into a JSON array under "layouts", using one SpriteSheetLayoutSerializer, and
 * reads the layouts back in the same order.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using LitJson;

namespace core.spriteanimations
{
    /// <summary>
    /// Reads and writes the animation config: {"layouts": [sprite sheet layouts]}.
    /// </summary>
    public class AnimationConfigSerializer : ISerializer<AnimationConfig>
    {
        private readonly SpriteSheetLayoutSerializer _layoutSerializer = new SpriteSheetLayoutSerializer();

        public void Serialize(AnimationConfig value, JsonData jsonData)
        {
            var layouts = new JsonData();
            // The type is set explicitly so that a config with zero layouts still writes an array.
            layouts.SetJsonType(JsonType.Array);
            for (var i = 0; i < value.Layouts.Count; i++)
            {
                var layout = new JsonData();
                _layoutSerializer.Serialize(value.Layouts[i], layout);
                layouts.Add(layout);
            }
            jsonData["layouts"] = layouts;
        }

        public AnimationConfig Deserialize(JsonData jsonData)
        {
            var config = new AnimationConfig();
            config.Layouts = new List<SpriteSheetLayout>();
            var layouts = jsonData.GetByKey("layouts");
            // If "layouts" is missing or is not an array, the result is a config with an empty
            // Layouts list, never a null one.
            if (layouts != null && layouts.IsArray)
            {
                for (var i = 0; i < layouts.Count; i++)
                {
                    config.Layouts.Add(_layoutSerializer.Deserialize(layouts[i]));
                }
            }
            return config;
        }
    }
}
