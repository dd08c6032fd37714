/*
 * Defines server console commands: each subclass of ConsoleCommand lists the words it answers to
 * in Names, handles the split arguments in Run and supplies help text in Description. The mod,
 * admin and whitelist commands resolve a player reference to a single player id through a private
 * search over the world's player entities, then call the matching GameManager.adminTools method;
 * cp does the same for command names with no lookup. The convertdtm and smoothworld commands
 * rebuild or smooth saved region chunks, flushing a RegionFileManager and replacing it at
 * intervals along x. The remaining commands toggle static debug flags, trigger AI director events,
 * save the world, draw an overview map or apply buffs to the local player, and FPS is a separate
 * frame-rate averager.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AudioManager;

/// <summary>
/// Manages the moderator list: Run takes an action word and a player reference, resolves the
/// reference to a player id, then adds, removes or updates the entry through gm.adminTools.
/// </summary>
public class Command_mod : ConsoleCommand {
	/// <summary>
	/// Supplies both the player list that searchPlayers scans and the adminTools that the actions
	/// call.
	/// </summary>
	private GameManager gm;
	public Command_mod(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this.gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "mod", "" };
	}
	/// <summary>
	/// Needs at least two params, and with fewer only the usage text is sent. The player lookup
	/// runs before the action word is checked, so a reference matching no player or several players
	/// stops every action, and an action word other than add, remove or update gets no reply.
	/// </summary>
	public override void Run(string[] _params){
		if (_params.Length >= 2) {
			string command = _params[0];
			string playerRef = _params[1];
			// An empty id means searchPlayers has already printed the reason (no match, or a
			// numbered list of matches), and the invalid-syntax line is sent after it.
			string playerId = searchPlayers (playerRef);
			if (playerId.Length == 0) {
				m_Console.SendResult ("Invalid syntax. " + this.Description ());
				return;
			}
			if (command == "add") {
				if (_params.Length >= 3) {
					// The level is parsed before AddModerator is called, so a non-numeric level
					// such as "high" makes int.Parse throw a FormatException and the call and
					// success line are never reached.
					this.gm.adminTools.AddModerator (playerId, int.Parse (_params [2]));
					// The reply echoes the reference exactly as typed, not the resolved id.
					m_Console.SendResult (string.Format ("{0} added to moderators with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"mod add playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"mod add jdoe 0\"");
				}
			}else if(command == "remove"){
				this.gm.adminTools.RemoveModerator (playerId);
				m_Console.SendResult (string.Format ("{0} removed from moderators", playerRef));
			}else if(command == "update"){
				if (_params.Length >= 3) {
					this.gm.adminTools.UpdateModerator (playerId, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("{0} updated with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"mod update playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"mod update jdoe 1\"");
				}
			}
		}else{
			m_Console.SendResult("Invalid syntax. " + this.Description());
		}
	}
	public override string Description() {
		return "mod control, use mod add playername permissionLevel, mod remove playername, mod update playername permissionLevel";
	}

	/// <summary>
	/// Matches each player either by name, as a substring with case and spaces ignored, or by an
	/// entityId equal to the trimmed reference. Example: "jo" matches both "John Doe" (compared as
	/// "johndoe") and "Joan", which prints a numbered list and returns empty; "12" matches entityId
	/// 12 and also any name containing "12". Only a single match yields an id, and that id comes
	/// from Authenticator looked up by the player's name.
	/// </summary>
	private string searchPlayers(string playerRef){
		List<EntityPlayer> players = new List<EntityPlayer>();
		foreach (EntityPlayer player in this.gm.World.playerEntities.dict.Values) {
			// The continue statements add each player at most once: once the name has matched, the
			// id test is skipped.
			if(player.EntityName.Replace(" ","").ToLower().Contains(playerRef.Replace(" ","").ToLower())){
				players.Add(player);
				continue;
			} else if(player.entityId.ToString().Equals(playerRef.Trim())){
				players.Add(player);
				continue;
			}
		}
		if(players.Count == 0){
			m_Console.SendResult("No players found with name containing or player id of '" + playerRef + "'");
		} else if(players.Count == 1){
			return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(players[0].EntityName);
		} else {
			m_Console.SendResult(string.Format("{0} players found with name containing or id of '{1}' please refine search:", players.Count, playerRef));
			for(int i = 0; i < players.Count; i++){
				m_Console.SendResult(string.Format("{0}. name: {1} id: {2}", (i+1), players[i].EntityName, players[i].entityId));
			}
		}
		// Reached for zero or several matches; the callers treat an empty result as unresolved.
		return string.Empty;
	}
}

/// <summary>
/// Follows the moderator command's flow, but the three actions call the admin methods of
/// adminTools.
/// </summary>
public class Command_admin : ConsoleCommand {
	private GameManager gm;
	public Command_admin(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this.gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "admin", "" };
	}
	public override void Run(string[] _params){
		if (_params.Length >= 2) {
			string command = _params[0];
			string playerRef = _params[1];
			// Exactly one player in the world must match the reference, by the rules of
			// searchPlayers below.
			string playerId = searchPlayers (playerRef);
			if (playerId.Length == 0) {
				m_Console.SendResult ("Invalid syntax. " + this.Description ());
				return;
			}
			if (command == "add") {
				if (_params.Length >= 3) {
					// A non-numeric level makes int.Parse throw before AddAdmin is reached.
					this.gm.adminTools.AddAdmin (playerId, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("{0} added to admins with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"admin add playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"admin add jdoe 0\"");
				}
			}else if(command == "remove"){
				this.gm.adminTools.RemoveAdmin (playerId);
				m_Console.SendResult (string.Format ("{0} removed from admins", playerRef));
			}else if(command == "update"){
				if (_params.Length >= 3) {
					this.gm.adminTools.UpdateAdmin (playerId, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("{0} updated with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"admin update playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"admin update jdoe 1\"");
				}
			}
		}else{
			m_Console.SendResult("Invalid syntax. " + this.Description());
		}
	}
	public override string Description() {
		return "admin control, use admin add playername permissionLevel, admin remove playername, admin update playername permissionLevel";
	}

	/// <summary>
	/// Matches in the same way as the moderator search: a case- and space-insensitive name
	/// substring or an exact entity id, with an id returned only when a single player matches.
	/// </summary>
	private string searchPlayers(string playerRef){
		List<EntityPlayer> players = new List<EntityPlayer>();
		foreach (EntityPlayer player in this.gm.World.playerEntities.dict.Values) {
			if(player.EntityName.Replace(" ","").ToLower().Contains(playerRef.Replace(" ","").ToLower())){
				players.Add(player);
				continue;
			} else if(player.entityId.ToString().Equals(playerRef.Trim())){
				players.Add(player);
				continue;
			}
		}
		if(players.Count == 0){
			m_Console.SendResult("No players found with name containing or player id of '" + playerRef + "'");
		} else if(players.Count == 1){
			return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(players[0].EntityName);
		} else {
			m_Console.SendResult(string.Format("{0} players found with name containing or id of '{1}' please refine search:", players.Count, playerRef));
			for(int i = 0; i < players.Count; i++){
				m_Console.SendResult(string.Format("{0}. name: {1} id: {2}", (i+1), players[i].EntityName, players[i].entityId));
			}
		}
		return string.Empty;
	}
}

/// <summary>
/// Manages the whitelist with the same resolve-then-act flow as the moderator and admin commands.
/// </summary>
public class Command_whitelist : ConsoleCommand {
	private GameManager gm;
	public Command_whitelist(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this.gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "whitelist", "" };
	}
	public override void Run(string[] _params){
		if (_params.Length >= 2) {
			string command = _params[0];
			string playerRef = _params[1];
			// The whitelist actions need a player who is currently in the world, because
			// resolution goes through the world's player entities.
			string playerId = searchPlayers (playerRef);
			if (playerId.Length == 0) {
				m_Console.SendResult ("Invalid syntax. " + this.Description ());
				return;
			}
			if (command == "add") {
				if (_params.Length >= 3) {
					// The level is parsed before AddWhitelist is called, so a non-numeric level
					// throws and adds nothing.
					this.gm.adminTools.AddWhitelist (playerId, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("{0} added to whitelist with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"whitelist playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"whitelist add jdoe 999\"");
				}
			}else if(command == "remove"){
				this.gm.adminTools.RemoveWhitelist (playerId);
				m_Console.SendResult (string.Format ("{0} removed from whitelist", playerRef));
			}else if(command == "update"){
				if (_params.Length >= 3) {
					// The update runs as a removal followed by an add. The level is parsed only
					// after RemoveWhitelist has run, so a non-numeric level leaves the player
					// removed and not re-added.
					this.gm.adminTools.RemoveWhitelist (playerId);
					this.gm.adminTools.AddWhitelist (playerId, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("{0} updated with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"whitelist update playername_or_id permission_level\"");
					m_Console.SendResult ("example: \"whitelist update jdoe 1\"");
				}
			}
		}else{
			m_Console.SendResult("Invalid syntax. " + this.Description());
		}
	}
	public override string Description() {
		return "whitelist control, use whitelist add playername permissionLevel, whitelist remove playername, whitelist update playername permissionLevel";
	}

	/// <summary>
	/// Uses the same matching as the other searches: name substring with case and spaces ignored,
	/// or an exact entity id. An id is returned only when exactly one player matches.
	/// </summary>
	private string searchPlayers(string playerRef){
		List<EntityPlayer> players = new List<EntityPlayer>();
		foreach (EntityPlayer player in this.gm.World.playerEntities.dict.Values) {
			if(player.EntityName.Replace(" ","").ToLower().Contains(playerRef.Replace(" ","").ToLower())){
				players.Add(player);
				continue;
			} else if(player.entityId.ToString().Equals(playerRef.Trim())){
				players.Add(player);
				continue;
			}
		}
		if(players.Count == 0){
			m_Console.SendResult("No players found with name containing or player id of '" + playerRef + "'");
		} else if(players.Count == 1){
			return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(players[0].EntityName);
		} else {
			m_Console.SendResult(string.Format("{0} players found with name containing or id of '{1}' please refine search:", players.Count, playerRef));
			for(int i = 0; i < players.Count; i++){
				m_Console.SendResult(string.Format("{0}. name: {1} id: {2}", (i+1), players[i].EntityName, players[i].entityId));
			}
		}
		return string.Empty;
	}
}

/// <summary>
/// Sets permission levels per console command. The second parameter is a command name used as
/// given, with no player lookup.
/// </summary>
public class Command_cp : ConsoleCommand {
	private GameManager gm;
	public Command_cp(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this.gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "cp", "" };
	}
	public override void Run(string[] _params){
		if (_params.Length >= 2) {
			string command = _params[0];
			// Holds the command name, e.g. "dm" in "cp add dm 0".
			string playerRef = _params[1];
			if (command == "add") {
				if (_params.Length >= 3) {
					// A non-numeric level makes int.Parse throw before AddCommandPermission runs.
					this.gm.adminTools.AddCommandPermission (playerRef, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("command {0} added to command permissions with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"cp add command permission_level\"");
					m_Console.SendResult ("example: \"cp add dm 0\"");
				}
			}else if(command == "remove"){
				this.gm.adminTools.RemoveCommandPermission (playerRef);
				m_Console.SendResult (string.Format ("{0} removed from command permissions", playerRef));
			}else if(command == "update"){
				if (_params.Length >= 3) {
					this.gm.adminTools.UpdateCommandPermission (playerRef, int.Parse (_params [2]));
					m_Console.SendResult (string.Format ("command {0} updated with permission level of {1}.", playerRef, _params [2]));
				} else {
					m_Console.SendResult ("Missing permission level, use \"cp update command permission_level\"");
					m_Console.SendResult ("example: \"cp update dm 1\"");
				}
			}
		}else{
			m_Console.SendResult("Invalid syntax. " + this.Description());
		}
	}
	public override string Description() {
		return "command permission control, use cp add command permissionLevel, cp remove command, whitelist update playername permissionLevel";
	}
}

public class Command_say : ConsoleCommand {
	private GameManager gm;
	public Command_say(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this.gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "say", "" };
	}
	/// <summary>
	/// Prefixes every parameter with a space, so ["hello", "all"] becomes " hello all". With no
	/// parameters the call still goes out with no text.
	/// </summary>
	public override void Run(string[] _params){
		string message = string.Empty;
		for(int i = 0; i<_params.Length; i++){
			message += " " + _params[i];
		}
		// The message is passed untrimmed, along with -1 and "Server" exactly as written.
		this.gm.SendChatMessage(message, 
			                     -1,
			                     "Server");
	}
	public override string Description() {
		return "Sends a message to all connected clients";
	}
}

/// <summary>
/// Builds region chunks for one world from its height-map texture and ignores any parameters.
/// </summary>
public class Command_convertdtm : ConsoleCommand {
	private GameManager _gm;
	public Command_convertdtm(ConsoleSdtd _console, GameManager _gm)
		: base(_console){
		this._gm = _gm;
	}
	public override string[] Names(){
		return new string[]{ "convertdtm", "" };
	}
	/// <summary>
	/// Runs only on the server. Each texture pixel becomes one terrain column whose height is the
	/// pixel's grayscale scaled to 0..255, and the map is then written out one chunk at a time.
	/// </summary>
	public override void Run(string[] _params){
		if (Network.isServer) {
			string gameWorld = "Navezgane";
			// The world name is fixed here. The texture is loaded from Resources and unloaded once
			// its pixels are copied.
			Texture2D texture2D = (Texture2D)Resources.Load("Data/Worlds/" + gameWorld + "/dtm", typeof(Texture2D));
			// GetPixels returns the pixels row by row, so pixel (i, j) sits at width * j + i.
			Color[] pixels = texture2D.GetPixels ();
			ArrayWithOffset<byte> heightMap = new ArrayWithOffset<byte> (texture2D.width, texture2D.height);
			for (int i = 0; i < texture2D.width; i++) {
				for (int j = 0; j < texture2D.height; j++) {
					// Adding MinPos maps texture coordinates onto the array's own range. The cast
					// truncates: grayscale 0.5 gives 127.5, which is stored as 127, and 1.0 gives
					// 255, so every height fits in a byte.
					heightMap [i + heightMap.MinPos.x, j + heightMap.MinPos.y] = (byte)(pixels [texture2D.width * j + i].grayscale * 255f);
				}
			}
			Resources.UnloadAsset (texture2D);
			string regionDirRel = StaticDirectories.GetSaveGameRegionDirDefault (gameWorld);
			
			RegionFileManager regionFileManager = new RegionFileManager (regionDirRel, regionDirRel, 0, true);
			// Steps one chunk, 16 blocks, at a time. x >> 4 turns a block coordinate into a chunk
			// coordinate and floors negatives, e.g. -32 >> 4 = -2 and -17 >> 4 = -2.
			for (int x = heightMap.MinPos.x; x < heightMap.MaxPos.x; x+=16) {
				for (int z = heightMap.MinPos.y; z < heightMap.MaxPos.y; z+=16) {
					Chunk chunk = new Chunk ();
					chunk.X = x >> 4;
					chunk.Z = z >> 4;
					this.RandomChunk (chunk, heightMap, BlockConstants.DefaultBlockValue);
					// Stability and sunlight are recomputed only after all columns are filled, and
					// the chunk is marked as not needing decoration before AddChunkSync queues it.
					chunk.ResetStability ();
					chunk.RefreshSunlight ();
					chunk.NeedsDecoration = false;
					regionFileManager.AddChunkSync (chunk);
				}
				// Whenever x is a multiple of 64, the queued chunks are written, the save is
				// awaited, and the manager is cleaned up and replaced, so chunks are flushed in
				// bands and not all at the end.
				if (x % 64 == 0) {
					Log.Out ("x=" + x + " saving...");
					regionFileManager.MakePersistent (null,true);
					regionFileManager.WaitSaveDone ();
					regionFileManager.Cleanup ();
					regionFileManager = new RegionFileManager (regionDirRel, regionDirRel, 0, true);
				}
			}
			// Final flush for the columns queued since the last multiple of 64.
			regionFileManager.MakePersistent (null,true);
			regionFileManager.WaitSaveDone ();
			regionFileManager.Cleanup ();
		}
	}

	/// <summary>
	/// Fills each of the chunk's 16 x 16 columns from the height map. Blocks and terrain density go
	/// from level 0 up to the height inclusive, air density goes from height + 1 through 255, and
	/// both height fields get the map value. Example: height 10 gives 11 solid levels, 0 to 10, and
	/// air density on levels 11 to 255.
	/// </summary>
	private void RandomChunk (Chunk _chunk, ArrayWithOffset<byte> heightMap, BlockValue block)
	{
		PerlinNoise perlinNoise = new PerlinNoise (0);
		PerlinNoise perlinNoise2 = new PerlinNoise (100);
		// Turns chunk coordinates back into the block coordinates of the chunk's corner, so
		// heightMap is read in world block space and must cover every index used.
		int num = _chunk.X << 4;
		int num2 = _chunk.Z << 4;
		for (int i = 0; i < 16; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				int num3 = i + num;
				int num4 = j + num2;
				byte height = heightMap [num3, num4];
				int num6 = ChunkCoordinates.ToLocalIndex (i, j);
				int num7 = ChunkDensityLayer.CalcOffset (i, j);
				for (int k = 0; k <= (int)height; k++)
				{
					_chunk.SetBlockRaw (num6, k, block);
					_chunk.SetDensity (num7, k, MarchingCubes.DensityTerrain);
				}
				// height + 1 is computed as an int, so for height 255 it is 256 and this loop does
				// not run.
				for (int l = (int)(height + 1); l < 256; l++)
				{
					_chunk.SetDensity (num7, l, MarchingCubes.DensityAir);
				}
				_chunk.SetHeight (i, j, height);
				_chunk.SetTerrainHeight (i, j, height);
			}
		}
		_chunk.OnDecorated ();
	}

	public override string Description() {
		return "Specify the world as parameter";
	}
}

/// <summary>
/// Averages the instantaneous frame rate over a fixed time window and publishes the result in
/// Counter.
/// </summary>
public class FPS
{
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	/// <summary>
	/// Holds the last completed average, which stays 0 until the first window ends.
	/// </summary>
	public float Counter = 0;
	/// <summary>
	/// The constructor overwrites this value, so the 0.5 initializer is never used.
	/// </summary>
	private float updateInterval = 0.5f; 
	
	public FPS(float _restartTime)
	{
		this.updateInterval = _restartTime;
		this.timeleft = _restartTime;
	}
	
	/// <summary>
	/// Meant to be called once per frame. Each call adds timeScale / deltaTime, and when the window
	/// runs out the average is stored, the counters reset and true is returned. Example: a 0.5 s
	/// window with 30 frames at deltaTime 1/60 and timeScale 1 accumulates 1800, giving Counter =
	/// 60.
	/// </summary>
	public bool Update()
	{
		timeleft -= UnityEngine.Time.deltaTime;
		accum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;
		frames++;
		if( timeleft <= 0.0 ) 
		{
			Counter = accum / frames;
			// The window restarts at the full interval, so any overshoot past zero is dropped and
			// not carried over.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
			return true;
		}
		
		return false;
	}
}
public class Command_aiddebug : ConsoleCommand
{
	public Command_aiddebug(ConsoleSdtd _console) : base(_console)
	{
	}
	public override string[] Names()
	{
		return new string[]{ "aiddebug" };
	}
	public override void Run(string[] _params)
	{
		// Flips a static flag, so the state persists between calls and each call reverses the last
		// one. The reply reports the new state.
		AIDirector.DebugOutput = !AIDirector.DebugOutput;
		if (AIDirector.DebugOutput)
		{
			this.m_Console.SendResult("AIDirector debug output is ON.");
		}
		else
		{
			this.m_Console.SendResult("AIDirector debug output is OFF.");
		}
	}
	public override string Description()
	{
		return "Toggles AIDirector debug output.";
	}
}
public class Command_spawnwanderinghorde : ConsoleCommand
{
	private GameManager gm;
	public Command_spawnwanderinghorde(ConsoleSdtd _console, GameManager gm)
		: base(_console)
	{
		this.gm = gm;
	}
	public override string[] Names()
	{
		return new string[]{ "spawnwanderinghorde" };
	}
	public override void Run(string[] _params)
	{
		// Ignores parameters and passes false exactly as written.
		this.gm.World.aiDirector.SpawnWanderingHorde(false);
	}
	public override string Description()
	{
		return "Spawns a wandering horde of zombies";
	}
}

public class Command_spawnairdrop : ConsoleCommand
{
	private GameManager gm;
	public Command_spawnairdrop(ConsoleSdtd _console, GameManager gm)
		: base(_console)
	{
		this.gm = gm;
	}
	public override string[] Names()
	{
		return new string[]{ "spawnairdrop" };
	}
	public override void Run(string[] _params)
	{
		this.gm.World.aiDirector.SpawnAirDrop();
	}
	public override string Description()
	{
		return "Spawns an air drop";
	}
}

public class Command_shownexthordetime : ConsoleCommand
{
	private GameManager gm;
	public Command_shownexthordetime(ConsoleSdtd _console, GameManager gm)
		: base(_console)
	{
		this.gm = gm;
	}
	public override string[] Names()
	{
		return new string[]{ "shownexthordetime" };
	}
	public override void Run(string[] _params)
	{
		// When World.aiDirector is null, nothing is shown and no reply is sent.
		if (this.gm.World.aiDirector != null) {
			this.gm.World.aiDirector.DisplayWanderingHordeTime ();
		}
	}
	public override string Description()
	{
		return "Displays the wandering horde time";
	}
}

public class Command_sounddebug : ConsoleCommand
{
	public Command_sounddebug(ConsoleSdtd _console) : base(_console)
	{
	}
	public override string[] Names()
	{
		return new string[]{ "sounddebug" };
	}
	public override void Run(string[] _params)
	{
		// Works like the AI director toggle: the static flag flips on each call and keeps its
		// value between calls.
		AudioManager.AudioManager.DebugOutput = !AudioManager.AudioManager.DebugOutput;
		if (AudioManager.AudioManager.DebugOutput)
		{
			this.m_Console.SendResult("SoundManager debug output is ON.");
		}
		else
		{
			this.m_Console.SendResult("SoundManager debug output is OFF.");
		}
	}
	public override string Description()
	{
		return "Toggles SoundManager debug output.";
	}
}
/// <summary>
/// Smooths the saved terrain of the current world over one or more passes, chunk by chunk, through
/// the region files.
/// </summary>
public class Command_smoothworld : ConsoleCommand
{
	private GameManager gm;
	public Command_smoothworld(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gm = _gm;
	}
	public override string[] Names()
	{
		return new string[]{ "smoothworld", "sw" };
	}
	/// <summary>
	/// Runs only on the server. The first parameter picks the mode, with land as the default. A
	/// pass count is read only when exactly two parameters are given, so a third parameter makes it
	/// fall back to 1, and a non-numeric count throws before any chunk is touched.
	/// </summary>
	public override void Run(string[] _params)
	{
		if (!Network.isServer) {
			return;
		}
		string mode = "land";
		if (_params.Length >= 1) {
			mode = _params[0];
		}
		int passes = 1;
		if (_params.Length == 2) {
			passes = Int32.Parse (_params [1]);
		}
		// The world name comes from game preferences, and its dtm texture is loaded here only for
		// its dimensions.
		string gameWorld = GamePrefs.GetString(EnumGamePrefs.GameWorld);
		string regionDirRel = StaticDirectories.GetSaveGameRegionDirDefault (gameWorld);
		DateTime start = DateTime.Now;
		Log.Out("Starting world smoothing pass on " + gameWorld + ". " + start);
		Texture2D texture2D = (Texture2D)Resources.Load("Data/Worlds/" + gameWorld + "/dtm", typeof(Texture2D));
		// The bounds are centred on zero: a 4096-wide texture gives min -2048 and max 2047, so x
		// takes -2048, -2032, ..., 2032 and covers chunk columns -128 to 127.
		int heightX = texture2D.width / 2;
		int heightZ = texture2D.height / 2;
		Vector2i heightMapMin = new Vector2i (-heightX, -heightZ);
		Vector2i heightMapMax = new Vector2i (heightX - 1, heightZ - 1);
		Resources.UnloadAsset(texture2D);
		for (int j = 0; j<passes; j++) {
			Log.Out ("Pass " + (j + 1));
			// Each pass opens a new manager on the same region directory, so each pass reads the
			// chunks that the previous pass saved.
			RegionFileManager regionFileManager = new RegionFileManager (regionDirRel, regionDirRel, 1000, true);
			for (int x = heightMapMin.x; x < heightMapMax.x; x += 16) {
				for (int z = heightMapMin.y; z < heightMapMax.y; z += 16) {
					// Chunks that come back null are skipped and not created.
					Chunk chunkSync = regionFileManager.GetChunkSync (x >> 4, z >> 4);
					if (chunkSync != null) {
						smooth (chunkSync, regionFileManager, mode);
						chunkSync.ResetStability ();
						chunkSync.RefreshSunlight ();
						chunkSync.NeedsDecoration = false;
						regionFileManager.AddChunkSync (chunkSync);
					}
				}
				// Uses the same periodic flush as the converter: when x is a multiple of 64, the
				// manager saves, waits, cleans up and is recreated.
				if (x % 64 == 0) {
					regionFileManager.MakePersistent(null, true);
					regionFileManager.WaitSaveDone();
					regionFileManager.Cleanup();
					regionFileManager = new RegionFileManager (regionDirRel, regionDirRel, 1000, true);
				}
			}
			regionFileManager.MakePersistent(null, true);
			regionFileManager.WaitSaveDone();
			regionFileManager.Cleanup ();
		}
		Log.Out("Finished world smoothing on " + gameWorld + " at " + DateTime.Now);
		Log.Out ("Smoothing action took " + (DateTime.Now-start).Minutes);
	}

	/// <summary>
	/// Adjusts each column of a chunk around its stored height. In land and air modes it averages
	/// the density of the four horizontal neighbours at one level and moves the boundary between
	/// block and air by one level; in fix mode it walks three levels and brings height and terrain
	/// height together. Any other mode changes no column, but neighbour chunks are still refreshed
	/// and queued again.
	/// </summary>
	private void smooth (Chunk _chunk, RegionFileManager _crm, string mode)
	{
		int num = _chunk.X << 4;
		int num2 = _chunk.Z << 4;
		bool land = mode.Equals ("land");
		bool fix = mode.Equals ("fix");
		bool landAir = mode.Equals ("land") || mode.Equals ("air");
		for (int i = 0; i < 16; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				// Land mode works at the stored height and other modes one level above it, and fix
				// spans one level on either side. Example: stored height 20 gives k = 20 for land,
				// k = 21 for air, and k = 22, 21, 20 for fix.
				int height = (int)_chunk.GetHeight (i, j) + (land ? 0 : 1);
				int modif = fix ? 1 : 0;
				int x = i + num;
				int z = j + num2;
				int num6 = ChunkCoordinates.ToLocalIndex (i, j);
				int num7 = ChunkDensityLayer.CalcOffset (i, j);
				// At most one neighbour chunk is fetched per column: the first edge that applies,
				// in the order +Z, -Z, +X, -X. A corner column such as (0, 0) gets only the -Z
				// neighbour.
				Chunk edgeChunk = null;
				if (j + 1 >= 16) {
					edgeChunk = _crm.GetChunkSync (_chunk.X, _chunk.Z + 1);
				} else if (j - 1 < 0) {
					edgeChunk = _crm.GetChunkSync (_chunk.X, _chunk.Z - 1);
				} else if (i + 1 >= 16) {
					edgeChunk = _crm.GetChunkSync (_chunk.X + 1, _chunk.Z);
				} else if (i - 1 < 0) {
					edgeChunk = _crm.GetChunkSync (_chunk.X - 1, _chunk.Z);
				}
				// A fetched neighbour is relit if it still needs light calculation, marked as not
				// needing decoration, and queued again through AddChunkSync.
				if (edgeChunk != null) {
					if (edgeChunk.NeedsLightCalculation) {
						edgeChunk.ResetStability ();
						edgeChunk.RefreshSunlight ();
						edgeChunk.NeedsLightCalculation = false;
					}
					edgeChunk.NeedsDecoration = false;
					_crm.AddChunkSync(edgeChunk);
				}

				for (int k = height + modif; k >= height - modif; k--) {
					if (landAir) {
						int count = 0;
						int sum = 0;
						// When a neighbour column lies outside the chunk and no neighbour chunk
						// was fetched, the column's own density at k is used in its place, so
						// count always ends at 4.
						if (j + 1 >= 16) {
							if (edgeChunk != null) {
								sum += edgeChunk.GetDensity(ChunkDensityLayer.CalcOffset(i, 0), k);
							}else{
								sum += _chunk.GetDensity(num7, k);
							}
						} else {
							sum += _chunk.GetDensity(ChunkDensityLayer.CalcOffset(i, j+1), k);
						}
						count++;
						if (j - 1 < 0) {
							if (edgeChunk != null) {
								sum += edgeChunk.GetDensity(ChunkDensityLayer.CalcOffset(i, 15), k);
							}else{
								sum += _chunk.GetDensity(num7, k);
							}
						} else {
							sum += _chunk.GetDensity(ChunkDensityLayer.CalcOffset(i, j-1), k);
						}
						count++;
						if (i + 1 >= 16) {
							if (edgeChunk != null) {
								sum += edgeChunk.GetDensity(ChunkDensityLayer.CalcOffset(0, j), k);
							}else{
								sum += _chunk.GetDensity(num7, k);
							}
						} else {
							sum += _chunk.GetDensity(ChunkDensityLayer.CalcOffset(i+1, j), k);
						}
						count++;
						if (i - 1 < 0) {
							if (edgeChunk != null) {
								sum += edgeChunk.GetDensity(ChunkDensityLayer.CalcOffset(15, j), k);
							}else{
								sum += _chunk.GetDensity(num7, k);
							}
						} else {
							sum += _chunk.GetDensity(ChunkDensityLayer.CalcOffset(i-1, j), k);
						}
						count++;
						// The sbyte cast truncates toward zero: neighbour densities 10, -20, 5 and
						// -1 sum to -6, the average is -1.5, and -1 is stored.
						float result = (float)sum / (float)count;
						sbyte num8 = (sbyte)result;
						BlockValue num9 = _chunk.GetBlock (num6, k);
						// A non-negative average under a non-air block moves that block down one
						// level, leaves air at k and lowers both heights to k - 1. A negative
						// average over air puts the default block at k, copies the block from k -
						// 2 into k - 1 and raises the heights to k + 1.
						if (num8 > (sbyte)(-1) && !num9.Equals(BlockValue.Air)) {
							_chunk.SetBlockRaw (num6, k-1, _chunk.GetBlock (num6, k));
							_chunk.SetBlockRaw (num6, k, BlockValue.Air);
							_chunk.SetHeight(i, j, (byte)(k-1));
							_chunk.SetTerrainHeight(i, j, (byte)(k-1));
						} else if (num8 < 0 && num9.Equals(BlockValue.Air)) {
							_chunk.SetBlockRaw (num6, k, BlockConstants.DefaultBlockValue);
							_chunk.SetBlockRaw (num6, k - 1, _chunk.GetBlock(num6, k-2));
							_chunk.SetHeight(i, j, (byte)(k+1));
							_chunk.SetTerrainHeight(i, j, (byte)(k+1));
						}
						// The averaged density is written in every land or air case, even when no
						// block moved.
						_chunk.SetDensity (num7, k, num8);
					} else if (fix) {
						// In fix mode, a density above -1 at level k sets both heights to k - 1.
						// Because k runs downward, the lowest such level in the walk decides the
						// result.
						if (_chunk.GetDensity (num6, k) > (sbyte)(-1)){
							_chunk.SetHeight (i, j, (byte)(k - 1));
							_chunk.SetTerrainHeight (i, j, (byte)(k - 1));
						}
						// Both heights are then set to the lower of the two: terrain height 25
						// with height 22 makes the terrain height 22.
						if (_chunk.GetTerrainHeight (i, j) != _chunk.GetHeight (i, j)) {
							if(_chunk.GetTerrainHeight (i, j) > _chunk.GetHeight (i, j)){
								_chunk.SetTerrainHeight(i, j, _chunk.GetHeight(i, j));
							}else{
								_chunk.SetHeight(i, j, _chunk.GetTerrainHeight(i, j));
							}
						}
					}
				}
			}
		}
	}
	public override string Description()
	{
		return "Smoothens the world, one iteration at a time. Takes one parameter, land, air, or fix. land is default.";
	}
}
public class Command_generatemap : ConsoleCommand
{
	private GameManager gm;
	public Command_generatemap(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gm = _gm;
	}
	public override string[] Names()
	{
		return new string[]{ "generatemap", "gm" };
	}
	/// <summary>
	/// Does nothing unless this is the server and the DebugMenuEnabled preference is on. Otherwise
	/// it asks the chunk provider for an overview map from the origin, size 1024 x 1024, with null
	/// as the third argument.
	/// </summary>
	public override void Run(string[] _params)
	{
		if (!Network.isServer) {
			return;
		}
		if (!GamePrefs.GetBool (EnumGamePrefs.DebugMenuEnabled)) {
			return;
		}
		this.gm.ChunkProvider.GetOverviewMap (Vector2i.zero, new Vector2i (1024, 1024), null);
	}
	public override string Description()
	{
		return "Generates a 2D map image of the current world.";
	}
}
public class Command_saveworld : ConsoleCommand
{
	private GameManager gm;
	public Command_saveworld(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gm = _gm;
	}
	public override string[] Names()
	{
		return new string[]{ "saveworld", "sa" };
	}
	public override void Run(string[] _params)
	{
		// Clients return silently, and only the server calls SaveWorld.
		if (!Network.isServer) {
			return;
		}
		gm.SaveWorld ();
	}
	public override string Description()
	{
		return "Saves the world manually.";
	}
}

public class Command_buff : ConsoleCommand
{
	private GameManager gm;
	public Command_buff(ConsoleSdtd _console, GameManager gm)
		: base(_console)
	{
		this.gm = gm;
	}
	public override string[] Names()
	{
		return new string[]{ "buff" };
	}
	public override void Run(string[] _params)
	{
		// Needs exactly one parameter, the buff name. A null from NewAction is logged as a buff
		// that was not found. Otherwise the buff runs on the local player with that player's own
		// entity id, and nothing happens when there is no local player. All messages go to
		// Log.Out, not to the console reply.
		if (_params.Length == 1) {
			MultiBuffClassAction buffClassAction = MultiBuffClassAction.NewAction (_params[0]);
			if (buffClassAction != null) {
				EntityPlayer localPlayer = this.gm.World.GetLocalPlayer ();
				if (localPlayer != null) {
					buffClassAction.Execute (localPlayer.entityId, (EntityAlive)localPlayer);
				}
			} else {
				Log.Out (string.Format ("Could not find a buff named '{0}'", _params [0]));
			}
		} else {
			Log.Out ("buff requires 1 argument!");
		}
	}

	public override string Description()
	{
		return "Applies a buff to the local player";
	}
}

public class Command_debuff : ConsoleCommand
{
	private GameManager gm;
	public Command_debuff(ConsoleSdtd _console, GameManager gm)
		: base(_console)
	{
		this.gm = gm;
	}
	public override string[] Names()
	{
		return new string[]{ "debuff" };
	}
	public override void Run(string[] _params)
	{
		// Needs exactly one parameter, the buff name, passed as given to the local player's
		// Stats.Debuff. Nothing happens when there is no local player, and the argument-count
		// message goes to Log.Out.
		if (_params.Length == 1) {
			EntityPlayer localPlayer = this.gm.World.GetLocalPlayer ();
			if (localPlayer != null) {
				localPlayer.Stats.Debuff (_params[0]);
			}
		} else {
			Log.Out ("debuff requires 1 argument!");
		}
	}
	public override string Description()
	{
		return "Removes a buff from the local player";
	}
}
