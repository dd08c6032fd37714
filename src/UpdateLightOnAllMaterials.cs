/*
 * Tints all materials of an object's child meshes to match the light level where it stands. On
 * clients, UpdateLight samples brightness about once per updateInterval, from the attached Entity2
 * or else from the chunk at its block position. When the result changes, it sets a target color
 * that UpdateColorLerp blends toward each frame. A hit effect targets a red tint until its timer
 * ends, and static objects are recolored at once.
 */
using UnityEngine;

public class UpdateLightOnAllMaterials : WorldRefMono
{
	private const float ColorLerpSpeed = 5f;

	public bool IsDynamicObject = true;

	public bool IsSkinnedMesh = true;

	public bool IsCatchSunColor;

	/// <summary>
	/// Shared by all instances and found once by the first Awake on a client; every later step
	/// returns early while it is null.
	/// </summary>
	private static GameManager gameManager;

	private float lastBrightness = -1f;

	private float brightness = -1f;

	private float hitColorTimer;

	private Color sunColor = Color.white;

	private Color currentColor = Color.white;

	private Color targetColor = Color.white;

	/// <summary>
	/// Negative components cannot match a real color, so UpdateColorLerp treats the color as not
	/// yet applied.
	/// </summary>
	private Color appliedColor = new Color(-1f, -1f, -1f);

	private float lastUpdateTime;

	private float updateInterval = 1f;

	private int meshFilterCount;

	private int skinnedMeshCount;

	private MeshFilter[] meshFilters;

	private SkinnedMeshRenderer[] skinnedMeshes;

	private Entity2 entity;

	private bool wasFPV;

	private bool renderingOff;

	protected virtual void Awake()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		if (UpdateLightOnAllMaterials.gameManager == null)
		{
			UpdateLightOnAllMaterials.gameManager = (GameManager)Object.FindObjectOfType(typeof(GameManager));
		}
		// Sets the timer half to one interval ahead, so objects created together spread out their
		// first light sample.
		this.lastUpdateTime = Time.time + Random.Range(this.updateInterval / 2f, this.updateInterval);
	}

	protected void Start()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		if (UpdateLightOnAllMaterials.gameManager == null)
		{
			return;
		}
		this.entity = base.transform.gameObject.GetComponent<Entity2>();
	}

	protected void OnEnable()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		if (UpdateLightOnAllMaterials.gameManager == null)
		{
			return;
		}
		if (UpdateLightOnAllMaterials.gameManager != null && UpdateLightOnAllMaterials.gameManager.worldEnvironment != null)
		{
			float daylight = UpdateLightOnAllMaterials.gameManager.worldEnvironment.GetDaylight(1f);
			this.SetColorImmediate(new Color(daylight, daylight, daylight));
		}
		else
		{
			this.SetColorImmediate(Color.black);
		}
	}

	/// <summary>
	/// Clears the brightness state so the first sample after re-enabling counts as a change.
	/// </summary>
	protected void OnDisable()
	{
		this.lastBrightness = -1f;
		this.brightness = -1f;
		this.hitColorTimer = 0f;
		this.sunColor = Color.white;
		this.currentColor = Color.white;
	}

	public void Reset()
	{
		this.lastUpdateTime = 0f;
		this.lastBrightness = -1f;
	}

	protected void Update()
	{
		if (GameManager.IsDedicatedServer)
		{
			return;
		}
		if (this.renderingOff)
		{
			return;
		}
		if (UpdateLightOnAllMaterials.gameManager == null)
		{
			return;
		}
		this.UpdateLight();
		this.UpdateColorLerp();
	}

	private void UpdateLight()
	{
		if (UpdateLightOnAllMaterials.gameManager == null || UpdateLightOnAllMaterials.gameManager.World == null || !UpdateLightOnAllMaterials.gameManager.gameStatsManager.IsGameStarted())
		{
			return;
		}
		// The hit timer counts down every frame, before the interval check, so the red tint ends
		// on time. When it ends, the color returns to plain brightness without the sun tint.
		if (this.hitColorTimer > 0f)
		{
			this.hitColorTimer -= Time.deltaTime;
			if (this.hitColorTimer <= 0f)
			{
				this.SetTargetColor(new Color(this.brightness, this.brightness, this.brightness));
			}
		}
		if (Time.time - this.lastUpdateTime < this.updateInterval)
		{
			return;
		}
		this.lastUpdateTime = Time.time;
		if (GameManager.IsDedicatedServer)
		{
			Object.Destroy(this);
			return;
		}
		bool updateClipmapInstance = false;
		if (this.entity) {
			this.brightness = this.entity.GetLightBrightness();
			updateClipmapInstance |= (this.entity.emodel.IsFPV != this.wasFPV);
			this.wasFPV = this.entity.emodel.IsFPV;
		} else {
			Vector3 localPos = (this.ChunkCluster != null) ? this.ChunkCluster.ToLocalPosition(base.transform.position) : base.transform.position;
			Vector3i worldPos = World.worldToBlockPos(localPos);
			IChunk chunkFromWorldPos = ((this.ChunkCluster != null) ? this.ChunkCluster.GetChunkFromWorldPos(worldPos) :
				UpdateLightOnAllMaterials.gameManager.World.GetChunkFromWorldPos(worldPos));
			// Positions outside a loaded chunk or outside the 0 to 255 height range count as fully
			// lit.
			if (chunkFromWorldPos == null || worldPos.y < 0 || worldPos.y >= 256)
			{
				this.brightness = 1f;
			}
			else
			{
				// Takes the brighter of the block and the block above it; for example, 0.2 at the
				// feet and 0.6 above gives 0.6.
				this.brightness = System.Math.Max(chunkFromWorldPos.GetLightBrightness(worldPos.x, worldPos.y, worldPos.z, UpdateLightOnAllMaterials.gameManager.World.m_ChunkManager), 
					chunkFromWorldPos.GetLightBrightness(worldPos.x, worldPos.y + 1, worldPos.z, UpdateLightOnAllMaterials.gameManager.World.m_ChunkManager));
			}
		}
		// Floors brightness at 0.3, so a sample of 0.1 becomes 0.3.
		this.brightness = GameUtils.MaxFloat(this.brightness, 0.3f);
		updateClipmapInstance |= (this.brightness != this.lastBrightness);
		if (!updateClipmapInstance && this.IsCatchSunColor)
		{
			Color sunMoonLightColor = UpdateLightOnAllMaterials.gameManager.worldEnvironment.GetSunMoonLightColor();
			if (!sunMoonLightColor.Equals(this.sunColor))
			{
				this.sunColor = sunMoonLightColor;
				updateClipmapInstance = true;
			}
		}
		if (this.IsDynamicObject)
		{
			// When nothing else has changed, recounts child mesh filters and skinned meshes. A
			// change is flagged if either count differs from what ApplyColor last colored.
			if (!updateClipmapInstance)
			{
				this.meshFilters = base.gameObject.GetComponentsInChildren<MeshFilter>();
				updateClipmapInstance = (this.meshFilters.Length != this.meshFilterCount);
				if (this.IsSkinnedMesh)
				{
					this.skinnedMeshes = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
					updateClipmapInstance |= (this.skinnedMeshes.Length != this.skinnedMeshCount);
				}
			}
			else
			{
				this.meshFilters = null;
				if (this.IsSkinnedMesh)
				{
					this.skinnedMeshes = null;
				}
			}
		}
		if (updateClipmapInstance)
		{
			// Resetting appliedColor makes UpdateColorLerp run again even if the target equals the
			// current color.
			this.appliedColor = new Color(-1f, -1f, -1f);
			if (this.hitColorTimer <= 0f)
			{
				this.SetTargetColor(new Color(this.brightness * this.sunColor.r, this.brightness * this.sunColor.g, this.brightness * this.sunColor.b));
			}
			else
			{
				this.SetTargetColor(new Color(this.brightness, 0f, 0f));
			}
			this.lastBrightness = this.brightness;
		}
	}

	[RPC]
	public void EnableHitColor()
	{
		this.SetTargetColor(new Color(this.brightness, 0f, 0f));
		// The red tint lasts for this many seconds of frame time, counted down in UpdateLight.
		this.hitColorTimer = BlockConstants.DefaultCritChance;
	}

	public void DisableHitColor()
	{
		this.SetTargetColor(new Color(this.brightness, this.brightness, this.brightness));
	}

	private float MoveTowards(float current, float target, float maxDelta)
	{
		float num = target - current;
		if (num > 0f)
		{
			current = Mathf.Min(target, current + maxDelta);
		}
		else
		{
			current = Mathf.Max(target, current - maxDelta);
		}
		return current;
	}

	private void UpdateColorLerp()
	{
		if (!this.IsDynamicObject)
		{
			return;
		}
		// Each frame moves the color 5 × deltaTime of the way toward the target; at 60 fps, for
		// example, each step covers about 8% of the remaining gap.
		if (this.currentColor != this.appliedColor || this.currentColor != this.targetColor)
		{
			this.currentColor = Color.Lerp(this.currentColor, this.targetColor, 5f * Time.deltaTime);
			if (this.ApplyColor(this.currentColor))
			{
				this.appliedColor = this.currentColor;
			}
		}
	}

	private void SetTargetColor(Color color)
	{
		this.targetColor = color;
		if (!this.IsDynamicObject)
		{
			this.SetColorImmediate(color);
		}
	}

	private void SetColorImmediate(Color color)
	{
		this.currentColor = color;
		this.targetColor = color;
		if (this.ApplyColor(color))
		{
			this.appliedColor = color;
		}
	}

	/// <summary>
	/// Writes the color into every material of every child mesh filter, and of skinned meshes for
	/// dynamic objects. It records the counts that UpdateLight compares against, and returns true
	/// once any component was visited.
	/// </summary>
	private bool ApplyColor(Color color)
	{
		if (GameManager.IsDedicatedServer)
		{
			return true;
		}
		bool result = false;
		if (this.meshFilters == null)
		{
			this.meshFilters = base.gameObject.GetComponentsInChildren<MeshFilter>();
		}
		this.meshFilterCount = this.meshFilters.Length;
		for (int i = 0; i < this.meshFilters.Length; i++)
		{
			if (this.meshFilters[i] != null)
			{
				for (int j = 0; j < this.meshFilters[i].renderer.materials.Length; j++)
				{
					this.meshFilters[i].renderer.materials[j].color = color;
				}
			}
			result = true;
		}
		if (this.IsDynamicObject)
		{
			if (this.skinnedMeshes == null)
			{
				this.skinnedMeshes = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			}
			this.skinnedMeshCount = this.skinnedMeshes.Length;
			for (int k = 0; k < this.skinnedMeshes.Length; k++)
			{
				if (this.skinnedMeshes[k])
				{
					for (int l = 0; l < this.skinnedMeshes[k].renderer.materials.Length; l++)
					{
						this.skinnedMeshes[k].renderer.materials[l].color = color;
					}
				}
				result = true;
			}
		}
		return result;
	}

	// Toggle whether the light is updated.
	public void SetRenderingOn()
	{
		this.renderingOff = false;
	}

	public void SetRenderingOff()
	{
		// While this is set, Update returns before sampling or blending, leaving the last applied
		// color in place.
		this.renderingOff = true;
	}
}
