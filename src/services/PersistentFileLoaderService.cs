using System;
using System.IO;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Reads a file under Application.persistentDataPath, where PersistentFileSaverService writes.
    /// </summary>
    public class PersistentFileLoaderService : IStringFileLoaderService
    {
        private string _file;

        /// <summary>
        /// A file that was never saved yields an empty string, so callers fall back to defaults.
        /// </summary>
        public string LoadFile(string filePath)
        {
            var path = Path.Combine(Application.persistentDataPath, filePath);
            _file = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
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
