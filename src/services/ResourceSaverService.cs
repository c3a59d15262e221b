using jalnemex.strategy.scene.dataPath;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Saves a resource's text to the path and saver that ResourceSetModel gives for its
    /// ResourceType.
    /// </summary>
    public class ResourceSaverService
    {
        [Inject]
        public ResourceSetModel ResourceSetModel { get; set; }

        [Inject]
        public PersistentFileSaverService PersistentFileSaverService { get; set; }

        /// <summary>
        /// Only persistent resources are written. Resources are read-only in a built game, so a
        /// Resource or None saver, or a resource with no description, is logged and not written.
        /// </summary>
        public void SaverFileString(ResourceType resourceType, string data)
        {
            var description = ResourceSetModel.GetResourceDescription(resourceType);
            if (description == null || description.FileSaverType != FileSaverType.Persistent)
            {
                Debug.LogWarning("Resource not saved: " + resourceType);
                return;
            }

            PersistentFileSaverService.SaveFileString(description.Path, data);
        }
    }
}
