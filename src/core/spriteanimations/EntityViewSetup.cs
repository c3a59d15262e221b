/*
 * Groups an entity view, its entity type, the entity and two path strings as plain fields, and
 * defines SpreadsheetResponse, a sub-path with an offset.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;

namespace core.spriteanimations
{
    public class EntityViewSetup
    {
        public GameEntityView Buffer;
        public EntityType EntityType;
        public GameEntity GameEntity;
        public string SpritePath;
        public string PrefabPath;
    }

    public struct SpreadsheetResponse
    {
        public string SubPath;
        public int Offset;

        /// <summary>
        /// The default value has a null SubPath and an Offset of 0, so IsEmpty, which tests SubPath
        /// with IsNullOrEmpty, reports it as empty.
        /// </summary>
        public static SpreadsheetResponse Empty => default(SpreadsheetResponse);

        public static bool IsEmpty(SpreadsheetResponse response)
        {
            return response.SubPath.IsNullOrEmpty();
        }
    }
}
