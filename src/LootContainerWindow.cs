/*
 * Runs the timed opening of a loot container. SetLootContainer must supply the container before
 * OnOpen, which starts a countdown and shows a timer panel. UpdateTimer is called repeatedly: it
 * updates the progress bar and label, then opens the container grid and the bag when the countdown
 * ends or the container was touched. Being attacked while the timer shows cancels the open.
 * OnClose plays the close sound, detaches the grid, closes the panels, marks the container
 * modified and passes its position to TEUnlockServer.
 */
using UnityEngine;

public class LootContainerWindow : GuiWindow
{
	public static string WindowName = typeof(LootContainerWindow).Name;

	/// <summary>
	/// The container being opened, set by SetLootContainer. UpdateTimer does nothing while it is
	/// null, and OnOpen and OnClose read it directly.
	/// </summary>
	private TileEntityLootContainer timerTimeOut;

	private string lootContainerName;

	private bool isVisible;

	/// <summary>
	/// Seconds left before the container opens. UpdateTimer counts it down, and zero or less means
	/// the wait is over.
	/// </summary>
	private float diplayTimeStamp;

	private Transform timer;

	private UISprite timeProgressBar;

	private UILabel lblTileContainer;

	private UILabel lblTime;

	/// <summary>
	/// Set when an attack cancels the timer, so that OnClose keeps the container's bTouched flag.
	/// </summary>
	private bool bCancel;

	private GameManager gameManager;

	public LootContainerWindow(GameManager _gm)
		: base(WindowName, 0, 0, _hasCaption: false)
	{
		diplayTimeStamp = 0f;
		gameManager = _gm;
	}

	public override void DrawContent(bool _inputActive)
	{
	}

	public override void UpdateTimer()
	{
		if (timerTimeOut == null)
		{
			return;
		}
		// A positive hasBeenAttackedTime while the timer shows hides the timer and marks the open
		// as canceled. isVisible then stays false, so the countdown stops.
		if (gameManager.World.GetLocalPlayer() != null && gameManager.World.GetLocalPlayer().hasBeenAttackedTime > 0 && isVisible)
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
			isVisible = false;
			bCancel = true;
		}
		if (isVisible)
		{
			// A container with bWasTouched set opens at once, without waiting out the timer.
			if (timerTimeOut.bWasTouched || diplayTimeStamp <= 0f)
			{
				diplayTimeStamp = 0f;
				OpenContainer();
			}
			else
			{
				if ((bool)timer)
				{
					if (!timeProgressBar)
					{
						timeProgressBar = timer.FindChild("Sprite").GetComponent<UISprite>();
					}
					if (!lblTileContainer)
					{
						lblTileContainer = timer.FindChild("Title/UILabel").GetComponent<UILabel>();
					}
					if (!lblTime)
					{
						lblTime = timer.FindChild("UILabelTimeLeft").GetComponent<UILabel>();
					}
					// Fill is the remaining time over the full open time, which is doubled while
					// crouching. Example: open time 4 s standing with 3 s left gives 0.75.
					timeProgressBar.fillAmount = diplayTimeStamp / ((!gameManager.World.GetLocalPlayer().Crouching) ? timerTimeOut.GetOpenTime() : (timerTimeOut.GetOpenTime() * 2f));
					lblTileContainer.text = lootContainerName;
					// Remaining seconds are shown rounded to two decimals; for example, 2.4567
					// shows as 2.46.
					lblTime.text = System.Math.Round((decimal)diplayTimeStamp, 2).ToString();
				}
				diplayTimeStamp -= Time.deltaTime;
			}
		}
	}

	public TileEntityLootContainer GetLootContainer()
	{
		return timerTimeOut;
	}

	public void SetLootContainer(string _lootContainerName, TileEntityLootContainer _te)
	{
		timerTimeOut = _te;
		lootContainerName = _lootContainerName;
	}

	protected void OpenContainer()
	{
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.LootContainer);
		if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
		{
			NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(lootContainerName, timerTimeOut);
		}
		windowManager.OpenBag(_bKeyboardOpening: false);
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
		isVisible = false;
	}

	public override void OnOpen()
	{
		bCancel = false;
		if (LootContainer.lootList[timerTimeOut.lootListIndex].soundOpen != null)
		{
			gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), LootContainer.lootList[timerTimeOut.lootListIndex].soundOpen);
		}
		// Crouching lengthens the wait by half, so an open time of 4 s becomes 6 s.
		diplayTimeStamp = ((!gameManager.World.GetLocalPlayer().Crouching) ? timerTimeOut.GetOpenTime() : (timerTimeOut.GetOpenTime() * 1.5f));
		// A LootTimer game stat of 0 makes the open instant and 2 halves the wait; any other value
		// keeps it unchanged.
		if (GameStats.GetInt(EnumGameStats.LootTimer) == 0)
		{
			diplayTimeStamp = 0f;
		}
		else if (GameStats.GetInt(EnumGameStats.LootTimer) == 2)
		{
			diplayTimeStamp /= 2f;
		}
		timer = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Timer);
		isVisible = true;
	}

	public override void OnClose()
	{
		if (LootContainer.lootList[timerTimeOut.lootListIndex].soundClose != null)
		{
			gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), LootContainer.lootList[timerTimeOut.lootListIndex].soundClose);
		}
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.LootContainer);
		if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
		{
			NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(null, null);
		}
		Vector3i vector3i = timerTimeOut.ToWorldPos();
		windowManager.Close(EnumNGUIWindow.Bag.ToString());
		if (isVisible)
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
		}
		// When the countdown had not finished, no attack canceled it, and the container was not
		// touched before, bTouched is cleared again.
		if (diplayTimeStamp > 0f && !bCancel && !timerTimeOut.bWasTouched)
		{
			timerTimeOut.bTouched = false;
		}
		timerTimeOut.SetModified();
		// The position was read before the panels closed; it is passed with the container's entity
		// id to TEUnlockServer.
		gameManager.TEUnlockServer(vector3i.x, vector3i.y, vector3i.z, timerTimeOut.entityId);
		isVisible = false;
	}
}
