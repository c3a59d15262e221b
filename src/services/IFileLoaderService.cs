using System;
namespace jalnemex.strategy.services
{
	/// <summary>
	/// Success and Failure carry no arguments. GetFile takes no path.
	/// </summary>
	public interface IFileLoaderService<I, O>
	{
		event Action Success;

		event Action Failure;

		O LoadFile(I filePath);

		O GetFile();
	}
}
