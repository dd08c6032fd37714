/*
 * Binds one game preference to a row of an options panel, shown as either a text box or a
 * dropdown. Init fills the dropdown with localized labels built from Values or
 * ValueLocalizationKeys and hooks the game name box to submit and change events; SetDefaultValue
 * then selects the entry matching the stored preference and sets init. Once the user has clicked
 * the dropdown, OnSelectionChanged maps the chosen label's index back to a value and writes it to
 * GamePrefs, and OnInput does the same for typed text. After each change, and in every Update, the
 * value label is tinted yellow when the preference differs from the current game mode's default
 * and white when it matches. Several steps call into the parent panel to validate the game name,
 * react to a difficulty change or scroll.
 */
using System;
using UnityEngine;

public class MonoGameOptionRow : MonoBehaviour
{
	public EnumGamePrefs GameOption;

	public GOValueType ValueType;

	public string TitleLocalizationKey;

	public bool IsStatic;

	public GOInputType InputType;

	/// <summary>
	/// Raw option values in dropdown order; for Int rows each element is unboxed as int, and its
	/// index matches the item Init adds for it, so OnSelectionChanged can map a selected index back
	/// to Values[index].
	/// </summary>
	public object[] Values;

	/// <summary>
	/// For Textbox rows the first key gives the starting text; for custom or Bool dropdowns each
	/// key becomes one item; for Int dropdowns the first key is a format string, with "s" appended
	/// for the plural form.
	/// </summary>
	public string[] ValueLocalizationKeys;

	public string DescriptionLocalizationKey;

	public UIPopupList dropdownList;
	public UIInput textBox;

	public UILabel title;

	public UILabel DescriptionTitle;

	public UILabel DescriptionContent;

	public MonoGameOptionPanel.OptionCategory Category;

	public MonoGameOptionCategory OptionCategory;

	/// <summary>
	/// When set, dropdown items come from ValueLocalizationKeys and the stored int is used directly
	/// as an item index instead of being formatted.
	/// </summary>
	public bool IsCustomControl;

	/// <summary>
	/// Set at the end of SetDefaultValue; until then OnSelectionChanged ignores selections, so
	/// filling the dropdown writes no preferences.
	/// </summary>
	private bool init;

	private Transform btnStart;

	/// <summary>
	/// Tint for values that differ from the game mode's default; Init sets it to a pale yellow.
	/// </summary>
	private Color ValueNormalColor;

	private MonoGameOptionPanel parentPanel;

	/// <summary>
	/// Set by OnDropDownClick; together with init it gates OnSelectionChanged, so only selections
	/// made after the user opened the dropdown are saved.
	/// </summary>
	private bool clicked;

	/// <summary>
	/// Must run before SetDefaultValue, because that method looks up the dropdown items built here.
	/// </summary>
	public void Init(bool newGamePanel, Transform _btnStart, MonoGameOptionPanel _parentPanel)
	{
		this.btnStart = _btnStart;
		this.parentPanel = _parentPanel;
		this.ValueNormalColor = new Color(1f, 1f, 0.55f);
		// Only the game name box of the new-game panel starts the game on submit and pushes each
		// keystroke through OnInput.
		if (this.GameOption == EnumGamePrefs.GameName && newGamePanel)
		{
			EventDelegate.Add(this.textBox.onSubmit, new EventDelegate.Callback(this.AutoClick));
			EventDelegate.Add(this.textBox.onChange, new EventDelegate.Callback(this.OnInputDelegate));
		}
		// Rows with neither control skip straight to setting the title.
		if (this.dropdownList != null || this.textBox != null)
		{
			if (this.InputType == GOInputType.Textbox)
			{
				this.textBox.transform.parent.gameObject.SetActive(true);
				if (this.dropdownList != null)
				{
					this.dropdownList.transform.parent.gameObject.SetActive(false);
				}
				if (this.ValueLocalizationKeys.Length > 0)
				{
					this.textBox.text = Localization.Get(this.ValueLocalizationKeys[0]);
				}
			}
			else if (this.InputType == GOInputType.Dropdown)
			{
				this.dropdownList.transform.parent.gameObject.SetActive(true);
				if (this.textBox != null)
				{
					this.textBox.transform.parent.gameObject.SetActive(false);
				}
				this.dropdownList.items.Clear();
				// Bool rows expect two keys: item 0 for false and item 1 for true, the order
				// SetDefaultValue and OnSelectionChanged rely on.
				if (this.IsCustomControl || this.ValueType == GOValueType.Bool)
				{
					string[] valueLocalizationKeys = this.ValueLocalizationKeys;
					for (int i = 0; i < valueLocalizationKeys.Length; i++)
					{
						string key = valueLocalizationKeys[i];
						this.dropdownList.items.Add(Localization.Get(key));
					}
				}
				else if (this.ValueType == GOValueType.Int)
				{
					object[] values = this.Values;
					for (int j = 0; j < values.Length; j++)
					{
						object obj = values[j];
						// A few option and value pairs get a fixed label instead of a number.
						if ((int)obj == -1 && this.GameOption == EnumGamePrefs.LootRespawnDays)
						{
							this.dropdownList.items.Add(Localization.Get("goDisabled"));
						}
						else if ((int)obj == 0 && this.GameOption == EnumGamePrefs.LandClaimOfflineDurabilityModifier)
						{
							this.dropdownList.items.Add(Localization.Get("goInfinite"));
						}
						else if ((int)obj == 0 && this.GameOption == EnumGamePrefs.LandClaimOnlineDurabilityModifier)
						{
							this.dropdownList.items.Add(Localization.Get("goInfinite"));
						}
						else if ((int)obj == 0 && this.GameOption == EnumGamePrefs.AirDropFrequency)
						{
							this.dropdownList.items.Add(Localization.Get("goDisabled"));
						}
						else if ((int)obj == 0 && this.GameOption != EnumGamePrefs.LootAbundance)
						{
							this.dropdownList.items.Add(string.Format(Localization.Get(this.ValueLocalizationKeys[0] + "s"), Localization.Get("goUnlimited")));
						}
						else
						{
							// The plural key is used only above 1; e.g. key k with values 1 and 5
							// gives Format(k, 1) and Format(ks, 5).
							this.dropdownList.items.Add(string.Format(Localization.Get(this.ValueLocalizationKeys[0] + ((!((int)obj > 1)) ? string.Empty : "s")), obj));
						}
					}
				}
			}
		}
		this.title.text = Localization.Get(this.TitleLocalizationKey);
		// A stored name shorter than two characters is replaced by a fallback before it is shown
		// and validated.
		if (this.GameOption == EnumGamePrefs.GameName)
		{
			if (GamePrefs.GetString(EnumGamePrefs.GameName).Length < 2)
			{
				GamePrefs.Set(EnumGamePrefs.GameName, "MyGame");
			}
			this.textBox.text = GamePrefs.GetString(EnumGamePrefs.GameName).Trim();
			this.parentPanel.ValidateGameName();
		}
	}

	/// <summary>
	/// Runs on submit in the game name box; forwards a click to the start button only if one was
	/// given and the panel accepts the name.
	/// </summary>
	protected void AutoClick()
	{
		if (this.btnStart && this.parentPanel.ValidateGameName())
		{
			this.btnStart.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Shows the stored preference in the control; dropdown labels are rebuilt the same way Init
	/// built them so the selection matches an existing item.
	/// </summary>
	public void SetDefaultValue()
	{
		try
		{
			if (this.ValueType == GOValueType.Int)
			{
				int @int = GamePrefs.GetInt(this.GameOption);
				if (this.InputType == GOInputType.Textbox)
				{
					this.textBox.text = @int.ToString();
				}
				else if (!this.IsCustomControl)
				{
					string str = @int.ToString();
					if (@int == -1 && this.GameOption == EnumGamePrefs.LootRespawnDays)
					{
						this.dropdownList.selection = Localization.Get("goDisabled");
					}
					else if (@int == 0 && this.GameOption == EnumGamePrefs.LandClaimOfflineDurabilityModifier)
					{
						this.dropdownList.selection = Localization.Get("goInfinite");
					}
					else if (@int == 0 && this.GameOption == EnumGamePrefs.LandClaimOnlineDurabilityModifier)
					{
						this.dropdownList.selection = Localization.Get("goInfinite");
					}
					else if (@int == 0 && this.GameOption == EnumGamePrefs.AirDropFrequency)
					{
						this.dropdownList.selection = Localization.Get("goDisabled");
					}
					else if (@int == 0 && this.GameOption != EnumGamePrefs.LootAbundance)
					{
						// Here the value is 0, so the plural key is always chosen, as in Init.
						this.dropdownList.selection = string.Format(Localization.Get(this.ValueLocalizationKeys[0] + ((@int != 1) ? "s" : string.Empty)), Localization.Get("goUnlimited"));
					}
					else
					{
						// Here every value other than 1 takes the plural suffix.
						this.dropdownList.selection = string.Format(Localization.Get(this.ValueLocalizationKeys[0] + ((@int != 1) ? "s" : string.Empty)), str);
					}
				}
				else
				{
					// Custom controls treat the stored int as the item index.
					this.dropdownList.selection = this.dropdownList.items[@int];
				}
			}
			else if (this.ValueType == GOValueType.Bool)
			{
				this.dropdownList.selection = ((!GamePrefs.GetBool(this.GameOption)) ? this.dropdownList.items[0] : this.dropdownList.items[1]);
			}
			else if (this.InputType == GOInputType.Textbox)
			{
				this.textBox.text = GamePrefs.GetString(this.GameOption);
			}
			else
			{
				// String dropdowns match the stored string exactly against item labels.
				this.dropdownList.selection = this.dropdownList.items[this.dropdownList.items.IndexOf(GamePrefs.GetString(this.GameOption))];
			}
		}
		catch
		{
		}
		// Reached even if a lookup above threw, e.g. an index out of range; the exception is
		// swallowed and the control keeps its previous state.
		this.init = true;
	}

	/// <summary>
	/// Tints the child named Label of the active control; the text box wins when this is a Textbox
	/// row.
	/// </summary>
	private void SetValueColor(Color _color)
	{
		if (this.textBox != null && this.InputType == GOInputType.Textbox)
		{
			this.textBox.transform.FindChild("Label").GetComponent<UILabel>().color = _color;
		}
		else if (this.dropdownList != null)
		{
			this.dropdownList.transform.FindChild("Label").GetComponent<UILabel>().color = _color;
		}
	}

	/// <summary>
	/// Finds the row for GameOption in the current game mode's prefs table, where column 0 holds
	/// the pref and column 2 its default, and compares it with the stored value; returns false with
	/// no panel, no mode, no matching row or another value type.
	/// </summary>
	public bool IsDefaultValue()
	{
		if (this.parentPanel == null || this.parentPanel.CurrentGameMode == null)
		{
			return false;
		}
		object[,] supportedGamePrefsInfo = this.parentPanel.CurrentGameMode.GetSupportedGamePrefsInfo();
		int num = -1;
		for (int i = 0; i < supportedGamePrefsInfo.GetLength(0); i++)
		{
			if (this.GameOption == (EnumGamePrefs)supportedGamePrefsInfo[i, 0])
			{
				num = i;
				break;
			}
		}
		if (num == -1)
		{
			return false;
		}
		switch (this.ValueType)
		{
		case GOValueType.Int:
			return GamePrefs.GetInt(this.GameOption) == (int)supportedGamePrefsInfo[num, 2];
		case GOValueType.String:
			return GamePrefs.GetString(this.GameOption) == (string)supportedGamePrefsInfo[num, 2];
		case GOValueType.Bool:
			return GamePrefs.GetBool(this.GameOption) == (bool)supportedGamePrefsInfo[num, 2];
		default:
			return false;
		}
	}

	protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			// Colons are stripped from the title for the description header, e.g. "Name:" becomes
			// "Name".
			this.DescriptionTitle.text = Localization.Get(this.TitleLocalizationKey).Replace(":", string.Empty);
			this.DescriptionContent.text = Localization.Get(this.DescriptionLocalizationKey);
		}
	}

	/// <summary>
	/// Receives the open or closed flag from OnHoverSendMessageMono and marks the row as touched by
	/// the user even when there is no scrolling panel.
	/// </summary>
	protected void OnDropDownClick(bool isShowing)
	{
		this.clicked = true;
		if (this.parentPanel.GetScrollingPanel() == null)
		{
			return;
		}
		if (this.InputType == GOInputType.Dropdown && this.dropdownList != null)
		{
			if (isShowing)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.parentPanel.GetScrollingPanel().transform, this.dropdownList.transform);
				Bounds bounds2 = NGUIMath.CalculateAbsoluteWidgetBounds(this.dropdownList.transform);
				// When the dropdown's top lies below -0.15 in world space, the scrolling panel
				// springs toward the row's relative top, with y negated and reduced by half of
				// clipRange.z.
				if (bounds2.max.y < -0.15f)
				{
					GameObject gameObject = this.parentPanel.GetScrollingPanel().gameObject;
					Vector3 max = bounds.max;
					max.x = this.parentPanel.GetScrollingPanel().transform.localPosition.x;
					max.y *= -1f;
					max.y -= this.parentPanel.GetScrollingPanel().GetComponent<UIPanel>().clipRange.z * 0.5f;
					max.z = this.parentPanel.GetScrollingPanel().transform.localPosition.z;
					SpringPanel springPanel = SpringPanel.Begin(gameObject, max, 5f);
				}
			}
			else
			{
				this.parentPanel.GetScrollingPanel().Scroll(-1f);
			}
		}
	}

	public void OnSelectionChanged(string selectedItem)
	{
		if (!this.init || !this.clicked)
		{
			return;
		}
		// FindIndex gives -1 when the label is not in the list.
		int num = this.dropdownList.items.FindIndex(0, (string t) => t == selectedItem);
		if (this.ValueType == GOValueType.Int)
		{
			// Int rows fall back to index 0 on no match; with Values the index maps to a stored
			// number, without them the index itself is stored.
			num = ((num >= 0) ? num : 0);
			if (this.Values != null)
			{
				GamePrefs.Set(this.GameOption, (int)this.Values[num]);
			}
			else
			{
				GamePrefs.Set(this.GameOption, num);
			}
		}
		else if (this.ValueType == GOValueType.Bool)
		{
			// Item 1 means true; any other index, including no match, means false.
			GamePrefs.Set(this.GameOption, num == 1);
		}
		else
		{
			GamePrefs.Set(this.GameOption, (selectedItem != null) ? selectedItem.Trim() : selectedItem);
			if (this.GameOption == EnumGamePrefs.GameWorld)
			{
				this.parentPanel.ValidateGameName();
			}
		}
		if (this.GameOption.Equals(EnumGamePrefs.GameDifficulty))
		{
			this.parentPanel.DifficultyChanged();
		}
		if (!this.IsDefaultValue())
		{
			this.SetValueColor(this.ValueNormalColor);
		}
		else
		{
			this.SetValueColor(Color.white);
		}
		if (this.parentPanel.GetScrollingPanel() != null)
		{
			this.parentPanel.GetScrollingPanel().Scroll(-0.01f);
		}
	}

	/// <summary>
	/// Bound to the game name box's change event in Init; reads the text from the input that is
	/// firing the event.
	/// </summary>
	public void OnInputDelegate()
	{
		string value = UIInput.current.value;
		this.OnInput(value);
	}

	protected void OnInput(string text)
	{
		if (this.textBox == null)
		{
			base.gameObject.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (this.ValueType == GOValueType.Int)
		{
			int value = 0;
			// Unparseable or non-positive numbers leave the preference unchanged; e.g. "0", "-3"
			// or "abc" write nothing.
			int.TryParse(text, out value);
			if (value > 0)
			{
				GamePrefs.Set(this.GameOption, value);
			}
		}
		else
		{
			// Stores the box's trimmed text rather than the text argument.
			GamePrefs.Set(this.GameOption, (this.textBox.text != null) ? this.textBox.text.Trim() : null);
		}
		if (this.GameOption == EnumGamePrefs.GameName)
		{
			// Validation runs only while an object named GameOptionsPanel exists in the scene.
			GameObject gameObject = GameObject.Find("GameOptionsPanel");
			if (gameObject != null)
			{
				this.parentPanel.ValidateGameName();
			}
		}
		if (!this.IsDefaultValue())
		{
			this.SetValueColor(this.ValueNormalColor);
		}
		else
		{
			this.SetValueColor(Color.white);
		}
	}

	/// <summary>
	/// Re-checks the default every frame, so the tint follows preference changes made anywhere.
	/// </summary>
	protected void Update()
	{
		if (!this.IsDefaultValue())
		{
			this.SetValueColor(this.ValueNormalColor);
		}
		else
		{
			this.SetValueColor(Color.white);
		}
	}

	protected void OnClick()
	{
		if (this.textBox == null && this.dropdownList == null)
		{
			return;
		}
		if (this.textBox == null)
		{
			base.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return;
		}
		// A game name row commits the trimmed text on click and revalidates it.
		if (this.GameOption == EnumGamePrefs.GameName)
		{
			GamePrefs.Set(this.GameOption, (this.textBox.text != null) ? this.textBox.text.Trim() : null);
			this.parentPanel.ValidateGameName();
		}
	}

	/// <summary>
	/// Stores the box's text untrimmed, unlike OnInput.
	/// </summary>
	public void OnInputTextChanged(string text)
	{
		GamePrefs.Set(this.GameOption, this.textBox.text);
	}
}
