/*
 * Keeps a table of rebindable game controls, each with a primary and an alternate binding that is
 * either a KeyCode or a named input axis, and stores it in PlayerPrefs as '*'-separated strings.
 * The single lazily created instance runs Setup on construction. Setup sizes every per-control
 * array from DescriptionString, seeds or migrates the stored strings if needed, and then
 * loadConfig parses them back into the arrays. MyUpdate must run once per frame; it turns the
 * bindings into held, pressed and released flags, and treats axes past 0.95 like buttons with
 * their own edge tracking. setControl captures whatever input is active for a control being
 * rebound, clears duplicates, and notifies ControlWindow, while SaveInputs writes the current
 * table back.
 */
using UnityEngine;
using System;

public class CustomInputs
{
	#region Singleton

	/// <summary>
	/// Assigned only by the Instance getter, on its first read; the public constructor can still
	/// build other, separate instances.
	/// </summary>
	private static CustomInputs instance;

	/// <summary>
	/// Reading this for the first time runs the constructor and therefore Setup, which touches
	/// PlayerPrefs, so the first access should happen where Unity APIs may be called.
	/// </summary>
	public static CustomInputs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CustomInputs();
			}
			return instance;
		}
	}
	// Constructor
	public CustomInputs() { Setup (); }

	#endregion

	#region Variables
	/// <summary>
	/// Only setControl uses this, calling ControlOnSet whenever a binding changes. Nothing in this
	/// class assigns it, so the caller must set it before any rebinding.
	/// </summary>
	public NGuiWdwOptionsControls ControlWindow;

	public Texture2D inputManagerLogo;

	/// <summary>
	/// The length of this array is the number of controls and sizes every per-control array. Index
	/// i in every array means the i-th entry here, so the order must match default_inputKeys.
	/// </summary>
	public string[] DescriptionString =
	{
		EnumControls.Forward.ToString(),
		EnumControls.Back.ToString(),
		EnumControls.Left.ToString(),
		EnumControls.Right.ToString(),
		EnumControls.Run.ToString(),
		EnumControls.Jump.ToString(),
		EnumControls.Crouch.ToString(),
		EnumControls.ToggleCrouch.ToString(),
		EnumControls.Activate.ToString(),
		EnumControls.Drop.ToString(),
		EnumControls.Inventory.ToString(),
		EnumControls.Reload.ToString(),
		EnumControls.Map.ToString(),
		EnumControls.Chat.ToString(),
		EnumControls.Creative.ToString(),
		EnumControls.God.ToString(),
		EnumControls.FreeCameraMove.ToString(),
		EnumControls.Console.ToString(),
		EnumControls.Scoreboard.ToString(),
		EnumControls.Primary.ToString(),
		EnumControls.Secondary.ToString(),
		EnumControls.ToggleFlashlight.ToString(),
		EnumControls.PushToTalk.ToString(),
		EnumControls.Belt1.ToString(),
		EnumControls.Belt2.ToString(),
		EnumControls.Belt3.ToString(),
		EnumControls.Belt4.ToString(),
		EnumControls.Belt5.ToString(),
		EnumControls.Belt6.ToString(),
		EnumControls.Belt7.ToString(),
		EnumControls.Belt8.ToString()
	};

	/// <summary>
	/// Primary binding per control. Axis bindings store KeyCode.None here and put the axis name in
	/// joystickString instead.
	/// </summary>
	public KeyCode[] inputKey;
	/// <summary>
	/// Alternate binding per control, checked alongside inputKey in CheckKeys and cleared by the
	/// duplicate checks.
	/// </summary>
	private KeyCode[] inputKey_2;
	/// <summary>
	/// One default per DescriptionString entry, in the same order: index 0 (Forward) is W, index 19
	/// (Primary) is Mouse0. reset2defaults and ResetToPriorVersionControls write these integers
	/// into PlayerPrefs.
	/// </summary>
	public KeyCode[] default_inputKeys = new KeyCode[]{
		KeyCode.W,
		KeyCode.S,
		KeyCode.A,
		KeyCode.D,
		KeyCode.LeftShift,
		KeyCode.Space,
		KeyCode.C,
		KeyCode.LeftControl,
		KeyCode.E,
		KeyCode.Q,
		KeyCode.I,
		KeyCode.R,
		KeyCode.M,
		KeyCode.T,
		KeyCode.Z,
		KeyCode.G,
		KeyCode.LeftAlt,
		KeyCode.BackQuote,
		KeyCode.Tab,
		KeyCode.Mouse0,
		KeyCode.Mouse1,
		KeyCode.F,
		KeyCode.V,
		KeyCode.Alpha1,
		KeyCode.Alpha2,
		KeyCode.Alpha3,
		KeyCode.Alpha4,
		KeyCode.Alpha5,
		KeyCode.Alpha6,
		KeyCode.Alpha7,
		KeyCode.Alpha8
	};
	/// <summary>
	/// Null until a reset method allocates it. A new KeyCode array holds 0, which is KeyCode.None,
	/// so alternate defaults start out unbound.
	/// </summary>
	public KeyCode[] alt_default_inputKeys;

	/// <summary>
	/// Gates capture of the MouseUp, MouseDown, MouseLeft and MouseRight axes in setControl.
	/// </summary>
	public bool mouseAxisOn = false;
	/// <summary>
	/// setControl sets this true on entry and SaveInputs sets it false, so within setControl both
	/// mouse blocks always run.
	/// </summary>
	public bool mouseButtonsOn = false;
	/// <summary>
	/// When false, SetDups and setDups_2 strip the newly bound input from every other control that
	/// uses it.
	/// </summary>
	public bool allowDuplicates = false;
	/// <summary>
	/// setControl's joystick-button and axis captures require this to be true for the index, and
	/// every successful capture clears it.
	/// </summary>
	private bool[] isInputChanging;
	private bool[] isInputChanging_2;
	/// <summary>
	/// Display name per control, saved as Controls_CodeNames and passed to ControlWindow after a
	/// change.
	/// </summary>
	public string[] inputString;
	private string[] inputString_2;
	

	/// <summary>
	/// True when joystickString holds an axis name, and false when it holds the "#" marker for no
	/// axis.
	/// </summary>
	[HideInInspector]
	public bool[] joystickActive;
	[HideInInspector]
	public bool[] joystickActive2;
	/// <summary>
	/// Axis name per control, or "#". loadConfig replaces this array with the split saved string,
	/// so it can be one element longer than DescriptionString.
	/// </summary>
	[HideInInspector]
	public string[] joystickString;
	[HideInInspector]
	public string[] joystickString2;

	/// <summary>
	/// Press latch for axis bindings. True means armed: the next frame an axis passes 0.95 reports
	/// a single isInputDown, and the latch re-arms only after the axis falls below 0.10.
	/// </summary>
	private bool[] isDown;
	/// <summary>
	/// Release latch for axis bindings. It is set while an axis is held past 0.95, and cleared once
	/// the axis drops below 0.10, when a single isInputUp is reported.
	/// </summary>
	private bool[] isDownTwice;
	/// <summary>
	/// Output flags rebuilt by CheckKeys each frame: isInput means held, isInputDown means pressed
	/// this frame and isInputUp means released this frame.
	/// </summary>
	[HideInInspector]
	public bool[] isInput;
	[HideInInspector]
	public bool[] isInputDown;
	[HideInInspector]
	public bool[] isInputUp;

	private string Skin_Name;
	public GUISkin OurSkin;


	// Make your own analog / gravity feel options

	private float analogFeelTimer = 0f;
	[HideInInspector]
	public float analogFeel_up = 0;
	[HideInInspector]
	public float analogFeel_down = 0;
	[HideInInspector]
	public float analogFeel_left = 0;
	[HideInInspector]
	public float analogFeel_right = 0;
	[HideInInspector]
	public float analogFeel_jump = 0;
	public float analogFeel_gravity = 0.2f;
	public float analogFeel_sensitivity = 0.8f;

	// All this below is really just for our OnGUI display construction
	public float BoxesMargin_Y = 30;
	public int DescriptionSize = 200;
	public int buttonSize = 200;
	public String resetbuttonText = "Reset to defaults";

	// The below is for storing PlayerPrefs
	private int control_count;

	// Shift key states captured while setting a control
	private bool shft;
	/// <summary>
	/// These are refreshed at the start of every setControl call. When shift is the only key
	/// pressed, lshift decides which shift KeyCode is stored, and LeftShift wins if both are held.
	/// </summary>
	private bool lshift;
	private bool rshift;
	#endregion

	/// <summary>
	/// Allocates every per-control array at DescriptionString.Length and makes sure PlayerPrefs
	/// holds new-format strings. It loads them when the stored count matches and then arms the edge
	/// latches. If the count differs, reset2defaults writes strings stamped with the current count
	/// and calls Setup again, so the nested pass loads them and the chain stops after one extra
	/// level.
	/// </summary>
	public void Setup()
	{
		inputKey = new KeyCode[default_inputKeys.Length];
		for (int inc = 0; inc < default_inputKeys.Length && inc < inputKey.Length; inc++)
		{
			inputKey[inc] = default_inputKeys[inc];
		}

		// Create the arrays
		isInputChanging = new bool[DescriptionString.Length];
		inputString = new String[DescriptionString.Length];
		inputKey = new KeyCode[DescriptionString.Length];

		joystickActive = new bool[DescriptionString.Length];
		joystickString = new string[DescriptionString.Length];

		// The alternate-slot arrays mirror the primary ones index for index.
		isInputChanging_2 = new bool[DescriptionString.Length];
		inputString_2 = new String[DescriptionString.Length];
		inputKey_2 = new KeyCode[DescriptionString.Length];

		joystickActive2 = new bool[DescriptionString.Length];
		joystickString2 = new string[DescriptionString.Length];

		// Allocated here and then zeroed again by the loop at the end of Setup.
		isInput = new bool[DescriptionString.Length];
		isInputDown = new bool[DescriptionString.Length];
		isInputUp = new bool[DescriptionString.Length];

		// We need to check we don't have any old lists which don't match the new amount
		control_count = PlayerPrefs.GetInt("Controls_Control_Count");

		// Allocated here and then given their starting values by the closing loop, which must run
		// after loading.
		isDown = new bool[DescriptionString.Length];
		isDownTwice = new bool[DescriptionString.Length];


		// 1.4 Edit - We need to handle version jumps for the custom control system
		if ( ! PlayerPrefs.HasKey("Controls_KeyCodes" ) || ! PlayerPrefs.HasKey("Controls_Alt_KeyCodes" ) || PlayerPrefs.GetString("Controls_CodeNames").Split('*').Length < default_inputKeys.Length)
		{
			// 1.4 UPDATE - we need to handle version jumps
			if (PlayerPrefs.HasKey("KeyCodes") || PlayerPrefs.HasKey("KeyCodes2") || PlayerPrefs.GetString("Names_input").Split('*').Length < default_inputKeys.Length )
			{
				// Taken when the new keys are missing or the stored names list is short, and
				// either old-style keys are present or the old names list has fewer fields than
				// there are defaults. The old strings are padded and copied to the new keys.
				ResetToPriorVersionControls();
			}
			else
			{
				// With no old-style data to migrate, fresh defaults are written instead. That call
				// also runs Setup again through reset2defaults.
				reset2defaults();
			}
		}

		// 1.3 UPDATE - update the control_count
		control_count = PlayerPrefs.GetInt("Controls_Control_Count");


		// ORDER: We need to load before we generate defaults!!!
		if ( PlayerPrefs.HasKey("Controls_KeyCodes" ) )
		{
			// Parse only when the saved table has exactly one entry per control; otherwise the
			// index loop in loadConfig could read past the split arrays.
			if(control_count == DescriptionString.Length)
			{
				loadConfig();
			}
			else
			{
				// If we have a mis-match in the config sizes we Reset to Default, does not work the other direction!!!
				reset2defaults(); // function call chain to Setup(); should not cause runaway recursion, but should pay attention to this possible danger zone in the flow
				// Reset to defaults resets the config and stamps the new size into the config
			}
		}

		// isDown starts true so that the first time an axis crosses 0.95 it registers as a press.
		// isDownTwice starts false because nothing is held yet.
		for (int inc = 0; inc < DescriptionString.Length; inc++)
		{
			isInput[inc] = false;
			isInputDown[inc] = false;
			isInputUp[inc] = false;
			isDown[inc] = true;
			isDownTwice[inc] = false;
		}
	}

	/// <summary>
	/// Call once per frame. Unity's GetKeyDown and GetKeyUp are per-frame, so skipping frames loses
	/// edges and calling twice in a frame repeats none of them.
	/// </summary>
	public void MyUpdate()
	{
		CheckKeys();
	}

	/// <summary>
	/// For each control, combines both slots: held from keys or axes, and down and up from key
	/// edges, then overrides those from the axis latches. Example: Forward on W with no axis gives
	/// isInput = true while W is held and isInputDown = true only on its first frame.
	/// </summary>
	private void CheckKeys()
	{
		for (int i = 0; i < DescriptionString.Length; i++)
		{
			// An axis counts as held only above 0.95, so a half-tilted stick at 0.5 leaves isInput
			// false.
			if (Input.GetKey(inputKey[i]) || (joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f) || (Input.GetKey(inputKey_2[i])) || (joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f))
			{
				isInput[i] = true;
			}
			else
			{ isInput[i] = false; }

			// Key edges come straight from Unity; the axis blocks below can then replace this
			// value.
			if (Input.GetKeyDown(inputKey[i]) || Input.GetKeyDown(inputKey_2[i]))
			{ isInputDown[i] = true; }
			else
			{ isInputDown[i] = false; }

			// Joysticks & mouse wheel being faster will skip updates, so needs to be overridden and manual kepy states kept
			if ((joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f) || (joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f))
			{
				// With the latch already used, keep reporting no press for as long as the axis
				// stays held, even if a key edge set it above.
				if(! isDown[i])
				{
					isInputDown[i] = false;
				}
				// First frame past 0.95: report the press once and disarm. Example: a stick going
				// 0.3, 0.97, 0.99 reports down only on the 0.97 frame.
				if(isDown[i])
				{
					isInputDown[i] = true;
					isDown[i] = false;
				}
			}

			// Re-arming uses a lower threshold, 0.10, than the press threshold, 0.95. With both
			// slots on axes, both must drop below 0.10; an axis resting at 0.5 neither presses nor
			// re-arms.
			if( ! isDown[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.10f && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.10f )
			{
				isInputDown[i] = false;
				isDown[i] = true;
			}

			// Only the alternate slot is an axis, so only its value decides re-arming.
			if( ! isDown[i] && ! joystickActive[i] && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.10f)
			{
				isInputDown[i] = false;
				isDown[i] = true;
			}

			// Only the primary slot is an axis, so only its value decides re-arming.
			if( ! isDown[i] && ! joystickActive2[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.10f)
			{
				isInputDown[i] = false;
				isDown[i] = true;
			}

			// Passing up as well, otherwise it only receives 1 axis instead of 0 if it's off the mark
			if (Input.GetKeyUp(inputKey[i]) || Input.GetKeyUp(inputKey_2[i]))
			{ isInputUp[i] = true; }
			else
			{ isInputUp[i] = false; }


			// Joysticks & mouse wheel being faster will skip updates, so needs to be overridden and manual kepy states kept
			if ((joystickActive[i] && Input.GetAxis(joystickString[i]) > 0.95f) || (joystickActive2[i] && Input.GetAxis(joystickString2[i]) > 0.95f))
			{
				// While an axis is held, never report a release, and mark it as held so that its
				// later drop can be reported once.
				if(isDownTwice[i])
				{
					isInputUp[i] = false;
				}
				if(! isDownTwice[i])
				{
					isInputUp[i] = false;
					isDownTwice[i] = true;
				}
			}

			// Release for a control with axes on both slots: both must fall below 0.10, and the
			// latch clears so the release fires once.
			if( isDownTwice[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.10f && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.10f )
			{
				isInputUp[i] = true;
				isDownTwice[i] = false;
			}

			// Release when only the alternate slot is an axis.
			if( isDownTwice[i] && ! joystickActive[i] && joystickActive2[i] && Input.GetAxis(joystickString2[i]) < 0.10f )
			{
				isInputUp[i] = true;
				isDownTwice[i] = false;
			}

			// Release when only the primary slot is an axis.
			if( isDownTwice[i] && ! joystickActive2[i] && joystickActive[i] && Input.GetAxis(joystickString[i]) < 0.10f)
			{
				isInputUp[i] = true;
				isDownTwice[i] = false;
			}
		}
	}


	// Save the key input
	public void SaveInputs()
	{
		// Six accumulators, for key codes, axis names and display names of both slots, each
		// written to its own PlayerPrefs key below.
		String tempKeys = String.Empty;
		String tempTypes = String.Empty;
		String tempNames = String.Empty;
		String tempKeys_2 = String.Empty;
		String tempTypes_2 = String.Empty;
		String tempNames_2 = String.Empty;

		// Store mouse buttons state
		mouseButtonsOn = false;

		// Turned RAM allocations to a minimum where possible, we save PlayerPrefs RAM, but still could use more optimization
		// inc > -1 creates reversed sort, but reverses entire list
		for (int inc = DescriptionString.Length - 1; inc > -1; inc--)
		{
			// Walking backwards and prepending leaves the fields in index order, each followed by
			// '*'. For controls bound to W and S the key string is W's integer, '*', S's integer,
			// '*'. The trailing '*' makes a later Split give one more field than there are
			// controls.
			tempKeys = (int)inputKey[inc] + "*" + tempKeys;
			tempTypes = joystickString[inc] + "*" + tempTypes;
			tempNames = inputString[inc] + "*" + tempNames;
			tempKeys_2 = (int)inputKey_2[inc] + "*" + tempKeys_2;
			tempTypes_2 = joystickString2[inc] + "*" + tempTypes_2;
			tempNames_2 = inputString_2[inc] + "*" + tempNames_2;
		}

		// Save the control types & names, we only need 1 key save, others were wasteful
		PlayerPrefs.SetString("Controls_KeyCodes", tempKeys);
		// Key names here must match those read by loadConfig and checked in Setup.
		PlayerPrefs.SetString("Controls_JoystickCodes", tempTypes);
		PlayerPrefs.SetString("Controls_CodeNames", tempNames);
		PlayerPrefs.SetString("Controls_Alt_KeyCodes", tempKeys_2);
		PlayerPrefs.SetString("Controls_Alt_JoystickCodes", tempTypes_2);
		PlayerPrefs.SetString("Controls_Alt_CodeNames", tempNames_2);
		// Save the DescriptionString.Length as a 'version' of sorts, this is so if we make changes to make UP settings so the program doesn't break on old inputs
		PlayerPrefs.SetInt("Controls_Control_Count", DescriptionString.Length);
	}

	/// <summary>
	/// Copies the old-style keys into the new ones and pads each string with defaults for controls
	/// the old data lacks. Axis fields for padded controls get "#". The current control count is
	/// stamped so that Setup will load the result.
	/// </summary>
	public void ResetToPriorVersionControls()
	{
		// Any resized array holds KeyCode.None everywhere, so padded controls would then default
		// to unbound.
		if (default_inputKeys.Length != DescriptionString.Length)
		{ default_inputKeys = new KeyCode[DescriptionString.Length]; }
		
		// Alternate defaults are allocated here as all KeyCode.None when absent or of the wrong
		// size.
		if (alt_default_inputKeys == null || alt_default_inputKeys.Length != default_inputKeys.Length)
		{ alt_default_inputKeys = new KeyCode[default_inputKeys.Length]; }

		// Variables for handling Alt-config settings
		String prior_KeyCodes = PlayerPrefs.GetString("KeyCodes");
		// Each Old-key read here feeds one New key written below.
		String prior_JoyCodes = PlayerPrefs.GetString("Joystick_input");
		String prior_Names = PlayerPrefs.GetString("Names_input");
		String prior_KeyCodes_2 = PlayerPrefs.GetString("KeyCodes2");
		String prior_JoyCodes_2 = PlayerPrefs.GetString("Joystick_input2");
		String prior_Names_2 = PlayerPrefs.GetString("Names_input2");

		// Easiest way to handle these updates is to generate new ones in the dependent on the previous controls

		for (int i = prior_KeyCodes.Split('*').Length - 1; i < DescriptionString.Length; i++) // changed this to be the size of the prior count instead of the count of new
		{
			// The loop starts at the field count of the old primary keys minus one, which equals
			// the number of stored controls when the string ends with '*'. For example, 23 stored
			// controls split into 24 fields, so defaults are appended for indices 23 to 30. The
			// alternate strings are padded from this same start index.
			prior_KeyCodes = prior_KeyCodes + (int)default_inputKeys[i] + "*";
			// Allow for Axis entries, when none exist for this control we just drop them into the end of our new control list
			prior_JoyCodes = prior_JoyCodes + "#*";
			// Display names for padded controls come from the default KeyCode names.
			prior_Names = prior_Names + default_inputKeys[i].ToString() + "*";
			// Save them!
			PlayerPrefs.SetString("Controls_KeyCodes", prior_KeyCodes);
			// Rewritten on every pass; only the final values matter.
			PlayerPrefs.SetString("Controls_JoystickCodes", prior_JoyCodes);
			PlayerPrefs.SetString("Controls_CodeNames", prior_Names);

			// Alternate padding uses alt_default_inputKeys, which is all None unless it was set
			// elsewhere.
			prior_KeyCodes_2 = prior_KeyCodes_2 + (int)alt_default_inputKeys[i] + "*";
			prior_JoyCodes_2 = prior_JoyCodes_2 + "#*";
			prior_Names_2 = prior_Names_2 + alt_default_inputKeys[i].ToString() + "*";
			// Save them!
			PlayerPrefs.SetString("Controls_Alt_KeyCodes", prior_KeyCodes_2);
			PlayerPrefs.SetString("Controls_Alt_JoystickCodes", prior_JoyCodes_2);
			PlayerPrefs.SetString("Controls_Alt_CodeNames", prior_Names_2);

			// PlayerPref settings
			PlayerPrefs.SetInt("Controls_Control_Count", DescriptionString.Length);
		}
		// Old strings that already hold a field for every action append nothing above, and are saved as they stand.
		PlayerPrefs.SetString("Controls_KeyCodes", prior_KeyCodes);
		// These writes also run when the loop appended nothing, so the old strings are still
		// copied under the new keys.
		PlayerPrefs.SetString("Controls_JoystickCodes", prior_JoyCodes);
		PlayerPrefs.SetString("Controls_CodeNames", prior_Names);
		PlayerPrefs.SetString("Controls_Alt_KeyCodes", prior_KeyCodes_2);
		PlayerPrefs.SetString("Controls_Alt_JoystickCodes", prior_JoyCodes_2);
		PlayerPrefs.SetString("Controls_Alt_CodeNames", prior_Names_2);
		PlayerPrefs.SetInt("Controls_Control_Count", DescriptionString.Length);
	}

	/// <summary>
	/// Writes the defaults for every control to both slots with all axes unset ("#"), stamps the
	/// count, and then re-runs Setup so the arrays are rebuilt and loaded from these strings.
	/// </summary>
	public void reset2defaults()
	{
		// Keeps the later indexing in range by matching the defaults to the control count; a new
		// array is all None.
		if (default_inputKeys.Length != DescriptionString.Length)
		{ default_inputKeys = new KeyCode[DescriptionString.Length]; }
		
		// When no alternate defaults exist, every alternate slot is saved as KeyCode.None.
		if (alt_default_inputKeys == null || alt_default_inputKeys.Length != default_inputKeys.Length)
		{ alt_default_inputKeys = new KeyCode[default_inputKeys.Length]; }

		String tempKeys = String.Empty;
		String tempTypes = String.Empty;
		String tempNames = String.Empty;

		String tempKeys_2 = String.Empty;
		String tempTypes_2 = String.Empty;
		String tempNames_2 = String.Empty;

		// Prepending while walking down gives index order, in the same format that SaveInputs
		// produces.
		for (int inc = DescriptionString.Length - 1; inc > -1; inc--)
		{
			tempKeys = (int)default_inputKeys[inc] + "*" + tempKeys;
			tempTypes = "#*" + tempTypes; // Point is to insert an axis 'option', in the Joystick config, but push off the previous entry into buttons
			tempNames = default_inputKeys[inc].ToString() + "*" + tempNames;
			// Save them!
			PlayerPrefs.SetString("Controls_KeyCodes", tempKeys);
			PlayerPrefs.SetString("Controls_JoystickCodes", tempTypes);
			PlayerPrefs.SetString("Controls_CodeNames", tempNames);

			// Alternate keys use the same layout, so loadConfig can split both slots identically.
			tempKeys_2 = (int)alt_default_inputKeys[inc] + "*" + tempKeys_2;
			tempTypes_2 = "#*" + tempTypes_2; // The point is to insert an axis 'option', in the Joystick config, but push off the previous entry into buttons
			tempNames_2 = alt_default_inputKeys[inc].ToString() + "*" + tempNames_2;
			// Save them!
			PlayerPrefs.SetString("Controls_Alt_KeyCodes", tempKeys_2);
			PlayerPrefs.SetString("Controls_Alt_JoystickCodes", tempTypes_2);
			PlayerPrefs.SetString("Controls_Alt_CodeNames", tempNames_2);

			// PlayerPref settings
			PlayerPrefs.SetInt("Controls_Control_Count", DescriptionString.Length);
		}
		// By now the names string splits into Length + 1 fields and the count matches, so the
		// nested Setup skips reseeding and calls loadConfig.
		Setup(); // dont be lazy!  You should clear the variables properly
	}

	// Load the input
	public void loadConfig()
	{
		// The three primary strings are read here, and the three alternate strings follow.
		String temp = PlayerPrefs.GetString("Controls_KeyCodes");
		String temp2 = PlayerPrefs.GetString("Controls_JoystickCodes");
		String temp3 = PlayerPrefs.GetString("Controls_CodeNames");

		String temp_2 = PlayerPrefs.GetString("Controls_Alt_KeyCodes");
		String temp2_2 = PlayerPrefs.GetString("Controls_Alt_JoystickCodes");
		String temp3_2 = PlayerPrefs.GetString("Controls_Alt_CodeNames");

		// split our saved data
		String[] tempSplit = temp.Split('*');
		// These assignments replace the arrays allocated in Setup with the split results,
		// including the trailing empty field.
		joystickString = temp2.Split('*');
		inputString = temp3.Split('*');

		String[] tempSplit_2 = temp_2.Split('*');
		joystickString2 = temp2_2.Split('*');
		inputString_2 = temp3_2.Split('*');

		// Only the first DescriptionString.Length fields are read; extra fields, such as the
		// trailing empty one, are ignored.
		for (int inc = 0; inc < DescriptionString.Length; inc++)
		{
			// 1.3 Bug fix, don't have to convert to int or char - just to swap twice
			int parsed_int;
			// If a field is not a number, TryParse leaves 0, which becomes KeyCode.None, so the
			// control is unbound in that slot.
			int.TryParse(tempSplit[inc], out parsed_int);
			inputKey[inc] = (KeyCode)parsed_int;

			int parsed_int_2;
			int.TryParse(tempSplit_2[inc], out parsed_int_2);
			inputKey_2[inc] = (KeyCode)parsed_int_2;

			// Handle activations of our config joysticks
			if (joystickString[inc] == "#")
				joystickActive[inc] = false;
			else
				joystickActive[inc] = true;
			// Only the exact marker "#" means no axis; any other stored text is treated as an axis
			// name and read with GetAxis every frame.
			if (joystickString2[inc] == "#")
				joystickActive2[inc] = false;
			else
				joystickActive2[inc] = true;
		}
	}

	/// <summary>
	/// Binds the primary slot of control index to the first input it detects. Sources are checked
	/// in a fixed order — keyboard, mouse buttons, joystick buttons, mouse axes, scroll, joystick
	/// axes — and a later match in the same call overwrites an earlier one. The joystick and axis
	/// checks read Event.current, so they need a current GUI event.
	/// </summary>
	public void setControl(KeyCode currentKeyCode, int index)
	{
		lshift = Input.GetKey( KeyCode.LeftShift );
		rshift = Input.GetKey( KeyCode.RightShift );
		shft = lshift || rshift;

		KeyCode tmpEntry = inputKey[index];

		int tmpidx = index;

		mouseButtonsOn = true;
		bool is_changed = false;
		// Any fresh key press except while Escape is held. A lone shift press with currentKeyCode
		// None still counts, because shift is captured from the flags above.
		if (Input.anyKeyDown && !Input.GetKey(KeyCode.Escape))
		{
			// Bugfix #1 --- below
			if (currentKeyCode != KeyCode.None || shft)
			{
				// Bug Fix #1, we can't force shift up, need to capture the Left vs Right presses
				inputKey[index] = (currentKeyCode != KeyCode.None) ? currentKeyCode : (shft) ? ((lshift) ? KeyCode.LeftShift : KeyCode.RightShift) : KeyCode.None;
				
				// Ends capture for this control and drops any axis binding, since a key now takes
				// its place.
				isInputChanging[index] = false;
				inputString[index] = inputKey[index].ToString();
				joystickActive[index] = false;
				joystickString[index] = "#";
			
				// Slot 1 means any control whose primary uses this key is unbound. Any alternate
				// using it is also cleared, including this control's own alternate.
				SetDups(inputKey[index], index, 1);
				is_changed = true;

			}
		}

		if (mouseButtonsOn)
		{
			// Mouse buttons 0 to 5 map to Mouse0 plus the button number: holding button 1 stores
			// Mouse1. If several are held, the later loop steps add onto the same variable.
			int mseIdx = (int)KeyCode.Mouse0;
			for (int i = 0; i < 6; i++)
			{
				// GetMouseButton checks whether a button is held, not whether it was just pressed,
				// so a button still held from clicking the rebind control is captured too.
				if (Input.GetMouseButton(i) && currentKeyCode != KeyCode.Escape)
				{
					mseIdx = mseIdx + i;
					inputKey[index] = (KeyCode)mseIdx;
					
					isInputChanging[index] = false;
					inputString[index] = inputKey[index].ToString();

					joystickActive[index] = false;
					joystickString[index] = "#";
					
					SetDups(inputKey[index], index, 1);
					is_changed = true;

				}
			}
		}
		// Scans every KeyCode value from Joystick1Button0 up to, but not including,
		// Joystick4Button0.
		for (int i = (int)KeyCode.Joystick1Button0; i < (int)KeyCode.Joystick4Button0; i++)
		{
			if (Input.GetKey((KeyCode)i) && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = (KeyCode)i;
				isInputChanging[index] = false;
				inputString[index] = inputKey[index].ToString();

				joystickActive[index] = false;
				joystickString[index] = "#";

				SetDups(inputKey[index], index, 1);
				is_changed = true;
			}
		}
		// The named axes must exist in Unity's Input Manager; otherwise GetAxis throws an
		// ArgumentException. Mouse axes need a full value of exactly 1.
		if (mouseAxisOn)
		{
			if (Input.GetAxis("MouseUp") == 1 && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseUp";
				inputString[index] = "Mouse Up";

				// Axis duplicates are matched by name, not by KeyCode, because axis bindings store
				// KeyCode.None.
				setDups_2(joystickString[index], index, 1);
				is_changed = true;

			}
			if (Input.GetAxis("MouseDown") == 1 && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseDown";
				inputString[index] = "Mouse Down";

				setDups_2(joystickString[index], index, 1);
				is_changed = true;
			}
			if (Input.GetAxis("MouseLeft") == 1 && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseLeft";
				isInputChanging[index] = false;
				inputString[index] = "Mouse Left";

				setDups_2(joystickString[index], index, 1);
				is_changed = true;
			}
			if (Input.GetAxis("MouseRight") == 1 && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseRight";
				inputString[index] = "Mouse Right";

				setDups_2(joystickString[index], index, 1);
				is_changed = true;
			}
		}
		// Scroll is captured on any positive value, since a wheel step may never reach 1.
		if (mouseButtonsOn)
		{
			if (Input.GetAxis("MouseScrollUp") > 0.0f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseScrollUp";
				isInputChanging[index] = false;
				inputString[index] = "Mouse scroll Up";

				setDups_2(joystickString[index], index, 1);
				is_changed = true;

			}
			if (Input.GetAxis("MouseScrollDown") > 0.0f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
			{
				inputKey[index] = KeyCode.None;
				isInputChanging[index] = false;
				joystickActive[index] = true;
				joystickString[index] = "MouseScrollDown";
				isInputChanging[index] = false;
				inputString[index] = "Mouse scroll Down";

				setDups_2(joystickString[index], index, 1);
				is_changed = true;
			}
		}
		// Stick directions need more than 0.5. The numbered axes below need more than 0.8, with
		// "a" and "b" names shown as the + and - directions.
		if (Input.GetAxis("JoystickUp") > 0.5f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "JoystickUp";
			inputString[index] = "Joystick Up";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("JoystickDown") > 0.5f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "JoystickDown";
			inputString[index] = "Joystick Down";
			
			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("JoystickLeft") > 0.5f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "JoystickLeft";
			inputString[index] = "Joystick Left";
			
			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("JoystickRight") > 0.5f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "JoystickRight";
			inputString[index] = "Joystick Right";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_3a") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_3a";
			inputString[index] = "Joystick Axis 3 +";
			
			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_3b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_3b";
			inputString[index] = "Joystick Axis 3 -";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_4a") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_4a";
			inputString[index] = "Joystick Axis 4 +";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_4b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_4b";
			inputString[index] = "Joystick Axis 4 -";
			
			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_5b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_5b";
			inputString[index] = "Joystick Axis 5 -";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_6b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_6b";
			inputString[index] = "Joystick Axis 6 -";
			
			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_7a") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_7a";
			inputString[index] = "Joystick Axis 7 +";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_7b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_7b";
			inputString[index] = "Joystick Axis 7 -";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_8a") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_8a";
			inputString[index] = "Joystick Axis 8 +";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}
		if (Input.GetAxis("Joystick_8b") > 0.8f && isInputChanging[index] && Event.current.keyCode != KeyCode.Escape)
		{
			inputKey[index] = KeyCode.None;
			isInputChanging[index] = false;
			joystickActive[index] = true;
			joystickString[index] = "Joystick_8b";
			inputString[index] = "Joystick Axis 8 -";

			setDups_2(joystickString[index], index, 1);
			is_changed = true;
		}

		// 1.3 Update
		// Set the changes by notifiying the VOID for the dynamic options language
		if(is_changed)
		{
			// Fires once per call, with the final display name, and only if some source above was
			// captured.
			ControlWindow.ControlOnSet(index, inputString[index]);
		}
	}

	/// <summary>
	/// Unbinds keyCode everywhere except the slot being set. With slot 1, other controls' primaries
	/// and every control's alternate are cleared; with slot 2, the reverse. Example: binding Jump's
	/// primary to E clears Activate's primary to KeyCode.None, shown as "None".
	/// </summary>
	private void SetDups(KeyCode keyCode, int controlIndex, int slot)
	{
		if (!allowDuplicates)
		{
			for (int inc = 0; inc < DescriptionString.Length; inc++)
			{
				if (keyCode == inputKey[inc])
				{
					// This skips the slot being bound, whose inputKey already holds keyCode,
					// unless slot 2 means the primary is the other slot.
					if (inc != controlIndex || slot == 2)// Detect if input is in another definition
					{
						inputKey[inc] = KeyCode.None;
						isInputChanging[inc] = false;
						inputString[inc] = inputKey[inc].ToString();
						joystickActive[inc] = false;
						joystickString[inc] = "#";
					}
				}
				if (keyCode == inputKey_2[inc])
				{
					// With slot 1 this clears even this control's own alternate, so the same key
					// never sits in both slots.
					if (inc != controlIndex || slot == 1)// Detect if input is in another definition
					{
						inputKey_2[inc] = KeyCode.None;
						isInputChanging_2[inc] = false;
						inputString_2[inc] = inputKey_2[inc].ToString();
						joystickActive2[inc] = false;
						joystickString2[inc] = "#";
					}
				}
			}
		}
	}

	/// <summary>
	/// The same unbinding rule as SetDups, but matched on axis names in joystickString and
	/// joystickString2. Each primary-slot match persists immediately through SaveInputs, and
	/// alternate-slot matches do not.
	/// </summary>
	private void setDups_2(string axisName, int controlIndex, int slot)
	{
		if (!allowDuplicates)
		{
			for (int inc = 0; inc < DescriptionString.Length; inc++)
			{
				if (axisName == joystickString[inc])
				{
					if (inc != controlIndex || slot == 2)// Detect if input is in another definition
					{
						inputKey[inc] = KeyCode.None;
						isInputChanging[inc] = false;
						inputString[inc] = inputKey[inc].ToString();
						joystickActive[inc] = false;
						joystickString[inc] = "#";
						
						SaveInputs(); // 1.3 UPDATE!!!
					}
				}
				// With slot 1 this includes this control's own alternate, so an axis cannot be
				// bound in both slots at once.
				if (axisName == joystickString2[inc])
				{
					if (inc != controlIndex || slot == 1)// Detect if input is in another definition
					{
						inputKey_2[inc] = KeyCode.None;
						isInputChanging_2[inc] = false;
						inputString_2[inc] = inputKey_2[inc].ToString();
						joystickActive2[inc] = false;
						joystickString2[inc] = "#";
					}
				}
			}
		}
	}
}
