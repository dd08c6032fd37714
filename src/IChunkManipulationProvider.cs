/// <summary>
/// Marks chunks for saving and passes byte arrays in and out, with an explicit length, for
/// manipulation.
/// </summary>
public interface IChunkManipulationProvider
{
    bool GetMarkNeedsSaving();

    void NeedsSaved();

    byte[] NeedsManipulation();

    void Manipulate(byte[] _array, int _arrayLen);
}
