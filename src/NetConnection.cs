/*
 * Moves batches of Package objects over a pair of streams with a reader loop and a writer loop,
 * each run on its own thread with its stream passed in as the object argument. Callers queue
 * outgoing packages with SendPackage or SendPackages under the sendQueue lock, then SignalWriter
 * or Flush wakes the writer. The writer drains the queue into one frame, zips it when the body
 * exceeds 500 bytes, and writes a header of body length, compression flag and package count. The
 * reader parses that same layout, unzips if flagged, rebuilds each package through
 * Package.CreatePackage and Read, and collects accepted ones for GetPackages. RequestStop ends
 * both loops through ShouldStop and the wait handle.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class NetConnection
{
	/// <summary>
	/// Volatile so both loops see a stop request made on another thread; it is checked once per
	/// loop pass, so a thread blocked inside a read or wait notices it only after that call
	/// returns.
	/// </summary>
	public volatile bool ShouldStop;
	public int ClientId;
	/// <summary>
	/// Byte length of the last frame body the writer sent (the zipped size when compressed);
	/// overwritten on every frame, as is lastPackagesSent.
	/// </summary>
	public long LastStreamLength;
	public int lastPackagesSent;
	/// <summary>
	/// Running sum of GetEstimatedPackageSize over packages still in sendQueue; the writer resets
	/// it to zero when it drains the queue, so it reflects only unsent work.
	/// </summary>
	protected int estimatedSendStreamSize;
	protected Stream readerStream;
	protected Stream writerStream;
	/// <summary>
	/// When false the reader polls: it sleeps 10 ms and skips reading while the stream's Length is
	/// zero.
	/// </summary>
	protected bool bStreamIsBlocking;
	protected int channel;
	protected List<Package> sendQueue = new List<Package>();
	protected List<Package> receivedPackages = new List<Package>();
	/// <summary>
	/// Guards receivedPackages; the list reference itself is swapped in GetPackages, so the list
	/// cannot serve as its own lock.
	/// </summary>
	protected object receivedPackagesSyncObj = new object();
	/// <summary>
	/// Auto-reset: one Set releases one WaitOne, and a Set with no waiter is remembered, so the
	/// writer's next wait returns at once instead of missing the signal.
	/// </summary>
	protected AutoResetEvent writerThreadWaitHandle = new AutoResetEvent(false);

	public NetConnection(int _clientId, int _channel, bool _bStreamIsBlocking)
	{
		ClientId = _clientId;
		channel = _channel;
		bStreamIsBlocking = _bStreamIsBlocking;
	}

    /// <summary>
    /// Shared result for the empty case, saving an allocation per call; callers must not add to it.
    /// </summary>
    private static readonly List<Package> EmptyPackageList = new List<Package>();
    public virtual bool IsReady()
	{
		return true;
	}

    public virtual void RequestStop()
    {
        // Signal the reader/writer threads to finish
        this.ShouldStop = true;
        // Releases the writer if it is blocked in WaitOne so it can reach the ShouldStop check and
        // exit.
        this.writerThreadWaitHandle.Set();
    }

    public List<Package> GetPackages()
	{
        // No packages received
	    if (receivedPackages.Count == 0)
	    {
            // Avoid having to take a lock if there are no packages
	        return EmptyPackageList;
	    }

		// The reader adds under this same lock, so after the swap it writes only into the new list
		// and the returned one belongs to the caller alone.
		lock (receivedPackagesSyncObj)
		{
		    var temp = receivedPackages;
			// Generate a new package list
			receivedPackages = new List<Package>();
			// Return packages list that was existing prior to the lock
			return temp;
		}
	}

    public virtual void SendPackage(Package _package)
	{
		lock (sendQueue)
		{
			sendQueue.Add(_package);
			// For example, queueing packages estimating 20 and 30 bytes raises the estimate by 50
			// until the writer drains the queue.
			estimatedSendStreamSize += _package.GetEstimatedPackageSize();
		}
	}

    public virtual void SendPackages(List<Package> _packages)
	{
		lock (sendQueue)
		{
			sendQueue.AddRange(_packages);
			for (int i = 0; i < _packages.Count; i++)
			{
				estimatedSendStreamSize += _packages[i].GetEstimatedPackageSize();
			}
		}
	}

    public virtual void SignalWriter()
	{
		// Checked under the lock so the writer is not woken for an empty queue.
		lock (sendQueue)
		{
			if (sendQueue.Count > 0)
			{
				writerThreadWaitHandle.Set();
			}
		}
	}

    public virtual int GetEstimatedSendStreamSize()
	{
		return estimatedSendStreamSize;
	}

    public virtual void ProcessRawData(byte[] _data)
	{
	}

	/// <summary>
	/// Reads one frame per pass; any exception is logged and calls RequestStop, and the stream is
	/// closed on exit either way.
	/// </summary>
	protected void thread_CommReader(object _stream)
    {
	    readerStream = (Stream) _stream;
	    Log.Out("Started " + Thread.CurrentThread.Name);
	    byte[] array = new byte[4096];
	    // Body buffer reused for every frame; the MemoryStream below wraps it directly, so each
	    // frame is fully parsed before the next read overwrites it.
	    byte[] array2 = new byte[1048576];
	    try
	    {
	        while (!ShouldStop)
	        {
	            if (!bStreamIsBlocking)
	            {
	                Thread.Sleep(10);
	                // When the stream is not blocking and it currently has no data to read skip the reading process.
	                if (readerStream.Length == 0)
	                {
	                    continue;
	                }
	            }

	            bool isStreamCompressed;
	            int packageCount;
	            int size;
	            // Holding the stream's lock across header and body keeps a whole frame together
	            // against any other code locking the same stream.
	            lock (readerStream)
	            {
	                size = VectorIO.ReadInt32(readerStream);
	                isStreamCompressed = VectorIO.ReadInt32(readerStream) == 1;
	                packageCount = VectorIO.ReadInt32(readerStream);
	                if (packageCount == 0)
	                {
	                    // The writer never emits such a frame, since it skips empty batches.
	                    continue;
	                }

	                int readByteCount = 0;
	                // Read may return fewer bytes than asked, so this loops until size bytes
	                // arrive; for example size 10000 may come as 4096, 4096 and 1808. A return of
	                // 0 means the stream ended mid-frame.
	                while (readByteCount < size)
	                {
	                    int bytesRead = readerStream.Read(array2, readByteCount, size - readByteCount);
	                    if (bytesRead <= 0)
	                    {
	                        throw new EndOfStreamException();
	                    }
	                    readByteCount += bytesRead;
	                }

	                onReaderStreamFinished();
	            }

	            Stream stream = new MemoryStream(array2, 0, size);
	            if (isStreamCompressed)
	            {
	                ZipInputStream zipInputStream = new ZipInputStream(stream);
	                // The writer puts the whole body in a single zip entry, so opening the first
	                // entry is enough.
	                zipInputStream.GetNextEntry();
	                MemoryStream memoryStream = new MemoryStream();
	                StreamUtils.Copy(zipInputStream, memoryStream, array);
	                memoryStream.Position = 0;
	                // Keeps the wrapped buffer stream open when the zip stream is closed.
	                zipInputStream.IsStreamOwner = false;
	                zipInputStream.Close();
	                stream = memoryStream;
	            }

	            BinaryReader binaryReader = new BinaryReader(stream);
	            while (packageCount-- > 0)
	            {
	                // The type byte is consumed here, so package.Read reads only the body; an
	                // unregistered type makes CreatePackage throw, which ends this thread through
	                // the catch.
	                PackageType packageType = Package.ReadPackageType(binaryReader);
	                Package package = Package.CreatePackage(packageType);
	                package.SetChannel(channel);
	                package.Read(binaryReader);
	                // A subclass can handle a package itself and return false to keep it out of
	                // GetPackages.
	                if (onPackageReceived(packageType, package))
	                {
	                    lock (receivedPackagesSyncObj)
	                    {
	                        receivedPackages.Add(package);
	                    }
	                }
	            }
	        }
	    }
	    catch (Exception e)
	    {
	        Log.Out("ERROR in thread_CommReader: " + e.Message);
	        Log.Out("StackTrace: " + e.StackTrace);
	        RequestStop();
	    }

	    readerStream.Close();
	    Log.Out("Exited " + Thread.CurrentThread.Name);
	}

	/// <summary>
	/// Sends one frame per pass of queued packages; errors are logged and call RequestStop, and the
	/// stream is closed on exit.
	/// </summary>
	protected void thread_CommWriter(object _stream)
	{
	    writerStream = (Stream) _stream;
	    Log.Out("Started " + Thread.CurrentThread.Name);
	    byte[] array = new byte[4096];
	    List<Package> list = new List<Package>();
	    try
	    {
	        while (!ShouldStop)
	        {
	            int numberOfPackages = 0;
	            lock (sendQueue)
	            {
	                numberOfPackages = sendQueue.Count;
	            }

	            // Waits only when the queue looked empty; packages queued after this check are not
	            // missed, because SignalWriter's Set is remembered by the auto-reset handle.
	            if (numberOfPackages == 0)
	            {
	                // Wait for communicator to signal a new package
	                writerThreadWaitHandle.WaitOne();
	            }

	            lock (sendQueue)
	            {
	                // Moves the batch into a local list under the lock so producers can keep
	                // queueing while it is serialized outside the lock.
	                list.AddRange(sendQueue);
	                sendQueue.Clear();
	                estimatedSendStreamSize = 0;
	            }

	            // No need to process if no packages are available. Continue with loop.
	            if (list.Count == 0)
	            {
	                // Reached when RequestStop wakes the writer with nothing queued; the loop then
	                // re-checks ShouldStop.
	                continue;
	            }

	            MemoryStream memoryStream = new MemoryStream();
	            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
	            int currentPackageCountToSend = 0;
	            for (int i = 0; i < list.Count; i++)
	            {
	                list[i].Write(binaryWriter);
	                currentPackageCountToSend++;
	            }

	            list.Clear();
	            memoryStream.Position = 0;
	            // The threshold applies to the uncompressed body: a 480-byte batch goes out raw
	            // with flag 0, a 600-byte batch is zipped with flag 1.
	            bool shouldCompressStream = memoryStream.Length > 500;
	            Stream finalSendBuffer = memoryStream;
	            if (shouldCompressStream)
	            {
	                MemoryStream memoryStream2 = new MemoryStream();

	                ZipOutputStream zipOutputStream = new ZipOutputStream(memoryStream2);
	                // The reader never looks at the entry name; it only opens the first entry.
	                ZipEntry zipEntry = new ZipEntry("dummy name");
	                zipOutputStream.PutNextEntry(zipEntry);
	                StreamUtils.Copy(memoryStream, zipOutputStream, array);
	                // Closing the zip stream writes its trailer; IsStreamOwner false keeps
	                // memoryStream2 open so it can be rewound and sent.
	                zipOutputStream.IsStreamOwner = false;
	                zipOutputStream.Close();
	                memoryStream2.Position = 0;
	                finalSendBuffer = memoryStream2;
	            }

	            LastStreamLength = finalSendBuffer.Length;
	            lastPackagesSent = currentPackageCountToSend;
	            // Header order and widths must match the reader: length, flag, count, each an
	            // Int32.
	            VectorIO.Write(writerStream, (int) finalSendBuffer.Length);
	            VectorIO.Write(writerStream, shouldCompressStream ? 1 : 0);
	            VectorIO.Write(writerStream, currentPackageCountToSend);
	            StreamUtils.Copy(finalSendBuffer, writerStream, array);
	            onWriterStreamFinished();
	        }
	    }
	    catch (Exception e)
	    {
	        Log.Out("Error in thread_CommWriter: " + e.Message);
	        Log.Out("Stack Trace: " + e.StackTrace);
	        RequestStop();
	    }

	    writerStream.Close();
	    Log.Out("Exited " + Thread.CurrentThread.Name);
    }

    protected virtual void onWriterStreamFinished() {
	}

	protected virtual void onReaderStreamFinished() {
	}

	/// <summary>
	/// Default accepts every package into receivedPackages.
	/// </summary>
	protected virtual bool onPackageReceived(PackageType _packageId, Package _package)
	{
		return true;
	}

	public bool disconnecting;

	public virtual bool Connect()
	{
		// The base IsReady always returns true, so Connect succeeds unless a subclass overrides
		// it.
		return this.IsReady();
	}

	public virtual void Disconnect()
	{
		// Lets code tell a Disconnect call from a stop triggered by a thread error, which calls
		// only RequestStop.
		this.disconnecting = true;
		this.RequestStop();
	}

	// Wakes the writer so that the queued packages go out.
	public virtual void Flush()
	{
		this.SignalWriter();
	}

	public virtual void AppendReceivedData(byte[] _data)
	{
		// The base ProcessRawData ignores the data.
		this.ProcessRawData(_data);
	}
}
