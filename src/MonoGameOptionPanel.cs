/*
 * Runs the options screen for starting a new game or continuing a saved one. Awake scans
 * Data/Worlds for world folders, registers one option descriptor per game pref and builds a
 * category object with rows for the prefs the selected game mode supports. Changing the game mode
 * rebuilds those categories and refilters the world list. Choosing a world updates the GameWorld
 * pref, its highlight, its texts and its preview, then re-runs name validation, which shows or
 * hides the start button. On the continue screen, saves are listed newest first; the newest is
 * selected, which sets mode, world and save directory and loads that save's options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Lives on a child of the screen root: Awake looks up btnStart, Paging and lblPage through
/// transform.parent, so those objects must exist as siblings or deeper children of that parent.
/// </summary>
public class MonoGameOptionPanel : MonoBehaviour
{
    /// <summary>
    /// Chooses which of NewSection and ContinueSection is shown and which branch Awake takes, and
    /// is passed to every row's Init.
    /// </summary>
    public bool IsNewGameScreen;

    /// <summary>
    /// Static, so the value is shared by every instance of this panel; set in Awake and never
    /// cleared here, after which LateUpdate repositions the category table on every frame.
    /// </summary>
    private static bool hasOptionObject = false;
    /// <summary>
    /// Also static and never cleared here; once a save list has been built, LateUpdate repositions
    /// the save game grid on every frame.
    /// </summary>
    private static bool hasUpdatedUIGrid = false;

    public GameObject GameOption;
    public UILabel LevelTitle;
    public UIPopupList GameModeList;
    public UITexture levelPreview;
    /// <summary>
    /// Read by SpawnGameOptionCategory to decide which rows exist and by ResetToDefaults, so it
    /// must be set before UpdateOptions runs; it is set in SetUpGameModeOptions and
    /// GameModeChanged.
    /// </summary>
    public GameMode CurrentGameMode;
    public Texture2D noPreviewImage;
    public Transform LevelList;
    /// <summary>
    /// Carries the UILabel that ValidateGameName writes its message into; the object is active only
    /// while the current name fails validation.
    /// </summary>
    public Transform DuplicateGameName;
    public Transform SaveGameList;
    public GameObject LevelListItem;
    public GameObject SaveGameListItem;
    public UILabel DescriptionTitle;
    public UILabel DescriptionContent;
    public UILabel LevelName;
    public UILabel LevelDescription;

    public MonoGameOptionRow GameModeOption;
    public MonoGameOptionRow GameNameOption;
    public MonoGameOptionRow GameWorldOption;

    public Transform NewSection;
    public Transform ContinueSection;

    public UIDraggablePanel draggablePanel;

    private Transform btnStart;
    private Transform paging;
    private Transform lblPageTransform;
    private UILabel lblPage;

    /// <summary>
    /// One descriptor per game pref, filled by the CreateGameOption methods; GameOptionObject stays
    /// null until a category spawns a row for that pref.
    /// </summary>
    private Dictionary<EnumGamePrefs, GameOptionInfo> GameOptions;
    /// <summary>
    /// Holds at most one category object per OptionCategory; UpdateOptions destroys and respawns
    /// all of them.
    /// </summary>
    private Dictionary<OptionCategory, MonoGameOptionCategory> GameOptionCategories;
    /// <summary>
    /// Kept index-aligned with GameModeList.items because SetUpGameModeOptions appends to both in
    /// the same loop; GameModeChanged relies on that alignment to map a list index to a mode.
    /// </summary>
    private List<GameMode> availGameModes;
    /// <summary>
    /// Keyed by the world folder name under Data/Worlds, which is also the name given to each level
    /// list entry object.
    /// </summary>
    private Dictionary<string, LevelInfo> availableLevels;

    private Transform mGameOptionsCategoryListGO;

    /// <summary>
    /// CustName stays null when map_info.xml has no Name property, and Description stays null when
    /// it has no Description; GameModes is always set by CreateLevelList.
    /// </summary>
    protected struct LevelInfo
    {
        public string RealName;
        public string CustName;
        public string[] GameModes;
        public string Description;
    }

    /// <summary>
    /// Count is not a category; UpdateOptions loops from 0 up to it, so any new category must be
    /// declared before Count.
    /// </summary>
    public enum OptionCategory
    {
        Difficulty,
        Gameplay,
        Multiplayer,
        Misc,
        Count
    }

    /// <summary>
    /// Filled by SetUpSaveGameList and cleared at its start, so each rebuild starts from an empty
    /// list.
    /// </summary>
    private List<SaveGameEntry> saveGameList = new List<SaveGameEntry>();
    /// <summary>
    /// IsOldSave is true for saves found under Data/Worlds/&lt;world&gt;/Saves and false for those
    /// under the SaveGameFolder pref; it decides which save directory override is set when the
    /// entry is selected.
    /// </summary>
    private struct SaveGameEntry
    {
        public string GameName;
        public string LevelName;
        public string GameMode;
        public DateTime LastModified;
        public bool IsOldSave;
    }

    /// <summary>
    /// Zero-based; NextPage keeps it below pages and UpdateOptions shows it plus one, so with pages
    /// at 1 the label reads "1/1".
    /// </summary>
    private int currentPage = 0;
    private int pages = 1;

    /// <summary>
    /// Holds the first column of the selected mode's supported-prefs table, cast to EnumGamePrefs.
    /// </summary>
    private EnumGamePrefs[] availGameModeItems;

    /// <summary>
    /// Indexed by the GameDifficulty pref, with six presets matching the six goDifficulty keys at
    /// the difficulty option. Every pref listed is registered as an Int option, so
    /// SetOptionCategoryValuesFromSelectedDifficulty takes its int branch and the boxed ints cast
    /// cleanly. Each EnemySenseMemory, LootAbundance and LootRespawnDays value here also appears in
    /// that option's value list; for example, preset 5 sets LootRespawnDays to -1 and LootAbundance
    /// to 25. A GameDifficulty above 5 would index past the array.
    /// </summary>
    private Dictionary<EnumGamePrefs,object>[] difficultyArray = new Dictionary<EnumGamePrefs,object>[] {
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,4},
            {EnumGamePrefs.PlayerDamageRecieved,0},
            {EnumGamePrefs.EnemySenseMemory,30},
            {EnumGamePrefs.EnemySpawnMode,1},
            {EnumGamePrefs.ZombiesRun, 1},
            {EnumGamePrefs.LootAbundance, 200},
            {EnumGamePrefs.LootRespawnDays, 3},
            {EnumGamePrefs.DropOnDeath,2},
            {EnumGamePrefs.DropOnQuit,0}
        },
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,3},
            {EnumGamePrefs.PlayerDamageRecieved,1},
            {EnumGamePrefs.EnemySenseMemory,45},
            {EnumGamePrefs.EnemySpawnMode,2},
            {EnumGamePrefs.ZombiesRun, 0},
            {EnumGamePrefs.LootAbundance, 150},
            {EnumGamePrefs.LootRespawnDays, 5},
            {EnumGamePrefs.DropOnDeath,2},
            {EnumGamePrefs.DropOnQuit,0}
        },
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,2},
            {EnumGamePrefs.PlayerDamageRecieved,2},
            {EnumGamePrefs.EnemySenseMemory,60},
            {EnumGamePrefs.EnemySpawnMode,3},
            {EnumGamePrefs.ZombiesRun, 0},
            {EnumGamePrefs.LootAbundance, 100},
            {EnumGamePrefs.LootRespawnDays,7},
            {EnumGamePrefs.DropOnDeath,0},
            {EnumGamePrefs.DropOnQuit, 0}
        },
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,1},
            {EnumGamePrefs.PlayerDamageRecieved,3},
            {EnumGamePrefs.EnemySenseMemory,75},
            {EnumGamePrefs.EnemySpawnMode,4},
            {EnumGamePrefs.ZombiesRun, 0},
            {EnumGamePrefs.LootAbundance, 75},
            {EnumGamePrefs.LootRespawnDays,15},
            {EnumGamePrefs.DropOnDeath,0},
            {EnumGamePrefs.DropOnQuit,0}
        },
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,0},
            {EnumGamePrefs.PlayerDamageRecieved,4},
            {EnumGamePrefs.EnemySenseMemory,90},
            {EnumGamePrefs.EnemySpawnMode,5},
            {EnumGamePrefs.ZombiesRun, 0},
            {EnumGamePrefs.LootAbundance, 50},
            {EnumGamePrefs.LootRespawnDays,30},
            {EnumGamePrefs.DropOnDeath,0},
            {EnumGamePrefs.DropOnQuit,0}
        },
        new Dictionary<EnumGamePrefs, object>()
        {
            {EnumGamePrefs.PlayerDamageGiven,0},
            {EnumGamePrefs.PlayerDamageRecieved,4},
            {EnumGamePrefs.EnemySenseMemory,90},
            {EnumGamePrefs.EnemySpawnMode, 5},
            {EnumGamePrefs.ZombiesRun, 2},
            {EnumGamePrefs.LootAbundance, 25},
            {EnumGamePrefs.LootRespawnDays, -1},
            {EnumGamePrefs.DropOnDeath,3},
            {EnumGamePrefs.DropOnQuit, 1}
        }
    };

    /// <summary>
    /// Game name and world name joined together; SelectedSaveGameChanged returns early when the
    /// same pair is chosen again, so reselecting a row does not reload its options.
    /// </summary>
    private string lastChosenSaveGame = string.Empty;

    /// <summary>
    /// A struct, so a copy read from GameOptions must be written back after a change;
    /// SpawnGameOptionCategory and SpawnGameOption do exactly that when they store the spawned row.
    /// </summary>
    public struct GameOptionInfo
    {
        public EnumGamePrefs GamePref;
        public GOValueType ValueType;
        public String TitleKey;
        public bool IsStatic;
        public GOInputType InputType;
        public String DescriptionKey;
        public String[] ValueKeys;
        public object[] Values;
        public GameObject GameOptionObject;
        public bool IsCustomControl;
        public OptionCategory Category;
        /// <summary>
        /// Nothing in the CreateGameOption methods assigns it, so it stays null on every descriptor
        /// they create.
        /// </summary>
        public EnumGamePrefs[] switchOptions;
    }

	/// <summary>
	/// The order matters: the dictionaries must exist before SetupGameOptions fills them,
	/// availGameModes must be filled before GameModeChanged indexes it, and CreateLevelList must
	/// load availableLevels before CreateLevelEntries filters it.
	/// </summary>
	protected void Awake () 
    {
        btnStart = base.transform.parent.FindInChilds("btnStart");
        paging = base.transform.parent.Find("Paging");
        lblPageTransform = base.transform.parent.FindInChilds("lblPage");
        // lblPage is only assigned when the label is found, yet UpdateOptions writes to it
        // unguarded, so the label must be present for mode changes to work.
        if (lblPageTransform)
        {
            this.lblPage = lblPageTransform.GetComponent<UILabel>();
        }

        GameOptions = new Dictionary<EnumGamePrefs, GameOptionInfo>();
        GameOptionCategories = new Dictionary<OptionCategory, MonoGameOptionCategory>();
        availGameModes = new List<GameMode>();
        availableLevels = new Dictionary<string, LevelInfo>();

        mGameOptionsCategoryListGO = this.transform.FindInChilds("GameOptionsCategoryList");
        LevelChanged(GamePrefs.GetString(EnumGamePrefs.GameWorld));

        // Exactly one of the two sections is active, matching the screen type.
        NewSection.gameObject.SetActive(IsNewGameScreen);
        ContinueSection.gameObject.SetActive(!IsNewGameScreen);

        SetupGameOptions();

        SetUpGameModeOptions();

        // The rows for name, world and mode are given the start button and this panel, which lets
        // them switch the button and call back here.
        GameNameOption.Init(IsNewGameScreen, btnStart, this);
        GameWorldOption.Init(IsNewGameScreen, btnStart, this);
        GameModeOption.Init(IsNewGameScreen, btnStart, this);
    

        CreateLevelList();

        CreateLevelEntries();

        // From here on, LateUpdate starts repositioning and re-showing the category table.
        hasOptionObject = true;
        if (!IsNewGameScreen)
        {
            // The continue screen begins with no save directory override; selecting the newest
            // save below sets it again when that save needs the old directory.
            StaticDirectories.SetOverrideSaveGameDir(null);
            // Looks up this text in GameModeList.items; if no listed name matches it, IndexOf
            // returns -1 and GameModeChanged changes nothing.
            GameModeChanged("Survival SP");
            // Builds the save list and selects its newest entry, which calls GameModeChanged again
            // with that save's mode.
            SetUpSaveGameList();
            hasUpdatedUIGrid = true;
        }
        else
        {
            GameModeChanged("Survival SP");
            // The start button stays hidden until ValidateGameName accepts the current name and
            // world.
            btnStart.gameObject.SetActive(false);
            ValidateGameName();
        }
	}

    /// <summary>
    /// Only registers descriptors; no rows are created here. Each Create call uses Dictionary.Add,
    /// so registering the same pref twice would throw an ArgumentException, which is why
    /// GameOptions is cleared first.
    /// </summary>
    protected void SetupGameOptions()
    {
        GameOptions.Clear();

        // Destroy is deferred by Unity, so childCount does not shrink during the loop and every
        // existing category child is removed.
        for (int i = 0; i < mGameOptionsCategoryListGO.childCount; i++)
        {
            GameObject.Destroy(mGameOptionsCategoryListGO.GetChild(i).gameObject);
        }

        // A custom dropdown with six value keys, one for each preset in difficultyArray.
        CreateGameOptionCustom(EnumGamePrefs.GameDifficulty, GOValueType.Int, OptionCategory.Difficulty, "goDifficulty", false,GOInputType.Dropdown, "goDifficultyDesc", new String[] { "goDifficulty1", "goDifficulty2", "goDifficulty3", "goDifficulty4", "goDifficulty5", "goDifficulty6" });
        CreateGameOptionBool(EnumGamePrefs.FriendlyFire, OptionCategory.Multiplayer, "goFriendlyFire", false, "goOn", "goOff", new EnumGamePrefs[0]);
        // Int options carry one value key shared by all values plus the list of numbers to choose
        // from, so MatchLength offers 0, 5, 10, 15, 20, 30 and 60 with "goMinute".
        CreateGameOptionInt(EnumGamePrefs.MatchLength, OptionCategory.Multiplayer, "goMatchLength", true, "goMinute", new object[] { 0, 5, 10, 15, 20, 30, 60 });
        CreateGameOptionInt(EnumGamePrefs.FragLimit, OptionCategory.Multiplayer, "goFragLimit", true, "goFrag", new object[] { 0, 1, 5, 10, 15, 20, 25, 50 });
        CreateGameOptionInt(EnumGamePrefs.DayCount, OptionCategory.Multiplayer, "goDayCount", true, "goDay", new object[] { 0, 1, 3, 5, 7, 9 });
        CreateGameOptionBool(EnumGamePrefs.EnemySpawning, OptionCategory.Difficulty, "goEnemySpawn", false, "goOn", "goOff", new EnumGamePrefs[0]);
        CreateGameOptionBool(EnumGamePrefs.RebuildMap, OptionCategory.Multiplayer, "goRebuildMap", true, "goRebuildMap2", "goRebuildMap1", new EnumGamePrefs[0]);
        CreateGameOptionBool(EnumGamePrefs.ZombiePlayers, OptionCategory.Multiplayer, "goZombiePlayers", false, "goOn", "goOff", new EnumGamePrefs[0]);
        CreateGameOptionBool(EnumGamePrefs.ServerIsPublic, OptionCategory.Multiplayer, "goPublic", false, "goPublicOn", "goPublicOff", new EnumGamePrefs[0]);
        CreateGameOptionString(EnumGamePrefs.ServerPassword, OptionCategory.Multiplayer, "goPassword", true);
        CreateGameOptionBool(EnumGamePrefs.BuildCreate, OptionCategory.Misc, "goBuildCreate", false, "goOn", "goOff", new EnumGamePrefs[0]);
        CreateGameOptionInt(EnumGamePrefs.DayNightLength, OptionCategory.Gameplay, "goDayLength", false, "goMinute", new object[] { 10, 20, 30, 40, 60, 120, 240 });
        // A custom textbox whose only value key is the default server port as text.
        CreateGameOptionCustom(EnumGamePrefs.ServerPort, GOValueType.Int, OptionCategory.Multiplayer, "goPort", true, GOInputType.Textbox, "goPortDesc", new String[] { BlockConstants.DefaultServerPort.ToString() });
        // Because the pref is DisableNAT, the true value is paired with the goNATOff key and false
        // with goNATOn.
        CreateGameOptionBool(EnumGamePrefs.DisableNAT, OptionCategory.Multiplayer, "goNATPunchthrough", false, "goNATOff", "goNATOn", new EnumGamePrefs[0]);
        CreateGameOptionInt(EnumGamePrefs.ServerMaxPlayerCount, OptionCategory.Multiplayer, "goMaxPlayers", true, "goPlayer", new object[] { 2, 4, 8});
        CreateGameOptionBool(EnumGamePrefs.ShowFriendPlayerOnMap, OptionCategory.Multiplayer, "goShowPlayersOnMap", true, "goOn", "goOff", new EnumGamePrefs[0]);
        CreateGameOptionCustom(EnumGamePrefs.ZombiesRun, GOValueType.Int, OptionCategory.Difficulty, "goZombiesRun", false, GOInputType.Dropdown, "goZombiesRunDesc", new String[] { "goZRDefault", "goZRNever", "goZRAlways" });
        CreateGameOptionCustom(EnumGamePrefs.DropOnDeath, GOValueType.Int, OptionCategory.Difficulty, "goDropOnDeath", false, GOInputType.Dropdown, "goDropOnDeathDesc", new String[] { "goAll", "goToolbelt", "goBackpack", "goDeleteAll" });
        CreateGameOptionCustom(EnumGamePrefs.DropOnQuit, GOValueType.Int, OptionCategory.Difficulty, "goDropOnQuit", false, GOInputType.Dropdown, "goDropOnQuitDesc", new String[] { "goNone", "goAll", "goToolbelt", "goBackpack" });
        CreateGameOptionCustom(EnumGamePrefs.CraftTimer, GOValueType.Int, OptionCategory.Gameplay, "goCraftTimer", false, GOInputType.Dropdown, "goCraftTimerDesc", new String[] { "goNoTimer", "goNormal", "goFast" });
        CreateGameOptionCustom(EnumGamePrefs.LootTimer, GOValueType.Int, OptionCategory.Gameplay, "goLootTimer", false, GOInputType.Dropdown, "goLootTimerDesc", new String[] { "goNoTimer", "goNormal", "goFast" });
        CreateGameOptionCustom(EnumGamePrefs.PlayerDamageGiven, GOValueType.Int, OptionCategory.Difficulty, "goPlayerDamageGiven", false, GOInputType.Dropdown, "goPlayerDamageGivenDesc", new String[] { "goVeryLow", "goLow", "goMedium", "goHigh", "goVeryHigh" });
        CreateGameOptionCustom(EnumGamePrefs.PlayerDamageRecieved, GOValueType.Int, OptionCategory.Difficulty, "goPlayerDamageRecieved", false, GOInputType.Dropdown, "goPlayerDamageRecievedDesc", new String[] { "goVeryLow", "goLow", "goMedium", "goHigh", "goVeryHigh" });
        CreateGameOptionInt(EnumGamePrefs.EnemySenseMemory, OptionCategory.Difficulty, "goEnemySenseMemory", false, "goSecond", new object[] {30, 45, 60, 75, 90});
        CreateGameOptionCustom(EnumGamePrefs.EnemySpawnMode, GOValueType.Int, OptionCategory.Difficulty, "goEnemySpawnMode", false,GOInputType.Dropdown,"goEnemySpawnModeDesc", new String[] { "goDisabled", "goVeryLow", "goLow", "goMedium", "goHigh", "goVeryHigh" });
        CreateGameOptionCustom(EnumGamePrefs.EnemyDifficulty, GOValueType.Int, OptionCategory.Difficulty, "goEnemyDifficulty", false, GOInputType.Dropdown, "goEnemyDifficultyDesc", new String[] { "goEnemyDifficultyNormal","goEnemyDifficultyFeral" });
        CreateGameOptionInt(EnumGamePrefs.NightPercentage, OptionCategory.Gameplay, "goNightPercentage", false, "goNightPercentageValue", new object[] { 50,35,20 });
        CreateGameOptionInt(EnumGamePrefs.BlockDurabilityModifier, OptionCategory.Gameplay, "goBlockDurability", false, "goBlockDurabilityValue", new object[] { 25, 50, 100, 200 });
        // -1 is a valid choice here and is the value the hardest difficulty preset writes.
        CreateGameOptionInt(EnumGamePrefs.LootRespawnDays, OptionCategory.Difficulty, "goLootRespawnDays", false, "goLootRespawnDaysValue", new object[] { -1, 3, 5, 7, 10, 15, 20, 30 });
        CreateGameOptionInt(EnumGamePrefs.LootAbundance, OptionCategory.Difficulty, "goLootAbundance", false, "goLootAbundanceValue", new object[] { 25, 50, 75, 100, 150, 200 });
        CreateGameOptionInt(EnumGamePrefs.LandClaimSize, OptionCategory.Multiplayer, "goLandClaimSize", false, "goLandClaimSizeValue", new object[] { 7, 11, 13, 15, 31 });
        CreateGameOptionInt(EnumGamePrefs.LandClaimDeadZone, OptionCategory.Multiplayer, "goLandClaimDeadZone", false, "goLandClaimDeadZoneValue", new object[] { 10, 20, 30, 40, 50 });
        CreateGameOptionInt(EnumGamePrefs.LandClaimExpiryTime, OptionCategory.Multiplayer, "goLandClaimExpiryTime", false, "goLandClaimExpiryTimeValue", new object[] { 1, 2, 3, 4, 5, 10 });
        CreateGameOptionCustom(EnumGamePrefs.LandClaimDecayMode, GOValueType.Int, OptionCategory.Multiplayer, "goLandClaimDecayMode", false, GOInputType.Dropdown, "goLandClaimDecayModeDesc", new string[] { "goLandClaimDecayModeSlow", "goLandClaimDecayModeFast", "goLandClaimDecayModeNone" });
        CreateGameOptionInt(EnumGamePrefs.LandClaimOnlineDurabilityModifier, OptionCategory.Multiplayer, "goLandClaimOnlineDurabilityModifier", false, "goLandClaimOnlineDurabilityModifierValue", new object[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256 });
        CreateGameOptionInt(EnumGamePrefs.LandClaimOfflineDurabilityModifier, OptionCategory.Multiplayer, "goLandClaimOfflineDurabilityModifier", false, "goLandClaimOfflineDurabilityModifierValue", new object[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256 });
        CreateGameOptionInt(EnumGamePrefs.AirDropFrequency, OptionCategory.Gameplay, "goAirDropFrequency", false, "goAirDropValue", new object[] { 0, 8, 12, 16, 20, 24, 36, 48, 72 });


}

    /// <summary>
    /// Even when already on the last page, the options are rebuilt through UpdateOptions.
    /// </summary>
    public void NextPage() {
        if (currentPage + 1 < pages)
            currentPage++;
        UpdateOptions();
    }

    /// <summary>
    /// Stops at page 0 but still rebuilds, like NextPage.
    /// </summary>
    public void PreviousPage() {
        if (currentPage > 0)
            currentPage--;
        UpdateOptions();
    }
	
	/// <summary>
	/// Runs every frame; after the first Awake it re-activates the category table that
	/// GameModeChanged and UpdateOptions switch off while rebuilding, so a rebuilt table appears on
	/// the next LateUpdate.
	/// </summary>
	protected void LateUpdate () {

        if (hasOptionObject)
        {
            this.mGameOptionsCategoryListGO.GetComponent<UITable>().Reposition();
            this.mGameOptionsCategoryListGO.gameObject.SetActive(true);
        }

        if (hasUpdatedUIGrid)
        {
            this.SaveGameList.GetComponent<UIGrid>().Reposition();
        }
        // The level grid is repositioned every frame without any flag, so CreateLevelEntries
        // changes show up without further calls.
        this.LevelList.gameObject.GetComponent<UIGrid>().Reposition();
	}

    /// <summary>
    /// Applies the preset for the GameDifficulty pref and refreshes every spawned row from the
    /// prefs.
    /// </summary>
    public void DifficultyChanged()
    {
        SetOptionCategoryValuesFromSelectedDifficulty();
    }

    /// <summary>
    /// selectedItem is a localized display name; its index in GameModeList.items picks the mode
    /// from availGameModes. An unknown name gives -1 and the call then only resets the page and
    /// hides the table, which LateUpdate shows again.
    /// </summary>
    public void GameModeChanged(string selectedItem)
    {
        int selItem = GameModeList.items.IndexOf(selectedItem);
        currentPage = 0;
        this.mGameOptionsCategoryListGO.gameObject.SetActive(false);
        if ((selItem < availGameModes.Count) && (selItem > -1))
        {
            object[,] supportedGamePrefsInfo = availGameModes[selItem].GetSupportedGamePrefsInfo();
            int length = supportedGamePrefsInfo.GetLength(0);
            availGameModeItems = new EnumGamePrefs[length];

            for (int i = 0; i < length; i++)
            {
                availGameModeItems[i] = (EnumGamePrefs)((int)supportedGamePrefsInfo[i, 0]);
            }

            CurrentGameMode = availGameModes[selItem];
            // Category rows are built from CurrentGameMode, so it must be assigned before this
            // call.
            UpdateOptions();
            // The pref stores the mode's type name; CreateLevelEntries reads it back to filter
            // worlds, so the level list is rebuilt only after this Set.
            GamePrefs.Set(EnumGamePrefs.GameMode, availGameModes[selItem].GetType().Name);
            this.mGameOptionsCategoryListGO.GetComponent<UITable>().Reposition();
            CreateLevelEntries();
        }
    }

    /// <summary>
    /// Destroys every category object, clears the dictionary so SpawnGameOptionCategory's existence
    /// check passes, then spawns one category per OptionCategory in declaration order.
    /// </summary>
    private void UpdateOptions()
    {
        lblPage.text = String.Format("{0}/{1}", currentPage + 1, pages);
        this.mGameOptionsCategoryListGO.gameObject.SetActive(false);
        //First, get rid of all the old categories and options
        if (GameOptionCategories != null)
        {
            foreach (MonoGameOptionCategory monoCategory in GameOptionCategories.Values)
            {
                if (monoCategory != null)
                {
                    if (monoCategory.gameObject != null)
                    {
                        GameObject.Destroy(monoCategory.gameObject);
                    }
                }
            }
            GameOptionCategories.Clear();
        }

        // Setup only the supported categories
        for (int i = 0; i < (int)OptionCategory.Count; i++)
        {
            SpawnGameOptionCategory((OptionCategory)i);
        }

        //Update the UITable
        this.mGameOptionsCategoryListGO.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Messages are checked in order and only the first failing reason is written, though every
    /// check feeds the result. For example "My Game 2" passes the character rule, while "My_Game"
    /// fails it because only letters, digits and spaces are allowed. A name of only spaces counts
    /// as empty after Trim, and the exact name Region is rejected.
    /// </summary>
    public bool ValidateGameName()
    {
        String game = GamePrefs.GetString(EnumGamePrefs.GameName);
        String world = GamePrefs.GetString(EnumGamePrefs.GameWorld);
        bool notEmpty = game.Trim().Length > 0;
        bool notDefault = !game.Equals("Region");
        // A game counts as new only if neither Data/Worlds/<world>/Saves/<game>/main.ttw nor
        // main.ttw in the current save directory exists.
        bool isNewGame = !System.IO.File.Exists(GameUtils.GetRelativePath("Data/Worlds") + "/" + world + "/Saves/" + game + "/main.ttw");
        isNewGame &= !System.IO.File.Exists(StaticDirectories.GetSaveGameDir() + "/main.ttw");
        // The world is playable if its folder has main.ttw, or if the current save directory has
        // one.
        bool canLoad = System.IO.File.Exists(GameUtils.GetRelativePath("Data/Worlds") + "/" + world + "/main.ttw");
        canLoad |= System.IO.File.Exists(StaticDirectories.GetSaveGameDir() + "/main.ttw");
        Regex regEx = new Regex("[^a-zA-Z0-9 ]");
        bool hasSpecialWords = regEx.IsMatch(game);
        UILabel label = this.DuplicateGameName.GetComponent<UILabel>();
        if (!notEmpty)
        {
            label.text = "Empty";
        }
        else if (!notDefault)
        {
            label.text = "'Default' not allowed";
        }
        else if (!isNewGame)
        {
            label.text = "Game already exists";
        }
        else if (!canLoad)
        {
            label.text = "Can't play this level";
        }
        else if (hasSpecialWords)
        {
            label.text = "No special characters allowed";
        }

        // The result alone controls both the message label and the start button, so any caller
        // gets the UI updated as a side effect.
        bool result = notEmpty && notDefault && isNewGame && canLoad && !hasSpecialWords;
        DuplicateGameName.gameObject.SetActive(!result);

        this.btnStart.gameObject.SetActive(result);

        return result;
    }

    /// <summary>
    /// LevelList sits inside a UIPanel whose parent is the dropdown root; that root is toggled and
    /// its Background sprite is sized to the panel's clip height plus 8, so a clip height of 300
    /// gives a 308 pixel background.
    /// </summary>
    public void ToggleLevelList()
    {
        this.LevelList.gameObject.GetComponent<UIGrid>().Reposition();

        this.LevelList.parent.parent.gameObject.SetActive(!this.LevelList.parent.parent.gameObject.activeSelf);
        UIPanel panel = LevelList.parent.GetComponent<UIPanel>();

        UISprite background = LevelList.parent.parent.FindChild("Background").GetComponent<UISprite>();
        background.height = (int)panel.baseClipRegion.w + 8;
    }

    /// Handler method for setting a new level
    /// <param name="levelName">The level name to be used by the level handler</param>
    public void LevelChangedDelegate(string levelName)
    {
        LevelChanged(levelName);
    }
    /// <summary>
    /// Reads the world name from the entry's UILabel and forwards it to the string overload.
    /// </summary>
    protected void LevelChanged (GameObject levelListItem) 
    {
        string levelName = levelListItem.GetComponent<UILabel>().text;
        LevelChanged(levelName);
    }
    /// <summary>
    /// Does nothing until worlds are loaded and a non-empty name is given. The name must be a key
    /// of availableLevels, because the lookups further down throw KeyNotFoundException otherwise.
    /// </summary>
    protected void LevelChanged (String selectedItem)
    {
        
        if ((this.LevelList != null) && (availableLevels.Count > 0) && (selectedItem.Length > 0))
        {

            //Highlight the selected world
            Transform previouslySelected = this.LevelList.FindChild(GamePrefs.GetString(EnumGamePrefs.GameWorld));
            // The pref gets the trimmed name while the dictionary lookups below use selectedItem
            // as given, so the two only agree when the name has no surrounding spaces.
            GamePrefs.Set(EnumGamePrefs.GameWorld, selectedItem.Trim());
            Transform newSelected = this.LevelList.Find(GamePrefs.GetString(EnumGamePrefs.GameWorld));

            if (previouslySelected != null)
            {
                Transform previousHighlight = previouslySelected.FindChild("Highlight");
                if (previousHighlight != null)
                {
                    
                    // Alpha 0 hides the old highlight sprite; the new one gets alpha 1 below.
                    previousHighlight.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                }
            }

            if (newSelected != null)
            {
                Transform newHighlight = newSelected.FindChild("Highlight");
                if (!newHighlight.Equals(null))
                {
                    
                    newHighlight.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                }
            }


            // The dropdown root two levels above LevelList is closed and its popup button label
            // shows the chosen name.
            Transform thisDropDown = this.LevelList.parent.parent;
            if (!thisDropDown.Equals(null))
            {
                thisDropDown.gameObject.SetActive(false);

                thisDropDown.parent.FindChild("Popup Button").FindChild("Label").GetComponent<UILabel>().text = selectedItem;
            }

            // Re-checks the game name against the newly chosen world, which also updates the start
            // button.
            ValidateGameName();

            LevelTitle.text = selectedItem;

            // A Name from map_info.xml is preferred; otherwise the folder name is shown.
            if (availableLevels[selectedItem].CustName != null)
            {
                LevelName.text = availableLevels[selectedItem].CustName;
            }
            else
            {
                LevelName.text = availableLevels[selectedItem].RealName;
            }
            LevelDescription.text = availableLevels[selectedItem].Description;

            // A file URL, because the preview is read through WWW in LoadLevelPreview.
            String fn = "file://" + GameUtils.GetRelativePath("Data/Worlds") + "/" + selectedItem + "/map_thumbnail.jpg";
            StartCoroutine(LoadLevelPreview(fn));
            
        }
    }

    /// <summary>
    /// Polls the request about once a frame until it finishes, then shows the loaded texture or
    /// noPreviewImage when the load reported an error. Each LevelChanged starts its own coroutine,
    /// and the one that finishes last sets the texture.
    /// </summary>
    IEnumerator LoadLevelPreview(string filename)
    {
        WWW data = new WWW(filename);
        while (!data.isDone)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        if ((data != null) && (data.error == null))
        {
            this.levelPreview.mainTexture = data.texture;
        }
        else
        {
            this.levelPreview.mainTexture = this.noPreviewImage;
        }
        // Disposes the request once its texture has been assigned.
        data.Dispose();

    }
    
    /// Creates the level list.
    protected void CreateLevelList()
    {
        
        // Throws DirectoryNotFoundException if Data/Worlds does not exist. availableLevels is not
        // cleared here, so calling this twice would throw on Add for the same folder names.
        DirectoryInfo dir = new DirectoryInfo(GameUtils.GetRelativePath("Data/Worlds"));
        DirectoryInfo[] raw = dir.GetDirectories();
        
        foreach (DirectoryInfo rawLevel in raw)
        {
            
                LevelInfo newLevel = new LevelInfo();
                String filename = rawLevel.FullName + "/" + "map_info.xml";
                newLevel.RealName = rawLevel.Name;
                // A world folder without map_info.xml is offered only for the Creative mode.
                if (!GameUtils.FileExists(filename))
                {
                    newLevel.GameModes = new String[] { "Creative" };
                    newLevel.Description = "No Description Found";
                    availableLevels.Add(newLevel.RealName, newLevel);

                }
                else
                {
                    XmlDocument levelXML = new XmlDocument();
                    FileStream fswrd = new FileStream(filename, FileMode.Open);
                    // Setting XmlResolver to null stops the reader from resolving external DTDs or
                    // entities.
                    levelXML.Load(new XmlTextReader(fswrd) { XmlResolver = null });
                    fswrd.Close();
                    // Every property node under MapInfo is handed to DynamicProperties, whose
                    // Values are then read by name.
                    XmlNodeList listDistricts = levelXML.SelectNodes("//MapInfo/property");
                    DynamicProperties props = new DynamicProperties();
                    foreach (XmlNode item in listDistricts)
                    {
                        props.Add(item);
                    }
                    if (props.Values.ContainsKey("Name"))
                    {
                        newLevel.CustName = props.Values["Name"];
                    }
                    if (props.Values.ContainsKey("Modes"))
                    {
                        // Spaces are removed before splitting, so "Survival, Creative" becomes the
                        // two entries "Survival" and "Creative".
                        newLevel.GameModes = props.Values["Modes"].Replace(" ", String.Empty).Split(',');
                    }
                    else
                    {
                        newLevel.GameModes = new String[0];
                    }
                    if (props.Values.ContainsKey("Description"))
                    {
                        newLevel.Description = props.Values["Description"];
                        
                    }
                    // Folder names are unique within one directory, so Add does not throw here.
                    // When the file has no "Modes" entry, GameModes is empty and the world is
                    // not listed for any mode.
                    availableLevels.Add(newLevel.RealName, newLevel);
                    
                }
            

        }
    }
    
    /// Creates the level entries in LevelList
    protected void CreateLevelEntries()
    {
        // found records whether the world in the GameWorld pref is among the listed entries;
        // firstLevelPrefab holds the first listed entry as a fallback.
        bool found = false;
        bool first = true;
        GameObject firstLevelPrefab = null;

        // Old entries are destroyed later in the frame, so they can still be found by name during
        // the rest of this call.
        foreach (Transform item in this.LevelList)
        {
            GameObject.Destroy(item.gameObject);
        }

        foreach (string key in availableLevels.Keys)
        {
            LevelInfo level = availableLevels[key];
            
            bool usable = false;
            for (int j = 0; j < level.GameModes.Length; j++)
            {
                // The mode pref holds a type name, and removing "GameMode" makes it comparable
                // with map_info entries; a pref value of "GameModeCreative" would be compared as
                // "Creative".
                if (GamePrefs.GetString(EnumGamePrefs.GameMode).Replace("GameMode", String.Empty) == level.GameModes[j])
                {
                    usable = true;
                    break;
                }
            }

            if (!usable)
                continue;


            GameObject levelTitle = Instantiate(LevelListItem) as GameObject;
            // The object is named after the folder so LevelChanged can find it with Find and
            // FindChild.
            levelTitle.name = level.RealName;
            levelTitle.transform.parent = LevelList.transform;
            levelTitle.transform.localPosition = new Vector3(0, 0, -1);
            levelTitle.transform.localScale = new Vector3(1, 1, 1);
            levelTitle.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = level.RealName;
            levelTitle.SetActive(true);
            if (level.RealName == GamePrefs.GetString(EnumGamePrefs.GameWorld))
            {
                UISprite highlight = levelTitle.transform.FindChild("Highlight").gameObject.GetComponent<UISprite>();
                highlight.color = new Color(0.25f, 0.25f, 0.25f, 1.0f);
                // Re-selects the current world so its texts, preview and validation match the
                // rebuilt list.
                LevelChanged(levelTitle.name);
                found = true;
            }
            if (first)
            {
                firstLevelPrefab = levelTitle;
                first = false;
            }
        }

        // If the current world is not offered for this mode, the first listed entry in the
        // dictionary's enumeration is selected instead; with no matching worlds at all, nothing is
        // selected and GameWorld is left as it was.
        if (!found)
        {
            if (firstLevelPrefab != null)
            {
                UISprite highlight = firstLevelPrefab.transform.FindChild("Highlight").gameObject.GetComponent<UISprite>();
                highlight.color = new Color(0.25f, 0.25f, 0.25f, 1.0f);
                LevelChanged(firstLevelPrefab.name);
            }

        }
            this.LevelList.gameObject.GetComponent<UIGrid>().Reposition();
        

    }


    /// Sets up the game mode options.
    protected void SetUpGameModeOptions()
    {
        // Items and modes are appended in the same loop, so an index in one list is the same mode
        // in the other.
        GameModeList.items.Clear();
        availGameModes.Clear();
        foreach (GameMode item in GameMode.AvailGameModes)
        {
            GameModeList.items.Add(Localization.Get(item.GetName()));

            availGameModes.Add(item);
        }

        // The mode pref is turned into a localization key by replacing "GameMode" with "gm" and
        // then localized, so it matches the display names built from GetName.
        if (GameModeList.items.Contains(Localization.Get(GamePrefs.GetString(EnumGamePrefs.GameMode).Replace("GameMode", "gm"))))
        {
            int i = GameModeList.items.IndexOf(Localization.Get(GamePrefs.GetString(EnumGamePrefs.GameMode).Replace("GameMode", "gm")));
            GameModeList.selection = GameModeList.items[i];
            CurrentGameMode = availGameModes[i];
        }
    }

    /// Saves the options to the game options file.
    public void SaveGameOptions()
    {
        // Writes only the prefs registered in GameOptions to gameOptions.sdf in whatever save
        // directory is current, including any override.
        String fileName = StaticDirectories.GetSaveGameDir() + "/gameOptions.sdf";

        List<EnumGamePrefs> tmpList = new List<EnumGamePrefs>();

        foreach (EnumGamePrefs key in GameOptions.Keys)
        {
            tmpList.Add(key);
        }

        GamePrefs.Instance.Save(fileName, tmpList);
        
        
    }

    /// <summary>
    /// Loads gameOptions.sdf from the current save directory, then has every spawned row re-read
    /// its value so the screen shows the loaded prefs; rows not yet spawned are skipped.
    /// </summary>
    public void LoadGameOptions()
    {
        String fileName = StaticDirectories.GetSaveGameDir() + "/gameOptions.sdf";
        GamePrefs.Instance.Load(fileName);
        
      
        foreach (EnumGamePrefs key in GameOptions.Keys)
        {
            if (GameOptions[key].GameOptionObject != null)
            {
                MonoGameOptionRow mo = GameOptions[key].GameOptionObject.GetComponent<MonoGameOptionRow>();

                mo.SetDefaultValue();
            }
        }
    }
	
    /// <summary>
    /// The array holds game name, world name, localized mode name and IsOldSave as "True" or
    /// "False", in that order, as built by CreateSaveGameListObjects.
    /// </summary>
    protected void SelectedSaveGameChanged(String[] selectedItemInfo)
    {
        if (this.lastChosenSaveGame == selectedItemInfo[0] + selectedItemInfo[1])
        {
            return;
        }
        this.lastChosenSaveGame = selectedItemInfo[0] + selectedItemInfo[1];
        // The mode is applied first because GameModeChanged rebuilds the level list and may select
        // another world; LevelChanged afterwards restores the save's world.
        this.GameModeChanged(selectedItemInfo[2]);
        // A save of a world that Data/Worlds does not hold (a generated one) has no entry to show.
        if (availableLevels.ContainsKey(selectedItemInfo[1]))
        {
            this.LevelChanged(selectedItemInfo[1]);
        }
        // Both prefs are set directly so they hold the save's values even when the world has no
        // entry in availableLevels.
        GamePrefs.Set(EnumGamePrefs.GameName, selectedItemInfo[0].Trim());
        GamePrefs.Set(EnumGamePrefs.GameWorld, selectedItemInfo[1].Trim());
        // The level name label shows the save's name, replacing the world name written by
        // LevelChanged.
        this.LevelName.text = selectedItemInfo[0].Trim();
        // Boolean.Parse accepts the "True" and "False" strings produced by bool.ToString.
        if (Boolean.Parse(selectedItemInfo[3]))
        {
            StaticDirectories.SetOverrideSaveGameDir(StaticDirectories.GetOldSaveGameDir());
        }
        else
        {
            StaticDirectories.SetOverrideSaveGameDir(null);
        }
         // Must follow the override change above, since the options file is read from the save
         // directory that is current at this point.
         LoadGameOptions();
         // The start button is shown only if the save's mode name is among the listed modes.
         base.transform.parent.FindInChilds("btnStart").gameObject.SetActive(this.GameModeList.items.Contains(selectedItemInfo[2]));
        
    }   

	
    /// <summary>
    /// Gathers saves from two places: Data/Worlds/&lt;world&gt;/Saves/&lt;save&gt; with IsOldSave
    /// true, and &lt;SaveGameFolder&gt;/&lt;world&gt;/&lt;save&gt; with IsOldSave false. Folders
    /// whose names contain '#' or that lack main.ttw are skipped, and a header that fails to load
    /// is logged and left out. Throws DirectoryNotFoundException if Data/Worlds is missing.
    /// </summary>
    public void SetUpSaveGameList()
    {
        DirectoryInfo dir = new DirectoryInfo(GameUtils.GetRelativePath("Data/Worlds"));
        DirectoryInfo[] raw = dir.GetDirectories();

        //Remove old save games
        for (int i = 0; i < SaveGameList.childCount; i++)
        {
            GameObject.Destroy(SaveGameList.GetChild(i).gameObject);
        }
        
        this.saveGameList.Clear();

        foreach (DirectoryInfo rawLevel in raw)
        {
                DirectoryInfo dsave = new DirectoryInfo(rawLevel.FullName + "/" + "Saves");
                if (Directory.Exists(dsave.FullName))
                {
                    DirectoryInfo[] rawSaves = dsave.GetDirectories();

                    foreach (DirectoryInfo save in rawSaves)
                    {
                        if (save.Name.Contains("#"))
                            continue;
                        string mainTTW = save.FullName + "/main.ttw";
                        if (File.Exists(mainTTW))
                        {
                            try
                            {
                                WorldFileHeader header = new WorldFileHeader();
                                header.Load(mainTTW);
                                string gameMode = string.Empty;
                                // The header's mode ID is matched against every available mode and
                                // turned into a localized "gm" key; when no mode matches, the
                                // entry is labelled with gmSurvivalMP.
                                foreach (GameMode gm in GameMode.AvailGameModes)
                                {
                                    if (header.activeGameMode == gm.GetID())
                                    {
                                        gameMode = Localization.Get(gm.ToString().Replace("GameMode", "gm"));
                                    }
                                }
                                if (gameMode.Length < 1)
                                {
                                    gameMode = Localization.Get("gmSurvivalMP");
                                }
                                SaveGameEntry newInfo = new SaveGameEntry()
                                {
                                    GameName = save.Name,
                                    LevelName = rawLevel.Name,
                                    GameMode = gameMode,
                                    LastModified = File.GetLastWriteTimeUtc(mainTTW),
                                    IsOldSave = true
                                };
                                this.saveGameList.Add(newInfo);

                            }
                            catch (Exception e)
                            {
                                Debug.LogWarning("Error reading header of level '" + mainTTW + "'. Ignoring. Msg: " + e.Message);
                            }
                        }
                    }       
                }
        }

        // The second source is scanned only when the SaveGameFolder pref names an existing
        // directory.
        if (Directory.Exists(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder)))
        {
            dir = new DirectoryInfo(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder));
            raw = dir.GetDirectories();
            //Build custom save list
            foreach (DirectoryInfo rawLevel in raw)
            {
                DirectoryInfo dsave = new DirectoryInfo(rawLevel.FullName);
                if (Directory.Exists(dsave.FullName))
                {
                    DirectoryInfo[] rawSaves = dsave.GetDirectories();

                    foreach (DirectoryInfo save in rawSaves)
                    {
                        if (save.Name.Contains("#"))
                            continue;
                        string mainTTW = save.FullName + "/main.ttw";
                        if (File.Exists(mainTTW))
                        {
                            try
                            {
                                WorldFileHeader header = new WorldFileHeader();
                                header.Load(mainTTW);
                                string gameMode = string.Empty;
                                foreach (GameMode gm in GameMode.AvailGameModes)
                                {
                                    if (header.activeGameMode == gm.GetID())
                                    {
                                        gameMode = Localization.Get(gm.ToString().Replace("GameMode", "gm"));
                                    }
                                }
                                if (gameMode.Length < 1)
                                {
                                    gameMode = Localization.Get("gmSurvivalMP");
                                }
                                SaveGameEntry newInfo = new SaveGameEntry()
                                {
                                    GameName = save.Name,
                                    LevelName = rawLevel.Name,
                                    GameMode = gameMode,
                                    LastModified = File.GetLastWriteTimeUtc(mainTTW),
                                    IsOldSave = false
                                };
                                this.saveGameList.Add(newInfo);

                            }
                            catch (Exception e)
                            {
                                Debug.LogWarning("Error reading header of level '" + mainTTW + "'. Ignoring. Msg: " + e.Message);
                            }
                        }
                    }
                }
            }
        }

        CreateSaveGameListObjects();
        
    }

    /// <summary>
    /// Rows are created newest first by UTC write time, and the date and time strings are formatted
    /// from that UTC value. Only the first, newest row is selected, through SelectedSaveGameChanged
    /// and the SaveGameSelected message; an empty list creates and selects nothing. Old rows are
    /// removed by SetUpSaveGameList, not here.
    /// </summary>
    protected void CreateSaveGameListObjects()
    {
        List<SaveGameEntry> list = new List<SaveGameEntry>();
        list.AddRange(this.saveGameList.OrderByDescending<SaveGameEntry, DateTime>(x => x.LastModified).ToArray<SaveGameEntry>());
        for (int i = 0; i < list.Count; i++)
        {
            GameObject saveGameObject = Instantiate(SaveGameListItem) as GameObject;
            saveGameObject.transform.parent = SaveGameList;
            saveGameObject.transform.localScale = Vector3.one;
            saveGameObject.transform.localPosition = new Vector3(0, 0, -6);
            SaveGameRowMono row = saveGameObject.GetComponent<SaveGameRowMono>();
            row.SetData(list[i].GameName, list[i].LastModified.ToShortDateString(), list[i].LevelName, list[i].LastModified.ToShortTimeString(), list[i].GameMode, list[i].IsOldSave);
            if (i == 0)
            {
                // The same four-field layout that SelectedSaveGameChanged reads.
                String[] tmp = new String[] { list[i].GameName, list[i].LevelName, list[i].GameMode, list[i].IsOldSave.ToString() };
                this.SelectedSaveGameChanged(tmp);

                // RequireReceiver makes Unity log an error if no component on the row handles
                // SaveGameSelected.
                saveGameObject.SendMessage("SaveGameSelected", SendMessageOptions.RequireReceiver);
            }
        }
        hasUpdatedUIGrid = true;
    }

    /// Creates a string option
    /// <param name="gamePref"></param>
    /// <param name="category"></param>
    /// <param name="goKey"></param>
    /// <param name="isStatic"></param>
    protected void CreateGameOptionString(EnumGamePrefs gamePref, OptionCategory category, String goKey, bool isStatic)
    {
        GameOptionInfo goi = new GameOptionInfo();
        goi.GamePref = gamePref;
        goi.ValueType = GOValueType.String;
        goi.TitleKey = goKey;
        goi.IsStatic = isStatic;
        goi.InputType = GOInputType.Textbox;
        goi.DescriptionKey = goKey + "Desc";
        goi.Category = category;
        goi.ValueKeys = new String[] { string.Empty };
        goi.Values = new System.Object[] { string.Empty };
        goi.IsCustomControl = false;

        GameOptions.Add(gamePref, goi);
    }

    /// Creates a boolean option
    protected void CreateGameOptionBool(EnumGamePrefs gamePref, OptionCategory category, String goKey, bool isStatic, String trueKey, String falseKey, EnumGamePrefs[] switchGameOptions)
    {
        GameOptionInfo goi = new GameOptionInfo();
        goi.GamePref = gamePref;
        goi.ValueType = GOValueType.Bool;
        goi.TitleKey = goKey;
        goi.IsStatic = isStatic;
        goi.InputType = GOInputType.Dropdown;
        goi.DescriptionKey = goKey + "Desc";
        goi.Category = category;
        goi.ValueKeys = new String[] { falseKey, trueKey };
        goi.Values = new System.Object[] { false, true };
        goi.IsCustomControl = false;
        GameOptions.Add(gamePref, goi);
    }

    /// Creates an integer option.
    protected void CreateGameOptionInt(EnumGamePrefs gamePref, OptionCategory category, String goKey, bool isStatic, String goValueKey, object[] values)
    {
        GameOptionInfo goi = new GameOptionInfo();
        goi.GamePref = gamePref;
        goi.ValueType = GOValueType.Int;
        goi.TitleKey = goKey;
        goi.IsStatic = isStatic;
        goi.InputType = GOInputType.Dropdown;
        goi.DescriptionKey = goKey + "Desc";
        goi.Category = category;
        goi.ValueKeys = new String[] { goValueKey };
        goi.Values = values;
        goi.IsCustomControl = false;
        GameOptions.Add(gamePref, goi);
    }

    /// Creates a custom option.
    /// ( Rows that do not have dropdowns or have special dropdown settings )
    protected void CreateGameOptionCustom(EnumGamePrefs gamePref, GOValueType valueType, OptionCategory category, String titleKey, bool isStatic, GOInputType inputType, String descriptionKey, String[] valueKeys)
    {
        GameOptionInfo goi = new GameOptionInfo();
        goi.GamePref = gamePref;
        goi.ValueType = valueType;
        goi.TitleKey = titleKey;
        goi.IsStatic = isStatic;
        goi.InputType = inputType;
        goi.DescriptionKey = descriptionKey;
        goi.ValueKeys = valueKeys;
        goi.Category = category;
        goi.IsCustomControl = true;
        GameOptions.Add(gamePref, goi);
    }

    /// Resets the game options back to their defaults. It gets the default values
    /// from the CurrentGameMode. 
    public void ResetToDefaults()
    {
        CurrentGameMode.ResetGamePrefs();

        SetOptionCategoryValuesFromSelectedDifficulty();

        foreach (GameOptionInfo goi in GameOptions.Values)
        {
            if (goi.GameOptionObject != null)
            {
                MonoGameOptionRow mo = goi.GameOptionObject.GetComponent<MonoGameOptionRow>();
                if (mo != null)
                {
                    mo.SetDefaultValue();
                }
                
                
            }
        }
    }

    /// Sets the game prefs based on the selected game difficulty.
    private void SetOptionCategoryValuesFromSelectedDifficulty()
    {
     
        Dictionary<EnumGamePrefs, object> currItem = difficultyArray[GamePrefs.GetInt(EnumGamePrefs.GameDifficulty)];
        foreach (EnumGamePrefs pref in currItem.Keys)
        {
            if (GameOptions[pref].ValueType.Equals(GOValueType.Int))
            {
                GamePrefs.Set(pref, (int)currItem[pref]);
            }
            else if (GameOptions[pref].ValueType.Equals(GOValueType.Bool))
            {
                GamePrefs.Set(pref, (bool)currItem[pref]);
            }
            else if (GameOptions[pref].ValueType.Equals(GOValueType.String))
            {
                GamePrefs.Set(pref, (string)currItem[pref]);
            }
        }

        // Spawned rows then re-read the prefs so the screen shows the preset.
        foreach (GameOptionInfo goi in GameOptions.Values)
        {
            if (goi.GameOptionObject != null)
            {
                MonoGameOptionRow mo = goi.GameOptionObject.GetComponent<MonoGameOptionRow>();
                if (mo != null)
                {
                    mo.SetDefaultValue();
                }


            }
        }
    
    }

    /// Hides the game option.
    /// <param name="gamePref">Game pref.</param>
    protected void HideGameOption(EnumGamePrefs gamePref)
    {
        //Check to make sure the game option exists
        if (!GameOptions.ContainsKey(gamePref))
            return;

        if (GameOptions[gamePref].GameOptionObject != null)
        {
            GameOptions[gamePref].GameOptionObject.SetActive(false);
        }
    }

    /// Spawns the game option category.
    /// <param name="category">Category.</param>
    protected void SpawnGameOptionCategory(OptionCategory category)
    {
        //Check to see if category exists
        if (GameOptionCategories.ContainsKey(category))
            return;

        GameObject categoryObject = (GameObject.Instantiate(this.GameOption) as GameObject);
        categoryObject.transform.parent = this.mGameOptionsCategoryListGO;
        categoryObject.transform.localPosition = Vector3.zero;
        categoryObject.transform.localRotation = Quaternion.identity;
        categoryObject.transform.localScale = Vector3.one;
        MonoGameOptionCategory category_mono = categoryObject.GetComponent<MonoGameOptionCategory>();
        category_mono.SetCategory(category);
        
        // Requires CurrentGameMode to be set.
        object[,] supportedGamePrefsInfo = CurrentGameMode.GetSupportedGamePrefsInfo();
        int length = supportedGamePrefsInfo.GetLength(0);
        availGameModeItems = new EnumGamePrefs[length];

        // Check if GameOption is supported by current Game mode
        for (int i = 0; i < length; i++)
        {

            EnumGamePrefs gp = (EnumGamePrefs)((int)supportedGamePrefsInfo[i, 0]);
                if (GameOptions.ContainsKey(gp))
                {
                
                    if (GameOptions[gp].Category.Equals(category))
                    {
                        GameOptionInfo goi = GameOptions[gp];
                        // The spawned row is stored in the struct copy and written back on the
                        // next line, which keeps GameOptions pointing at the live row.
                        goi.GameOptionObject = category_mono.SpawnGameOption(goi.GamePref, goi, this.IsNewGameScreen, this.btnStart, this);
                        GameOptions[gp] = goi;
                    }
                }
           

        }
        

        GameOptionCategories.Add(category, category_mono);

        mGameOptionsCategoryListGO.GetComponent<UITable>().Reposition();
    }

    /// Spawns the game option.
    /// <param name="gamePref">Game pref.</param>
    protected void SpawnGameOption(EnumGamePrefs gamePref)
    {
        //Check to make sure the game option exists
        if (!GameOptions.ContainsKey(gamePref))
            return;

        if (GameOptions[gamePref].GameOptionObject != null)
        {
            GameOptions[gamePref].GameOptionObject.SetActive(true);
        }

        GameObject go = (GameObject.Instantiate(this.GameOption) as GameObject);
        go.transform.parent = mGameOptionsCategoryListGO;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        GameOptionInfo goi = GameOptions[gamePref];
        MonoGameOptionRow mo = go.GetComponent<MonoGameOptionRow>();
        mo.GameOption = goi.GamePref;
        mo.ValueType = goi.ValueType;
        mo.TitleLocalizationKey = goi.TitleKey;
        mo.IsStatic = goi.IsStatic;
        mo.InputType = goi.InputType;
        mo.DescriptionLocalizationKey = goi.DescriptionKey;
        mo.ValueLocalizationKeys = goi.ValueKeys;
        mo.Values = goi.Values;
        mo.IsCustomControl = goi.IsCustomControl;
        mo.DescriptionTitle = this.DescriptionTitle;
        mo.DescriptionContent = this.DescriptionContent;
        mo.Category = goi.Category;
        goi.GameOptionObject = mo.gameObject;
        GameOptions[gamePref] = goi;

        mo.Init(IsNewGameScreen, btnStart, this);
        mo.SetDefaultValue();
    }

    /// Scrolls to the bottom of the screen.
    public void ScrollToBottom()
    {
        // A scroll value of 1 is the bottom of the vertical scroll bar and 0 is the top.
        draggablePanel.verticalScrollBar.scrollValue = 1f;
    }

    /// Scrolls to the top of the screen.
    public void ScrollToTop()
    {
        this.draggablePanel.verticalScrollBar.scrollValue = 0f;
    }

    /// Returns the reference to the UIDraggablePanel of this object
    public UIDraggablePanel GetScrollingPanel()
    {
        return this.draggablePanel;
    }

    /// Resets the scrolling of this object by scrolling to the top 
    /// if no categories are displayed 
    public void ResetScroll()
    {
        // Counts the categories whose IsShowing returns true; the panel scrolls to the top only
        // when that count is zero.
        int currentDisplayedCategories = 0;
        foreach(MonoGameOptionCategory category in GameOptionCategories.Values)
        {
            currentDisplayedCategories += category.IsShowing() ? 1 : 0;
        }
        if (currentDisplayedCategories == 0)
        {
            ScrollToTop();
        }
    }

}
