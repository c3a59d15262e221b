/*
 * Data path columns with ordinals 0 to 3: ResourceType, FileLoaderType, FileSaverType, Path.
 */
namespace jalnemex.strategy.scene.dataPath
{
	internal enum CSVColumns
	{
		ResourceType,
		FileLoaderType,
		FileSaverType,
		Path
	}
}
