/// <summary>
/// Gives random integers within a lo to hi range.
/// </summary>
public interface IRandom
{
    int RandomRange(int lo, int hi);
}
