/*
 * NGUI panel for adjusting one entity. The constructor looks up the sliders, labels and buttons in
 * the EditEntity window and hooks their callbacks. SetEntity loads the entity's yaw and health
 * into the sliders, and the slider callbacks write changes straight back to the entity and refresh
 * the labels. The delete button unloads the entity and, for living ones, drops its items; both
 * buttons close the window. SetEntity must run before opening, because OnOpen and the callbacks
 * read the entity.
 */
using System;
using UnityEngine;

public class EditEntityWindow : NGuiWindowBase, INGuiButtonOnClick
{
	private Entity2 entity;

	private UISlider slYaw;

	private UISlider slHealth;

	private UILabel lblYaw;

	private UILabel lblHealth;

	private Transform btnDeleteEntity;

	private Transform btnClose;

	public EditEntityWindow() : base(EnumNGUIWindow.EditEntity)
	{
		this.slYaw = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("sldYaw").GetComponent<UISlider>();
		EventDelegate.Add(this.slYaw.onChange, new EventDelegate.Callback(this.OnYawChanged));
		this.lblYaw = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find ("lblYawDegree").GetComponent<UILabel> ();

		this.slHealth = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("sldHealth").GetComponent<UISlider>();
		EventDelegate.Add(this.slHealth.onChange, new EventDelegate.Callback(this.OnHealthChanged));
        this.lblHealth = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("lblHealthValue").GetComponent<UILabel>();

        this.btnDeleteEntity = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("btnDeleteEntity");
        this.btnDeleteEntity.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.btnClose = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("btnClose");
        this.btnClose.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
    }

	public void SetEntity(Entity2 _e)
	{
		this.entity = _e;
		// Yaw maps 0–360 degrees onto the slider's 0–1 range, so 90 degrees gives 0.25.
		this.slYaw.value = this.entity.rotation.y / 360f;
        if (this.entity is EntityAlive) {
            EntityAlive entityAlive = (EntityAlive) _e;
            // There is one slider step per health point, so the slider snaps to whole values.
            // Entities that are not EntityAlive get a zeroed slider with no steps.
            this.slHealth.numberOfSteps = entityAlive.GetMaxHealth();
            this.slHealth.value = entityAlive.Health / (float)entityAlive.GetMaxHealth();
		} else {
            this.slHealth.value = 0f;
            this.slHealth.numberOfSteps = 0;
        }
		this.RefreshSldYaw();
		this.RefreshSldHealth();
	}

    public Entity2 GetEntity()
    {
        return entity;
    }

    private void RefreshSldYaw()
	{
		this.lblYaw.text = string.Format("{0:F1}", this.entity.rotation.y);
	}

	private void RefreshSldHealth()
	{
        int health = 0;
        if (this.entity is EntityAlive){
            health = ((EntityAlive)this.entity).Health;
        }
		this.lblHealth.text = string.Format("{0}", health);
	}

	public override void OnOpen()
	{
		base.OnOpen();
        Transform _window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity);
        Transform entityInfoBox = _window.Find("lblEntityName");
        entityInfoBox.GetComponent<UILabel>().text = ((UnityEngine.Object) entity).name;
    }

    public void OnYawChanged()
	{
		float value = UIProgressBar.current.value;
		// Only the y rotation changes; x and z are kept as they are.
		this.entity.SetRotation(new Vector3(this.entity.rotation.x, 360f * value, this.entity.rotation.z));
		this.RefreshSldYaw();
	}

	public void OnHealthChanged()
	{
		float value = UIProgressBar.current.value;
		if (this.entity is EntityAlive) {
            ((EntityAlive)this.entity).Health = (int)GameUtils.MaxFloat(value * ((EntityAlive)this.entity).GetMaxHealth(), 1f);
			this.RefreshSldHealth();
		}
	}

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == btnClose)
        {
            windowManager.Close(this);
        }
        else if (_t == btnDeleteEntity)
        {
            // Living entities also drop their items, with Int32.MaxValue passed to
            // DropItemOnDeath.
            entity.MarkToUnload();
            if (entity is EntityAlive) {
                ((EntityAlive) entity).DropItemOnDeath(Int32.MaxValue);
            }
            windowManager.Close(this);
        }
    }
}
