/*
 * Chooses between doing nothing and enabling the target before it plays.
 */
namespace AnimationOrTween {
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
