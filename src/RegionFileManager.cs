/*
 * Keeps a bounded in-memory chunk cache on top of WorldChunkCache and writes chunks to region
 * files on a low-priority background thread. Work is queued either as serialized snapshots in
 * chunksToSaveS or as whole chunks in chunksToSave. The writer drains snapshots first, stores each
 * as one zip entry behind an uncompressed 8-byte prefix, and records its key in chunksSavedOk.
 * GetChunkSync looks in the cache, then the queues, waits out an in-progress write, then reads the
 * save directory before the load directory. Cleanup lets the writer flush both queues before it
 * exits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

public class RegionFileManager : WorldChunkCache
{
	public const string cChunkFileExt = ".ttc";

	private RegionFileAccessAbstract regionFileAccess;

	private string loadDirectory;

	private string saveDirectory;

	private int maxChunksInCache;

	/// <summary>
	/// Cached keys in insertion order; once the count passes maxChunksInCache, the front key is
	/// evicted.
	/// </summary>
	private List<long> holderChunkList = new List<long>();

	/// <summary>
	/// Keys found in the load directory at construction; a key is dropped when its load fails.
	/// </summary>
	private HashSet<long> chunksLoadedOk = new HashSet<long>();

	/// <summary>
	/// Keys with an entry in the save directory; the writer thread adds to it, so it is guarded by
	/// its own lock.
	/// </summary>
	private HashSet<long> chunksSavedOk = new HashSet<long>();

	/// <summary>
	/// Whole chunks that wait to be serialized on the writer thread. The lock on this dictionary
	/// also guards reads of snapshotInProgressKey.
	/// </summary>
	private Dictionary<long, Chunk> chunksToSave = new Dictionary<long, Chunk>();

	/// <summary>
	/// Serialized snapshots that wait to be written; the writer takes these before chunksToSave.
	/// </summary>
	private Dictionary<long, PooledMemoryStream> chunksToSaveS = new Dictionary<long, PooledMemoryStream>();

	/// <summary>
	/// Wakes the writer when it is blocked with both queues empty.
	/// </summary>
	private AutoResetEvent waitStreamSignal = new AutoResetEvent(false);

	private volatile bool threadRunning;

	private bool saveOnChunkDrop;

	private byte[] bufferInFC = new byte[4096];

	private byte[] bufferInFC2 = new byte[4096];

	private int iAPICS;

	/// <summary>
	/// Key of a chunk or snapshot taken off its queue but not yet written; other threads treat it as present
	/// and wait on it.
	/// </summary>
	private long snapshotInProgressKey = 9223372036854775807L;

	/// <summary>
	/// Chunks that are already written but still locked by other users; a later writer loop returns
	/// each to the pool once it is unlocked.
	/// </summary>
	private List<Chunk> lockedSaveChunks = new List<Chunk>();

	public RegionFileManager(string _loadDirectory, string _saveDirectory, int _maxChunksInCache, bool _bSaveOnChunkDrop)
	{
		regionFileAccess = new RegionFileAccessMultipleChunks();
		saveOnChunkDrop = _bSaveOnChunkDrop;
		loadDirectory = _loadDirectory;
		regionFileAccess.ReadDirectory(_loadDirectory, chunksLoadedOk);
		saveDirectory = _saveDirectory;
		regionFileAccess.ReadDirectory(_saveDirectory, chunksSavedOk);
		maxChunksInCache = _maxChunksInCache;
		threadRunning = true;
		Thread thread = ThreadMaster.Create("thread_SaveChunks", ThreadWork_WriteChunks);
		thread.Priority = ThreadPriority.Lowest;
		thread.Start();
	}

	public void Cleanup()
	{
		// Clearing the flag and signalling lets the loop drain the remaining queues and then
		// leave.
		threadRunning = false;
		waitStreamSignal.Set();
		regionFileAccess.Close();
	}

	public void SetCacheSize(int _cacheSize)
	{
		maxChunksInCache = _cacheSize;
	}

	private void ThreadWork_WriteChunks()
	{
		try
		{
			// After threadRunning is cleared the loop keeps going until both queues are empty, so
			// queued saves are flushed on shutdown.
			while (threadRunning || chunksToSaveS.Count > 0 || chunksToSave.Count > 0)
			{
				lock (lockedSaveChunks)
				{
					for (int num = lockedSaveChunks.Count - 1; num >= 0; num--)
					{
						if (!lockedSaveChunks[num].IsLockedExceptUnloading)
						{
							ChunkMemoryPools.PoolChunks.FreeSync(lockedSaveChunks[num]);
							lockedSaveChunks.RemoveAt(num);
						}
					}
				}
				if (threadRunning)
				{
					// The thread blocks only when nothing is queued; otherwise it pauses 3 ms
					// between items.
					if (chunksToSaveS.Count == 0 && chunksToSave.Count == 0)
					{
						waitStreamSignal.WaitOne();
					}
					else
					{
						Thread.Sleep(3);
					}
				}
				PooledMemoryStream pooledMemoryStream = null;
				long num2 = 0L;
				lock (chunksToSaveS)
				{
					if (chunksToSaveS.Count > 0)
					{
						// One key is taken, and the loop breaks right after Remove, so the
						// enumerator never advances over the changed dictionary.
						foreach (long key in chunksToSaveS.Keys)
						{
							num2 = key;
							pooledMemoryStream = chunksToSaveS[key];
							chunksToSaveS.Remove(key);
							// The key is marked while the lock is held, so readers never see it as
							// absent between leaving the queue and reaching the file.
							snapshotInProgressKey = key;
							break;
						}
					}
				}
				if (pooledMemoryStream == null)
				{
					Chunk chunk = null;
					lock (chunksToSave)
					{
						foreach (long key2 in chunksToSave.Keys)
						{
							chunk = chunksToSave[key2];
							chunksToSave.Remove(key2);
							snapshotInProgressKey = key2;
							break;
						}
					}
					if (chunk != null)
					{
						num2 = chunk.Key;
						pooledMemoryStream = save(chunk);
						// A chunk still locked elsewhere can't go back to the pool yet, so it is
						// parked until it is free.
						if (chunk.IsLockedExceptUnloading)
						{
							lock (lockedSaveChunks)
							{
								lockedSaveChunks.Add(chunk);
							}
						}
						else
						{
							ChunkMemoryPools.PoolChunks.FreeSync(chunk);
						}
					}
				}
				if (pooledMemoryStream == null)
				{
					// Nothing queued, or the chunk failed to serialize: no key is left in progress.
					snapshotInProgressKey = InvalidChunk;
					continue;
				}
				iAPICS++;
				int chunkX = WorldChunkCache.extractX(num2);
				int chunkZ = WorldChunkCache.extractZ(num2);
				try
				{
					Stream stream = regionFileAccess.GetOutputStream(saveDirectory, chunkX, chunkZ);
					// The 4-byte header and the version written by save stay uncompressed ahead of
					// the zip data, matching load, which reads them before it opens the
					// ZipInputStream.
					byte[] buffer = new byte[8];
					pooledMemoryStream.Read(buffer, 0, buffer.Length);
					stream.Write(buffer, 0, buffer.Length);
					ZipOutputStream zipOutputStream = new ZipOutputStream(stream);
					zipOutputStream.SetLevel(3);
					// The entry is named after the coordinates: chunk (3,-2) gives "3/-2".
					ZipEntry entry = new ZipEntry(string.Empty + chunkX + "/" + chunkZ);
					zipOutputStream.PutNextEntry(entry);
					StreamUtils.Copy(pooledMemoryStream, zipOutputStream, bufferInFC);
					// This keeps the region stream open when the zip stream closes, so it is
					// closed explicitly next.
					zipOutputStream.IsStreamOwner = false;
					zipOutputStream.Close();
					stream.Close();
					ChunkMemoryPools.poolMS.FreeSync(pooledMemoryStream);
				}
				catch (Exception ex)
				{
					// A chunk that fails to write is lost, but the thread goes on with the rest and no key
					// stays in progress.
					Log.Error("ERROR: " + ex);
					snapshotInProgressKey = InvalidChunk;
					continue;
				}
				lock (chunksSavedOk)
				{
					// The key is recorded before the in-progress mark is cleared, so a waiting
					// reader then finds it among the saved keys.
					chunksSavedOk.Add(WorldChunkCache.MakeChunkKey(chunkX, chunkZ));
					snapshotInProgressKey = InvalidChunk;
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("ERROR: " + ex);
		}
		Log.Out("Exited thread_SaveChunks");
		ThreadMaster.Remove(Thread.CurrentThread.Name);
	}

	public override Chunk GetChunkSync(long _key)
	{
		Chunk chunk = null;
		bool flag = false;
		// The flag marks a chunk that is already cached, so it isn't added a second time at the
		// end.
		if (base.ContainsChunkSync(_key))
		{
			chunk = base.GetChunkSync(_key);
			flag = true;
		}
		if (chunk == null)
		{
			PooledMemoryStream value = null;
			lock (chunksToSaveS)
			{
				// A queued snapshot for this key is dropped and its stream returned to the pool;
				// the chunk itself is still searched for below.
				if (chunksToSaveS.ContainsKey(_key))
				{
					value = chunksToSaveS[_key];
					chunksToSaveS.Remove(_key);
				}
			}
			if (value != null)
			{
				ChunkMemoryPools.poolMS.FreeSync(value);
			}
		}
		if (chunk == null)
		{
			lock (chunksToSave)
			{
				// A chunk still waiting in chunksToSave is taken back instead of being written.
				if (chunksToSave.ContainsKey(_key))
				{
					chunk = chunksToSave[_key];
					chunksToSave.Remove(_key);
					chunk.OnLoadedFromCache();
				}
			}
		}
		if (chunk == null)
		{
			bool flag2 = false;
			// Polls every 5 ms while the writer holds this key, so the file read below sees the
			// finished write.
			do
			{
				lock (chunksToSave)
				{
					flag2 = _key == snapshotInProgressKey;
				}
				if (flag2)
				{
					Thread.Sleep(5);
				}
			}
			while (flag2);
		}
		if (chunk == null)
		{
			// The save directory is checked first, so a saved state wins over the original world
			// data.
			if (isChunkSavedOk(_key))
			{
				chunk = load(saveDirectory, _key);
				if (chunk == null)
				{
					// After a failed load the key is forgotten so later lookups don't retry it;
					// load has already tried to remove the entry.
					lock (chunksSavedOk)
					{
						chunksSavedOk.Remove(_key);
					}
				}
			}
			else if (isChunkLoadedOk(_key))
			{
				chunk = load(loadDirectory, _key);
				if (chunk == null)
				{
					chunksLoadedOk.Remove(_key);
				}
			}
		}
		// A maxChunksInCache of zero or less turns caching off.
		if (chunk != null && !flag && maxChunksInCache > 0)
		{
			addChunkToCache(chunk);
		}
		return chunk;
	}

	/// <summary>
	/// Adds the chunk and evicts the oldest key once the limit is passed: with a limit of 2, keys
	/// A, B, C evict A. The evicted chunk, or the given chunk when caching is off, is queued for
	/// saving, parked while locked, or freed.
	/// </summary>
	private void addChunkToCache(Chunk par0001)
	{
		if (maxChunksInCache > 0)
		{
			base.AddChunkSync(par0001);
			long result;
			lock (holderChunkList)
			{
				holderChunkList.Add(par0001.Key);
				if (holderChunkList.Count <= maxChunksInCache)
				{
					return;
				}
				result = holderChunkList[0];
			}
			par0001 = base.GetChunkSync(result);
			RemoveChunkSync(result);
		}
		if (saveOnChunkDrop && par0001.NeedsSaving)
		{
			lock (chunksToSave)
			{
				chunksToSave.Add(par0001.Key, par0001);
			}
			waitStreamSignal.Set();
		}
		else if (par0001.IsLockedExceptUnloading)
		{
			lock (lockedSaveChunks)
			{
				lockedSaveChunks.Add(par0001);
			}
		}
		else
		{
			ChunkMemoryPools.PoolChunks.FreeSync(par0001);
		}
	}

	public override void AddChunkSync(Chunk _chunk)
	{
		// Chunks that still need decoration are never cached or saved; they go straight back to
		// the pool.
		if (_chunk.NeedsDecoration)
		{
			ChunkMemoryPools.PoolChunks.FreeSync(_chunk);
			return;
		}
		bool flag = base.ContainsChunkSync(_chunk.Key);
		if (!flag)
		{
			addChunkToCache(_chunk);
		}
	}

	/// <summary>
	/// True when the chunk is cached, queued as a whole chunk, being written, or known in either
	/// directory; queued snapshots are not checked.
	/// </summary>
	public override bool ContainsChunkSync(long key)
	{
		if (base.ContainsChunkSync(key))
		{
			return true;
		}
		lock (chunksToSave)
		{
			if (chunksToSave.ContainsKey(key))
			{
				return true;
			}
			if (snapshotInProgressKey == key)
			{
				return true;
			}
		}
		if (isChunkSavedOk(key) || isChunkLoadedOk(key))
		{
			return true;
		}
		return false;
	}

	public override void RemoveChunkSync(long key)
	{
		if (base.ContainsChunkSync(key))
		{
			base.RemoveChunkSync(key);
		}
		lock (holderChunkList)
		{
			holderChunkList.Remove(key);
		}
	}

	public void MakePersistent(ChunkCluster _mainCache, bool _bSaveEvenIfUnchanged)
	{
		List<Chunk> list = new List<Chunk>();
		List<Chunk> chunkArrayCopySync = GetChunkArrayCopySync();
		foreach (Chunk item in chunkArrayCopySync)
		{
			if (!item.NeedsDecoration && (item.NeedsSaving || _bSaveEvenIfUnchanged))
			{
				item.InProgressSaving = true;
				list.Add(item);
			}
		}
		if (_mainCache != null)
		{
			List<Chunk> chunkArrayCopySync2 = _mainCache.GetChunkArrayCopySync();
			for (int i = 0; i < chunkArrayCopySync2.Count; i++)
			{
				Chunk chunk = chunkArrayCopySync2[i];
				// The unloading check and the saving mark share the chunk's lock, so a chunk is
				// not saved while it is being unloaded.
				lock (chunk)
				{
					if (chunk.InProgressUnloading)
					{
						continue;
					}
					chunk.InProgressSaving = true;
				}
				if (!chunk.NeedsDecoration)
				{
					if (chunk.NeedsSaving || _bSaveEvenIfUnchanged)
					{
						list.Add(chunk);
						continue;
					}
				}
				chunk.InProgressSaving = false;
			}
		}
		// Each chunk is serialized on the calling thread here; only the file write happens on the
		// writer thread.
		for (int i = 0; i < list.Count; i++)
		{
			SaveChunkSnapshot(list[i]);
			list[i].InProgressSaving = false;
		}
		waitStreamSignal.Set();
	}

	/// <summary>
	/// Polls every 20 ms until both queues are empty and no key is in progress. The logged count is
	/// the number of snapshots queued on entry.
	/// </summary>
	public void WaitSaveDone()
	{
		MicroStopwatch microStopwatch = new MicroStopwatch();
		int count = chunksToSaveS.Count;
		int num = 0;
		do
		{
			lock (chunksToSaveS)
			{
				num = chunksToSaveS.Count;
			}
			lock (chunksToSave)
			{
				num += chunksToSave.Count + (snapshotInProgressKey != InvalidChunk ? 1 : 0);
			}
			Thread.Sleep(20);
		}
		while (num > 0);
		Log.Out("Saving " + count + " of chunks took " + microStopwatch.ElapsedMilliseconds + "ms)");
	}

	private bool isChunkLoadedOk(long par0001)
	{
		return chunksLoadedOk.Contains(par0001);
	}

	private bool isChunkSavedOk(long par0001)
	{
		lock (chunksSavedOk)
		{
			return chunksSavedOk.Contains(par0001);
		}
	}

	private Chunk load(string par0001, long par0002)
	{
		if (par0001 == null)
		{
			return null;
		}
		int chunkX = WorldChunkCache.extractX(par0002);
		int chunkZ = WorldChunkCache.extractZ(par0002);
		Stream stream = null;
		try
		{
			stream = regionFileAccess.GetInputStream(par0001, chunkX, chunkZ);
			if (stream == null)
			{
				return null;
			}
			BinaryReader binaryReader = new BinaryReader(stream);
			// These are the four header bytes that save writes.
			if (binaryReader.ReadByte() != 116 || binaryReader.ReadByte() != 116 || binaryReader.ReadByte() != 99 || binaryReader.ReadByte() != 0)
			{
				throw new Exception("Wrong chunk header!");
			}
			// The version after the header is passed to chunk.load.
			uint num = binaryReader.ReadUInt32();
			ZipInputStream zipInputStream = new ZipInputStream(stream);
			ZipEntry nextEntry = zipInputStream.GetNextEntry();
			PooledMemoryStream pooledMemoryStream = ChunkMemoryPools.poolMS.AllocSync(_bReset: true);
			StreamUtils.Copy(zipInputStream, pooledMemoryStream, bufferInFC2);
			pooledMemoryStream.Position = 0L;
			BinaryReader binaryReader2 = new BinaryReader(pooledMemoryStream);
			Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(_bReset: true);
			chunk.load(binaryReader2, num);
			chunk.NeedsRegeneration = true;
			stream.Close();
			ChunkMemoryPools.poolMS.FreeSync(pooledMemoryStream);
			return chunk;
		}
		catch (Exception ex)
		{
			Log.Error("EXCEPTION: In load chunk (chunkX=" + chunkX + " chunkZ=" + chunkZ + "):" + ex.Message + "\nStackTrace: " + ex.StackTrace);
			if (stream != null)
			{
				stream.Close();
			}
		}
		// Reached only after a failed read: the bad entry is removed from the region file so it is
		// not read again.
		try
		{
			regionFileAccess.Remove(par0001, chunkX, chunkZ);
		}
		catch (Exception ex2)
		{
			Log.Error("In remove chunk (chunkX=" + chunkX + " chunkZ=" + chunkZ + "):" + ex2.Message);
		}
		return null;
	}

	/// <summary>
	/// Returns false when there is no save directory or serialization fails. The indexer puts a
	/// newer snapshot of the same key in place of a queued one.
	/// </summary>
	public virtual bool SaveChunkSnapshot(Chunk _chunk)
	{
		if (saveDirectory == null)
		{
			return false;
		}
		PooledMemoryStream pooledMemoryStream = save(_chunk);
		if (pooledMemoryStream == null)
		{
			return false;
		}
		lock (chunksToSaveS)
		{
			chunksToSaveS[_chunk.Key] = pooledMemoryStream;
		}
		waitStreamSignal.Set();
		return true;
	}

	/// <summary>
	/// Writes the header bytes, the version and the chunk data, then rewinds so the writer reads
	/// from the start. On failure the stream goes back to the pool and null is returned.
	/// </summary>
	private PooledMemoryStream save(Chunk par0001)
	{
		PooledMemoryStream pooledMemoryStream = ChunkMemoryPools.poolMS.AllocSync(_bReset: true);
		if (pooledMemoryStream == null)
		{
			return null;
		}
		try
		{
			BinaryWriter binaryWriter = new BinaryWriter(pooledMemoryStream);
			binaryWriter.Write((byte)116);
			binaryWriter.Write((byte)116);
			binaryWriter.Write((byte)99);
			binaryWriter.Write((byte)0);
			binaryWriter.Write(Chunk.WORLD_HEADER_VERSION);
			par0001.save(binaryWriter);
			pooledMemoryStream.Position = 0L;
			return pooledMemoryStream;
		}
		catch (Exception ex)
		{
			Log.Error("In SaveChunk (chunkX=" + par0001.X + " chunkZ=" + par0001.Z + "): " + ex.Message + "\nStackTrace: " + ex.StackTrace);
		}
		ChunkMemoryPools.poolMS.FreeSync(pooledMemoryStream);
		return null;
	}

	/// <summary>
	/// The union of both key sets, with each key once.
	/// </summary>
	public long[] GetAllChunkKeys()
	{
		HashSet<long> hashSet = new HashSet<long>();
		foreach (long item in chunksLoadedOk)
		{
			hashSet.Add(item);
		}
		lock (chunksSavedOk)
		{
			foreach (long item2 in chunksSavedOk)
			{
				hashSet.Add(item2);
			}
		}
		long[] array = new long[hashSet.Count];
		hashSet.CopyTo(array);
		return array;
	}

	public override void Clear()
	{
		base.Clear();
	}
}
