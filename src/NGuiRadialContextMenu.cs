/*
 * Runs a four-slot radial menu for a block or an entity. SetCurrentBlockData or
 * SetCurrentEntityData fills the slots from the target's enabled activation commands and
 * preselects the first one. Hovering a button changes the selection through SetHoveredItem. When
 * input 8 is not held, Update calls CallContextAction, which runs the selected command on the
 * block or entity and closes the radial window. Slots appear only 0.2 seconds after the menu is
 * enabled.
 */
using UnityEngine;

public class NGuiRadialContextMenu : MonoBehaviour
{
	public static NGuiRadialContextMenu Instance;
	/// <summary>
	/// This is an index into the target's full command list, not the slot number.
	/// </summary>
	private int CommandIndex;
	public Transform[] menuItem;
	public Transform backgroundHighlight;

    /// <summary>
    /// Set after an action runs, it lets SetCurrentBlockData refill the menu for the same block
    /// position.
    /// </summary>
    private bool hasContextActionBeenCalledSinceLabel;
	private bool[] isButtonUsed;
	private GameWorld currentWorld;
	private Vector3i currentBlockPos;
	private int currentClrIdx;
	private BlockValue currentBlockValue;
	private EntityAlive currentEntityFocus;
	private Transform currentlyFocusedWindow;
	private bool bIsCurrentlyEntitySelected;
	private Entity2 curNPC;
	private float waitDeltaTime = 0.2f;
	private float timeOnOpen;

    protected void Awake()
	{
		Instance = this;
		for (int i = 0; i < 4; i++)
		{
			this.menuItem[i].gameObject.SetActive(false);
		}
		this.isButtonUsed = new bool[4];
	}

	protected void OnEnable()
	{
		timeOnOpen = Time.time;
		for (int i = 0; i < 4; i++)
		{
			menuItem[i].gameObject.SetActive( false );
		}
	}

	protected void Update()
	{
		if (Time.time - timeOnOpen >= waitDeltaTime)
		{
			for (int i = 0; i < 4; i++)
			{
				menuItem[i].gameObject.SetActive( isButtonUsed[i] );
			}

			backgroundHighlight.gameObject.SetActive( true );
		}

		if ( !CustomInputs.Instance.isInput[8] )
		{
			this.CallContextAction();
		}
	}

    public void CallContextAction()
	{
		// bIsCurrentlyEntitySelected chooses the path: either the block's type runs the command,
		// or the stored entity is activated.
		if (!bIsCurrentlyEntitySelected)
		{
			Block.BlocksById[currentBlockValue.type].TryExecuteActivation(CommandIndex, currentWorld, currentClrIdx, currentBlockPos, currentBlockValue, currentEntityFocus);
		}
		else
		{
			curNPC.OnEntityActivated(CommandIndex, currentBlockPos, currentEntityFocus);
		}

		if( currentWorld == null )
			Log.Out( "World is null" );

		if (currentWorld.GetGameManager() == null)
			Log.Out("GetGameManager is null");

		if ( currentWorld.GetGameManager().GetWindowManager() == null )
			Log.Out( "GetWindowManager is null" );

		if( RadialMenuWindowId.ID == null )
			Log.Out( "GUIWindowRadialMenu.ID is null" );
		currentWorld.GetGameManager().GetWindowManager().Close(RadialMenuWindowId.ID);

		hasContextActionBeenCalledSinceLabel = true;
	}

	public void SetCurrentBlockData(GameWorld _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _entityFocusing)
	{
		// Repeated calls for the same block are ignored until an action has run, so repeated calls
		// do not reset a hovered selection.
		if (currentBlockPos == _blockPos && !hasContextActionBeenCalledSinceLabel)
		{
			return;
		}

        backgroundHighlight.gameObject.SetActive(false);

        currentWorld = _world;
		currentBlockPos = _blockPos;
		currentClrIdx = _cIdx;
		currentBlockValue = _blockValue;

        currentEntityFocus = _entityFocusing;

		for (int i = 0; i < 4; i++)
		{
			this.isButtonUsed[i] = false;
		}

		BlockActivationCommand[] array = Block.BlocksById[_blockValue.type].GetActivationCommands(_world, _blockValue, _blockPos, _entityFocusing);
		this.CommandIndex = 0;

        int num = 0;
		// Enabled commands fill the slots in order, and each slot keeps its command's original
		// index; commands [enabled, disabled, enabled] give slot 0 index 0 and slot 1 index 2. The
		// first enabled command becomes the default and carries the highlight, and at most four
		// are shown.
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].enabled)
			{
				this.isButtonUsed[num] = true;
				menuItem[num].GetComponent<NGuiRadialButton>().CommandIndex = i;
				menuItem[num].FindChild("Icon").GetComponent<UISprite>().spriteName = string.Format("radial_icon_{0}", array[i].icon);
				if (num == 0)
				{
					backgroundHighlight.transform.localPosition = menuItem[num].localPosition;
					this.CommandIndex = i;
				}

                num++;
            }
            else
            {
                this.isButtonUsed[num] = false;
            }

            if (num == 4)
            {
                break;
            }
		}

        // With no enabled command, the radial window is closed at once.
        if (num == 0)
        {
            currentWorld.GetGameManager().GetWindowManager().Close(RadialMenuWindowId.ID);
        }

		// Slots beyond the filled ones are hidden.
		for (int	 i = num; i < 4; i++)
		{
            menuItem[i].gameObject.SetActive(false);
        }

		this.hasContextActionBeenCalledSinceLabel = false;
		this.bIsCurrentlyEntitySelected = false;
	}

    /// <summary>
    /// Set up the radial menu for the given entity.
    /// </summary>
    public void SetCurrentEntityData( GameWorld _world, Entity2 _entity, TileEntity _te, EntityAlive _entityFocusing )
    {
        backgroundHighlight.gameObject.SetActive(false);
        currentWorld = _world;
		// Entity mode has no same-target check. The position comes from the tile entity and is
		// passed to the entity's commands and activation.
		currentBlockPos = _te.ToWorldPos();
		currentEntityFocus = _entityFocusing;
		curNPC = _entity;

		for (int i = 0; i < 4; i++)
		{
			isButtonUsed[i] = false;
		}

		var COMMANDS = _entity.GetActivationCommands(currentBlockPos, _entityFocusing);
		this.CommandIndex = 0;

		var num = 0;
		for (int i = 0; i < COMMANDS.Length; i++)
		{
			if (COMMANDS[i].enabled)
			{
				isButtonUsed[num] = true;
				menuItem[num].GetComponent<NGuiRadialButton>().CommandIndex = i;
				menuItem[num].FindChild("Icon").GetComponent<UISprite>().spriteName = string.Format("radial_icon_{0}", COMMANDS[i].icon);
				if (num == 0)
				{
					backgroundHighlight.transform.localPosition = menuItem[num].localPosition;
					CommandIndex = i;
				}

				num++;
			}

			if (num == 4)
				break;
		}

		if (num == 0)
		{
			currentWorld.GetGameManager().GetWindowManager().Close(RadialMenuWindowId.ID);
		}

		for (int i = num; i < 4; i++)
		{
			menuItem[i].gameObject.SetActive(false);
		}

		hasContextActionBeenCalledSinceLabel = false;
		bIsCurrentlyEntitySelected = true;
	}

	protected void SetHoveredItem(object[] _data)
	{
		Transform transform = (Transform)_data[0];
		int commandIndex = (int)_data[1];
		this.CommandIndex = commandIndex;
		// The highlight moves to the hovered button, offset by −1 on z.
		backgroundHighlight.transform.localPosition = transform.localPosition + new Vector3(0f, 0f, -1f);
    }
}
