/*
 * Memory stream for pooled reuse over a fixed 512000-byte buffer, which MemoryStream does not
 * grow.
 */
using System.IO;
using UnityEngine;

public class PooledMemoryStream : MemoryStream, IMemoryPoolableObject
{
	public static int InstanceCount;

	public PooledMemoryStream() : base(new byte[512000])
	{
	}

	public void Reset()
	{
		// Empties the stream, which also moves the position back to 0, before it is reused.
		SetLength(0);
	}

	public void Cleanup()
	{
	}
}
