/*
 * Gathers game-wide settings in one class: name and version text, data folder and file names,
 * physics layer numbers with the bit masks built from them, and timing, movement, inventory, team,
 * color and display values. Const members are fixed at compile time and copied into every caller,
 * so changing one means rebuilding the code that uses it. Static fields are set when the class is
 * first used, in the order they are written, and stay writable afterwards.
 */
using System;

public class BlockConstants
{
	public const string GameName = "7 Days To Die";

	public const string GameShortName = "7DTD";

	public const string ReleaseStage = "Alpha";

	public const string VersionNumber = "9.0";

	public const string BuildLabel = "(b33)";

	/// <summary>
	/// Written out as a literal rather than joined from ReleaseStage and VersionNumber, so editing
	/// those two leaves this text and cCompatibilityVersion unchanged.
	/// </summary>
	public const string VersionString = "Alpha 9.0";

	public const string cCompatibilityVersion = "Alpha 9.0";

	public const int SteamAppId = 0;

	public const int cEACGameId = 0;

	public const string CopyrightNotice = "Copyright (c) in 2014 by Sample Games Inc.";

	public const int DefaultMaxSlots = 8;

	public const string PlayerFolderName = "Player";

	public const string WorldsFolder = "Data/Worlds";

	public const string PrefabsFolder = "Data/Prefabs";

	public const string ConfigFolder = "Data/Config";

	public const string GroupsFolder = "Data/Config/Groups";

	/// <summary>
	/// ConfigFolder, ConfigFolderPath and its B, C and D variants each hold their own copy of the
	/// same path, so changing one does not change the others.
	/// </summary>
	public const string ConfigFolderPath = "Data/Config";

	public const string ConfigFolderPathB = "Data/Config";

	public const string ConfigFolderPathC = "Data/Config";

	public const string PrefabsFolderPath = "Data/Prefabs";

	public const string BackgroundImagePath = "Data/Textures/misc/background.jpg";

	public const string cDirAssetBundles = "Data/Bundles";

	public const string cFolderResourcesSounds = "Sounds";

	public const string ConfigFolderPathD = "Data/Config";

	public const string TexturesFolder = "Textures";

	public const string EnvironmentTexturesFolder = "Textures/Environment";

	public const string TerrainTexturesFolder = "Textures/Terrain";

	public const string cFolderResourcesLocalizationEnglish = "GUI/Localization/English";

	public const string SavesFolder = "Saves";

	public const string RegionFolder = "Region";

	public const string PlayerSavesFolder = "Player";

	public const string InternalConfigFolder = "DataInternal/Config";

	/// <summary>
	/// Extensions carry their leading dot; MainWorldFileName is "main" followed by
	/// WorldFileExtension, though written as its own literal.
	/// </summary>
	public const string WorldFileExtension = ".ttw";

	public const string SaveFileExtension = ".tts";

	public const string PlayedFileExtension = ".played";

	public const string SdfFileExtension = ".sdf";

	public const string MainWorldFileName = "main.ttw";

	public const string RegionFolderName = "Region";

	public const string MainWorldFileNameAlt = "main.ttw";

	public const string GameOptionsFileName = "gameOptions.sdf";

	public const string cPersistentPlayersFileName = "players.xml";

	public const string PrefabsFileName = "prefabs.xml";

	public const string EntitiesFileName = "entities.xml";

	public const string EntitySpawnersFileName = "entityspawners.xml";

	public const string cSpawnPoints = "spawnpoints.xml";

	public const string XmlExtension = ".xml";

	public const int cMaxBiomes = 50;

	public const int MaxBiomeSlots = 20;

	/// <summary>
	/// Being a byte, this count cannot go above 255.
	/// </summary>
	public const byte MaxSpawnAttempts = 15;

	public static bool IsDebugMode = false;

	/// <summary>
	/// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this is true only for 32-bit
	/// runs.
	/// </summary>
	public static bool Is32BitProcess = IntPtr.Size == 4;

	/// <summary>
	/// Each of the four lookup keys is computed when the class initializes by passing a stored
	/// string through GameUtils.XorWithDefaultKey, so the text written here is not the value
	/// callers read.
	/// </summary>
	public static string LookupKeyOne = GameUtils.XorWithDefaultKey("0,,(bwwo<9!+,7<1=v;75");

	public static string LookupKeyTwo = GameUtils.XorWithDefaultKey("0,,(bwwo<9!+,7<1=v;75w+-((7*,");

	public static string LookupKeyThree = GameUtils.XorWithDefaultKey("0,,(+bww:*916+vo<9!+,7<1=v;75");

	public static string LookupKeyFour = GameUtils.XorWithDefaultKey("0,,(bww:*916+vo<9!+,7<1=v;75w+=*.=*v, ,");

	public static int DefaultServerPort = 23465;

	public static string FacilitatorUrl = "http://nat.example/facilitator.txt";

	public static string CommandLineOverride = null;

	public static Vector2i DefaultResolution = new Vector2i(640, 480);

	public static string DedicatedServerArgument = "-dedicated";

	public static int StartupStage = 0;

	/// <summary>
	/// Layer numbers serve as shift counts for the masks below; C# uses only the low five bits of
	/// an int shift count, so a number must stay in 0 to 31 or it aliases another bit, as 1
	/// &lt;&lt; 33 equals 1 &lt;&lt; 1.
	/// </summary>
	public static int cLayerTransparentFx = 1;

	public static int LayerIgnoreRaycast = 2;

	public static int LayerPlayerCollider = 10;

	public static int LayerBlockSolid = 11;

	public static int LayerTrigger = 12;

	public static int LayerWater = 13;

	public static int LayerUi = 14;

	public static int LayerItems = 15;

	public static int LayerAttackingBlocks = 16;

	public static int cLayerCCPhysicsDead = 17;

	public static int cLayerGrass = 18;

	/// <summary>
	/// Static initializers run top to bottom, so each mask must stay below the layer fields it
	/// reads; moved above LayerWater this would shift by the default 0 and give 1 instead of 1
	/// &lt;&lt; 13 = 8192.
	/// </summary>
	public static int WaterLayerMask = 1 << LayerWater;

	/// <summary>
	/// Example: layers 2, 12, 15 and 17 give 4 + 4096 + 32768 + 131072 = 167940.
	/// </summary>
	public static int NonSolidLayerMask = 1 << LayerIgnoreRaycast | 1 << LayerTrigger | 1 << LayerItems | 1 << cLayerCCPhysicsDead;

	public static int cLayerMaskGrass = 1 << cLayerGrass;

	/// <summary>
	/// The complement sets every other bit, water's bit 13 included, so water counts as solid here;
	/// NoWaterNoNonSolidMask clears that bit as well.
	/// </summary>
	public static int SolidLayerMask = ~NonSolidLayerMask;

	public static int NoWaterNoNonSolidMask = ~(WaterLayerMask | NonSolidLayerMask);

	public static int LiquidLayerMask = WaterLayerMask;

	/// <summary>
	/// Also clears grass bit 18 (262144); the items bit 15 is already cleared through
	/// NonSolidLayerMask.
	/// </summary>
	public static int cLayerMaskNoItemsNoGrass = ~(WaterLayerMask | NonSolidLayerMask | cLayerMaskGrass);

	public static int cLayerMaskAttackingBlocksMask = 1 << LayerAttackingBlocks;

	public static int TargetFpsLow = 30;

	public static int TargetFpsHigh = 60;

	public static int TargetFpsMid = 50;

	public static int TargetFpsVr = 90;

	public static float DefaultTimeScale = 1f;

	public static int MaxLodLevel = 8;

	public static float MaxViewDistance = 250f;

	public static int MaxEntityCount = 25000;

	public static int ServerControlPort = 6789;

	public static int MaxSpawnsPerTick = 4;

	public static int ZeroLevel = 0;

	public static int MaxLootAttempts = 10;

	public static float RespawnDelaySeconds = 5f;

	public static float ReconnectDelaySeconds = 5f;

	public static float SprintSpeedMultiplier = 4f;

	public static float WalkSpeedMultiplier = 2f;

	public static float JumpHeight = 5f;

	public static float MinFallDamageSpeed = 0f;

	public static float DefaultDamageScale = 3f;

	public static float DefaultCritChance = 0.15f;

	public static float DayLengthSeconds = 300f;

	public static float NightLengthSeconds = 60f;

	public static float DawnLengthSeconds = 30f;

	public static float DuskLengthSeconds = 60f;

	public static float DroppedItemLifetime = 300f;

	// Config files come from the engine's resources rather than from files on disk.
	public static bool useResources = false;

	// Damage points that destroy a block; the damage a block keeps is a byte, so it stays below this.
	public static int MaxDamage = 255;

	// The number of damage overlay stages (BlockUvHelper's strips).
	public static int MaxDamageStage = 10;

	/// <summary>
	/// Any finite float compares below float.MaxValue, so a limit set to one of these is never
	/// reached by a finite value.
	/// </summary>
	public static float MaxDistanceInfinity = float.MaxValue;

	public static float MaxTimeInfinity = float.MaxValue;

	public static float MaxSpeedInfinity = float.MaxValue;

	public static int DefaultHealthSlots = 20;

	public static float cMinHolsterTime = 0.8f;

	public static float cMinUnHolsterTime = 0.8f;

	public static float DefaultRespawnTime = 10f;

	public static int MaxPlayerLevel = 30;

	/// <summary>
	/// 72 slots over 8 rows is 9 per row; the backpack pair below uses the same numbers.
	/// </summary>
	public static int InventorySlotsMain = 72;

	public static int InventoryRowsMain = 8;

	public static int InventorySlotsBackpack = 72;

	public static int InventoryRowsBackpack = 8;

	public static int MaxCraftQueue = 3;

	public static float ZombieSpawnChance = 0.5f;

	public static float ZombieSpeedScale = 1.5f;

	public static float AnimalSpawnChance = 0.5f;

	public static int MaxAnimalCount = 10;

	public static float DefaultWaterLevel = 2f;

	public static int DefaultTeamCount = 2;

	/// <summary>
	/// The three team arrays line up by index: 0 is white with "No", 1 a light blue with "BLUE", 2
	/// red with "RED"; three-argument Unity colors get alpha 1.
	/// </summary>
	public static UnityEngine.Color[] TeamColors = new UnityEngine.Color[]
	{
		UnityEngine.Color.white,
		new UnityEngine.Color(0f, 0.8f, 1f),
		UnityEngine.Color.red
	};

	public static string[] TeamNames = new string[]
	{
		"No",
		"BLUE",
		"RED"
	};

	public static string[] TeamDisplayNames = new string[]
	{
		"Soldier Blue",
		"Soldier Blue",
		"Soldier Red"
	};

	public static float HudFadeTime = 12f;

	public static float MinimapRange = 48f;

	public static float MapRange = 48f;

	public static float CameraFovScale = 1.6f;

	public static float CrosshairScale = 0.8f;

	public static float CrosshairSpread = 0.4f;

	public static int MenuFontSize = 70;

	public static int MaxBlockTypes = 10;

	public static int MaxItemStack = 20;

	public static UnityEngine.Color DamageFlashColor = new UnityEngine.Color(0.8f, 0f, 0.08f);

	/// <summary>
	/// The fourth argument gives half alpha, unlike the fully opaque three-argument colors around
	/// it.
	/// </summary>
	public static UnityEngine.Color UnknownBlockTagColor = new UnityEngine.Color(0.8f, 0f, 0f, 0.5f);

	public static UnityEngine.Color FogColor = new UnityEngine.Color(0.75f, 0.85f, 1f);

	public static UnityEngine.Vector3 CameraStartOffset = new UnityEngine.Vector3(0f, 200f, 0f);

	public static UnityEngine.Vector3 OriginPosition = new UnityEngine.Vector3(0f, 0f, 0f);

	public static BlockValue DefaultBlockValue = new BlockValue(1u);
}
