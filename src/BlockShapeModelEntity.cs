// A shape shown by a model object in the scene rather than by mesh faces, so it keeps the base shape's empty
// geometry.
public class BlockShapeModelEntity : BlockShape
{
}
