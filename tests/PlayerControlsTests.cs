using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The local player's controls in a local game (see HudInventoryTests.LocalGame): each by the key
/// CustomInputs binds to it, pressed on the input stand-in for a frame, with the items of items.xml.
/// </summary>
[Collection("Game")]
public class PlayerControlsTests : IClassFixture<HudInventoryTests.LocalGame>
{
	private HudInventoryTests.LocalGame game;

	public PlayerControlsTests(GameFixture _dedicated, HudInventoryTests.LocalGame _game)
	{
		this.game = _game;
		this.game.Dedicated = _dedicated;
	}

	internal static KeyCode Key(EnumControls _control)
	{
		return CustomInputs.Instance.inputKey[Array.IndexOf(CustomInputs.Instance.DescriptionString, _control.ToString())];
	}

	// The control's key goes down and is held for a frame, then comes up in the next.
	internal static void Press(EnumControls _control)
	{
		KeyCode key = Key(_control);
		Input.keysDown.Add(key);
		Input.keysHeld.Add(key);
		PlayerLoop.RunFrame();
		Input.keysDown.Remove(key);
		Input.keysHeld.Remove(key);
		Input.keysUp.Add(key);
		PlayerLoop.RunFrame();
		Input.keysUp.Remove(key);
	}

	// The local player, holding the stack in its first belt slot, ready to attack with it and looking along +z.
	private EntityPlayerLocal Hold(string _item, int _count)
	{
		EntityPlayerLocal player = this.game.Player;
		player.inventory.holdingItemIdx = 0;
		player.inventory.SetItem(0, ItemBase.GetItem(_item), _count);
		player.SetRotation(Vector3.zero);
		player.Motion = Vector3.zero;
		ItemAction attack = player.inventory.holdingItem.AttackAction;
		this.game.RunFrames(() => attack == null || attack.IsReady(player.inventory.holdingItemData.attackActionData));
		return player;
	}

	private static bool IsShowing(EnumNGUIWindow _wdw)
	{
		return NGUIWindowManager.Instance.IsShowing(_wdw);
	}

	[Fact]
	public void InventoryMapAndCreativeKeysOpenAndCloseTheirWindowsAndChatTakesTheKeys()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		EnumControls[] keys = { EnumControls.Inventory, EnumControls.Map, EnumControls.Creative };
		EnumNGUIWindow[] opened = { EnumNGUIWindow.InventoryMenu, EnumNGUIWindow.Map, EnumNGUIWindow.CreativeMenu };
		for (int i = 0; i < keys.Length; i++)
		{
			Press(keys[i]);
			Assert.True(IsShowing(opened[i]));
			// Another window's key does nothing while this one is open.
			Press(keys[(i + 1) % keys.Length]);
			Assert.False(IsShowing(opened[(i + 1) % keys.Length]));
			Press(keys[i]);
			Assert.False(IsShowing(opened[i]));
		}

		// While the chat is open, keys are typed into it.
		Press(EnumControls.Chat);
		Assert.True(windows.IsWindowOpen(ChatWindow.WindowName));
		Press(EnumControls.Inventory);
		Assert.False(IsShowing(EnumNGUIWindow.InventoryMenu));
		windows.Close(ChatWindow.WindowName);
	}

	[Fact]
	public void MovementKeysWalkTheWayThePlayerFacesRunFasterAndJump()
	{
		EntityPlayerLocal player = this.Hold("club", 1);
		this.game.RunFrames(() => player.onGround);
		Vector3 start = player.position;
		Func<EnumControls, float> walk = delegate(EnumControls _control)
		{
			Input.keysHeld.Add(Key(_control));
			Vector3 from = player.position;
			ulong end = GameClient.Instance.TotalTicks + 20;
			this.game.RunFrames(() => GameClient.Instance.TotalTicks >= end);
			Input.keysHeld.Remove(Key(_control));
			return new Vector2(player.position.x - from.x, player.position.z - from.z).magnitude;
		};
		float walked = walk(EnumControls.Forward);
		Assert.True(player.position.z > start.z + 0.5f && Math.Abs(player.position.x - start.x) < 0.01f);
		Input.keysHeld.Add(Key(EnumControls.Run));
		float ran = walk(EnumControls.Right);
		Input.keysHeld.Remove(Key(EnumControls.Run));
		Assert.True(player.position.x > start.x + 0.5f && ran > walked * 1.5f);

		// A jump lifts it off the ground, and it falls back.
		float ground = player.position.y;
		Input.keysHeld.Add(Key(EnumControls.Jump));
		this.game.RunFrames(() => player.position.y > ground + 0.5f);
		Input.keysHeld.Remove(Key(EnumControls.Jump));
		this.game.RunFrames(() => player.onGround && player.position.y == ground);
	}

	[Fact]
	public void PrimaryHitsTheLivingEntityInFrontWithTheHeldWeaponButNotOneBehindABlock()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.Hold("club", 1);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombie01"), player.position + new Vector3(0f, 0.5f, 1.2f), Vector3.zero);
		world.SpawnEntityInWorld(zombie, true);
		int health = zombie.Health;
		Press(EnumControls.Primary);
		Assert.Equal(health - 20, zombie.Health);
		// A block between the player's eyes and the zombie takes the blow.
		Vector3i wall = World.worldToBlockPos(this.Hold("club", 1).getHeadPosition() + new Vector3(0f, 0f, 1f));
		world.SetBlockRPC(wall, Block.GetBlockValueByName("cobblestone"));
		zombie.SetPosition(player.position + new Vector3(0f, 0.5f, 1.9f));
		Press(EnumControls.Primary);
		Assert.Equal(health - 20, zombie.Health);
		Assert.Equal(10, world.GetBlock(wall).damage);
		world.SetBlockRPC(wall, BlockValue.Air);
		this.game.GameManager.RemoveEntityServer(zombie.entityId);
	}

	// The debug menu's "Kill me", in the in-game menu that Escape opens once the console's debugmenu turned it on.
	private void KillMe()
	{
		this.game.GameManager.m_GUIConsole.QueueCommand("debugmenu");
		this.game.RunFrames(() => GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
		Input.keysDown.Add(KeyCode.Escape);
		PlayerLoop.RunFrame();
		Input.keysDown.Remove(KeyCode.Escape);
		GUI.clicked = "Kill me";
		this.game.RunFrames(() => this.game.Player.IsDead());
		this.game.GameManager.m_GUIConsole.QueueCommand("debugmenu");
		this.game.RunFrames(() => !GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
	}

	// The player after a death as the other tests find it: alive, with empty hands, its backpack taken.
	private void Revive()
	{
		EntityPlayerLocal player = this.game.Player;
		player.Stats.Health.Value = player.Stats.Health.Max;
		if (!player.GetDroppedBackpackPosition().Equals(Vector3i.zero))
		{
			this.game.GameManager.World.SetBlockRPC(player.GetDroppedBackpackPosition(), BlockValue.Air);
		}
		player.inventory.SetItem(0, InventoryField.Empty);
		player.bag.GetSlots()[3] = InventoryField.Empty;
	}

	[Fact]
	public void AZombieTheClubKillsCountsForThePlayerAndThePlayersDeathForHim()
	{
		EntityPlayerLocal player = this.Hold("club", 1);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombie01"), player.position + new Vector3(0f, 0.5f, 1.2f), Vector3.zero);
		this.game.GameManager.World.SpawnEntityInWorld(zombie, true);
		zombie.Health = 20;
		int kills = player.KilledZombies;
		int died = player.Died;
		try
		{
			Press(EnumControls.Primary);
			Assert.True(zombie.IsDead());
			Assert.Equal(kills + 1, player.KilledZombies);
			this.KillMe();
			Assert.Equal(died + 1, player.Died);
		}
		finally
		{
			this.Revive();
			this.game.GameManager.RemoveEntityServer(zombie.entityId);
		}
	}

	// With DropOnDeath "all" the belt and the bag go into a backpack where the player died, which the map shows until
	// it is taken; with "delete all" they are gone.
	[Fact]
	public void AtThePlayersDeathWhatDropOnDeathNamesGoesIntoABackpackOrIsDeleted()
	{
		EntityPlayerLocal player = this.Hold("club", 1);
		player.bag.GetSlots()[3] = new InventoryField(ItemBase.GetItem("stick"), 5);
		this.game.RunFrames(() => player.onGround);
		Vector3i pos = player.GetBlockPosition();
		World world = this.game.GameManager.World;
		int drop = GamePrefs.GetInt(EnumGamePrefs.DropOnDeath);
		try
		{
			GamePrefs.Set(EnumGamePrefs.DropOnDeath, 0);
			this.KillMe();
			Assert.Equal("backpack", Block.BlocksById[world.GetBlock(pos).type].GetBlockName());
			InventoryField[] items = ((SecureTileEntity2)world.GetTileEntity(pos)).GetItems();
			Assert.Equal(new InventoryField(ItemBase.GetItem("club"), 1), items[0]);
			Assert.Equal(new InventoryField(ItemBase.GetItem("stick"), 5), items[8 + 3]);
			Assert.True(player.inventory.GetItem(0).IsEmpty() && player.bag.GetSlots()[3].IsEmpty());
			Assert.Equal(pos, player.GetDroppedBackpackPosition());
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Map);
			this.game.RunFrames(() => Array.Exists(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).GetComponentsInChildren<UISprite>(), _s => _s.spriteName == "map_droppedbackpack"));
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Map);
			world.SetBlockRPC(pos, BlockValue.Air);
			Assert.Equal(Vector3i.zero, player.GetDroppedBackpackPosition());
			Assert.Empty(world.objectsOnMap.GetList(EnumMapObjectType.DroppedBackpack));

			this.Revive();
			this.Hold("club", 1);
			GamePrefs.Set(EnumGamePrefs.DropOnDeath, 3);
			this.KillMe();
			Assert.True(player.inventory.GetItem(0).IsEmpty());
			Assert.Equal(Vector3i.zero, player.GetDroppedBackpackPosition());
			Assert.NotEqual("backpack", Block.BlocksById[world.GetBlock(pos).type].GetBlockName());
		}
		finally
		{
			GamePrefs.Set(EnumGamePrefs.DropOnDeath, drop);
			this.Revive();
		}
	}

	// Activate on the backpack the player dropped at its death opens it in the loot window, whose Take All gives what
	// it holds back into the bag and belt.
	[Fact]
	public void ActivateOpensTheDroppedBackpackAndTakeAllGivesItsItemsBack()
	{
		EntityPlayerLocal player = this.Hold("club", 1);
		player.bag.GetSlots()[3] = new InventoryField(ItemBase.GetItem("stick"), 5);
		this.game.RunFrames(() => player.onGround);
		int drop = GamePrefs.GetInt(EnumGamePrefs.DropOnDeath);
		try
		{
			GamePrefs.Set(EnumGamePrefs.DropOnDeath, 0);
			this.KillMe();
			SecureTileEntity2 backpack = (SecureTileEntity2)this.game.GameManager.World.GetTileEntity(player.GetDroppedBackpackPosition());
			player.Stats.Health.Value = player.Stats.Health.Max;
			player.SetRotation(new Vector3(90f, 0f, 0f));
			Press(EnumControls.Activate);
			this.game.RunFrames(() => IsShowing(EnumNGUIWindow.LootContainer));
			NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.LootContainer).Find("ButtonTakeAll").SendMessage("OnClick");
			this.game.RunFrames(() => !IsShowing(EnumNGUIWindow.LootContainer));
			Assert.True(backpack.IsEmpty());
			Assert.Contains(new InventoryField(ItemBase.GetItem("club"), 1), player.bag.GetSlots());
			Assert.Contains(new InventoryField(ItemBase.GetItem("stick"), 5), player.bag.GetSlots());
		}
		finally
		{
			GamePrefs.Set(EnumGamePrefs.DropOnDeath, drop);
			this.Revive();
		}
	}

	[Fact]
	public void SecondaryEatsAndDrinksTheHeldFoodIntoThePlayersStats()
	{
		EntityPlayerLocal player = this.Hold("meatCooked", 2);
		player.foodLevel.Value = 50f;
		Press(EnumControls.Secondary);
		Assert.Equal(75f, player.foodLevel.Value);
		Assert.Equal(1, player.inventory.GetItem(0).count);
		this.Hold("bottledWater", 1);
		player.waterLevel.Value = 80f;
		Press(EnumControls.Secondary);
		Assert.Equal(100f, player.waterLevel.Value);
		Assert.True(player.inventory.GetItem(0).IsEmpty());
	}

	// Cooked meat's buff (items.xml) goes to the player who eats it, a zombie hand's to the player it hits.
	[Fact]
	public void EatingAndAZombiesBlowGiveTheBuffsOfTheirItemActions()
	{
		EntityPlayerLocal player = this.Hold("meatCooked", 1);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombie01"), player.position + new Vector3(0f, 0f, 1.5f), new Vector3(0f, 180f, 0f));
		try
		{
			Press(EnumControls.Secondary);
			Assert.NotNull(MultiBuff.FindExisingBuff(player.Stats, "wellFed"));
			this.game.GameManager.World.SpawnEntityInWorld(zombie, true);
			Time.timeScale = 20f;
			this.game.RunFrames(() => MultiBuff.FindExisingBuff(player.Stats, "bleeding") != null);
		}
		finally
		{
			Time.timeScale = 1f;
			this.game.GameManager.RemoveEntityServer(zombie.entityId);
			player.Stats.Debuff("wellFed");
			player.Stats.Debuff("bleeding");
			player.Stats.Health.Value = player.Stats.Health.Max;
		}
	}

	[Fact]
	public void DropThrowsTheHeldStackIntoTheWorld()
	{
		EntityPlayerLocal player = this.Hold("smallStone", 7);
		Press(EnumControls.Drop);
		Assert.True(player.inventory.GetItem(0).IsEmpty());
		EntityItem dropped = UnityEngine.Object.FindObjectOfType<EntityItem>();
		Assert.Equal(new InventoryField(ItemBase.GetItem("smallStone"), 7), dropped.itemStack);
		this.game.GameManager.RemoveEntityServer(dropped.entityId);
	}

	[Fact]
	public void ReloadLoadsTheHeldGunFromTheBagAndEachShotUsesARound()
	{
		EntityPlayerLocal player = this.Hold("pistol", 1);
		player.bag.GetSlots()[4] = new InventoryField(ItemBase.GetItem("bullet"), 15);
		Press(EnumControls.Primary);
		Assert.Equal(0, player.inventory.GetItem(0).itemValue.meta);
		Press(EnumControls.Reload);
		Assert.Equal(10, player.inventory.GetItem(0).itemValue.meta);
		Assert.Equal(5, player.bag.GetSlots()[4].count);
		Press(EnumControls.Primary);
		Assert.Equal(9, player.inventory.GetItem(0).itemValue.meta);
		player.bag.GetSlots()[4].Clear();
	}

	[Fact]
	public void ToggleFlashlightSwitchesTheHeldFlashlight()
	{
		EntityPlayerLocal player = this.Hold("flashlight", 1);
		ItemBase flashlight = player.inventory.holdingItem;
		Press(EnumControls.ToggleFlashlight);
		Assert.True(flashlight.IsActivated(player.inventory.GetItem(0).itemValue));
		Press(EnumControls.ToggleFlashlight);
		Assert.False(flashlight.IsActivated(player.inventory.GetItem(0).itemValue));
	}

	[Fact]
	public void BeltKeysHoldTheirSlotWhichTheBeltMarks()
	{
		EntityPlayerLocal player = this.Hold("club", 1);
		player.inventory.SetItem(2, ItemBase.GetItem("flashlight"), 1);
		Transform marker = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.QuickAccess).Find("HighlightSlot");
		float first = marker.localPosition.x;
		Press(EnumControls.Belt3);
		Assert.Equal(ItemBase.GetItem("flashlight").type, player.inventory.holdingItemItemValue.type);
		Assert.Equal(first + 280f, marker.localPosition.x);
		Press(EnumControls.Belt1);
		Assert.Equal(0, player.inventory.holdingItemIdx);
		player.inventory.SetItem(2, InventoryField.Empty);
	}

	// The local player standing on the ground where it started, holding the item and looking down at
	// the ground in front of it: the place that Secondary puts a block at.
	internal Vector3i LookAtGround(string _item)
	{
		EntityPlayerLocal player = this.Hold(_item, 2);
		player.SetRotation(new Vector3(60f, 0f, 0f));
		this.game.RunFrames(() => player.onGround);
		PlayerLoop.RunFrame();
		Assert.True(player.inventory.holdingItemData.hitInfo.bHitValid);
		return player.inventory.holdingItemData.hitInfo.blockPosOutside;
	}

	[Fact]
	public void SecondaryPlacesTheHeldBlockOnTheFaceLookedAt()
	{
		Vector3i pos = this.LookAtGround("cobblestone");
		Press(EnumControls.Secondary);
		Assert.Equal(Block.GetBlockValueByName("cobblestone").type, this.game.GameManager.World.GetBlock(pos).type);
		Assert.Equal(1, this.game.Player.inventory.GetItem(0).count);
		this.game.GameManager.World.SetBlockRPC(pos, BlockValue.Air);
	}

	// The player stands a tenth into its block along z, where the point 1.75 along its look is still in its own
	// block and the one at 2 is in the ground under the block it puts down: the club's blow lands on that block.
	[Fact]
	public void SecondaryWithTheHammerRepairsTheBlockLookedAt()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		player.SetPosition(new Vector3(player.position.x, player.position.y, Mathf.Floor(player.position.z) + 0.1f));
		Vector3i pos = this.LookAtGround("cobblestone");
		Press(EnumControls.Secondary);
		this.Hold("club", 1).SetRotation(new Vector3(60f, 0f, 0f));
		Press(EnumControls.Primary);
		Assert.Equal(10, world.GetBlock(pos).damage);
		this.Hold("hammer", 1).SetRotation(new Vector3(60f, 0f, 0f));
		Press(EnumControls.Secondary);
		Assert.Equal(0, world.GetBlock(pos).damage);
		world.SetBlockRPC(pos, BlockValue.Air);
	}

	[Fact]
	public void ActivateOpensTheCampfireLookedAtThroughItsRadialMenu()
	{
		Vector3i pos = this.LookAtGround("campfire");
		Press(EnumControls.Secondary);
		Press(EnumControls.Activate);
		this.game.RunFrames(() => IsShowing(EnumNGUIWindow.Campfire));
		Assert.False(IsShowing(EnumNGUIWindow.RadialMenu));
		this.game.GameManager.windowManager.Close(CampfireWindowController.ControllerName);
		this.game.GameManager.World.SetBlockRPC(pos, BlockValue.Air);
	}

	// The player, turned round, puts the bed before it, its foot under itself.
	private Vector3i PlaceBed()
	{
		this.Hold("bed", 1).SetRotation(new Vector3(60f, 180f, 0f));
		PlayerLoop.RunFrame();
		Vector3i bed = this.game.Player.inventory.holdingItemData.hitInfo.blockPosOutside;
		Press(EnumControls.Secondary);
		return bed;
	}

	// Worn nearly to breaking, the foot of the bed the player put down and then the bed go at a hit of the club (each
	// dropping itself), and the bed's spawn point with it.
	[Fact]
	public void PrimaryBreaksTheBedsFootThenTheBed()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		Vector3i bed = this.PlaceBed();
		Vector3i foot = bed + new Vector3i(0, 0, 1);
		Assert.Equal(Block.GetBlockValueByName("bedFoot").type, world.GetBlock(foot).type);
		Assert.Contains(bed, player.SpawnPoints);
		foreach (Vector3i pos in new Vector3i[] { foot, bed })
		{
			BlockValue worn = world.GetBlock(pos);
			worn.damage = 250;
			world.SetBlockRPC(pos, worn);
			this.Hold("club", 1).SetRotation(new Vector3((pos == foot) ? 90f : 60f, 180f, 0f));
			Press(EnumControls.Primary);
			Assert.Equal(0, world.GetBlock(pos).type);
		}
		Assert.DoesNotContain(bed, player.SpawnPoints);
		foreach (EntityItem dropped in UnityEngine.Object.FindObjectsOfType(typeof(EntityItem)))
		{
			this.game.GameManager.RemoveEntityServer(dropped.entityId);
		}
	}

	// The player who put its bed down dies away from it; once the respawn delay has passed it is back at the bed,
	// alive, its health and stats full.
	[Fact]
	public void ADeadPlayerComesBackAtItsBedAfterTheDelay()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		Vector3i bed = this.PlaceBed();
		player.SetPosition(player.position + new Vector3(4f, 1f, 0f));
		player.foodLevel.Value = 30f;
		// The compass panel, whose minimap knows the bed, shows once the game runs.
		this.game.RunFrames(() => player.onGround && NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.PanelCompass));
		try
		{
			this.KillMe();
			ulong died = GameClient.Instance.TotalTicks;
			this.game.RunFrames(() => !player.IsDead());
			Assert.True(GameClient.Instance.TotalTicks - died >= 100);
			Assert.True((player.position - bed.ToVector3()).magnitude < 0.01f);
			Assert.Equal(player.GetMaxHealth(), player.Health);
			Assert.Equal(100f, player.foodLevel.Value);
		}
		finally
		{
			world.SetBlockRPC(bed + new Vector3i(0, 0, 1), BlockValue.Air);
			world.SetBlockRPC(bed, BlockValue.Air);
			this.Revive();
		}
	}

	// Walking into spikes hurts the player by their damage; walking onto a landmine sets it off, and its blast hurts.
	[Fact]
	public void WalkingIntoSpikesHurtsAndOntoALandmineSetsItOff()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		Vector3 start = player.position;
		foreach (string name in new string[] { "spikesCountdown", "landmine" })
		{
			Vector3i pos = this.LookAtGround(name);
			Press(EnumControls.Secondary);
			player.SetRotation(Vector3.zero);
			Input.keysHeld.Add(Key(EnumControls.Forward));
			try
			{
				this.game.RunFrames(() => player.Health < 100);
			}
			finally
			{
				Input.keysHeld.Remove(Key(EnumControls.Forward));
			}
			Assert.Equal((name == "landmine") ? 20 : 95, player.Health);
			world.SetBlockRPC(pos, BlockValue.Air);
			player.Health = 100;
			player.SetPosition(start);
		}
	}
}

/// <summary>
/// A local game of its own, whose bag window is never opened (the other controls' tests open it).
/// </summary>
[Collection("Game")]
public class FirstPickupTests : IClassFixture<HudInventoryTests.LocalGame>
{
	private HudInventoryTests.LocalGame game;

	private PlayerControlsTests controls;

	public FirstPickupTests(GameFixture _dedicated, HudInventoryTests.LocalGame _game)
	{
		this.game = _game;
		this.controls = new PlayerControlsTests(_dedicated, _game);
	}

	// Activate on a pickup plant takes its harvest into the bag, never opened yet, and the plant away.
	[Fact]
	public void ActivatePicksThePlantLookedAt()
	{
		World world = this.game.GameManager.World;
		EntityPlayerLocal player = this.game.Player;
		Vector3i pos = this.controls.LookAtGround("pickupPlant");
		PlayerControlsTests.Press(EnumControls.Secondary);
		PlayerControlsTests.Press(EnumControls.Activate);
		this.game.RunFrames(() => world.GetBlock(pos).type == 0);
		ItemValue fibers = ItemBase.GetItem("plantFibers");
		Assert.Equal(1, Array.Find(player.bag.GetSlots(), _s => _s.itemValue.Equals(fibers)).count);
	}
}
