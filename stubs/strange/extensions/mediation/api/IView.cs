// Stand-in for StrangeIoC's IView: a MonoBehaviour that registers with its context to get its mediators.
namespace strange.extensions.mediation.api
{
	public interface IView
	{
		bool requiresContext { get; set; }
		bool registeredWithContext { get; set; }
		bool autoRegisterWithContext { get; }
		bool shouldRegister { get; }
	}
}
