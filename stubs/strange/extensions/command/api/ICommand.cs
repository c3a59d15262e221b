// Stand-in for StrangeIoC's ICommand: a unit of work run by a command binder; Retain keeps it going past
// Execute until Release.
namespace strange.extensions.command.api
{
	public interface ICommand
	{
		void Execute();
		void Retain();
		void Release();
		void Fail();
		void Cancel();
		bool retain { get; }
		bool cancelled { get; set; }
		bool IsClean { get; set; }
		object data { get; set; }
		int sequenceId { get; set; }
	}
}
