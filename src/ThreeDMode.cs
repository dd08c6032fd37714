/// <summary>
/// Three levels of 3D sound handling: none, speaker pan, or full 3D.
/// </summary>
public enum ThreeDMode
{
    None,
    SpeakerPan,
    Full3D
}
