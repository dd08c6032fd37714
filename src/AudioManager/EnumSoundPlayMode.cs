/*
 * Ways a sound can play: once, looping, or one of two loop-ending modes.
 */
namespace AudioManager {
	public enum EnumSoundPlayMode
	{
		OneShot,
		Loop,
		LoopEnd,
		LoopStop
	}
}
