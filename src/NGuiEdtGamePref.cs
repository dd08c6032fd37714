/*
 * Binds a text input to the game preference named by gamePrefEnumStr. Each edit is stored through
 * GamePrefs.Set, and submitting the field sends OnClick to the start button. PastedInput stores
 * pasted text the same way. Both paths skip the player password preference.
 */
using System;
using UnityEngine;

public class NGuiEdtGamePref : MonoBehaviour
{
	public Transform btnStart;

	public string gamePrefEnumStr;

	protected void Start()
	{
        // Submit (enter) triggers AutoClick, and every text change triggers OnInputDelegate.
        EventDelegate.Add(base.GetComponent<UIInput>().onSubmit, new EventDelegate.Callback(this.AutoClick));
        EventDelegate.Add(base.GetComponent<UIInput>().onChange, new EventDelegate.Callback(this.OnInputDelegate));
    }

	protected void OnInputDelegate()
	{
		this.OnInput(UIInput.current.value);
	}

	/// <summary>
	/// The input argument is not read: the stored value comes from the UIInput component on this
	/// object.
	/// </summary>
	protected void OnInput(string input)
	{
		if (this.gamePrefEnumStr == null || this.gamePrefEnumStr.Length == 0)
		{
			return;
		}
		string value = base.GetComponent<UIInput>().value;
		// Enum.Parse throws when the string names no EnumGamePrefs member, so a wrong inspector
		// value fails on every edit.
		EnumGamePrefs enumGamePrefs = (EnumGamePrefs)((int)System.Enum.Parse(typeof(EnumGamePrefs), this.gamePrefEnumStr));
		if (enumGamePrefs == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(enumGamePrefs, value);
	}

	protected void AutoClick()
	{
		if (this.btnStart)
		{
			this.btnStart.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void PastedInput(string pastedInput)
	{
		if (this.gamePrefEnumStr == null || this.gamePrefEnumStr.Length == 0)
		{
			return;
		}
		string pastedInput2 = pastedInput;
		base.GetComponent<UIInput>().value = pastedInput;
		EnumGamePrefs enumGamePrefs = (EnumGamePrefs)((int)System.Enum.Parse(typeof(EnumGamePrefs), this.gamePrefEnumStr));
		if (enumGamePrefs == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(enumGamePrefs, pastedInput2);
	}
}
