/// <summary>
/// A home: its block position (fd0006), from which an entity keeps within its home distance.
/// </summary>
public class cl0055
{
	public float GetDistanceSquared(int _x, int _y, int _z)
	{
		float dx = (float)(this.fd0006.x - _x);
		float dy = (float)(this.fd0006.y - _y);
		float dz = (float)(this.fd0006.z - _z);
		return dx * dx + dy * dy + dz * dz;
	}

	public Vector3i fd0006;
}
