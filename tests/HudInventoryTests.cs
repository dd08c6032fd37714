using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD, inventory, crafting, containers and character window in a local game that the client
/// starts behind sign-in as its new-game window does (the network's start loads SceneGame, whose
/// host plays as the local player). The class fixture swaps the collection's running game for that
/// local game and brings the dedicated game back afterwards.
/// </summary>
[Collection("Game")]
public partial class HudInventoryTests : IClassFixture<HudInventoryTests.LocalGame>
{
	public class LocalGame : IDisposable
	{
		public GameFixture Dedicated;

		public GameManager GameManager;

		// The dedicated game's saves; the local game is a new one in saves of its own.
		private string dedicatedSaves = GamePrefs.GetString(EnumGamePrefs.SaveGameFolder);

		public LocalGame()
		{
			// The dedicated server stops and the process is a client's, as a new one would be.
			Network.Disconnect();
			GamePrefs.Set(EnumGamePrefs.SaveGameFolder, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			GameManager.IsDedicatedServer = false;
			GamePrefs.Set(EnumGamePrefs.DedicatedServer, false);
			PlayerLoop.LoadScene(Program.SceneClient);
			PlayerLoop.RunFrame();
			Network.InitializeServer(32, GamePrefs.GetInt(EnumGamePrefs.ServerPort), false);
			this.RunFrames(() => (this.GameManager = UnityEngine.Object.FindObjectOfType<GameManager>()) != null && this.GameManager.World != null && this.GameManager.World.GetLocalPlayer() != null);
		}

		public EntityPlayerLocal Player
		{
			get { return this.GameManager.World.GetLocalPlayer(); }
		}

		public void RunFrames(Func<bool> _until)
		{
			DateTime start = DateTime.Now;
			for (int i = 0; !_until() && GameFixture.KeepWaiting(i, start); i++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.True(_until());
		}

		public void Dispose()
		{
			GamePrefs.Set(EnumGamePrefs.DedicatedServer, true);
			Network.Disconnect();
			GamePrefs.Set(EnumGamePrefs.SaveGameFolder, this.dedicatedSaves);
			PlayerLoop.LoadScene(Program.SceneDedicated);
			GameManager gm = null;
			this.RunFrames(() => (gm = UnityEngine.Object.FindObjectOfType<GameManager>()) != null && gm.World != null);
			if (this.Dedicated != null)
			{
				this.Dedicated.GameManager = gm;
			}
		}
	}

	private LocalGame game;

	public HudInventoryTests(GameFixture _dedicated, LocalGame _game)
	{
		this.game = _game;
		this.game.Dedicated = _dedicated;
	}

	private static Transform Window(EnumNGUIWindow _wdw)
	{
		return NGUIWindowManager.Instance.GetWindow(_wdw);
	}

	[Fact]
	public void HudShowsTheLocalPlayersStatsBuffsAmmoMarkersAndScores()
	{
		EntityPlayerLocal player = this.game.Player;
		// Life stats: the health bar eases to the player's health.
		player.Stats.Health.Value = 50f;
		UISprite health = Window(EnumNGUIWindow.LifeStatsNew).Find("Health").GetComponent<UISprite>();
		this.game.RunFrames(() => Math.Abs(health.fillAmount - 0.505f) < 0.02f);
		player.Stats.Health.Value = 100f;

		// Buff alerts: a row of the buff's icon while it lasts.
		Transform alerts = Window(EnumNGUIWindow.BuffAlert).Find("BuffGrid");
		MultiBuffClass buffClass = MultiBuffClass.NewClass("testHudBuff");
		buffClass.DurationMode = MultiBuffClass.EnumDurationMode.Manual;
		buffClass.FDuration = 0.5f;
		MultiBuffClassAction.Execute(Entity2.InvalidEntityId, buffClass, player, 1f, false);
		this.game.RunFrames(() => alerts.childCount == 2);
		this.game.RunFrames(() => alerts.childCount == 1);

		// The active item's info: rounds in the held gun and of its ammo in the bag.
		ItemValue ammo = ItemBase.GetItem("bullet");
		ItemValue gun = ItemBase.GetItem("pistol");
		gun.meta = 7;
		player.bag.GetSlots()[5] = new InventoryField(ammo, 30);
		player.inventory.SetItem(0, gun, 1);
		player.inventory.holdingItemIdx = 0;
		Transform info = Window(EnumNGUIWindow.ActiveItemInfo);
		this.game.RunFrames(() => info.GetComponent<UIPanel>().enabled && info.Find("lblAmmoFull").GetComponent<UILabel>().text == "/30");
		Assert.Equal("7", info.Find("lblAmmoCurrent").GetComponent<UILabel>().text);
		player.inventory.SetItem(0, ItemValue.None, 0);
		player.bag.GetSlots()[5].Clear();
		this.game.RunFrames(() => !info.GetComponent<UIPanel>().enabled);

		// The compass: a marker for the waypoint, which turns with the ring as the player turns.
		// It shows once no tooltip is due, with the markers of what is on the map already.
		Transform markers = Window(EnumNGUIWindow.PanelCompass).Find("Compass/Markers");
		this.game.RunFrames(() => markers.gameObject.activeInHierarchy);
		PlayerLoop.RunFrame();
		int others = markers.childCount;
		// Keyed apart from the marker that the player's map sets (its key is the player's id).
		this.game.GameManager.World.objectsOnMap.Add(new MapObjectMarker(player.position + new Vector3(10f, 0f, 0f), -1L));
		this.game.RunFrames(() => markers.childCount == others + 1);
		Vector3 rotation = player.rotation;
		player.SetRotation(new Vector3(0f, 90f, 0f));
		Transform waypoint = markers.GetChild(others);
		this.game.RunFrames(() => Vector3.Dot((waypoint.position - markers.position).normalized, Vector3.up) > 0.99f);
		player.SetRotation(rotation);
		this.game.GameManager.World.objectsOnMap.Remove(EnumMapObjectType.MapMarker, -1);
		this.game.RunFrames(() => markers.childCount == others);

		// The score list: a row for the player while it is open.
		player.AddScore(0, 3, 0, 0);
		this.game.GameManager.windowManager.Open(EnumNGUIWindow.ScoreBoard.ToString(), false);
		Transform scores = Window(EnumNGUIWindow.ScoreBoard);
		this.game.RunFrames(() => scores.childCount == 1 && scores.GetChild(0).Find("ZombiesKilled").GetComponent<UILabel>().text == "3");
		Assert.Equal(player.EntityName, scores.GetChild(0).Find("Name").GetComponent<UILabel>().text);
		this.game.GameManager.windowManager.Close(EnumNGUIWindow.ScoreBoard.ToString());
	}

	// The HUD texts under the HUD root that show the name.
	private static List<NGuiHUDText> NameLabels(string _name)
	{
		List<NGuiHUDText> found = new List<NGuiHUDText>();
		foreach (NGuiHUDText text in NGuiHUDRoot.go.GetComponentsInChildren<NGuiHUDText>())
		{
			if (text.GetComponentInChildren<UILabel>().text == _name)
			{
				found.Add(text);
			}
		}
		return found;
	}

	[Fact]
	public void ACreatureGetsItsNameOverItsHeadHiddenWhileNotAimedAtAndGoneWithIt()
	{
		World world = this.game.GameManager.World;
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombie01"), this.game.Player.position + new Vector3(3f, 0f, 0f), Vector3.zero);
		world.SpawnEntityInWorld(zombie, true);
		this.game.RunFrames(() => NameLabels("zombie01").Count == 1);
		NGuiHUDText label = NameLabels("zombie01")[0];
		// The engine stand-in draws nothing and its rays hit nothing, so the local player never aims at it.
		for (int i = 0; i < 10; i++)
		{
			PlayerLoop.RunFrame();
		}
		Assert.False(label.gameObject.activeSelf);
		Assert.Empty(NameLabels(this.game.Player.EntityName));
		world.RemoveEntity(zombie.entityId);
		UnityEngine.Object.Destroy(zombie.gameObject);
		this.game.RunFrames(() => label == null && NameLabels("zombie01").Count == 0);
	}

	private EntityPlayerLocal EmptyBag()
	{
		InventoryField[] slots = this.game.Player.bag.GetSlots();
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].Clear();
		}
		return this.game.Player;
	}

	private static Transform Slot(NGuiInvGrid _grid, int _idx)
	{
		return _grid.transform.Find("GridPanel/UIGrid").GetChild(_idx);
	}

	// A press on the stack of the slot picks it up, as NGUI sends it.
	private static void PickUp(Transform _slot)
	{
		UICamera.currentTouchID = -1;
		NGuiDragAndDropContainer.GetDragAndDropItem(_slot).SendMessage("OnPress", true);
	}

	[Fact]
	public void StacksMoveBetweenBeltAndBagByDragAndDropAndDropIntoTheWorld()
	{
		EntityPlayerLocal player = this.EmptyBag();
		ItemValue stone = ItemBase.GetItem("smallStone");
		NGuiInvGrid belt = Window(EnumNGUIWindow.QuickAccess).Find("InvGridQuickAccess").GetComponent<NGuiInvGrid>();
		player.inventory.SetItem(1, stone, 10);
		this.game.RunFrames(() => belt.GetItemStack()[1].count == 10);
		this.game.GameManager.windowManager.OpenBag(true);
		NGuiInvGrid bag = Window(EnumNGUIWindow.Bag).Find("InvGridBag").GetComponent<NGuiInvGrid>();

		PickUp(Slot(belt, 1));
		Slot(bag, 3).SendMessage("OnClick");
		Assert.Equal(new InventoryField(stone, 10), player.bag.GetSlots()[3]);
		Assert.True(player.inventory.GetItem(1).IsEmpty());

		// Shift and a right press send one item to the belt; with no room there, the slot keeps the whole stack.
		for (int i = 0; i < belt.GetItemStack().Length; i++)
		{
			player.inventory.SetItem(i, ItemBase.GetItem("stick"), 1);
		}
		this.game.RunFrames(() => belt.GetItemStack()[1].count == 1);
		Input.keysHeld.Add(KeyCode.LeftShift);
		try
		{
			UICamera.currentTouchID = -2;
			NGuiDragAndDropContainer.GetDragAndDropItem(Slot(bag, 3)).SendMessage("OnPress", true);
		}
		finally
		{
			Input.keysHeld.Remove(KeyCode.LeftShift);
		}
		Assert.Equal(10, player.bag.GetSlots()[3].count);
		for (int i = 0; i < belt.GetItemStack().Length; i++)
		{
			player.inventory.SetItem(i, InventoryField.Empty);
		}

		// Released over the world, a picked-up stack drops there at the player.
		PickUp(Slot(bag, 3));
		Assert.True(player.bag.GetSlots()[3].IsEmpty());
		UnityEngine.Object.FindObjectOfType<NGuiDropDraggedItemInWorld>().SendMessage("OnPress", false);
		EntityItem dropped = null;
		this.game.RunFrames(() => (dropped = UnityEngine.Object.FindObjectOfType<EntityItem>()) != null);
		Assert.Equal(new InventoryField(stone, 10), dropped.itemStack);
		this.game.GameManager.RemoveEntityServer(dropped.entityId);
		this.game.GameManager.windowManager.CloseBag();
	}

	[Fact]
	public void LootContainerOpensAfterItsTimerAndGivesOneStackOrAll()
	{
		EntityPlayerLocal player = this.EmptyBag();
		World world = this.game.GameManager.World;
		this.game.GameManager.ChunkProvider.GetChunk(0, 0);
		Chunk chunk = world.ChunkCache.GetChunkSync(0, 0);
		Vector3i pos = chunk.GetWorldPos() + new Vector3i(3, 120, 3);
		world.SetBlockRPC(pos, Block.GetBlockValueByName("cobblestone"));
		TileEntityLootContainer te = new TileEntityLootContainer(chunk);
		te.localChunkPos = World.toBlock(pos);
		te.items = new InventoryField[12];
		te.items[0] = new InventoryField(ItemBase.GetItem("smallStone"), 5);
		te.items[1] = new InventoryField(ItemBase.GetItem("stick"), 3);
		// Searched before, so its loot list does not fill it again.
		te.bTouched = true;
		chunk.AddTileEntity(te);

		// Opening it asks the server for its lock; the window searches it for its open time first.
		this.game.GameManager.TELockServer(pos.x, pos.y, pos.z, te.entityId, player.entityId);
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Timer));
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.LootContainer));
		this.game.RunFrames(() => NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.LootContainer));
		NGuiInvGrid loot = Window(EnumNGUIWindow.LootContainer).Find("InvGridLootContainer").GetComponent<NGuiInvGrid>();

		// Shift and a click on a stack take it into the bag.
		Input.keysHeld.Add(KeyCode.LeftShift);
		try
		{
			PickUp(Slot(loot, 0));
		}
		finally
		{
			Input.keysHeld.Remove(KeyCode.LeftShift);
		}
		Assert.True(te.items[0].IsEmpty());
		Assert.Equal(new InventoryField(ItemBase.GetItem("smallStone"), 5), player.bag.GetSlots()[0]);

		// Take all empties it into the bag and closes it.
		Window(EnumNGUIWindow.LootContainer).Find("ButtonTakeAll").SendMessage("OnClick");
		this.game.RunFrames(() => !this.game.GameManager.windowManager.IsWindowOpen(LootContainerWindow.WindowName));
		Assert.True(te.IsEmpty());
		Assert.Equal(new InventoryField(ItemBase.GetItem("stick"), 3), player.bag.GetSlots()[1]);
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Bag));
		world.SetBlockRPC(pos, BlockValue.Air);
	}

	[Fact]
	public void CreativeMenuShowsEveryItemAGroupOrWhatTheSearchFindsOnItsPages()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		windows.Open(CreativeMenuWindow.WindowName, false);
		Transform w = Window(EnumNGUIWindow.CreativeMenu);
		NGuiInvGridCreativeMenu grid = w.Find("InvGridItems").GetComponent<NGuiInvGridCreativeMenu>();
		NGuiListItemGroup groups = w.Find("ListGroups").GetComponent<NGuiListItemGroup>();
		Assert.Equal("[All] [All Blocks] [All Items] Building", string.Join<NGuiListItem>(" ", groups.GetContent()));
		int all = grid.GetAllBlocks().Length + grid.GetAllItems().Length;
		Assert.Equal(all, grid.GetItemStack().Length);
		// One page button for each page of the grid's 20 cells; a click turns to its page.
		Assert.True(grid.PageButtons[1].gameObject.activeSelf);
		Assert.Equal(all > 40, grid.PageButtons[2].gameObject.activeSelf);
		grid.PageButtons[1].SendMessage("OnClick");
		Assert.Equal(1, grid.GetPage());

		// A group (in Data/Config/Groups) shows its items, a search what its text finds.
		groups.transform.Find("GridPanel/UIGrid").GetChild(3).SendMessage("OnClick");
		Assert.Equal(2, grid.GetItemStack().Length);
		Assert.Equal(ItemBase.GetItem("wood"), grid.GetItemStack()[1].itemValue);
		w.Find("edtSearch").GetComponent<UIInput>().value = "COBBLE";
		Assert.Equal(ItemBase.GetItem("cobblestone"), Assert.Single(grid.GetItemStack()).itemValue);
		Assert.Equal(-1, groups.SelectedListIndex);
		windows.Close(CreativeMenuWindow.WindowName);
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.CreativeMenu));
	}

	[Fact]
	public void CraftingListFollowsTheBagAndTheGridCraftsFromTheIngredientsLaidInIt()
	{
		EntityPlayerLocal player = this.EmptyBag();
		ItemValue stone = ItemBase.GetItem("smallStone");
		GUIWindowManager windows = this.game.GameManager.windowManager;
		windows.Open(CraftingWindow.WindowName, false);
		Transform w = Window(EnumNGUIWindow.Crafting);
		NGuiListCraftableItems list = w.Find("ListCrafted").GetComponent<NGuiListCraftableItems>();
		list.NGuiButtonOnClick(list.btnBuild);
		Func<Color> cobblestoneRow = delegate
		{
			foreach (NGuiListItem row in list.GetContent())
			{
				if (row.text == "cobblestone")
				{
					return row.color;
				}
			}
			throw new Exception("no row");
		};
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f, 1f), cobblestoneRow());
		NGuiInvGrid bag = Window(EnumNGUIWindow.Bag).Find("InvGridBag").GetComponent<NGuiInvGrid>();
		InventoryField stones = new InventoryField(stone, 4);
		bag.AddItemStack(ref stones, true);
		Assert.Equal(Color.white, cobblestoneRow());

		// The four stones, one in each of the recipe's cells, give a cobblestone; taking it uses them.
		NGuiInvGrid crafting = w.Find("InvGridCrafting").GetComponent<NGuiInvGrid>();
		NGuiInvGrid crafted = w.Find("InvGridCrafted").GetComponent<NGuiInvGrid>();
		PickUp(Slot(bag, 0));
		UICamera.currentTouchID = -2;
		foreach (int cell in new int[] { 4, 5, 7, 8 })
		{
			Slot(crafting, cell).SendMessage("OnClick");
		}
		Assert.Equal(new InventoryField(ItemBase.GetItem("cobblestone"), 1), crafted.GetItemStack()[0]);
		PickUp(Slot(crafted, 0));
		Assert.True(crafting.IsItemStackEmpty());
		Slot(bag, 2).SendMessage("OnClick");
		Assert.Equal(new InventoryField(ItemBase.GetItem("cobblestone"), 1), player.bag.GetSlots()[2]);

		// Crafted once, the recipe is known: its row turns to the crafted colour, and chosen with four stones in the
		// bag it lays them in the grid, whose cobblestone is taken as the first was.
		Assert.Contains("cobblestone", CraftingManager.AlreadyCraftedList);
		Assert.Equal(new Color(0f, 0.6f, 0f, 1f), cobblestoneRow());
		stones = new InventoryField(stone, 4);
		bag.AddItemStack(ref stones, true);
		Assert.Equal(Color.green, cobblestoneRow());
		list.transform.Find("GridPanel/UIGrid").GetChild(Array.FindIndex(list.GetContent(), _r => _r.text == "cobblestone")).SendMessage("OnClick");
		Assert.Equal(new InventoryField(ItemBase.GetItem("cobblestone"), 1), crafted.GetItemStack()[0]);
		Assert.True(bag.GetItemStack()[0].IsEmpty());
		PickUp(Slot(crafted, 0));
		Assert.True(crafting.IsItemStackEmpty());
		Slot(bag, 3).SendMessage("OnClick");
		windows.Close(CraftingWindow.WindowName);
		Assert.Equal(new InventoryField(ItemBase.GetItem("cobblestone"), 1), player.bag.GetSlots()[3]);
		Assert.True(player.bag.GetSlots()[0].IsEmpty());
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Bag));
	}

	// Drops a stack into the slot of a window's grid as the player does: from the bag, where it is put first.
	private void Give(NGuiInvGrid _grid, int _slot, ItemValue _item, int _count)
	{
		this.game.Player.bag.GetSlots()[0] = new InventoryField(_item, _count);
		NGuiInvGrid bag = Window(EnumNGUIWindow.Bag).Find("InvGridBag").GetComponent<NGuiInvGrid>();
		bag.UpdateContent();
		PickUp(Slot(bag, 0));
		Slot(_grid, _slot).SendMessage("OnClick");
	}

	[Fact]
	public void CampfireCooksAndForgeSmeltsWhileTheirFuelBurns()
	{
		EntityPlayerLocal player = this.game.Player;
		World world = this.game.GameManager.World;
		this.game.GameManager.ChunkProvider.GetChunk(0, 0);
		Vector3i pos = world.ChunkCache.GetChunkSync(0, 0).GetWorldPos() + new Vector3i(5, 120, 5);
		world.SetBlockRPC(pos, Block.GetBlockValueByName("campfire"));
		TileEntityCampfire campfire = (TileEntityCampfire)world.GetTileEntity(pos);
		Block.BlocksById[world.GetBlock(pos).type].TryExecuteActivation(0, world, 0, pos, world.GetBlock(pos), player);
		Transform w = Window(EnumNGUIWindow.Campfire);
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Campfire));
		this.Give(w.Find("InvFuel").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("wood"), 1);
		this.Give(w.Find("InvUtensil").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("cookingPot"), 1);
		this.Give(w.Find("InvInput").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("meatRaw"), 1);
		Assert.Equal("meatCooked", campfire.GetCurrentRecipe().GetName());
		w.Find("btnCook").SendMessage("OnClick");
		this.game.RunFrames(() => !campfire.GetOutput().IsEmpty());
		Assert.Equal(new InventoryField(ItemBase.GetItem("meatCooked"), 1), campfire.GetOutput());
		Assert.True(campfire.IsInputEmpty());
		Assert.True(campfire.IsBurning);
		Assert.Equal(campfire.GetOutput(), w.Find("InvOutput").GetComponent<NGuiInvGrid>().GetItemStack()[0]);

		// Cooked once, the recipe's row lays its raw meat from the bag in the campfire; after the window closes, a plant picked is in the bag.
		player.bag.GetSlots()[0] = new InventoryField(ItemBase.GetItem("meatRaw"), 1);
		NGuiList list = w.Find("ListCookable").GetComponent<NGuiList>();
		list.transform.Find("GridPanel/UIGrid").GetChild(Array.FindIndex(list.GetContent(), _r => _r.text == "meatCooked")).SendMessage("OnClick");
		Assert.False(campfire.IsInputEmpty());
		this.game.GameManager.windowManager.Close(CampfireWindowController.ControllerName);
		// Saved while it does not cook, its raw meat is read back with it.
		this.game.GameManager.SaveWorld();
		ChunkProviderDisc provider = new ChunkProviderDisc(new WorldFileHeader(), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName));
		World saved = new World();
		saved.Init(null, provider, null, null, false);
		provider.GetChunk(0, 0);
		Assert.False(((TileEntityCampfire)saved.GetTileEntity(pos)).IsInputEmpty());
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Campfire));
		Vector3i plant = new PlayerControlsTests(this.game.Dedicated, this.game).LookAtGround("pickupPlant");
		PlayerControlsTests.Press(EnumControls.Secondary);
		PlayerControlsTests.Press(EnumControls.Activate);
		this.game.RunFrames(() => world.GetBlock(plant).type == 0);
		Assert.Equal(new InventoryField(ItemBase.GetItem("plantFibers"), 1), player.bag.GetSlots()[0]);

		// The forge melts its input into the mold until the mold's item is cast.
		ItemValue ore = ItemBase.GetItem("stoneOre");
		ItemValue head = ItemBase.GetItem("stoneHead");
		ItemValue mold = ItemBase.GetItem("moldHead");
		pos += new Vector3i(2, 0, 0);
		Chunk chunk = world.ChunkCache.GetChunkSync(0, 0);
		TileEntityForge forge = new TileEntityForge(chunk);
		forge.localChunkPos = World.toBlock(pos);
		chunk.AddTileEntity(forge);
		this.game.GameManager.TELockServer(pos.x, pos.y, pos.z, forge.entityId, player.entityId);
		w = Window(EnumNGUIWindow.Forge);
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Forge));
		this.Give(w.Find("InvMold").GetComponent<NGuiInvGrid>(), 0, mold, 1);
		this.Give(w.Find("InvInput").GetComponent<NGuiInvGrid>(), 0, ore, 2);
		Assert.Equal(2, forge.GetInputWeight());
		this.Give(w.Find("InvFuel").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("wood"), 1);
		this.game.RunFrames(() => !forge.GetOutput().IsEmpty());
		Assert.Equal(new InventoryField(head, 1), forge.GetOutput());
		Assert.Equal(0, forge.GetInputWeight());
		Assert.True(forge.GetFuelLeft(0UL) > 0);
		this.game.GameManager.windowManager.Close(ForgeWindow.ForgeWindowName);
	}

	[Fact]
	public void CharacterWindowShowsStatsBuffsAndWhatIsWornWithItsProtection()
	{
		EntityPlayerLocal player = this.game.Player;
		player.Died = 2;
		player.KilledZombies = 5;
		// The inventory menu opens on crafting; its character tab shows the character window instead.
		GUIWindowManager windows = this.game.GameManager.windowManager;
		windows.Open(TabbedMenuWindow.InventoryWindowId, false);
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting));
		Window(EnumNGUIWindow.InventoryMenu).Find("btnCharacter").SendMessage("OnClick");
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting));
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Character));
		Transform w = Window(EnumNGUIWindow.Character);
		Assert.Equal(player.EntityName.ToUpper(), w.Find("lblPlayerName").GetComponent<UILabel>().text);
		Assert.Equal("2", w.Find("lblLivesLostValue").GetComponent<UILabel>().text);
		Assert.Equal("5", w.Find("lblZombieKillsValue").GetComponent<UILabel>().text);

		// A buff's icon, whose popup tells its time left, until it runs out.
		Transform buffs = w.Find("BuffGrid");
		MultiBuffClass buffClass = MultiBuffClass.NewClass("testCharacterBuff");
		buffClass.DurationMode = MultiBuffClass.EnumDurationMode.Manual;
		buffClass.FDuration = 3f;
		MultiBuffClassAction.Execute(Entity2.InvalidEntityId, buffClass, player, 1f, false);
		Assert.Equal(2, buffs.childCount);
		buffs.GetChild(1).SendMessage("OnHover", true);
		Assert.Contains("Time Left", NGuiWdwInfoPopup.Instance.Content);
		this.game.RunFrames(() => buffs.childCount == 1);

		// Worn in its slot, a helmet is the player's equipment and its protection shows.
		ItemValue helmet = ItemBase.GetItem("helmet");
		this.Give(w.Find("Equipment/InvGridHead").GetComponent<NGuiInvGrid>(), 0, helmet, 1);
		Assert.Equal(helmet, player.equipment.GetSlotItem(EnumEquipmentSlot.Head));
		Assert.Equal("25", w.Find("lblProtection0_" + (int)EnumArmorTypes.Melee).GetComponent<UILabel>().text);
		Assert.Equal("5", w.Find("lblProtection7_" + (int)EnumArmorTypes.Melee).GetComponent<UILabel>().text);
		windows.Close(TabbedMenuWindow.InventoryWindowId);
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Character));
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Bag));
	}

	private static string Rows(NGuiList _list)
	{
		return string.Join<NGuiListItem>(" ", _list.GetContent());
	}

	[Fact]
	public void EditorsOfAWorldEditRecipesAndTheCampfiresPerUtensil()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		string file = GameUtils.GetRelativePath("Data/Config") + "/recipes.xml";
		string recipes = File.ReadAllText(file);
		GameStats.Set(EnumGameStats.GameModeId, (int)EnumGameMode.EditWorld);
		try
		{
			// A new recipe: the I key's window, its crafting tab (the editor in a world's editing), an output on the
			// placeholder row, its ingredient in the grid, saved.
			PlayerControlsTests.Press(EnumControls.Inventory);
			Window(EnumNGUIWindow.InventoryMenu).Find("btnCrafting").SendMessage("OnClick");
			Transform w = Window(EnumNGUIWindow.CraftingEditor);
			NGuiListEditableRecipes list = w.Find("ListRecipes").GetComponent<NGuiListEditableRecipes>();
			Assert.Equal("<new item> cobblestone stick", Rows(list));
			list.transform.Find("GridPanel/UIGrid").GetChild(0).SendMessage("OnClick");
			this.Give(w.Find("InvGridCrafting").GetComponent<NGuiInvGrid>(), 4, ItemBase.GetItem("stick"), 1);
			this.Give(w.Find("InvGridCrafted").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("wood"), 1);
			Assert.Equal("<new item> cobblestone stick wood", Rows(list));
			w.Find("btnSave").SendMessage("OnClick");
			// The next start loads the file saved, with every recipe.
			int count = CraftingManager.GetAllRecipes().Length;
			CraftingManager.ClearAllRecipes();
			Assert.True(RecipesFromXml.LoadRecipies(new XmlLoader(GameUtils.GetRelativePath("Data/Config"), "recipes.xml")));
			Assert.Equal(count, CraftingManager.GetAllRecipes().Length);
			Recipe wood = Assert.Single(CraftingManager.GetRecipes("wood"));
			Assert.Equal(new InventoryField(ItemBase.GetItem("stick"), 1), wood.ingredients[new Vector2i(0, 0)]);
			windows.Close(TabbedMenuWindow.InventoryWindowId);

			// The campfire's editor lists the recipes of the utensil put in.
			World world = this.game.GameManager.World;
			this.game.GameManager.ChunkProvider.GetChunk(0, 0);
			Vector3i pos = world.ChunkCache.GetChunkSync(0, 0).GetWorldPos() + new Vector3i(9, 120, 9);
			world.SetBlockRPC(pos, Block.GetBlockValueByName("campfire"));
			Block.BlocksById[world.GetBlock(pos).type].TryExecuteActivation(0, world, 0, pos, world.GetBlock(pos), this.game.Player);
			w = Window(EnumNGUIWindow.CampfireEditor);
			NGuiListCookableItemsEditor cooking = w.Find("ListCookable").GetComponent<NGuiListCookableItemsEditor>();
			Assert.Equal("<new item>", Rows(cooking));
			this.Give(w.Find("InvUtensil").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("cookingPot"), 1);
			Assert.Equal("<new item> meatCooked", Rows(cooking));
			// Another utensil swapped in while a recipe is selected leaves that recipe's ingredients as they are; the pot
			// taken out goes back to the bag.
			cooking.transform.Find("GridPanel/UIGrid").GetChild(1).SendMessage("OnClick");
			this.Give(w.Find("InvUtensil").GetComponent<NGuiInvGrid>(), 0, ItemBase.GetItem("stick"), 1);
			Assert.Equal("<new item>", Rows(cooking));
			cooking.transform.Find("GridPanel/UIGrid").GetChild(0).SendMessage("OnClick");
			Slot(Window(EnumNGUIWindow.Bag).Find("InvGridBag").GetComponent<NGuiInvGrid>(), 0).SendMessage("OnClick");
			Assert.Equal(1, Assert.Single(CraftingManager.GetRecipes("meatCooked")).ingredients.Count);
			windows.Close(CampfireWindowController.ControllerName);
		}
		finally
		{
			GameStats.Set(EnumGameStats.GameModeId, 0);
			File.WriteAllText(file, recipes);
			CraftingManager.ClearAllRecipes();
			RecipesFromXml.LoadRecipies(new XmlLoader(GameUtils.GetRelativePath("Data/Config"), "recipes.xml"));
		}
	}

	private static void Press(KeyCode _key)
	{
		Input.keysDown.Add(_key);
		PlayerLoop.RunFrame();
		Input.keysDown.Remove(_key);
	}

	[Fact]
	public void InGameMenuOpensOnEscapeAndSavesAndF7HidesTheHud()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		this.game.RunFrames(() => Window(EnumNGUIWindow.DayAndTime).GetComponent<UILabel>().text.StartsWith("Day: "));
		Press(KeyCode.Escape);
		Assert.True(windows.IsWindowOpen(InGameMenuWindow.InGameMenuWindowId));
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.InGameMenu));
		World world = this.game.GameManager.World;
		this.game.GameManager.ChunkProvider.GetChunk(0, 0);
		Chunk chunk = world.ChunkCache.GetChunkSync(0, 0);
		world.SetBlockRPC(chunk.GetWorldPos() + new Vector3i(1, 130, 1), Block.GetBlockValueByName("cobblestone"));
		Assert.True(chunk.isModified);
		Window(EnumNGUIWindow.InGameMenu).Find("btnSave").SendMessage("OnClick");
		Assert.False(chunk.isModified);
		Press(KeyCode.Escape);
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.InGameMenu));

		Press(KeyCode.F7);
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.QuickAccess));
		Press(KeyCode.F7);
		Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.QuickAccess));
	}

	[Fact]
	public void TheTalkIndicatorShowsWhilePushToTalkIsHeldOnlyWithVoiceChatOn()
	{
		KeyCode talk = CustomInputs.Instance.inputKey[Array.IndexOf(CustomInputs.Instance.DescriptionString, EnumControls.PushToTalk.ToString())];
		Input.keysHeld.Add(talk);
		try
		{
			GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, true);
			PlayerLoop.RunFrame();
			Assert.True(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.VoiceTalkEnabled));
			GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, false);
			PlayerLoop.RunFrame();
			Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.VoiceTalkEnabled));
		}
		finally
		{
			Input.keysHeld.Remove(talk);
			GamePrefs.Set(EnumGamePrefs.OptionsVoiceChatEnabled, true);
		}
		PlayerLoop.RunFrame();
		Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.VoiceTalkEnabled));
	}

	// The tile-entity info window that GameManager registers: its Ok button closes it.
	[Fact]
	public void TileEntityInfoWindowClosesOnOk()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		windows.Open(TileEntityInfoWindow.InfoWindowName, false);
		Assert.True(windows.IsWindowOpen(TileEntityInfoWindow.InfoWindowName));
		GUI.clicked = "Ok";
		this.game.RunFrames(() => !windows.IsWindowOpen(TileEntityInfoWindow.InfoWindowName));
	}
}
