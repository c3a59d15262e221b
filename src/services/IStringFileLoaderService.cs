namespace jalnemex.strategy.services
{
    /// <summary>
    /// Loads a file's text by path.
    /// </summary>
    public interface IStringFileLoaderService : IFileLoaderService<string, string>
    {
    }
}
