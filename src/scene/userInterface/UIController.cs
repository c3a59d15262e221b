namespace jalnemex.strategy.scene.userInterface
{
	/// <summary>
	/// The scene contexts bind it and create it after launch; no code calls a member of it, as the
	/// screens are driven through UIControllerNew.
	/// </summary>
	public class UIController
	{
	}
}
