/// <summary>
/// Hook for work done after rendering.
/// </summary>
public interface IOnPostRender
{
    void OnPostRender();
}
