/// <summary>
/// An entry of PathPointMap's table: the key's hash, the key, its value and the next entry of the
/// same bucket.
/// </summary>
public class HashNode
{
	public int hash;
	public int key;
	public object value;
	public HashNode next;

	public HashNode(int _hash, int _key, object _value, HashNode _next)
	{
		this.hash = _hash;
		this.key = _key;
		this.value = _value;
		this.next = _next;
	}
}
