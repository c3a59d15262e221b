/*
 * Account info kinds, from None at 0 through HowItWorks at 3.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum AccountInfoType
	{
		None,
		ValidateEmail,
		AccountCreated,
		HowItWorks
	}
}
