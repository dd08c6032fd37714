/*
 * Drives the legacy Animation component of a biped model from the state of the sibling EntityAlive
 * component. Awake finds the bones under Graphics/Model/figur/Armature and sets each clip's wrap
 * mode, layer, speed and mixing bones. When an entity is present it also adds mesh colliders to
 * the body parts, then combines the skinned meshes and hides the model. Update runs only after
 * SetVisible(true) and only while the entity is alive. It estimates ground speed from the entity's
 * positions to choose standing or walking, bobs the Graphics height, and picks swing, build, shot,
 * aim, hold and reload clips from timers and flags set through the IAvatarController methods.
 * LateUpdate then overwrites head and shoulder rotations with the head pitch and a decaying recoil
 * angle.
 */
using System;
using UnityEngine;

public class GameObjectBipedAnimation : MonoBehaviour, IAvatarController
{
	private Transform m_Graphics;

	private Transform m_Graphics_Model;

	private Transform m_Graphics_Model_figur;

	private Transform m_Graphics_Model_figur_Armature;

	private Transform m_Graphics_Model_figur_Armature_SchulterRechts;

	private Transform m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0;

	private Transform m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0;

	private Transform m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0_HandRechts_0;

	private Transform m_Graphics_Model_figur_Armature_SchulterLinks;

	private Transform m_Graphics_Model_figur_Armature_Kopf_0;

	/// <summary>
	/// Head pitch from SetHeadAngles; LateUpdate rotates the head by its negative and adds it to
	/// the right shoulder's pitch.
	/// </summary>
	private float m_fNickTarget;

	private bool forcewalking;

	private bool m_bVisible;

	private bool aimingGun;

	private bool wasHoldingItem;

	private bool forceattacking;

	/// <summary>
	/// Latches the standing state, so the walk clip is disabled and the standing clip restarted
	/// once per change into standing, not every frame.
	/// </summary>
	private bool forcestilling;

	private bool isReloading;

	/// <summary>
	/// The entity this avatar shows; may be null, in which case speed reads as zero and the
	/// collider and texture steps are skipped.
	/// </summary>
	private EntityAlive m_GameObjectEntitySkinnedMesh;

	/// <summary>
	/// Texture currently on the material; compared by reference with the entity's texture to detect
	/// a new skin.
	/// </summary>
	private Texture2D currentTexture;

	/// <summary>
	/// Counts down by speed/70 while walking and is reset to 0.5 when it reaches zero.
	/// </summary>
	private float m_fDelayGeh;

	/// <summary>
	/// Phase in radians of the walking bob cosine, advanced by speed each frame.
	/// </summary>
	private float m_fIdleMovement;

	private float m_fBobHeight;

	private float idleheight;

	/// <summary>
	/// Seconds left of the swing state; set to 0.2 by StartAnimationAttack and counted down in
	/// Update.
	/// </summary>
	private float m_fAniAttack;

	private float m_fAniUse;

	/// <summary>
	/// Pending shot flag: set to 0.2 by StartAnimationFiring, and Update clears it on the frame it
	/// starts one shot clip.
	/// </summary>
	private float m_fAniFiring;

	private bool m_bAlive;

	/// <summary>
	/// Recoil pitch in degrees added to the right shoulder; raised by StartAnimationFiring and
	/// eased back to zero in LateUpdate.
	/// </summary>
	private float m_fYaw;

	/// <summary>
	/// Last accepted per-axis speeds and their combined length, kept between frames to smooth the
	/// speed estimate.
	/// </summary>
	private float fLookAheadXPos;

	private float fLookAheadZPos;

	private float fLookAheadScalar;

	private bool bDeathAnimPlayed;

	/// <summary>
	/// Renderer of the combined mesh; its visibility gates the fixed arm pose and its material
	/// receives the skin texture.
	/// </summary>
	private SkinnedMeshRenderer filter;

	private string animHauen = "Hauen";

	private string animBauen = "Bauen";

	private string animLaufen = "Laufen";

	private string animStillStehend = "StillStehend";

	private string animStillLinkerArm = "StillLinkerArm";

	private string animSterbenKoerperVonVorn = "SterbenKoerperVonVorn";

	private string animSterbenKoerperVonHinten = "SterbenKoerperVonHinten";

	private string animSterbenExplosion = "SterbenExplosion";

	private string animSterbenExplosionVonHinten = "SterbenKoerperVonHinten";

	private string animSterbenZombieViecherle = "Zombie_Attacke_1";

	private string animPistoleZielen = "PistoleZielen";

	private string animGewehrZielen = "GewehrZielen";

	private string animWaffeHalten = "WaffeHalten";

	private string animPistoleHalten = "WaffeHalten";

	private string animPistoleSchuss = "WaffeHalten_Schuss";

	private string animPistoleZielenSchuss = "PistoleZielen_Schuss";

	private string animGewehrZielenSchuss = "GewehrZielen_Schuss";

	private string animPistoleReload = "Pistole_Nachladen";

	private string animGewehrReload = "Gewehr_Nachladen";

	/// <summary>
	/// Every clip name configured here must exist on figur's Animation, and each bone path must
	/// exist; a missing one gives a null that throws on first use. Layers used: 0 walk and stand, 3
	/// hold, aim and the zombie attack, 4 swing, build and shots, 5 reload, 10 death; higher layers
	/// take weight first when clips blend.
	/// </summary>
	protected void Awake()
	{
		m_GameObjectEntitySkinnedMesh = base.transform.gameObject.GetComponent<EntityAlive>();
		m_Graphics = base.transform.Find("Graphics");
		m_Graphics_Model = m_Graphics.Find("Model");
		m_Graphics_Model_figur = m_Graphics_Model.Find("figur");
		m_Graphics_Model_figur_Armature = m_Graphics_Model_figur.Find("Armature");
		m_Graphics_Model_figur_Armature_Kopf_0 = m_Graphics_Model_figur_Armature.Find("Kopf_0");
		m_Graphics_Model_figur_Armature_SchulterLinks = m_Graphics_Model_figur_Armature.Find("SchulterLinks");
		m_Graphics_Model_figur_Armature_SchulterRechts = m_Graphics_Model_figur_Armature.Find("SchulterRechts");
		m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0 = m_Graphics_Model_figur_Armature_SchulterRechts.Find("OberarmRechts_0");
		m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0 = m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0.Find("UnterarmRechts_0");
		m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0_HandRechts_0 = m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0.Find("HandRechts_0");
		// Rest height of Graphics; Update writes this plus the bob offset back every frame it
		// reaches the end.
		idleheight = m_Graphics.localPosition.y;
		// The model is switched on for setup and off again at the end of Awake, so it stays hidden
		// until SetVisible(true).
		m_Graphics_Model.gameObject.SetActive(value: true);
		m_Graphics_Model_figur.animation[animLaufen].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animLaufen].layer = 0;
		m_Graphics_Model_figur.animation[animBauen].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animBauen].speed = 1f;
		m_Graphics_Model_figur.animation[animBauen].layer = 4;
		m_Graphics_Model_figur.animation[animBauen].weight = 1f;
		// The mixing transform limits this clip to the right shoulder and its child bones, so
		// walking legs keep playing underneath.
		m_Graphics_Model_figur.animation[animBauen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animHauen].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animHauen].speed = 2.2f;
		m_Graphics_Model_figur.animation[animHauen].layer = 4;
		m_Graphics_Model_figur.animation[animHauen].weight = 1f;
		m_Graphics_Model_figur.animation[animHauen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		// Standing plays once on the base layer and is used to snap the pose back when other clips
		// end.
		m_Graphics_Model_figur.animation[animStillStehend].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animStillStehend].layer = 0;
		m_Graphics_Model_figur.animation[animStillStehend].weight = 1f;
		forcestilling = false;
		m_Graphics_Model_figur.animation[animStillLinkerArm].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animStillLinkerArm].layer = 4;
		m_Graphics_Model_figur.animation[animStillLinkerArm].weight = 1f;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonVorn].speed = 1f;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonVorn].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonVorn].layer = 10;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonHinten].speed = 1f;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonHinten].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animSterbenKoerperVonHinten].layer = 10;
		m_Graphics_Model_figur.animation[animSterbenExplosionVonHinten].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animSterbenExplosionVonHinten].layer = 10;
		m_Graphics_Model_figur.animation[animSterbenExplosion].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animSterbenExplosion].layer = 10;
		m_Graphics_Model_figur.animation[animPistoleZielen].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animPistoleZielen].layer = 3;
		m_Graphics_Model_figur.animation[animPistoleZielen].weight = 1f;
		m_Graphics_Model_figur.animation[animPistoleZielen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animPistoleZielen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		m_Graphics_Model_figur.animation[animGewehrZielen].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animGewehrZielen].layer = 3;
		m_Graphics_Model_figur.animation[animGewehrZielen].weight = 1f;
		m_Graphics_Model_figur.animation[animGewehrZielen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animGewehrZielen].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		aimingGun = false;
		m_Graphics_Model_figur.animation[animWaffeHalten].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animWaffeHalten].layer = 3;
		m_Graphics_Model_figur.animation[animWaffeHalten].weight = 1f;
		m_Graphics_Model_figur.animation[animWaffeHalten].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animPistoleHalten].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animPistoleHalten].layer = 3;
		m_Graphics_Model_figur.animation[animPistoleHalten].weight = 1f;
		m_Graphics_Model_figur.animation[animPistoleHalten].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		// Shot clips play once at four times speed on the swing layer, overlaying the hold or aim
		// pose.
		m_Graphics_Model_figur.animation[animPistoleSchuss].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animPistoleSchuss].layer = 4;
		m_Graphics_Model_figur.animation[animPistoleSchuss].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animPistoleSchuss].speed = 4f;
		m_Graphics_Model_figur.animation[animPistoleZielenSchuss].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animPistoleZielenSchuss].layer = 4;
		m_Graphics_Model_figur.animation[animPistoleZielenSchuss].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animPistoleZielenSchuss].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		m_Graphics_Model_figur.animation[animPistoleZielenSchuss].speed = 4f;
		m_Graphics_Model_figur.animation[animGewehrZielenSchuss].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animGewehrZielenSchuss].layer = 4;
		m_Graphics_Model_figur.animation[animGewehrZielenSchuss].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animGewehrZielenSchuss].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		m_Graphics_Model_figur.animation[animGewehrZielenSchuss].speed = 4f;
		// Reload clips use their own higher layer 5 and both shoulders; Update returns early while
		// either is enabled, so no other clip is started until they finish.
		m_Graphics_Model_figur.animation[animPistoleReload].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animPistoleReload].layer = 5;
		m_Graphics_Model_figur.animation[animPistoleReload].speed = 0.7f;
		m_Graphics_Model_figur.animation[animPistoleReload].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animPistoleReload].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		isReloading = false;
		m_Graphics_Model_figur.animation[animGewehrReload].wrapMode = WrapMode.Once;
		m_Graphics_Model_figur.animation[animGewehrReload].layer = 5;
		m_Graphics_Model_figur.animation[animGewehrReload].speed = 0.8f;
		m_Graphics_Model_figur.animation[animGewehrReload].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animGewehrReload].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		m_Graphics_Model_figur.animation[animSterbenZombieViecherle].wrapMode = WrapMode.Loop;
		m_Graphics_Model_figur.animation[animSterbenZombieViecherle].layer = 3;
		m_Graphics_Model_figur.animation[animSterbenZombieViecherle].weight = 1f;
		m_Graphics_Model_figur.animation[animSterbenZombieViecherle].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterRechts);
		m_Graphics_Model_figur.animation[animSterbenZombieViecherle].AddMixingTransform(m_Graphics_Model_figur_Armature_SchulterLinks);
		forceattacking = false;
		SetWalkingSpeed(0.45f);
		// Each listed child of figur must exist and carry a SkinnedMeshRenderer; its shared mesh
		// becomes a MeshCollider tagged Body, except the headgear part, which is tagged E_BP_Head.
		if (m_GameObjectEntitySkinnedMesh != null)
		{
			Transform transform = m_Graphics_Model_figur.Find("Body");
			Transform transform2 = m_Graphics_Model_figur.Find("OberarmLinks");
			Transform transform3 = m_Graphics_Model_figur.Find("OberarmRechts");
			Transform transform4 = m_Graphics_Model_figur.Find("UnterarmLinks");
			Transform transform5 = m_Graphics_Model_figur.Find("UnterarmRechts");
			Transform transform6 = m_Graphics_Model_figur.Find("HandLinks");
			Transform transform7 = m_Graphics_Model_figur.Find("HandRechts");
			Transform transform8 = m_Graphics_Model_figur.Find("OberschenkelLinks");
			Transform transform9 = m_Graphics_Model_figur.Find("OberschenkelRechts");
			Transform transform10 = m_Graphics_Model_figur.Find("SchienbeinLinks");
			Transform transform11 = m_Graphics_Model_figur.Find("SchienbeinRechts");
			Transform transform12 = m_Graphics_Model_figur.Find("Kopfschmuck");
			AddMeshCollider(transform, "Body");
			AddMeshCollider(transform2, "Body");
			AddMeshCollider(transform3, "Body");
			AddMeshCollider(transform4, "Body");
			AddMeshCollider(transform5, "Body");
			AddMeshCollider(transform6, "Body");
			AddMeshCollider(transform7, "Body");
			AddMeshCollider(transform8, "Body");
			AddMeshCollider(transform9, "Body");
			AddMeshCollider(transform10, "Body");
			AddMeshCollider(transform11, "Body");
			AddMeshCollider(transform12, "E_BP_Head");
		}
		wasHoldingItem = false;
		// Meshes are combined after the colliders were built from the per-part meshes; filter is
		// looked up on figur afterwards.
		SkinnedMeshCombiner.CombineMeshes(m_Graphics_Model_figur);
		filter = m_Graphics_Model_figur.GetComponent<SkinnedMeshRenderer>();
		m_Graphics_Model.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Adds a MeshCollider built from the part's current shared skinned mesh and retags the part's
	/// GameObject.
	/// </summary>
	private void AddMeshCollider(Transform _transform, string _tag)
	{
		MeshCollider meshCollider = _transform.gameObject.AddComponent<MeshCollider>();
		meshCollider.sharedMesh = _transform.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		_transform.gameObject.tag = _tag;
	}

	protected void Update()
	{
		if (!m_bVisible)
		{
			return;
		}
		// Swaps the skin when the entity's texture reference changes. The result, possibly a fresh
		// copy, is written back into the entity, so next frame both references match and no new
		// copy is made.
		if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.texture != null && currentTexture != m_GameObjectEntitySkinnedMesh.texture)
		{
			currentTexture = m_GameObjectEntitySkinnedMesh.texture;
			m_GameObjectEntitySkinnedMesh.texture = SetSkinTexture(currentTexture, m_GameObjectEntitySkinnedMesh.bCopySkinForEachInstance);
		}
		// Stops all clips once on the first dead frame; SetAlive clears the flag so a later death
		// stops them again.
		if ((bool)m_GameObjectEntitySkinnedMesh && m_GameObjectEntitySkinnedMesh.IsDead() && !bDeathAnimPlayed)
		{
			bDeathAnimPlayed = true;
			m_Graphics_Model_figur.animation.Stop();
		}
		if ((bool)m_GameObjectEntitySkinnedMesh && m_GameObjectEntitySkinnedMesh.IsDead())
		{
			return;
		}
		float num = 0f;
		float num2 = 0f;
		float num3 = fLookAheadScalar;
		if (m_GameObjectEntitySkinnedMesh != null)
		{
			// Per-axis ground speed from the distance to the first stored previous position times
			// 6, e.g. dx 0.03 and dz 0.04 give 0.18 and 0.24, a scalar of 0.3.
			num = Mathf.Abs(m_GameObjectEntitySkinnedMesh.m_vCurrentPos.x - m_GameObjectEntitySkinnedMesh.vPrevPos[0].x) * 6f;
			num2 = Mathf.Abs(m_GameObjectEntitySkinnedMesh.m_vCurrentPos.z - m_GameObjectEntitySkinnedMesh.vPrevPos[0].z) * 6f;
		}
		if (m_GameObjectEntitySkinnedMesh != null)
		{
			// Without immediate positioning the estimate only changes when an axis moves by more
			// than 0.01; otherwise num3 keeps last frame's scalar, which filters jitter.
			if (!m_GameObjectEntitySkinnedMesh.enableImmediatePositioning)
			{
				if (Mathf.Abs(num - fLookAheadXPos) > 0.01f || Mathf.Abs(num2 - fLookAheadZPos) > 0.01f)
				{
					num3 = Mathf.Sqrt(num * num + num2 * num2);
					fLookAheadXPos = num;
					fLookAheadZPos = num2;
					fLookAheadScalar = num3;
				}
			}
			else if (num > fLookAheadXPos || num2 > fLookAheadZPos)
			{
				num3 = Mathf.Sqrt(num * num + num2 * num2);
				fLookAheadXPos = num;
				fLookAheadZPos = num2;
				fLookAheadScalar = num3;
			}
			else
			{
				fLookAheadXPos *= 0.9f;
				fLookAheadZPos *= 0.9f;
				fLookAheadScalar *= 0.9f;
			}
		}
		// Flying, or a speed of 0.01 or less without forced walking, counts as standing; the bob
		// then eases towards zero at 2 times deltaTime per frame.
		if ((m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.isFlying) || (!forcewalking && !(num3 > 0.01f)))
		{
			if (!forcestilling)
			{
				forcestilling = true;
				m_Graphics_Model_figur.animation[animLaufen].enabled = false;
				StopAnimationSmooth(animStillStehend);
			}
			m_fBobHeight = Mathf.Lerp(m_fBobHeight, 0f, 2f * Time.deltaTime);
		}
		else
		{
			forcestilling = false;
			if (m_GameObjectEntitySkinnedMesh != null)
			{
				m_fDelayGeh -= (m_GameObjectEntitySkinnedMesh.bIsWalking ? (num3 / 70f) : 0f);
			}
			if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.bIsWalking)
			{
				// Bob offset ranges from -0.065 to 0.035; at speed 0.3 the phase advances 0.03
				// radians per frame.
				m_fBobHeight = (Mathf.Cos(m_fIdleMovement) - 0.3f) / 20f;
				m_fIdleMovement += num3 * 0.1f;
			}
			else
			{
				m_fBobHeight = 0f;
			}
			if (m_GameObjectEntitySkinnedMesh != null && !m_GameObjectEntitySkinnedMesh.MovementRunning)
			{
				// The walk clip is started only when it is not enabled; its playback rate follows
				// ground speed, e.g. 0.3 gives 0.24.
				if (!m_Graphics_Model_figur.animation[animLaufen].enabled)
				{
					PlayAnimationWithoutBlend(animLaufen);
				}
				m_Graphics_Model_figur.animation[animLaufen].speed = num3 * 0.8f;
				if (m_fDelayGeh <= 0f)
				{
					m_fDelayGeh = 0.5f;
				}
			}
			else
			{
				if (!m_Graphics_Model_figur.animation[animLaufen].enabled)
				{
					PlayAnimationWithoutBlend(animLaufen);
				}
				m_Graphics_Model_figur.animation[animLaufen].speed = num3 * 0.8f;
				if (m_fDelayGeh <= 0f)
				{
					m_fDelayGeh = 0.5f;
				}
			}
		}
		// While a holdable item is held, the frame ends here if a hip shot is still playing with
		// no new shot pending, or if a reload plays. That also skips the height write at the end.
		if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem.CanHold())
		{
			wasHoldingItem = true;
			if ((m_Graphics_Model_figur.animation[animPistoleSchuss].enabled && !(m_fAniFiring > 0f)) || m_Graphics_Model_figur.animation[animPistoleReload].enabled || m_Graphics_Model_figur.animation[animGewehrReload].enabled)
			{
				return;
			}
		}
		// The swing loops while its timer runs; once it expires, the wrap mode changes to Once so
		// the current cycle plays out and stops instead of being cut.
		if (m_fAniAttack > 0f)
		{
			m_fAniAttack -= Time.deltaTime;
			if (!m_Graphics_Model_figur.animation[animHauen].enabled)
			{
				m_Graphics_Model_figur.animation[animHauen].wrapMode = WrapMode.Loop;
				PlayAnimationWithoutBlend(animHauen);
			}
		}
		else if (m_Graphics_Model_figur.animation[animHauen].enabled)
		{
			m_Graphics_Model_figur.animation[animHauen].wrapMode = WrapMode.Once;
		}
		// Build, shot, aim, hold and reload handling applies only while a holdable item is held;
		// otherwise the zombie attack or the return to standing below applies.
		if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem.CanHold())
		{
			if (m_fAniUse > 0f)
			{
				m_fAniUse -= Time.deltaTime;
				if (!m_Graphics_Model_figur.animation[animBauen].enabled)
				{
					m_Graphics_Model_figur.animation[animBauen].wrapMode = WrapMode.Loop;
					PlayAnimationWithoutBlend(animBauen);
				}
			}
			else if (m_Graphics_Model_figur.animation[animBauen].enabled)
			{
				m_Graphics_Model_figur.animation[animBauen].wrapMode = WrapMode.Once;
			}
			// The pending shot is consumed here. Aiming with a cheek-held gun plays the pistol aim
			// shot, aiming with another type plays the rifle aim shot, and not aiming plays the
			// hip shot.
			if (m_fAniFiring > 0f)
			{
				m_fAniFiring = 0f;
				if (aimingGun)
				{
					if (m_GameObjectEntitySkinnedMesh.inventory.GetHoldingGun().gunAimingType == GunAimingType.HoldNearCheek)
					{
						PlayAnimationWithoutBlend(animPistoleZielenSchuss);
					}
					else
					{
						PlayAnimationWithoutBlend(animGewehrZielenSchuss);
					}
				}
				else
				{
					PlayAnimationWithoutBlend(animPistoleSchuss);
				}
			}
			// The hold or aim pose is chosen only when neither swing nor build is enabled, so
			// those overlays are not replaced mid-cycle.
			if (!m_Graphics_Model_figur.animation[animHauen].enabled && !m_Graphics_Model_figur.animation[animBauen].enabled)
			{
				if (m_GameObjectEntitySkinnedMesh.inventory != null && m_GameObjectEntitySkinnedMesh.inventory.IsHoldingGun())
				{
					if (m_GameObjectEntitySkinnedMesh.inventory.GetHoldingGun().gunAimingType == GunAimingType.HoldNearCheek)
					{
						// A reload request is cleared only when its clip starts; if that clip is
						// already enabled the request stays pending.
						if (isReloading)
						{
							if (!m_Graphics_Model_figur.animation[animPistoleReload].enabled)
							{
								PlayAnimationWithoutBlend(animPistoleReload);
								isReloading = false;
							}
						}
						else if (aimingGun)
						{
							m_Graphics_Model_figur.animation[animWaffeHalten].enabled = false;
							if (!m_Graphics_Model_figur.animation[animPistoleZielen].enabled)
							{
								PlayAnimationWithoutBlend(animPistoleZielen);
							}
						}
						else if (!m_Graphics_Model_figur.animation[animWaffeHalten].enabled)
						{
							// Going from aim back to hold first snaps to standing on the base
							// layer, then disables the aim loop.
							if (m_Graphics_Model_figur.animation[animPistoleZielen].enabled)
							{
								StopAnimationSmooth(animStillStehend);
							}
							m_Graphics_Model_figur.animation[animPistoleZielen].enabled = false;
							PlayAnimationWithoutBlend(animWaffeHalten);
						}
					}
					else if (m_GameObjectEntitySkinnedMesh.inventory.GetHoldingGun().gunAimingType == GunAimingType.PressOnBody)
					{
						if (isReloading)
						{
							if (!m_Graphics_Model_figur.animation[animGewehrReload].enabled)
							{
								PlayAnimationWithoutBlend(animGewehrReload);
								isReloading = false;
							}
						}
						else if (aimingGun)
						{
							m_Graphics_Model_figur.animation[animPistoleHalten].enabled = false;
							if (!m_Graphics_Model_figur.animation[animGewehrZielen].enabled)
							{
								PlayAnimationWithoutBlend(animGewehrZielen);
							}
						}
						else if (!m_Graphics_Model_figur.animation[animPistoleHalten].enabled)
						{
							if (m_Graphics_Model_figur.animation[animGewehrZielen].enabled)
							{
								StopAnimationSmooth(animStillStehend);
							}
							m_Graphics_Model_figur.animation[animGewehrZielen].enabled = false;
							PlayAnimationWithoutBlend(animPistoleHalten);
						}
					}
				}
				else if (!m_Graphics_Model_figur.animation[animWaffeHalten].enabled)
				{
					StopAnimationSmooth(animStillStehend, _bReverse: true);
					PlayAnimationWithoutBlend(animWaffeHalten);
				}
			}
		}
		else if (forceattacking)
		{
			if (!m_Graphics_Model_figur.animation[animSterbenZombieViecherle].enabled)
			{
				PlayAnimationWithoutBlend(animSterbenZombieViecherle);
			}
		}
		else
		{
			// On the first frame without a holdable item, all layers are stopped by snapping to
			// standing; a running zombie attack loop is also turned off.
			if (wasHoldingItem)
			{
				wasHoldingItem = false;
				StopAnimationSmooth(animStillStehend, _bReverse: true);
			}
			if (m_Graphics_Model_figur.animation[animSterbenZombieViecherle].enabled)
			{
				m_Graphics_Model_figur.animation[animSterbenZombieViecherle].enabled = false;
				PlayAnimationWithoutBlend(animStillStehend);
			}
		}
		// Only the height changes; x and z of Graphics keep their current local values.
		m_Graphics.localPosition = new Vector3(m_Graphics.localPosition.x, idleheight + m_fBobHeight, m_Graphics.localPosition.z);
	}

	/// <summary>
	/// Runs after the animation pose is sampled, so rotations written here replace the clip's
	/// rotation for those bones this frame.
	/// </summary>
	protected void LateUpdate()
	{
		if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.IsDead())
		{
			return;
		}
		// While no camera sees the combined mesh, the right shoulder, and the arm chain when the
		// entity aims, get fixed angles, so the hand and anything parented to it still get a
		// defined pose.
		if (filter != null && !filter.renderer.isVisible)
		{
			m_Graphics_Model_figur_Armature_SchulterRechts.localEulerAngles = new Vector3(0f, 0f, 180f);
			if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.AimingGun)
			{
				m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0.localEulerAngles = new Vector3(31.8f, 213.8f, 231.8f);
				m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0.localEulerAngles = new Vector3(45.1f, 0f, 135.1f);
				m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0_HandRechts_0.localEulerAngles = new Vector3(0f, 0f, 270f);
			}
		}
		// The head is reset to a base rotation each frame before the pitch is applied, so
		// rotations do not build up across frames.
		m_Graphics_Model_figur_Armature_Kopf_0.localEulerAngles = new Vector3(90f, 90f, 0f);
		m_Graphics_Model_figur_Armature_Kopf_0.Rotate(0f, 0f - m_fNickTarget, 0f);
		// The right shoulder pitches with the head plus recoil while swinging, building, holding
		// or aiming; the left shoulder counter-rotates only while aiming.
		if (m_Graphics_Model_figur.animation[animHauen].enabled || m_Graphics_Model_figur.animation[animBauen].enabled || (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem != null && m_GameObjectEntitySkinnedMesh.inventory.holdingItem.CanHold()) || aimingGun)
		{
			m_Graphics_Model_figur_Armature_SchulterRechts.Rotate(m_fNickTarget + m_fYaw, 0f, 0f);
			if (aimingGun)
			{
				m_Graphics_Model_figur_Armature_SchulterLinks.Rotate(0f - m_fNickTarget, 0f, 0f);
			}
		}
		// At 60 fps a recoil of 12 degrees drops to about 11 after one frame.
		m_fYaw = Mathf.Lerp(m_fYaw, 0f, 5f * Time.deltaTime);
		if (m_GameObjectEntitySkinnedMesh != null && m_GameObjectEntitySkinnedMesh.inventory.IsHoldingGun())
		{
			// The muzzle particles are placed after the arm bones were moved, so they follow the
			// final hand pose.
			m_GameObjectEntitySkinnedMesh.inventory.GetHoldingGun().UpdateNozzleParticlesPosAndRot(m_GameObjectEntitySkinnedMesh.inventory.holdingItemData.attackActionData);
		}
	}

	private void PlayAnimation(string _animName, float _blendTime)
	{
		m_Graphics_Model_figur.animation.CrossFade(_animName, _blendTime);
	}

	/// <summary>
	/// Crossfades to the named state with the Animation component's default fade length.
	/// </summary>
	private void PlayAnimationWithoutBlend(string _animName)
	{
		PlayAnimation(_animName, _bSmooth: false);
	}

	/// <summary>
	/// A zero-length crossfade, so the named clip takes over at once; StopSameLayer stops only
	/// clips on its layer, the reverse flag stops every layer.
	/// </summary>
	private void StopAnimationSmooth(string _animName, bool _bReverse = false)
	{
		m_Graphics_Model_figur.animation.CrossFade(_animName, 0f, (!_bReverse) ? PlayMode.StopSameLayer : PlayMode.StopAll);
	}

	private void PlayAnimation(string _animName, bool _bSmooth)
	{
		m_Graphics_Model_figur.animation.CrossFade(_animName);
	}

	/// <summary>
	/// A copy gets its own pixels and point filtering, so per-instance changes do not touch the
	/// source; GetPixels needs the source to be readable. The returned texture is the one now on
	/// the material.
	/// </summary>
	public Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy)
	{
		if (_bMakeACopy)
		{
			currentTexture = new Texture2D(_newTexture.width, _newTexture.height);
			currentTexture.SetPixels(_newTexture.GetPixels());
			currentTexture.filterMode = FilterMode.Point;
			currentTexture.Apply();
		}
		else
		{
			currentTexture = _newTexture;
		}
		DoTextureChange();
		return currentTexture;
	}

	/// <summary>
	/// Reading renderer.material gives this renderer its own material instance, so other avatars
	/// sharing the original material keep their texture.
	/// </summary>
	private void DoTextureChange()
	{
		if (filter != null && filter.renderer != null && filter.renderer.material != null)
		{
			filter.renderer.material.mainTexture = currentTexture;
		}
	}

	/// <summary>
	/// True for 0.2 seconds after StartAnimationAttack, counting only frames where Update gets past
	/// its early returns; hidden or dead avatars freeze the timer.
	/// </summary>
	public bool IsAnimationAttackPlaying()
	{
		return m_fAniAttack > 0f;
	}

	public void StartAnimationAttack()
	{
		m_fAniAttack = 0.2f;
	}

	public bool IsAnimationUsePlaying()
	{
		return m_fAniUse > 0f;
	}

	public void StartAnimationUse()
	{
		m_fAniUse = 0.2f;
	}

	public bool IsAnimationSpecialAttackPlaying()
	{
		return false;
	}

	public void StartAnimationSpecialAttack()
	{
	}

	public virtual bool IsAnimationSpecialAttack2Playing()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack2()
	{
	}

	public bool IsAnimationRagingPlaying()
	{
		return false;
	}

	public void StartAnimationRaging()
	{
	}

	public void StartAnimationFiring()
	{
		// Only the flag is set here; Update starts the matching shot clip on its next full frame.
		m_fAniFiring = 0.2f;
		if (m_GameObjectEntitySkinnedMesh != null && !m_GameObjectEntitySkinnedMesh.AimingGun)
		{
			// Recoil grows by 6 degrees per hip shot up to 12, e.g. 0, then 6, then 12, then 12.
			m_fYaw = Mathf.Min(12f, m_fYaw + 6f);
		}
	}

	public void SetAnimationClimbing(bool _b)
	{
	}

	public Texture2D GetTexture()
	{
		return currentTexture;
	}

	public void SetAlive()
	{
		bDeathAnimPlayed = false;
	}

	public void SetWalkingSpeed(float _f)
	{
	}

	/// <summary>
	/// Only the pitch is stored; LateUpdate applies it to the head and shoulders.
	/// </summary>
	public void SetHeadAngles(float _nick, float _yaw)
	{
		m_fNickTarget = _nick;
	}

	public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
	{
	}

	public void SetCrouching(bool _bEnable)
	{
	}

	public void SetAiming(bool _bEnable)
	{
		aimingGun = _bEnable;
	}

	/// <summary>
	/// Reparents the item to the right hand bone, keeping its world position; a null argument does
	/// nothing.
	/// </summary>
	public void SetInRightHand(Transform _transform)
	{
		if (_transform != null)
		{
			_transform.parent = m_Graphics_Model_figur_Armature_SchulterRechts_OberarmRechts_0_UnterarmRechts_0_HandRechts_0;
		}
	}

	/// <summary>
	/// Acts when either the flag or the model's real active state differs, so the two are brought
	/// back in line. Showing sends DisableHitColor, which logs an error if no component on this
	/// object handles it, and snaps to standing on all layers.
	/// </summary>
	public void SetVisible(bool _b)
	{
		if (_b != m_bVisible || _b != m_Graphics_Model.gameObject.activeSelf)
		{
			m_bVisible = _b;
			m_Graphics_Model.gameObject.SetActive(_b);
			if (_b)
			{
				SendMessage("DisableHitColor", SendMessageOptions.RequireReceiver);
				StopAnimationSmooth(animStillStehend, _bReverse: true);
			}
		}
	}

	public void SetAlwaysWalk(bool _b)
	{
		forcewalking = _b;
	}

	/// <summary>
	/// A new walk clip name is set to loop on the base layer; its speed is set each frame in
	/// Update.
	/// </summary>
	public void SetWalkingAnim(string _animName)
	{
		if (!animLaufen.Equals(_animName))
		{
			animLaufen = _animName;
			m_Graphics_Model_figur.animation[animLaufen].wrapMode = WrapMode.Loop;
			m_Graphics_Model_figur.animation[animLaufen].layer = 0;
		}
	}

	/// <summary>
	/// Any name other than the zombie attack clip clears the forced attack.
	/// </summary>
	public void SetAttackAnim(string _animName)
	{
		forceattacking = _animName.Equals("Zombie_Attacke_1");
	}

	/// <summary>
	/// Sets a pending reload that Update starts once a gun is held and no swing or build is
	/// enabled.
	/// </summary>
	public void StartAnimationReloading()
	{
		isReloading = true;
	}

	public void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random)
	{
	}

	public bool IsAnimationHitRunning()
	{
		return false;
	}

	public void StartAnimationJumping()
	{
	}

	public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
	{
	}

	public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
	}

	public void SetFPV(bool _fpv)
	{
	}

	public Transform GetFirstPersonCameraTransform()
	{
		return null;
	}

	public Transform GetRightHandTransform()
	{
		return null;
	}

	public Transform GetActiveTransform()
	{
		return null;
	}

	public void SetRagdollEnabled(bool _b)
	{
	}

	public void SetLookPosition(Vector3 _pos)
	{
	}
}
