using UnityEngine;

/// <summary>
/// The player this game is played by: it is told its stealth state and horde warnings.
/// </summary>
public class EntityPlayerLocal : EntityPlayer
{
	public void HandleHordeEvent(AIDirector.HordeEvent _event)
	{
		Log.Out("Horde event near the player: " + _event);
	}

	public AIDirector.StealthState StealthState;

	// Still being placed into the world.
	public bool m_bSpawned;

	// Whether the camera looks from the player's eyes.
	public bool bFirstPersonView = true;

	/// <summary>
	/// Switches between looking from the eyes and from behind the player.
	/// </summary>
	public void SwitchFirstPersonView(bool _bLerpPosition)
	{
		this.bFirstPersonView = !this.bFirstPersonView;
	}

	/// <summary>
	/// The player's part of the HUD, drawn in the GUI pass: the crosshair in the middle of the screen.
	/// </summary>
	public void OnHUD(GUIInGame _gui)
	{
		if (_gui.CrosshairTexture != null)
		{
			GUI.DrawTexture(new Rect((Screen.width - _gui.CrosshairTexture.width) / 2, (Screen.height - _gui.CrosshairTexture.height) / 2, _gui.CrosshairTexture.width, _gui.CrosshairTexture.height), _gui.CrosshairTexture);
		}
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		if (BiomeGrid.Instance != null)
		{
			float intensity;
			this.biomeStandingOn = BiomeGrid.Instance.GetBiomeAt((int)this.position.x, (int)this.position.z, out intensity);
		}
		this.moveByInput();
		this.deadTicks = this.IsDead() ? this.deadTicks + 1 : 0;
		if (this.deadTicks > BlockConstants.RespawnDelaySeconds * 20f)
		{
			this.respawnAfterDeath();
		}
		// A client tells the server where its player is, every few ticks while that changes (as the server's
		// EntityTracker tells its clients), and what it carries every ten seconds, which the server saves.
		if (!this.world.IsRemote())
		{
			return;
		}
		NetConnection server = ConnectionManager.Instance.ClientChannel1Connection;
		if (++this.sendTicks % TrackingManager.DefaultUpdateTicks == 0 && (this.position != this.sentPosition || this.rotation != this.sentRotation))
		{
			this.sentPosition = this.position;
			this.sentRotation = this.rotation;
			server.SendPackage(new NetPackage_EntityPosAndRot(this));
		}
		if (this.sendTicks % 200 == 0)
		{
			server.SendPackage(new NetPackage_PlayerData(ConnectionManager.LocalConnectionId, this));
		}
	}

	// The ticks a client's player played, and the place and rotation it last sent the server.
	private int sendTicks;

	private Vector3 sentPosition;

	private Vector3 sentRotation;

	// The ticks (20 a second) the player has lain dead, also since a game it was saved dead in went on.
	private int deadTicks;

	/// <summary>
	/// The player comes back where its lastSpawnPosition is then: at the spawn point of the map (its bed) where it has
	/// one, else where it last came into the world, else where a new player starts. Respawn treats each kill reason alike.
	/// </summary>
	private void respawnAfterDeath()
	{
		SpawnPosition bed = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.PanelCompass).GetComponentInChildren<NGuiMapBase>().GetSpawnPoint();
		if (!bed.Equals(SpawnPosition.Undef))
		{
			this.lastSpawnPosition = bed;
		}
		else if (this.lastSpawnPosition.Equals(SpawnPosition.Undef))
		{
			this.lastSpawnPosition = new SpawnPosition(this.world.GetGameManager().getSpawnPosition(), 0f);
		}
		this.Respawn(RespawnType.KilledByMonster);
	}

	/// <summary>
	/// One tick of the player's moving by its held controls (none while a modal window is open): Forward,
	/// Back, Left and Right walk, Run runs, crouched it sneaks, Jump jumps from the ground; where the
	/// ground is loaded it falls.
	/// </summary>
	private void moveByInput()
	{
		if (this.IsDead())
		{
			return;
		}
		bool[] held = this.world.GetGameManager().windowManager.IsModalWindowOpen() ? new bool[CustomInputs.Instance.isInput.Length] : CustomInputs.Instance.isInput;
		this.MovementRunning = held[4] && !this.Crouching;
		float speed = this.MovementRunning ? 1f : (this.Crouching ? 0.25f : 0.5f);
		if (held[5] && this.onGround)
		{
			this.Jump();
		}
		if (this.world.GetChunkFromWorldPos(this.GetBlockPosition()) != null)
		{
			this.motion.y = (this.motion.y - 0.08f) * 0.98f;
		}
		this.Move(((held[3] ? 1f : 0f) - (held[2] ? 1f : 0f)) * speed, ((held[0] ? 1f : 0f) - (held[1] ? 1f : 0f)) * speed);
	}

	/// <summary>
	/// The player's controls in a frame while no modal window is open (GUIInGame runs them): it aims at
	/// the block along its look; Primary attacks with the held item while held; Secondary places a held
	/// block on the face looked at, else uses the held item; Activate opens the looked-at block's
	/// commands, Drop drops the held stack, Reload loads the held gun, ToggleFlashlight switches the
	/// held light; Crouch crouches while held, ToggleCrouch until pressed again; Belt1 to Belt8 hold their belt slot.
	/// </summary>
	public void CheckControls()
	{
		CustomInputs input = CustomInputs.Instance;
		for (int i = 0; i < 8; i++)
		{
			if (input.isInputDown[(int)EnumControls.Belt1 + i])
			{
				this.inventory.holdingItemIdx = i;
			}
		}
		ItemInventoryData data = this.inventory.holdingItemData;
		data.hitInfo.bHitValid = Voxel.Raycast(this.world, this.GetLookRay(), 4f, 255, 0f);
		data.hitInfo.CopyFrom(data.hitInfo.bHitValid ? Voxel.voxelRayHitInfo : new WorldRayHitInfo());
		InventoryField held = this.inventory.GetItem(this.inventory.holdingItemIdx);
		if (input.isInput[19])
		{
			this.Attack(false);
		}
		else if (input.isInputUp[19])
		{
			this.Attack(true);
		}
		if (input.isInputDown[20] && this.inventory.holdingItem.IsBlock() && !held.IsEmpty())
		{
			BlockValue bv = held.itemValue.ToBlockValue();
			if (data.hitInfo.bHitValid && Block.BlocksById[bv.type].CanPlaceAt(this.world, 0, data.hitInfo.blockPosOutside, bv))
			{
				// The block says what it places (GetPickupResult) and takes the player who placed it (OnPlayerStep).
				bv = Block.BlocksById[bv.type].GetPickupResult(this.world, 0, data.hitInfo.blockPosOutside, bv, this);
				this.world.SetBlockRPC(data.hitInfo.blockPosOutside, bv);
				Block.BlocksById[bv.type].OnPlayerStep(this.world, 0, data.hitInfo.blockPosOutside, bv, this);
				this.inventory.DecHoldingItem(1);
			}
		}
		else if (input.isInputDown[20] || input.isInputUp[20])
		{
			this.Use(input.isInputUp[20]);
		}
		if (input.isInputDown[8] && data.hitInfo.bHitValid)
		{
			this.world.GetGameManager().windowManager.Open(RadialMenuWindowId.ID, false);
			NGuiRadialContextMenu.Instance.SetCurrentBlockData(this.world, data.hitInfo.hit.blockPos, 0, data.hitInfo.hit.blockValue, this);
		}
		if (input.isInputDown[9] && !held.IsEmpty())
		{
			this.world.GetGameManager().DropEntityItemServer((int)held.itemValue.rawData, held.count, this.getHeadPosition() + this.GetLookVector(), this.GetLookVector() * 0.2f, Vector3.zero, this.inventory.holdingItem.GetLifetimeOnDrop(), this.entityId);
			this.inventory.SetItem(this.inventory.holdingItemIdx, InventoryField.Empty);
		}
		if (input.isInputDown[11] && this.inventory.IsHoldingGun())
		{
			this.inventory.GetHoldingGun().ReloadGun(data.attackActionData);
		}
		if (input.isInputDown[21] && this.inventory.holdingItem is ItemToggle)
		{
			((ItemToggle)this.inventory.holdingItem).Toggle(ref held.itemValue);
			this.inventory.SetItem(this.inventory.holdingItemIdx, held);
		}
		if (input.isInputDown[6] || input.isInputUp[6] || input.isInputDown[7])
		{
			this.Crouching = !this.Crouching;
		}
	}

	public AIDirector.StealthReason StealthReason;

	// Where the backpack with what the player dropped at its death lies, zero for none.
	private Vector3i droppedBackpackPosition;

	public Vector3i GetDroppedBackpackPosition()
	{
		return this.droppedBackpackPosition;
	}

	// The map shows the dropped backpack while it lies.
	public void SetDroppedBackpackPosition(Vector3i _pos)
	{
		this.droppedBackpackPosition = _pos;
		this.world.objectsOnMap.Remove(EnumMapObjectType.DroppedBackpack, this.entityId);
		if (!_pos.Equals(Vector3i.zero))
		{
			this.world.objectsOnMap.Add(new MapObject(EnumMapObjectType.DroppedBackpack, _pos.ToVector3(), this.entityId, null, false));
		}
	}

	/// <summary>
	/// At the player's death the items that the game's DropOnDeath names (0 all, 1 the belt, 2 the bag, 3 all to be
	/// deleted) leave it: they go into a backpack block where it died, its dropped backpack; deleted ones are gone.
	/// </summary>
	public void DropOnDeath()
	{
		int mode = GamePrefs.GetInt(EnumGamePrefs.DropOnDeath);
		System.Collections.Generic.List<InventoryField> items = new System.Collections.Generic.List<InventoryField>();
		for (int i = 0; mode != 2 && i < this.inventory.GetItemCount(); i++)
		{
			items.Add(this.inventory.GetItem(i));
			this.inventory.SetItem(i, InventoryField.Empty);
		}
		InventoryField[] slots = this.bag.GetSlots();
		for (int i = 0; mode != 1 && i < slots.Length; i++)
		{
			items.Add(slots[i]);
			slots[i] = InventoryField.Empty;
		}
		if (mode == 3)
		{
			return;
		}
		Vector3i pos = this.GetBlockPosition();
		this.world.SetBlockRPC(pos, Block.GetBlockValueByName("backpack"));
		SecureTileEntity2 backpack = (SecureTileEntity2)this.world.GetTileEntity(pos);
		items.CopyTo(backpack.GetItems());
		backpack.SetModified();
		this.SetDroppedBackpackPosition(pos);
	}
}
