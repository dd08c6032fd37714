/*
 * Builds a single-selection list by cloning a prefab row per NGuiListItem under the
 * "GridPanel/UIGrid" child. Each row's checkbox joins one radio group and gets an
 * NGuiListEventReceiver that reports clicks back through InternalOnClicked. Selection is kept both
 * as index and as text, and rows are addressed by child position, so content and grid children
 * must stay in the same order. Subclasses react to clicks by overriding OnSelected.
 */
using System;
using UnityEngine;

public class NGuiList : MonoBehaviour
{
	public GameObject OnSelectedEventReceiver;

	public string OnSelectedEventReceiverMethodName;

	public Transform prefabListItem;

	public Transform ScrollBar;

	public bool bShadowed;

	/// <summary>
	/// -1 means no row is selected.
	/// </summary>
	public int SelectedListIndex = -1;

	/// <summary>
	/// Matched by text during SetContent, so a selection survives a rebuild when a row with the
	/// same text still exists.
	/// </summary>
	public string SelectedListEntry;

	protected NGuiListItem[] content;

	protected bool IsLocalized;

	private GameObject goList;

	private GameObject goGrid;

	private UIGrid uiGrid;

	private UIScrollBar uiScrollBar;

	protected virtual void Awake()
	{
		// Awake needs a child "GridPanel" with a "UIGrid" child, or it throws.
		this.goList = base.transform.Find("GridPanel").gameObject;
		if (this.ScrollBar)
		{
			this.uiScrollBar = this.ScrollBar.GetComponent<UIScrollBar>();
		}
		this.goGrid = this.goList.transform.Find("UIGrid").gameObject;
		this.uiGrid = this.goGrid.GetComponent<UIGrid>();
		// A maxPerLine of 0 leaves the UIGrid without a per-line limit.
		this.uiGrid.maxPerLine = 0;
	}

	public NGuiListItem[] GetContent()
	{
		return this.content;
	}

	public void SetContent(NGuiListItem[] _content, bool _resetScrollbar)
	{
		this.SelectedListIndex = -1;
		this.content = _content;
		// Children are detached before Destroy, which Unity defers to the end of the frame. This
		// keeps childCount and GetChild indices limited to the new rows immediately. The loop runs
		// backwards because detaching shrinks childCount.
		for (int i = this.goGrid.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = this.goGrid.transform.GetChild(i);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		for (int j = 0; j < _content.Length; j++)
		{
			NGuiListItem nGuiListItem = this.content[j];
			GameObject gameObject = NGUITools.AddChild(this.goGrid, this.prefabListItem.gameObject);
			nGuiListItem.OnGameObjectCreated(gameObject);
			// The collider spans the cell from the row's pivot rightwards. For example, cellWidth
			// 200 gives center x 100 and size 200.
			gameObject.GetComponent<BoxCollider>().center = new Vector3(this.uiGrid.cellWidth / 2f, 0f, 0f);
			gameObject.GetComponent<BoxCollider>().size = new Vector3(this.uiGrid.cellWidth, this.uiGrid.cellHeight, 0f);
			UICheckbox component = gameObject.GetComponent<UICheckbox>();
			// Sharing goList as radioButtonRoot makes the rows' checkboxes mutually exclusive.
			component.radioButtonRoot = this.goList.transform;
			component.gameObject.AddComponent<NGuiListEventReceiver>();
			for (int k = 0; k < gameObject.transform.childCount; k++)
			{
				Transform child2 = gameObject.transform.GetChild(k);
				if (child2.name.Equals("Checkmark") || child2.name.Equals("Background"))
				{
					UISprite component2 = child2.GetComponent<UISprite>();
					// Sprites sit at depth 0 and labels at depth 1, so text draws above the
					// checkmark and background.
					component2.depth = 0;
				}
				UILabel component3 = child2.GetComponent<UILabel>();
				if (component3 != null)
				{
					component3.text = nGuiListItem.text;
					component3.color = nGuiListItem.color;
					component3.depth = 1;
					component3.effectStyle = ((!this.bShadowed) ? UILabel.Effect.None : UILabel.Effect.Shadow);
					component3.alignment = nGuiListItem.alignment;
					component3.overflowMethod = UILabel.Overflow.ClampContent;
					component3.width = (int)this.uiGrid.cellWidth;
					nGuiListItem.uiLabel = component3;
					if (this.IsLocalized)
					{
						child2.gameObject.AddComponent<UILocalize>();
					}
				}
			}
			// Re-checks the row whose text equals the previous SelectedListEntry and records its
			// index. All other rows are unchecked.
			if (_content[j].text.Equals(this.SelectedListEntry))
			{
				component.isChecked = true;
				this.SelectedListIndex = j;
			}
			else
			{
				component.isChecked = false;
			}
			NGuiListEventReceiver component4 = component.gameObject.GetComponent<NGuiListEventReceiver>();
			component4.parentList = this;
			component4.itemIdx = j;
			component4.text = nGuiListItem.text;
		}
		this.uiGrid.Reposition();
		// If no row matched, the remembered text is dropped so index and text agree.
		if (this.SelectedListIndex == -1)
		{
			this.SelectedListEntry = null;
		}
		if (this.uiScrollBar && _resetScrollbar)
		{
			this.uiScrollBar.value = 0f;
		}
	}

	public void SetContent(NGuiListItem[] _content)
	{
		this.SetContent(_content, true);
	}

	public virtual bool Select(string _entryName)
	{
		this.UnSelectAll();
		// Only the first row with matching text is selected; on no match everything stays
		// unselected and false is returned.
		for (int i = 0; i < this.content.Length; i++)
		{
			if (this.content[i].text.Equals(_entryName))
			{
				this.Select(i);
				return true;
			}
		}
		return false;
	}

	public void UnSelectAll()
	{
		this.SelectedListIndex = -1;
		this.SelectedListEntry = null;
		for (int i = 0; i < this.goGrid.transform.childCount; i++)
		{
			Transform child = this.goGrid.transform.GetChild(i);
			child.GetComponent<UICheckbox>().isChecked = false;
		}
	}

	public void Select(int _idx)
	{
		this.doSelect(_idx, true);
	}

	public void doSelect(int _idx, bool _bAdjustScrollbar)
	{
		// Out-of-range indices are ignored, and the selection fields stay unchanged.
		if (_idx >= 0 && _idx < this.goGrid.transform.childCount)
		{
			Transform child = this.goGrid.transform.GetChild(_idx);
			UICheckbox component = child.GetComponent<UICheckbox>();
			if (component)
			{
				component.isChecked = true;
			}
			if (_bAdjustScrollbar && this.uiScrollBar)
			{
				// The scrollbar moves to the row's fraction of the list. For example, row 5 of 20
				// gives 0.25.
				this.uiScrollBar.value = (float)_idx / (float)this.content.Length;
			}
			this.SelectedListEntry = this.content[_idx].text;
			this.SelectedListIndex = _idx;
		}
	}

	public void InternalOnClicked(int _idx, string _text)
	{
		// The scrollbar is left alone on clicks, since the clicked row is already visible.
		this.doSelect(_idx, false);
		if (this.OnSelectedEventReceiver)
		{
			if (this.OnSelectedEventReceiverMethodName != null)
			{
				// A custom method name, when set, replaces the default "OnListSelected" message;
				// neither requires a receiver.
				this.OnSelectedEventReceiver.SendMessage(this.OnSelectedEventReceiverMethodName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				this.OnSelectedEventReceiver.SendMessage("OnListSelected", SendMessageOptions.DontRequireReceiver);
			}
		}
		this.OnSelected(this.SelectedListIndex, this.SelectedListEntry);
	}

	protected virtual void OnSelected(int _idx, string _text)
	{
	}
}
