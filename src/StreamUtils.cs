using System.IO;

public static class StreamUtils
{
	// Copies from the source's position to its end, through the given buffer.
	public static void Copy(Stream _source, Stream _destination, byte[] _buffer)
	{
		int n;
		while ((n = _source.Read(_buffer, 0, _buffer.Length)) > 0)
		{
			_destination.Write(_buffer, 0, n);
		}
	}
}
