/*
 * Shows an entity's name as a floating HUD label only while the local camera is within 8 units and
 * aiming at that entity. Start builds the label from a prefab under the NGUI HUD root, OnGUI
 * rechecks visibility on each call, and OnDestroy removes the label. The game manager, camera and
 * in-game GUI are cached in static fields shared by all instances. The aim raycast is redone only
 * every sixth call, and a short hide delay stops the label flickering when aim leaves.
 */
using System;
using UnityEngine;

public class GUIHUDEntityName : MonoBehaviour
{
	private const int updateEveryNFrames = 5;

	private const int maxFontSize = 8;

	private EntityAlive myT;

	private static GameManager am;

	private static Camera mainCamera;

	private NGuiHUDText mHUDText;

	private NGuiUIFollowTarget mHUDFollowTarget;

	private static GUIInGame gui;

	/// <summary>
	/// One counter serves two jobs: it paces the renderer search, every 101 calls while no renderer
	/// is known, and the aim raycast, every sixth call.
	/// </summary>
	private int checkBody;

	private bool isAimingAtMe;

	private bool wasAimingAtMe;

	/// <summary>
	/// Seconds left before the label may change visibility after aim has left the entity.
	/// </summary>
	private float hideDelay;

	private Transform rayHitT;

	private Renderer mainRenderer;

	protected void Start()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		this.myT = base.GetComponent<EntityAlive>();
		if (GUIHUDEntityName.am == null)
		{
			GUIHUDEntityName.am = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		}
		// Without a HUD root there is nowhere to parent the label, so the component removes
		// itself.
		if (NGuiHUDRoot.go == null)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		if (GUIHUDEntityName.gui == null)
		{
			GUIHUDEntityName.gui = (GUIInGame)UnityEngine.Object.FindObjectOfType(typeof(GUIInGame));
		}
		GameObject original = Resources.Load("Prefabs/prefabPlayerHUDText", typeof(GameObject)) as GameObject;
		if (original != null)
		{
			GameObject gameObject = NGUITools.AddChild(NGuiHUDRoot.go, original);
			this.mHUDText = gameObject.GetComponentInChildren<NGuiHUDText>();
			this.mHUDFollowTarget = gameObject.AddComponent<NGuiUIFollowTarget>();
			this.mHUDFollowTarget.offset = new Vector3(0f, 0.1f, 0f);
			// The head transform is assigned later in OnGUI, once the entity model can supply it.
			this.mHUDFollowTarget.target = null;
			this.mHUDText.Add(this.myT.EntityName, Color.white, float.MaxValue);
			// The label stays hidden until OnGUI finds the entity aimed at.
			this.mHUDText.gameObject.SetActive(false);
		}
	}

	protected void OnDestroy()
	{
		if (this.mHUDText != null)
		{
			UnityEngine.Object.Destroy(this.mHUDText.gameObject);
			this.mHUDText = null;
		}
	}

	private void FindHeadModelT()
	{
		// The first renderer under Graphics/Model serves as the visibility probe for the whole
		// entity.
		Transform transform = base.transform.FindInChilds("Graphics");
		Renderer[] componentsInChildren = transform.Find("Model").GetComponentsInChildren<Renderer>();
		if (componentsInChildren.Length > 0)
		{
			this.mainRenderer = componentsInChildren[0];
		}
	}

	protected void OnGUI()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		// The first call only caches Camera.main and returns, so updates begin on the next call.
		if (GUIHUDEntityName.mainCamera == null)
		{
			GUIHUDEntityName.mainCamera = Camera.main;
			return;
		}
		if (GUIHUDEntityName.mainCamera == null)
		{
			return;
		}
		if (this.mainRenderer == null && ++this.checkBody > 100)
		{
			this.checkBody = 0;
			this.FindHeadModelT();
		}
		if (this.mainRenderer == null || !this.mainRenderer.isVisible)
		{
			this.mHUDText.gameObject.SetActive(false);
			return;
		}
		Vector3 vector = this.myT.getHeadPosition() - GUIHUDEntityName.mainCamera.transform.position;
		// Beyond 8 units the label is hidden and no raycast is made.
		if (vector.magnitude > 8f)
		{
			this.mHUDText.gameObject.SetActive(false);
		}
		else
		{
			// Mirrors the global HUD toggle onto the label whenever the two differ.
			if (this.mHUDText.gameObject.activeSelf != GUIHUDEntityName.gui.IsHUDEnabled())
			{
				this.mHUDText.gameObject.SetActive(GUIHUDEntityName.gui.IsHUDEnabled());
			}
			if (this.mHUDFollowTarget.target == null)
			{
				this.mHUDFollowTarget.target = this.myT.emodel.GetHeadTransform();
			}
			if (++this.checkBody > 5)
			{
				this.checkBody = 0;
				EntityPlayer localPlayer = GUIHUDEntityName.am.World.GetLocalPlayer();
				if (localPlayer == null || !localPlayer.Spawned)
				{
					this.wasAimingAtMe = false;
					this.mHUDText.gameObject.SetActive(false);
					return;
				}
				RaycastHit hitInfo;
				// Casts a ray from the camera toward the head, 9.6 units long, with the item layer
				// masked out; a hit counts only if it is closer than 8 units.
				this.isAimingAtMe = Physics.Raycast(new Ray(GUIHUDEntityName.mainCamera.transform.position, vector), out hitInfo, 9.6f, BlockConstants.SolidLayerMask & ~(1 << BlockConstants.LayerItems));
				this.isAimingAtMe = (this.isAimingAtMe && hitInfo.distance < 8f);
				this.rayHitT = hitInfo.transform;
				// Colliders tagged with the E_BP_ prefix are resolved to their entity root
				// transform before the comparison with this entity.
				if (this.isAimingAtMe && this.rayHitT.tag.StartsWith("E_BP_"))
				{
					this.rayHitT = StaticDirectories.GetEntityRootTransform(this.rayHitT.tag, this.rayHitT);
				}
				this.isAimingAtMe &= (this.rayHitT == this.myT.transform);
				// When aim has just left and no delay is running, a 0.4 s delay starts before the
				// label hides.
				if (!this.isAimingAtMe && this.wasAimingAtMe && this.hideDelay <= 0f)
				{
					this.hideDelay = 0.4f;
				}
			}
			if (vector.magnitude > 0.001f)
			{
				// Font size falls with distance as 150/d, so 3 units gives 50 and 8 units gives
				// 18.
				this.mHUDText.SetFontSize((int)(150f / vector.magnitude));
			}
			if (this.hideDelay > 0f)
			{
				this.hideDelay -= Time.deltaTime;
			}
			// Visibility and the wasAimingAtMe memory change only once the delay has run out.
			if (this.hideDelay <= 0f)
			{
				this.mHUDText.gameObject.SetActive(this.isAimingAtMe);
				this.wasAimingAtMe = this.isAimingAtMe;
			}
		}
	}
}
