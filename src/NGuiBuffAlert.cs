/*
 * Shows one icon for each buff on the local player in a grid, and keeps the grid in step with buff
 * changes. Awake finds the GameManager. Update keeps calling Init until the local player exists;
 * Init then registers for buff change callbacks and fills the grid with the buffs already present.
 * Each icon is a clone of the grid's first child, which stays in place as the template, so every
 * loop over icons starts at index 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiBuffAlert : MonoBehaviour, IEntityBuffsChanged
{
    public UIGrid buffGrid;

    private GameManager gameManager;
    private EntityPlayer player;

    public void Awake()
    {
        this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
    }

    protected void Init()
    {
        // Either may be missing early on; player then stays null and Update retries on the next
        // frame.
        if (this.gameManager != null && this.gameManager.World != null)
        {
            this.player = this.gameManager.World.GetLocalPlayer();
            if (this.player != null)
            {
                // Registration happens before the existing buffs are copied, so buffs added
                // afterwards arrive through EntityBuffAdded.
                this.player.Stats.AddBuffChangedDelegate(this);
                if (this.buffGrid != null)
                {
                    List<Buff> buffs = this.gameManager.World.GetLocalPlayer().Stats.Buffs;
                    for (int n = 0; n < buffs.Count; n++)
                    {
                        Transform transform = UnityEngine.Object.Instantiate(this.buffGrid.transform.GetChild(0)) as Transform;
                        Buff buff = buffs[n];
                        transform.FindChild("BuffIcon").GetComponent<NguiBuffIcon>().buff = buff;
                        transform.FindChild("BuffIcon").GetComponent<NguiBuffIcon>().IsHudIcon = false;
                        transform.FindChild("BuffIcon").GetComponent<UISprite>().spriteName = buff.Icon;
                        // The parent is set after cloning, and position and scale are reset so the
                        // grid's layout decides where the icon goes.
                        transform.parent = this.buffGrid.transform;
                        transform.localPosition = Vector3.zero;
                        transform.localScale = Vector3.one;
                        transform.gameObject.SetActive(true);
                        this.buffGrid.Reposition();
                    }
                    this.buffGrid.Reposition();
                }
			}
		}
	}

	protected void Update()
	{
		if (this.player == null)
		{
			this.Init();
		}
		// Because of the break, at most one expired icon is removed per frame; any others go on
		// later frames.
		for (int n = 1; n < this.buffGrid.transform.childCount; n++)
		{
			NguiBuffIcon component = this.buffGrid.transform.GetChild(n).FindChild("BuffIcon").GetComponent<NguiBuffIcon>();
			if (component != null)
			{
				Buff buff = component.buff;
				if (buff != null && buff.Expired)
				{
					UnityEngine.Object.Destroy(this.buffGrid.transform.GetChild(n).gameObject);
					break;
				}
			}
		}
		this.buffGrid.Reposition();
	}

	public void EntityBuffAdded(Buff _buff)
	{
		Transform transform = UnityEngine.Object.Instantiate(this.buffGrid.transform.GetChild(0)) as Transform;
		transform.FindChild("BuffIcon").GetComponent<NguiBuffIcon>().buff = _buff;
		transform.FindChild("BuffIcon").GetComponent<NguiBuffIcon>().IsHudIcon = false;
		transform.FindChild("BuffIcon").GetComponent<UISprite>().spriteName = _buff.Icon;
		transform.parent = this.buffGrid.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		this.buffGrid.Reposition();
		// Unlike Init, a newly added buff also shows its description as a tooltip.
		this.gameManager.ShowTooltip(_buff.Description);
	}

	public void EntityBuffRemoved(Buff _buff)
	{
		for (int n = 1; n < this.buffGrid.transform.childCount; n++)
		{
			NguiBuffIcon component = this.buffGrid.transform.GetChild(n).FindChild("BuffIcon").GetComponent<NguiBuffIcon>();
			if (component != null)
			{
				Buff buff = component.buff;
				if (buff != null && buff == _buff)
				{
					// Destroy takes effect after the frame's update, so childCount and the indices
					// stay stable during this loop, and every icon holding the buff is removed.
					UnityEngine.Object.Destroy(this.buffGrid.transform.GetChild(n).gameObject);
				}
			}
		}
		this.buffGrid.Reposition();
	}
}
