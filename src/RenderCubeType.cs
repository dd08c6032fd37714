/// <summary>
/// Which cube face or full-block side set to render, or none.
/// </summary>
public enum RenderCubeType
{
    FaceN,
    FaceS,
    FaceE,
    FaceW,
    FaceTop,
    FaceBottom,
    FullBlockBothSides,
    FullBlockOuterSides,
    FullBlockInnerSides,
    None
}
