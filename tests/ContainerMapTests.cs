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

	// A stone dropped on the head slot, which takes no stone, goes back to the bag's slot when the window closes.
	[Fact]
	public void ARefusedStackGoesBackWhereItCameFrom()
	{
		EntityPlayerLocal player = this.game.Player;
		ItemValue stone = ItemBase.GetItem("smallStone");
		player.bag.GetSlots()[4] = new InventoryField(stone, 7);
		GUIWindowManager windows = this.game.GameManager.windowManager;
		windows.Open(TabbedMenuWindow.InventoryWindowId, false);
		Window(EnumNGUIWindow.InventoryMenu).Find("btnCharacter").SendMessage("OnClick");
		Transform bag = Window(EnumNGUIWindow.Bag).Find("InvGridBag");
		bag.GetComponent<NGuiInvGrid>().UpdateContent();
		UICamera.currentTouchID = -1;
		NGuiDragAndDropContainer.GetDragAndDropItem(Slot(bag, 4)).SendMessage("OnPress", true);
		Slot(Window(EnumNGUIWindow.Character).Find("Equipment/InvGridHead"), 0).SendMessage("OnClick");
		windows.Close(TabbedMenuWindow.InventoryWindowId);
		PlayerLoop.RunFrame();
		Assert.Equal(new InventoryField(stone, 7), player.bag.GetSlots()[4]);
		Assert.Equal(ItemValue.None, player.equipment.GetSlotItem(EnumEquipmentSlot.Head));
		Assert.Null(UnityEngine.Object.FindObjectOfType<EntityItem>());
	}
}
