/// <summary>
/// Marks a speaker as local or remote.
/// </summary>
public enum SpeakerMode
{
    Local,
    Remote
}
