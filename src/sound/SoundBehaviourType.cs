/*
 * Sound behaviours with A and B variants of both ambience and clip.
 */
namespace jalnemex.strategy.sound
{
	public enum SoundBehaviourType
	{
		None,
		Ambience_A,
		Ambience_B,
		Clip_A,
		Clip_B
	}
}
