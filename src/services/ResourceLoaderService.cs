using System;
using jalnemex.strategy.scene.dataPath;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Loads a resource's text by its ResourceType: ResourceSetModel gives the path and the loader
    /// (Resources, persistent data path or a plain file path) that reads it.
    /// </summary>
    public class ResourceLoaderService : IFileLoaderService<ResourceType, string>
    {
        [Inject]
        public ResourceSetModel ResourceSetModel { get; set; }

        [Inject(FileLoaderType.Generic)]
        public IStringFileLoaderService GenericFileLoaderService { get; set; }

        [Inject(FileLoaderType.Resource)]
        public IStringFileLoaderService ResourceFileLoaderService { get; set; }

        [Inject(FileLoaderType.Persistent)]
        public IStringFileLoaderService PersistentFileLoaderService { get; set; }

        private string _file;

        public event Action Success;
        public event Action Failure;

        /// <summary>
        /// Returns the text, or an empty string when the resource has no description or no file.
        /// The text is kept for GetFile before Success (text found) or Failure is raised.
        /// </summary>
        public string LoadFile(ResourceType resourceType)
        {
            _file = string.Empty;

            var description = ResourceSetModel.GetResourceDescription(resourceType);
            IStringFileLoaderService loader = null;
            if (description != null)
            {
                switch (description.FileLoaderType)
                {
                    case FileLoaderType.Generic:
                        loader = GenericFileLoaderService;
                        break;
                    case FileLoaderType.Resource:
                        loader = ResourceFileLoaderService;
                        break;
                    case FileLoaderType.Persistent:
                        loader = PersistentFileLoaderService;
                        break;
                }
            }

            if (loader == null)
            {
                Debug.LogError("No loader for resource " + resourceType);
            }
            else
            {
                _file = loader.LoadFile(description.Path);
            }

            if (string.IsNullOrEmpty(_file))
            {
                Failure?.Invoke();
            }
            else
            {
                Success?.Invoke();
            }

            return _file;
        }

        public string GetFile()
        {
            return _file;
        }
    }
}
