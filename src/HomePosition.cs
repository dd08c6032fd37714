/// <summary>
/// A home: its block position, from which an entity keeps within its home distance.
/// </summary>
public class HomePosition
{
	public float GetDistanceSquared(int _x, int _y, int _z)
	{
		float dx = this.position.x - _x;
		float dy = this.position.y - _y;
		float dz = this.position.z - _z;
		return dx * dx + dy * dy + dz * dz;
	}

	public Vector3i position;
}
