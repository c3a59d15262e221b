using System;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Reads a text asset from Resources; the path has no extension, as Resources.Load expects.
    /// </summary>
    public class ResourceFileLoaderService : IStringFileLoaderService
    {
        private string _file;

        /// <summary>
        /// A missing asset is logged and yields an empty string. The result is kept for GetFile.
        /// </summary>
        public string LoadFile(string filePath)
        {
            var asset = Resources.Load<TextAsset>(filePath);
            if (asset == null)
            {
                Debug.LogError("Resource doesn't exist! " + filePath);
            }
            _file = asset != null ? asset.text : string.Empty;
            return _file;
        }

        public string GetFile()
        {
            return _file;
        }

        public event Action Success;
        public event Action Failure;
    }
}
