/*
 * Pairs a source kind with a path. Resources keeps the path as given, for Resources.Load.
 * PersistantDataPath prefixes Application.persistentDataPath so loaders can hand the path straight
 * to File APIs. Empty and default(UnityPath) both carry None, which the loaders' switches skip.
 */
using System.IO;
using UnityEngine;

namespace jalnemex.core.persistance
{
    public struct UnityPath
    {
        public enum ResourceType
        {
            None,
            Resources,
            PersistantDataPath
        }
        
        public static UnityPath Resources(string path)
        {
            return new UnityPath
            {
                Path = path,
                Type = ResourceType.Resources
            };
        }
        
        public static UnityPath PersistantDataPath(string path)
        {
            return new UnityPath
            {
                Path = System.IO.Path.Combine(Application.persistentDataPath, path),
                Type = ResourceType.PersistantDataPath
            };
        }
        
        public static UnityPath Empty()
        {
            return new UnityPath
            {
                Path = string.Empty,
                Type = ResourceType.None
            };
        }
        
        public ResourceType Type;
        public string Path;
    }
}
