using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Loot containers, the keypad, decals kept in chunks, what the map and compass show and the
/// inventory's refused stack, in the local game that HudInventoryTests' fixture starts.
/// </summary>
[Collection("Game")]
public class ContainerMapTests : IClassFixture<HudInventoryTests.LocalGame>
{
	private HudInventoryTests.LocalGame game;

	public ContainerMapTests(GameFixture _dedicated, HudInventoryTests.LocalGame _game)
	{
		this.game = _game;
		this.game.Dedicated = _dedicated;
	}

	private static Transform Window(EnumNGUIWindow _wdw)
	{
		return NGUIWindowManager.Instance.GetWindow(_wdw);
	}

	private static Transform Slot(Transform _grid, int _idx)
	{
		return _grid.Find("GridPanel/UIGrid").GetChild(_idx);
	}

	// Chunk 0, 0, loaded for the test.
	private Chunk Chunk00()
	{
		this.game.GameManager.ChunkProvider.GetChunk(0, 0);
		return this.game.GameManager.World.ChunkCache.GetChunkSync(0, 0);
	}

	// Sets the block in chunk 0, 0 at the place given.
	private Vector3i Place(string _name, Vector3i _local)
	{
		Vector3i pos = this.Chunk00().GetWorldPos() + _local;
		this.game.GameManager.World.SetBlockRPC(pos, Block.GetBlockValueByName(_name));
		return pos;
	}

	// A stone dropped on the head slot, which takes no stone, goes back to the bag's slot when the window closes.
	[Fact]
	public void ARefusedStackGoesBackWhereItCameFrom()
	{
		EntityPlayerLocal player = this.game.Player;
		ItemValue stone = ItemBase.GetItem("smallStone");
		player.bag.GetSlots()[4] = new InventoryField(stone, 7);
		PlayerControlsTests.Press(EnumControls.Inventory);
		Window(EnumNGUIWindow.InventoryMenu).Find("btnCharacter").SendMessage("OnClick");
		Transform bag = Window(EnumNGUIWindow.Bag).Find("InvGridBag");
		bag.GetComponent<NGuiInvGrid>().UpdateContent();
		UICamera.currentTouchID = -1;
		NGuiDragAndDropContainer.GetDragAndDropItem(Slot(bag, 4)).SendMessage("OnPress", true);
		Slot(Window(EnumNGUIWindow.Character).Find("Equipment/InvGridHead"), 0).SendMessage("OnClick");
		PlayerControlsTests.Press(EnumControls.Inventory);
		Assert.Equal(new InventoryField(stone, 7), player.bag.GetSlots()[4]);
		Assert.Equal(ItemValue.None, player.equipment.GetSlotItem(EnumEquipmentSlot.Head));
		Assert.Null(UnityEngine.Object.FindObjectOfType<EntityItem>());
		player.bag.GetSlots()[4].Clear();
	}

	// The sprite names that the compass shows.
	private static string[] CompassIcons()
	{
		UISprite[] sprites = Window(EnumNGUIWindow.PanelCompass).Find("Compass/Markers").GetComponentsInChildren<UISprite>();
		return Array.ConvertAll(sprites, _s => _s.spriteName);
	}

	// The compass shows another player while it plays, a backpack while it lies, the player's bed and the marker
	// set on the map.
	[Fact]
	public void TheCompassShowsOtherPlayersBackpacksBedsAndTheMapMarker()
	{
		ConnectionManager cm = ConnectionManager.Instance;
		NetworkPlayer np = new NetworkPlayer(7015);
		// Past the sign-in check (which lets nobody in here), added as the server adds one on the service's yes.
		int clientId = cm.AddClient(cm.networkView, np);
		this.game.GameManager.clientPlayerIds[clientId] = "id-Visitor";
		this.game.GameManager.RequestToSpawnPlayer(clientId, "Visitor", "playerMale", string.Empty, 8);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_player") >= 0);
		cm.SendMessage("OnPlayerDisconnected", np);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_player") < 0);

		World world = this.game.GameManager.World;
		Vector3i pos = this.Place("backpack", new Vector3i(5, 120, 5));
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_backpack") >= 0);
		world.SetBlockRPC(pos, BlockValue.Air);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_backpack") < 0);

		// A bed the player places is its sleeping bag on the map until it is broken.
		EntityPlayerLocal player = this.game.Player;
		Vector3i bed = this.LookDown();
		player.inventory.SetItem(0, ItemBase.GetItem("bed"), 1);
		player.inventory.holdingItemIdx = 0;
		PlayerControlsTests.Press(EnumControls.Secondary);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_sleepingbag") >= 0);
		world.SetBlockRPC(bed, BlockValue.Air);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_sleepingbag") < 0);

		// A right click on the map shows the button that sets the marker there.
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Map);
		Transform map = Window(EnumNGUIWindow.Map);
		UICamera.currentTouchID = -2;
		map.SendMessage("OnClick");
		Transform button = map.Find("PanelOverlay/btnAddMapMarker");
		Assert.True(button.gameObject.activeSelf);
		UICamera.currentTouchID = -1;
		button.SendMessage("OnClick");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Map);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_waypoint") >= 0);
		// The map's delete button takes the marker away.
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Map);
		map.Find("PanelOverlay/btnDeleteMapMarker").SendMessage("OnClick");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Map);
		this.game.RunFrames(() => Array.IndexOf(CompassIcons(), "map_waypoint") < 0);
	}

	// The local player, on the ground in the middle of chunk 0, 0, looks down at the ground before it; the place
	// next to the face it looks at.
	private Vector3i LookDown()
	{
		EntityPlayerLocal player = this.game.Player;
		Chunk chunk = this.Chunk00();
		player.SetPosition(chunk.GetWorldPos().ToVector3() + new Vector3(8.5f, chunk.GetHeight(8, 8) + 1, 8.5f));
		player.SetRotation(new Vector3(50f, 0f, 0f));
		PlayerLoop.RunFrame();
		Assert.True(player.inventory.holdingItemData.hitInfo.bHitValid);
		return player.inventory.holdingItemData.hitInfo.blockPosOutside;
	}

	// Runs the looked-at block's activation command as the player does: the Activate key held opens the radial
	// menu, the command's button is hovered and the key let go.
	private void Activate(int _command)
	{
		KeyCode key = PlayerControlsTests.Key(EnumControls.Activate);
		Input.keysDown.Add(key);
		Input.keysHeld.Add(key);
		PlayerLoop.RunFrame();
		Input.keysDown.Remove(key);
		NGuiRadialContextMenu menu = NGuiRadialContextMenu.Instance;
		Transform button = Array.Find(menu.menuItem, _b => _b.GetComponent<NGuiRadialButton>().CommandIndex == _command);
		this.game.RunFrames(() => button.gameObject.activeSelf);
		button.SendMessage("OnHover", true);
		Input.keysHeld.Remove(key);
		this.game.RunFrames(() => !NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.RadialMenu));
	}

	// Types the password into the keypad, which the keypad command opens, and clicks its Ok.
	private void TypeOnKeypad(string _password)
	{
		this.Activate(3);
		Transform keypad = Window(EnumNGUIWindow.Keypad);
		Assert.True(keypad.gameObject.activeSelf);
		keypad.Find("edtPassword").GetComponent<UIInput>().text = _password;
		keypad.Find("btnOk").SendMessage("OnClick");
		Assert.False(keypad.gameObject.activeSelf);
	}

	// A chest the player places is its own storage, whose password its keypad sets. A chest of the world,
	// locked by another, lets in by its keypad who types the password; searched, it shows the loot of its loot
	// list, and what is taken stays out of it.
	[Fact]
	public void LockedChestsLetInByTheirKeypadAndShowTheirLoot()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(player.EntityName);
		Vector3i pos = this.LookDown();
		player.inventory.SetItem(0, ItemBase.GetItem("lockedChest"), 1);
		player.inventory.holdingItemIdx = 0;
		PlayerControlsTests.Press(EnumControls.Secondary);
		SecureTileEntity2 chest = (SecureTileEntity2)world.GetTileEntity(pos);
		try
		{
			Assert.True(chest.IsOwner(playerId) && chest.bPlayerStorage);
			this.TypeOnKeypad("1234");
			Assert.True(chest.HasPassword());
			world.SetBlockRPC(pos, BlockValue.Air);

			// A chest of the world there, another's, locked with a password.
			world.SetBlockRPC(pos, Block.GetBlockValueByName("lockedChest"));
			chest = (SecureTileEntity2)world.GetTileEntity(pos);
			bool changed;
			chest.SetOwner("id-Other");
			chest.CheckPassword("1234", "id-Other", out changed);
			chest.SetLocked(true);
			foreach (string typed in new string[] { "4321", "1234" })
			{
				this.TypeOnKeypad(typed);
				Assert.Equal(typed == "1234", chest.IsUserAllowed(playerId));
			}
			this.Activate(0);
			this.game.RunFrames(() => NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.LootContainer));
			Transform loot = Window(EnumNGUIWindow.LootContainer).Find("InvGridLootContainer");
			InventoryField first = chest.items[0];
			Assert.Contains(LootContainer.lootList[0].items, _e => _e.item.Equals(first.itemValue));
			Assert.Equal(first, loot.GetComponent<NGuiInvGrid>().GetItemStack()[0]);
			Input.keysHeld.Add(KeyCode.LeftShift);
			UICamera.currentTouchID = -1;
			NGuiDragAndDropContainer.GetDragAndDropItem(Slot(loot, 0)).SendMessage("OnPress", true);
			Input.keysHeld.Remove(KeyCode.LeftShift);
			Assert.True(chest.items[0].IsEmpty());
			this.game.GameManager.windowManager.Close(LootContainerWindow.WindowName);
			this.Activate(0);
			this.game.RunFrames(() => NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.LootContainer));
			Assert.True(loot.GetComponent<NGuiInvGrid>().GetItemStack()[0].IsEmpty());
			this.game.GameManager.windowManager.Close(LootContainerWindow.WindowName);
		}
		finally
		{
			world.SetBlockRPC(pos, BlockValue.Air);
		}
	}

	// A decal set in the decal window stays on its block, and the saved chunk reads it back.
	[Fact]
	public void ADecalStaysInItsChunkAndIsSavedWithIt()
	{
		World world = this.game.GameManager.World;
		Vector3i pos = this.Place("cobblestone", new Vector3i(9, 121, 9));
		GUIWindowManager wm = this.game.GameManager.windowManager;
		DecalEditWindow window = (DecalEditWindow)wm.GetWindow(DecalEditWindow.DecalWindowName);
		window.SetBlock(pos, BlockFace.North);
		wm.Open(window, false);
		GUI.clicked = " Decal on";
		PlayerLoop.RunFrame();
		GUI.clicked = "Ok";
		PlayerLoop.RunFrame();
		Assert.True(world.GetBlock(pos).decal);
		Assert.Equal(BlockFace.North, world.GetBlock(pos).decalBlockFace);
		this.game.GameManager.SaveWorld();
		World saved = new World();
		ChunkProviderDisc provider = new ChunkProviderDisc(new WorldFileHeader(), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName));
		saved.Init(null, provider, null, null, false);
		provider.GetChunk(0, 0);
		Assert.True(saved.GetBlock(pos).decal);
		Assert.Equal(BlockFace.North, saved.GetBlock(pos).decalBlockFace);
		world.SetBlockRPC(pos, BlockValue.Air);
		Assert.False(world.GetBlock(pos).decal);
	}

	// A source of water that has nowhere to flow settles into still water, which flows again when a neighbour
	// changes.
	[Fact]
	public void WaterSettlesIntoItsStillBlock()
	{
		World world = this.game.GameManager.World;
		Vector3i pos = this.Place("water", new Vector3i(11, 1, 11));
		int still = Block.GetBlockValueByName("waterStatic").type;
		this.game.RunFrames(() => world.GetBlock(pos).type == still);
		world.SetBlockRPC(pos + new Vector3i(0, 1, 0), Block.GetBlockValueByName("cobblestone"));
		Assert.Equal(Block.GetBlockValueByName("water").type, world.GetBlock(pos).type);
		world.SetBlockRPC(pos + new Vector3i(0, 1, 0), BlockValue.Air);
		world.SetBlockRPC(pos, BlockValue.Air);

		// Flowing water that nothing feeds dries up and leaves no water below it.
		BlockValue flowing = Block.GetBlockValueByName("water");
		flowing.Meta = 3;
		Vector3i dry = this.Chunk00().GetWorldPos() + new Vector3i(11, 120, 11);
		Assert.Equal(0, world.GetBlock(dry - Vector3i.up).type);
		world.SetBlockRPC(dry, flowing);
		this.game.RunFrames(() => world.GetBlock(dry).type == 0);
		Assert.NotEqual(flowing.type, world.GetBlock(dry - Vector3i.up).type);
	}
}
