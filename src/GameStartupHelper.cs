using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Runs the game's start for the main menu scenes: reads the prefs and the command line
/// (`-dedicated`, `-PrefName=value`, `-configfile=path`, `+connect ip:port`, `+connect_lobby id`).
/// </summary>
public class GameStartupHelper
{
	public bool bOpenMainMenuAfterAwake;
	public bool bJoinLobby;
	public ulong iLobbyToJoin;
	public bool bConnectToIP;
	public string sIPToConnect;
	public int iPortToConnect;

	public void Init()
	{
		// The first use of the prefs reads the persistent ones.
		GamePrefs.Instance.ToString();
		this.bOpenMainMenuAfterAwake = true;
	}

	/// <summary>
	/// The first argument is the program itself and is skipped.
	/// </summary>
	public void ParseCommandLine(string[] _args)
	{
		for (int i = 1; i < _args.Length; i++)
		{
			string arg = _args[i];
			if (arg.Equals("-dedicated"))
			{
				GamePrefs.Set(EnumGamePrefs.DedicatedServer, true);
			}
			else if (arg.Equals("+connect") && i + 1 < _args.Length)
			{
				string[] address = _args[++i].Split(':');
				this.bConnectToIP = true;
				this.sIPToConnect = address[0];
				this.iPortToConnect = address.Length > 1 ? int.Parse(address[1]) : GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort);
			}
			else if (arg.Equals("+connect_lobby") && i + 1 < _args.Length)
			{
				this.bJoinLobby = true;
				this.iLobbyToJoin = ulong.Parse(_args[++i]);
			}
			else if (arg.StartsWith("-configfile="))
			{
				this.ReadConfigFile(arg.Substring("-configfile=".Length));
			}
			else if (arg.StartsWith("-") && arg.IndexOf('=') > 1)
			{
				this.SetPref(arg.Substring(1, arg.IndexOf('=') - 1), arg.Substring(arg.IndexOf('=') + 1));
			}
		}
		if (GamePrefs.GetBool(EnumGamePrefs.DedicatedServer))
		{
			this.bOpenMainMenuAfterAwake = false;
			this.StartDedicatedServer();
		}
	}

	/// <summary>
	/// Starts the network as server; its OnServerInitialized message loads the game scene.
	/// </summary>
	private void StartDedicatedServer()
	{
		Network.incomingPassword = GamePrefs.GetString(EnumGamePrefs.ServerPassword);
		NetworkConnectionError error = Network.InitializeServer(GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount), GamePrefs.GetInt(EnumGamePrefs.ServerPort), !GamePrefs.GetBool(EnumGamePrefs.DisableNAT));
		if (error != NetworkConnectionError.NoError)
		{
			Log.Error("Could not start the server: " + error);
		}
	}

	/// <summary>
	/// The server's config file: each <property name="PrefName" value="..."/> under its root sets
	/// that pref as -PrefName=value would. A missing or broken file is reported and left out.
	/// </summary>
	private void ReadConfigFile(string _path)
	{
		if (!File.Exists(_path))
		{
			Log.Error("Server config file not found: " + Path.GetFullPath(_path));
			return;
		}
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.Load(_path);
		}
		catch (XmlException e)
		{
			Log.Error("Server config file " + _path + " is broken: " + e.Message);
			return;
		}
		Log.Out("Reading server config file " + _path);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement property = node as XmlElement;
			if (property != null && property.Name == "property")
			{
				this.SetPref(property.GetAttribute("name"), property.GetAttribute("value"));
			}
		}
	}

	private void SetPref(string _name, string _value)
	{
		EnumGamePrefs pref;
		if (!Enum.TryParse<EnumGamePrefs>(_name, true, out pref))
		{
			Log.Warning("Unknown game pref on the command line: " + _name);
			return;
		}
		object def = GamePrefs.GetDefault(pref);
		try
		{
			if (def is int)
			{
				GamePrefs.Set(pref, int.Parse(_value, CultureInfo.InvariantCulture));
			}
			else if (def is float)
			{
				GamePrefs.Set(pref, float.Parse(_value, CultureInfo.InvariantCulture));
			}
			else if (def is bool)
			{
				GamePrefs.Set(pref, bool.Parse(_value));
			}
			else
			{
				GamePrefs.Set(pref, _value);
			}
		}
		catch (FormatException)
		{
			Log.Error("Command line: " + _value + " is not a value for " + pref);
			return;
		}
		Log.Out("Command line: " + pref + " = " + GamePrefs.GetObject(pref));
	}
}
