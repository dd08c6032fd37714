/// <summary>
/// Wraps an integer block coordinate in a Vector3i. Two positions are equal when their coordinates
/// are equal, and the hash mixes x plus z with shifts that depend on y. DistanceTo returns the
/// Euclidean distance to a given block. DistanceSquaredTo returns the same sum of squares without
/// the square root, as a float.
/// </summary>
public class BlockPosition {
    public Vector3i Position;

    public BlockPosition(int _x, int _y, int _z) {
        Position = new Vector3i(_x, _y, _z);
    }

    public BlockPosition(BlockPosition _cc) {
        Position = _cc.Position;
    }

    public override bool Equals(object _obj) {
        if (!(_obj is BlockPosition)) {
            return false;
        }
        return Position.Equals(((BlockPosition)_obj).Position);
    }
    public override int GetHashCode() {
        return (Position.x + Position.z) << (8 + Position.y) << 16;
    }

    public double DistanceTo(int _x, int _y, int _z) {
        int dx = Position.x - _x;
        int dy = Position.y - _y;
        int dz = Position.z - _z;
        return System.Math.Sqrt((double)((dx * dx) + (dy * dy) + (dz * dz)));
    }

    public float DistanceSquaredTo(int _x, int _y, int _z) {
        int dx = Position.x - _x;
        int dy = Position.y - _y;
        int dz = Position.z - _z;
        return (dx * dx) + (dy * dy) + (dz * dz);
    }
}
