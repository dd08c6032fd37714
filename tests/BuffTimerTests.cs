/*
 * Round-trips buff timers through Write and BuffTimer.Read on a memory stream, checking that each
 * comes back as its own class with its time kept, and that Read throws on a class id it does not
 * know.
 */
using System.IO;
using Xunit;

public class BuffTimerTests
{
	private static BuffTimer RoundTrip(BuffTimer _timer)
	{
		MemoryStream ms = new MemoryStream();
		_timer.Write(new BinaryWriter(ms));
		ms.Position = 0;
		return BuffTimer.Read(new BinaryReader(ms));
	}

	[Fact]
	public void TimersSaveAndLoadAsTheirOwnClassAndExpireOnTime()
	{
		BuffTimerDuration duration = new BuffTimerDuration(10f);
		// 10 seconds with 4 elapsed reads back as 4 elapsed and 6 left; 20 more expires it and
		// clamps time left at 0.
		duration.Tick(4f, 0UL);
		BuffTimerDuration readDuration = Assert.IsType<BuffTimerDuration>(RoundTrip(duration));
		Assert.Equal(4f, readDuration.Elapsed);
		Assert.Equal(6f, readDuration.TimeLeft);
		readDuration.Tick(20f, 0UL);
		Assert.True(readDuration.Expired);
		Assert.Equal(0f, readDuration.TimeLeft);

		// Started at 1000 for 500 and ticked at 1200, it has 300 left; at 1500, which is 1000 plus
		// 500, it has expired.
		BuffTimerScheduled scheduled = new BuffTimerScheduled(1000UL, 500);
		scheduled.Tick(0f, 1200UL);
		BuffTimerScheduled readScheduled = Assert.IsType<BuffTimerScheduled>(RoundTrip(scheduled));
		Assert.Equal(300, readScheduled.TimeLeft);
		Assert.False(readScheduled.Expired);
		readScheduled.Tick(0f, 1500UL);
		Assert.True(readScheduled.Expired);

		// A null timer reads back as the shared BuffTimer.Null instance.
		Assert.Same(BuffTimer.Null, RoundTrip(new BuffTimerNull()));
	}

	[Fact]
	public void UnknownClassIdIsRefused()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		bw.Write(BuffTimer.kBinaryVersion);
		// A valid version followed by class id 200, which Read refuses.
		bw.Write((byte)200);
		ms.Position = 0;
		Assert.Throws<System.Exception>(() => BuffTimer.Read(new BinaryReader(ms)));
	}
}
