/*
 * Holds the local and global resource description tables and resolves a type from the local one
 * first.
 */
using System.Collections.Generic;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.scene.dataPath

{
    public class ResourceSetModel
    {
        public Dictionary<ResourceType, ResourceImmutableModel> ResourceDescriptions;
        public Dictionary<ResourceType, ResourceImmutableModel> GlobalResourceDescriptions;

        public ResourceSetModel()
        {

        }

        /// <summary>
        /// Local entries shadow global ones of the same type, and null comes back if neither has
        /// it; both dictionaries must be assigned, or ContainsKey throws.
        /// </summary>
        public ResourceImmutableModel GetResourceDescription(ResourceType resourceType)
        {
            ResourceImmutableModel description = null;

            if (ResourceDescriptions.ContainsKey(resourceType))
            {
                description = ResourceDescriptions[resourceType];
            }
            else if (GlobalResourceDescriptions.ContainsKey(resourceType))
            {
                description = GlobalResourceDescriptions[resourceType];
            }

            return description;
        }
    }
}
