/*
 * Displays one saved game as a selectable row and reports selection upward. SetData fills the
 * labels and points the row's button at SaveGameSelected, which sends the name, level, mode and
 * old-save flag to an ancestor and marks the row selected. On the next Update the selected row
 * turns grey and broadcasts to its siblings, so every other row gets back its original colour.
 */
using System;
using UnityEngine;

public class SaveGameRowMono : MonoBehaviour
{
	public UILabel GameName;

	public UILabel GameDate;

	public UILabel GameLevel;

	public UILabel GameTime;

	private string gameName;

	private string gameMode;

	private string gameLevel;

	private bool isOldSave;

	private bool buttonSelected;

	/// <summary>
	/// Sprite colour captured in Awake; restored with full alpha on deselection.
	/// </summary>
	private Color buttonSelectColor;

	private UISprite sprite;

	private UIButtonMessage uiButtonMessage;

	protected void Awake()
	{
		this.sprite = base.transform.FindChild("Sprite").GetComponent<UISprite>();
		this.uiButtonMessage = base.transform.FindChild("Sprite").GetComponent<UIButtonMessage>();
		this.buttonSelectColor = this.sprite.color;
	}

	public void SetData(string gameName, string gameDate, string gameLevel, string gameTime, string gameMode, bool isOldSave)
	{
		this.gameName = gameName;
		this.gameLevel = gameLevel;
		this.gameMode = gameMode;
		this.isOldSave = isOldSave;
		// Only the part before the first '#' is shown, e.g. "Alpha#2" shows "Alpha"; the full name
		// is kept for the selection message.
		this.GameName.text = gameName.Split(new char[]
		{
			'#'
		})[0];
		this.GameDate.text = gameDate + " - " + gameTime;
		this.GameLevel.text = gameLevel;
		// The GameTime label receives the mode string.
		this.GameTime.text = gameMode;
		this.uiButtonMessage.functionName = "SaveGameSelected";
		this.uiButtonMessage.target = base.gameObject;
	}

	protected void SaveGameDeSelected(GameObject selectedObject)
	{
		// The broadcast also reaches the sender, which is skipped here so it keeps its grey
		// colour.
		if (selectedObject != base.gameObject)
		{
			this.buttonSelectColor.a = 1f;
			base.transform.FindChild("Sprite").GetComponent<UISprite>().color = this.buttonSelectColor;
			this.buttonSelected = false;
		}
	}

	protected void SaveGameSelected()
	{
		// RequireReceiver logs an error if no ancestor handles the message; isOldSave travels as
		// its ToString text.
		base.SendMessageUpwards("SelectedSaveGameChanged", new string[]
		{
			this.gameName,
			this.gameLevel,
			this.gameMode,
			this.isOldSave.ToString()
		}, SendMessageOptions.RequireReceiver);
		this.buttonSelected = true;
	}

	protected void Update()
	{
		// The grey check limits the broadcast to once per selection instead of every frame.
		if (this.buttonSelected && this.sprite.color != Color.grey)
		{
			this.sprite.color = Color.grey;
			base.transform.parent.gameObject.BroadcastMessage("SaveGameDeSelected", base.gameObject, SendMessageOptions.RequireReceiver);
		}
	}
}
