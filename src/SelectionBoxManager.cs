using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's boxes around things in the world (spawners, their trigger areas, start points), by category and
/// name, each at a position with a size; one box at a time is selected, and its category's owner is told.
/// </summary>
public class SelectionBoxManager
{
	public static SelectionBoxManager Instance = new SelectionBoxManager();

	public static Color ColEntitySpawnerActive = new Color(1f, 0.5f, 0f, 0.5f);

	public static Color ColEntitySpawnerInactive = new Color(1f, 0.5f, 0f, 0.2f);

	public static Color ColEntitySpawnerFaceSel = new Color(1f, 1f, 0f, 0.5f);

	public static Color ColEntitySpawnerTrigger = new Color(1f, 0f, 0f, 0.1f);

	private Dictionary<string, SelectionCategory> categories = new Dictionary<string, SelectionCategory>();

	private string selectedCategory;

	private string selectedName;

	/// <summary>
	/// A category (again) with its colours, whether its boxes can be selected and its owner; its boxes start empty.
	/// </summary>
	public void AddCategory(string _name, Color _colActive, Color _colInactive, Color _colFaceSel, bool _bSelectable, string _tag, ISelectionBoxCallback _callback)
	{
		SelectionCategory category = new SelectionCategory();
		category.name = _name;
		category.callback = _callback;
		this.categories[_name] = category;
	}

	public void SetVisible(string _category, bool _bVisible)
	{
		this.categories[_category].bVisible = _bVisible;
	}

	public bool IsVisible(string _category)
	{
		return this.categories[_category].bVisible;
	}

	public Dictionary<string, SelectionCategory> GetCategories()
	{
		return this.categories;
	}

	public void AddSelectionBox(string _category, string _name, Vector3i _pos, Vector3i _size)
	{
		this.SetPositionAndScale(_category, _name, _pos, _size);
	}

	public void SetPositionAndScale(string _category, string _name, Vector3i _pos, Vector3i _size)
	{
		Bounds box = new Bounds();
		box.SetMinMax(_pos.ToVector3(), (_pos + _size).ToVector3());
		this.categories[_category].boxes[_name] = box;
	}

	public void Rename(string _category, string _name, string _newName)
	{
		SelectionCategory category = this.categories[_category];
		Bounds box;
		if (category.boxes.TryGetValue(_name, out box))
		{
			category.boxes.Remove(_name);
			category.boxes[_newName] = box;
		}
		if (_category == this.selectedCategory && _name == this.selectedName)
		{
			this.selectedName = _newName;
		}
	}

	public void Remove(string _category, string _name)
	{
		this.categories[_category].boxes.Remove(_name);
		if (_category == this.selectedCategory && _name == this.selectedName)
		{
			this.selectedCategory = null;
			this.selectedName = null;
		}
	}

	/// <summary>
	/// Selects the box (the one selected before is let go) or lets it go; the owners (a category may have none) are told.
	/// </summary>
	public void SetActive(string _category, string _name, bool _bActive)
	{
		if (_bActive && this.selectedCategory != null)
		{
			this.SetActive(this.selectedCategory, this.selectedName, false);
		}
		if (!_bActive && (_category != this.selectedCategory || _name != this.selectedName))
		{
			return;
		}
		this.selectedCategory = _bActive ? _category : null;
		this.selectedName = _bActive ? _name : null;
		if (this.categories[_category].callback != null)
		{
			this.categories[_category].callback.OnSelectionBoxActivated(_category, _name, _bActive);
		}
	}

	public bool GetSelected(out string _category, out string _name)
	{
		_category = this.selectedCategory;
		_name = this.selectedName;
		return _category != null;
	}
}
