/*
 * Holds a sheet layout, a resource sub path plus ordered animation types, and maps it to and from
 * LitJson under the keys subpath and types. Each type's index becomes its offset in
 * SpriteAnimiations.
 */
using jalnemex.core.pools;
using Assets.Scripts.serialization.universal;
using jalnemex.core.extensions;
using LitJson;

namespace core.spriteanimations
{
    public struct SpriteSheetLayout
    {
        public string SubPath;
        public string[] AnimationTypes;

        public static SpriteSheetLayout Empty => new SpriteSheetLayout();

        /// <summary>
        /// True only when both fields are unset. A deserialized layout always has a non-null types
        /// array, so it is never empty by this test.
        /// </summary>
        public static bool IsEmpty(SpriteSheetLayout layout)
        {
            return layout.SubPath.IsNullOrEmpty() && layout.AnimationTypes == null;
        }
    }

    public class SpriteSheetLayoutSerializer : ISerializer<SpriteSheetLayout>
    {
        public void Serialize(SpriteSheetLayout value, JsonData jsonData)
        {
            jsonData["subpath"] = value.SubPath;
            var types = new JsonData();
            types.SetJsonType(JsonType.Array);
            // Null AnimationTypes are written as an empty array.
            if (value.AnimationTypes != null)
            {
                var length = value.AnimationTypes.Length;
                for (var i = 0; i < length; i++)
                {
                    types.Add(value.AnimationTypes[i]);
                }
            }

            jsonData["types"] = types;
        }

        public SpriteSheetLayout Deserialize(JsonData jsonData)
        {
            var sheet = new SpriteSheetLayout();
            sheet.SubPath = jsonData.GetByKey("subpath").ToString();
            // Types are gathered in a pooled list and copied out with ToArray before the list is
            // freed. A non-array types value gives an empty array.
            var poolList = ListPool<string>.Allocate();
            var types = jsonData.GetByKey("types");
            if (types.IsArray)
            {
                var length = types.Count;
                for (var i = 0; i < length; i++)
                {
                    var data = types[i];
                    poolList.Add(data.ToString());
                }
            }

            sheet.AnimationTypes = poolList.ToArray();
            ListPool<string>.Free(ref poolList);
            return sheet;
        }
    }
}
