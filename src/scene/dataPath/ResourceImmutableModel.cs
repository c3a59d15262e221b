/*
 * One parsed row of a resource description table: resource type, how it is loaded and saved, and
 * its path.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
namespace jalnemex.strategy.scene.dataPath
{
    public class ResourceImmutableModel
    {
        public ResourceType ResourceType;
        public FileLoaderType FileLoaderType;
        public FileSaverType FileSaverType;

        public string Path;

        public ResourceImmutableModel(ResourceType resourceType, FileLoaderType fileLoaderType, FileSaverType fileSaverType, string path)
        {
            ResourceType = resourceType;
            FileLoaderType = fileLoaderType;
            FileSaverType = fileSaverType;
            Path = path;
        }

        public override string ToString()
        {
            // Space-separated fields in declaration order.
            return string.Format("{0} {1} {2} {3}", ResourceType, FileLoaderType, FileSaverType, Path);
        }
    }
}
