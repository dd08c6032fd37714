/*
 * Checks GamePrefs' two inputs: a command line sets each known pref by its type, leaves a pref
 * whose value does not parse at its default, ignores unknown names and takes "+connect" with the
 * next argument as the address to join; and a prefs file saved with chosen prefs restores their
 * values on load. GamePrefs is global, so the tests run in the "Game" collection beside the
 * running game.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

[Collection("Game")]
public class GamePrefsTests
{
	[Fact]
	public void CommandLineSetsTypedPrefsAndSkipsBadOnes()
	{
		GameStartupHelper helper = new GameStartupHelper();
		// A port of the running games' random range, as the games that the tests start after this one take it.
		int port = GamePrefs.GetInt(EnumGamePrefs.ServerPort) + 1;
		helper.Init();
		// The address after "+connect" is split at its colon into the IP and the port asserted
		// below.
		helper.ParseCommandLine(new string[] { "Player.dll", "-ServerPort=" + port, "-ServerName=Test Host", "-FriendlyFire=true", "-DayNightLength=notanumber", "-NoSuchPref=1", "+connect", "127.0.0.1:26912" });
		Assert.Equal(port, GamePrefs.GetInt(EnumGamePrefs.ServerPort));
		Assert.Equal("Test Host", GamePrefs.GetString(EnumGamePrefs.ServerName));
		Assert.True(GamePrefs.GetBool(EnumGamePrefs.FriendlyFire));
		Assert.Equal(GamePrefs.GetDefault(EnumGamePrefs.DayNightLength), GamePrefs.GetInt(EnumGamePrefs.DayNightLength));
		Assert.True(helper.bConnectToIP);
		Assert.Equal("127.0.0.1", helper.sIPToConnect);
		Assert.Equal(26912, helper.iPortToConnect);
	}

	[Fact]
	public void SavedPrefsFileIsReadBack()
	{
		// A random folder keeps an earlier run's file from being read.
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "gameoptions.sdf");
		GamePrefs.Set(EnumGamePrefs.LootAbundance, 75);
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, 0.25f);
		GamePrefs.Set(EnumGamePrefs.BuildCreate, true);
		GamePrefs.Set(EnumGamePrefs.CreateLevelName, "Saved World");
		GamePrefs.Instance.Save(path, new List<EnumGamePrefs> { EnumGamePrefs.LootAbundance, EnumGamePrefs.OptionsMusicVolumeLevel, EnumGamePrefs.BuildCreate, EnumGamePrefs.CreateLevelName });
		// Changed after saving, so each assert below can only pass if Load overwrote the value.
		GamePrefs.Set(EnumGamePrefs.LootAbundance, 1);
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, 1f);
		GamePrefs.Set(EnumGamePrefs.BuildCreate, false);
		GamePrefs.Set(EnumGamePrefs.CreateLevelName, "Other");
		GamePrefs.Instance.Load(path);
		Assert.Equal(75, GamePrefs.GetInt(EnumGamePrefs.LootAbundance));
		Assert.Equal(0.25f, GamePrefs.GetFloat(EnumGamePrefs.OptionsMusicVolumeLevel));
		Assert.True(GamePrefs.GetBool(EnumGamePrefs.BuildCreate));
		Assert.Equal("Saved World", GamePrefs.GetString(EnumGamePrefs.CreateLevelName));
	}
}
