/*
 * Builds one collapsible group of game option rows under a header button. SpawnGameOption creates
 * each row under a grid and records the owning panel. The header click flips a show flag, and
 * Update applies that flag every frame by switching all grid children on or off. Update also tints
 * the header pale yellow while any row holds a non-default value. Before the category can show
 * anything, a first SpawnGameOption call must supply the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoGameOptionCategory : MonoBehaviour, INGuiButtonOnClick
{
	public NGuiButtonOnClickHandler btnToggleCategory;

	public UILabel lblCategoryName;

	public UIGrid uiGrid;

	public GameObject GameOptionItemPrefab;

	/// <summary>
	/// Set by SetCategory and used only to build the header text.
	/// </summary>
	private MonoGameOptionPanel.OptionCategory category;

	/// <summary>
	/// Taken from the first SpawnGameOption call and never replaced afterwards; Update treats null
	/// as "not in use".
	/// </summary>
	private MonoGameOptionPanel parentPanel;

	private List<MonoGameOptionRow> gameOptionList;

	/// <summary>
	/// Toggled by the header button and read every frame by Update.
	/// </summary>
	private bool bShowOptions;

	protected void Awake()
	{
		// Header clicks come back through NGuiButtonOnClick. The list is created here so that
		// Update can walk it before any row exists.
		btnToggleCategory.OnClickDelegate = this;
		gameOptionList = new List<MonoGameOptionRow>();
	}

	public bool IsShowing()
	{
		return bShowOptions;
	}

	public void SetCategory(MonoGameOptionPanel.OptionCategory _category)
	{
		category = _category;
		// The label shows the enum name after a fixed prefix, so a category named X displays
		// "goCategoryX".
		lblCategoryName.text = string.Format("goCategory{0}", category.ToString());
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == btnToggleCategory.transform)
		{
			// This only flips the flag; the rows appear or disappear on the next Update.
			bShowOptions = !bShowOptions;
			parentPanel.ResetScroll();
		}
	}

	public void Update()
	{
		if (bShowOptions && parentPanel != null)
		{
			ShowOptions();
		}
		else
		{
			HideOptions();
			// A category that never received a row has no panel, so it switches its whole object
			// off.
			if (parentPanel == null)
			{
				base.gameObject.SetActive(false);
			}
		}
		// An empty list leaves this true, so a category without rows stays white.
		bool flag = true;
		foreach (MonoGameOptionRow monoGameOptionRow in gameOptionList)
		{
			if (!monoGameOptionRow.IsDefaultValue())
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			lblCategoryName.color = Color.white;
			return;
		}
		lblCategoryName.color = new Color(1f, 1f, 0.55f);
	}

	public void SetModifiedTextColor(Color _color)
	{
		lblCategoryName.color = _color;
	}

	public GameObject SpawnGameOption(EnumGamePrefs gamePref, MonoGameOptionPanel.GameOptionInfo gameInfo, bool _isNewGameScreen, Transform _btnStart, MonoGameOptionPanel _parentPanel)
	{
		// Later calls keep the panel from the first call, even if they pass a different one.
		if (parentPanel == null)
		{
			parentPanel = _parentPanel;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(GameOptionItemPrefab) as GameObject;
		gameObject.transform.parent = uiGrid.transform;
		// Parenting does not reset the prefab's local transform, so these lines clear it before
		// the grid lays the row out.
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		MonoGameOptionRow component = gameObject.GetComponent<MonoGameOptionRow>();
		component.GameOption = gameInfo.GamePref;
		component.ValueType = gameInfo.ValueType;
		component.TitleLocalizationKey = gameInfo.TitleKey;
		component.IsStatic = gameInfo.IsStatic;
		component.InputType = gameInfo.InputType;
		component.DescriptionLocalizationKey = gameInfo.DescriptionKey;
		component.ValueLocalizationKeys = gameInfo.ValueKeys;
		component.Values = gameInfo.Values;
		component.IsCustomControl = gameInfo.IsCustomControl;
		component.DescriptionTitle = _parentPanel.DescriptionTitle;
		component.DescriptionContent = _parentPanel.DescriptionContent;
		component.Category = gameInfo.Category;
		component.OptionCategory = this;
		// The info object gets a link back to the spawned row.
		gameInfo.GameOptionObject = component.gameObject;
		component.Init(_isNewGameScreen, _btnStart, _parentPanel);
		// Defaults are applied after Init has received the panel and start button.
		component.SetDefaultValue();
		gameOptionList.Add(component);
		uiGrid.Reposition();
		return component.gameObject;
	}

	public void ShowOptions()
	{
		foreach (Transform transform in uiGrid.transform)
		{
			transform.gameObject.SetActive(true);
		}
		uiGrid.Reposition();
	}

	public void HideOptions()
	{
		foreach (Transform transform in uiGrid.transform)
		{
			transform.gameObject.SetActive(false);
		}
		uiGrid.Reposition();
	}
}
