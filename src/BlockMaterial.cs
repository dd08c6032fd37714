using System;
using System.Collections.Generic;

public class BlockMaterial
{
	/// <summary>
	/// Default, Water and Lava begin as bare instances. Constructing a material with id "water" or
	/// "lava" replaces the matching one.
	/// </summary>
	static BlockMaterial()
	{
		BlockMaterial.MaterialsById = new Dictionary<string, BlockMaterial>();
		BlockMaterial.DefaultMaterial = new BlockMaterial();
		BlockMaterial.WaterMaterial = new BlockMaterial();
		BlockMaterial.LavaMaterial = new BlockMaterial();
	}

	/// <summary>
	/// This constructor neither registers the material nor sets the defaults below.
	/// </summary>
	public BlockMaterial()
	{
	}

	/// <summary>
	/// The new material registers itself under _id, and a later material with the same id
	/// overwrites that entry. A null _id throws on the Equals call.
	/// </summary>
	public BlockMaterial(string _id)
	{
		this.id = _id;
		this.IsActive = true;
		this.StepSoundType = StepSound.stone;
		this.RenderMode = 0;
		this.LightOpacity = 2;
		if (this.id.Equals("water"))
		{
			BlockMaterial.WaterMaterial = this;
		}
		if (this.id.Equals("lava"))
		{
			BlockMaterial.LavaMaterial = this;
		}
		BlockMaterial.MaterialsById[_id] = this;
	}

	public void SetDistortion(float _xz, float _y)
	{
		this.distortionXZ = _xz;
		this.distortionY = _y;
	}

	/// <summary>
	/// An unknown name returns null instead of throwing.
	/// </summary>
	public static BlockMaterial GetMaterial(string _name)
	{
		if (!BlockMaterial.MaterialsById.ContainsKey(_name))
		{
			return null;
		}
		return BlockMaterial.MaterialsById[_name];
	}

	public float GetDistortionXZ()
	{
		return this.distortionXZ;
	}

	public float GetDistortionY()
	{
		return this.distortionY;
	}

	/// <summary>
	/// Both distortion values start at 1, so this is true until SetDistortion(0, 0) is called.
	/// </summary>
	public bool IsDistorted()
	{
		return this.distortionXZ != 0f || this.distortionY != 0f;
	}

	public static BlockMaterial DefaultMaterial;

	public static BlockMaterial WaterMaterial;

	public static BlockMaterial LavaMaterial;

	public static Dictionary<string, BlockMaterial> MaterialsById;

	public float Hardness;

	public float FrictionAmount;

	public StepSound StepSoundType;

	public bool IsActive;

	public int RenderMode;

	public bool IsTransparent;

	public string TextureName;

	public string DisplayName;

	public string Description;

	public string IconName;

	public string ForgeCategory;

	public int SortOrder;

	public bool CanCollect;

	public int LightOpacity;

	public string id;

	public bool IsDecoration;

	public int ItemCapacity = 6;

	public float DensityFactor = 1f;

	public float SlipperyFactor = 1f;

	// Whole hardness points, durability and its multiplier.
	public int HardnessPoints;

	public float Durability;

	public float DurabilityMultiplier;

	// Liquid (water, lava).
	public bool isLiquid;

	// The surface category (sounds, destroy particles), and the particle and texture names that override it.
	public string surfaceCategory;

	public string ParticleCategory;

	public string ParticleDestroyName;

	// Placing a block may replace one of this material.
	public bool CanBeReplaced;

	public bool IsPlantable;

	// The material's weight and the load it carries.
	public int Mass;

	public int MaxAllowedMass;

	public int FertileLevel;

	// Blocks of it carry no load, so stability neither passes through them nor holds them.
	public bool IsNonStructural;

	public bool IsLiquid
	{
		get
		{
			return this.isLiquid;
		}
	}

	public string SurfaceCategory
	{
		get
		{
			return this.surfaceCategory;
		}
	}

	// Rock: a material of the stone surface category.
	public bool IsRock
	{
		get
		{
			return "stone".Equals(this.surfaceCategory);
		}
	}

	private float distortionXZ = 1f;

	private float distortionY = 1f;
}
