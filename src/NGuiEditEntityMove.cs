/*
 * A checkbox that, while checked, lets WASD, Space and C move the entity from the EditEntity
 * window by editing its oldPos each frame. Each step is 0.025, or 0.25 with Left Shift held.
 * Checking takes the entity and sets isMoveable; unchecking releases it.
 */
using System;
using UnityEngine;

public class NGuiEditEntityMove : MonoBehaviour
{
	private GameManager gameManager;

	private Entity2 entityRef;

	private UICheckbox uiCheckbox;

	protected void Awake()
	{
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		this.uiCheckbox = base.GetComponent<UICheckbox>();
	}

	/// <summary>
	/// Disabling unchecks the box and releases the entity, so no entity stays movable.
	/// </summary>
	protected void OnDisable()
	{
		this.uiCheckbox.isChecked = false;
		if (this.entityRef != null)
		{
			this.entityRef.isMoveable = false;
			this.entityRef = null;
		}
	}

	protected void OnClick()
	{
		if (this.uiCheckbox.isChecked)
		{
			this.entityRef = this.gameManager.windowManager.GetWindow<EditEntityWindow>(EnumNGUIWindow.EditEntity.ToString()).GetEntity();
			this.entityRef.isMoveable = true;
			return;
		}
		this.entityRef.isMoveable = false;
		this.entityRef = null;
	}

	protected void Update()
	{
		if (this.entityRef != null)
		{
			float step = 0.025f;
			if (Input.GetKey(KeyCode.LeftShift))
			{
				step = 0.25f;
			}
			if (Input.GetKey(KeyCode.W))
			{
				// W, A, S and D follow the entity's own forward and right axes, while Space and C
				// move it straight along world y.
				this.entityRef.oldPos += this.entityRef.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.S))
			{
				this.entityRef.oldPos -= this.entityRef.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.A))
			{
				this.entityRef.oldPos -= this.entityRef.transform.right * step;
			}
			if (Input.GetKey(KeyCode.D))
			{
				this.entityRef.oldPos += this.entityRef.transform.right * step;
			}
			if (Input.GetKey(KeyCode.Space))
			{
				this.entityRef.oldPos.y = this.entityRef.oldPos.y + step;
			}
			if (Input.GetKey(KeyCode.C))
			{
				this.entityRef.oldPos.y = this.entityRef.oldPos.y - step;
			}
		}
	}
}
