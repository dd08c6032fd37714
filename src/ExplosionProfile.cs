/*
 * Turns a block's four explosion values from its properties into a 16-byte array, which
 * GameManager's explode reads back as four floats in the same order.
 */
using System.IO;

/// <summary>
/// How a block explodes, read from its Explosion.* properties; GetData packs it for the explosion
/// call.
/// </summary>
public class ExplosionProfile
{
	public ExplosionProfile(DynamicProperties _properties)
	{
		this.radiusBlocks = ExplosionProfile.Read(_properties, "Explosion.RadiusBlocks");
		this.blockDamage = ExplosionProfile.Read(_properties, "Explosion.BlockDamage");
		this.radiusEntities = ExplosionProfile.Read(_properties, "Explosion.RadiusEntities");
		this.entityDamage = ExplosionProfile.Read(_properties, "Explosion.EntityDamage");
	}

	private static float Read(DynamicProperties _properties, string _name)
	{
		float value = 0f;
		if (_properties.Values.ContainsKey(_name))
		{
			// A missing property, or one that does not parse as a float, leaves the value at 0.
			float.TryParse(_properties.Values[_name], out value);
		}
		return value;
	}

	public byte[] GetData()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The write order must match the reads in explode; each float takes four bytes.
		writer.Write(this.radiusBlocks);
		writer.Write(this.blockDamage);
		writer.Write(this.radiusEntities);
		writer.Write(this.entityDamage);
		return stream.ToArray();
	}

	private float radiusBlocks;

	private float blockDamage;

	private float radiusEntities;

	private float entityDamage;
}
