/*
 * Character sound events, valued from None at 0 through OnIdle at 4.
 */
namespace jalnemex.strategy.sound
{
	public enum CharacterSoundType
	{
		None,
		OnDeployed,
		OnAttack,
		OnDeath,
		OnIdle
	}
}
