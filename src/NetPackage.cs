/*
 * Byte-sized package type codes, plus a world data package that carries an atmosphere blend.
 * Reading resets the blend to the default and then reads it. Writing writes the base data and then
 * the blend. Applying sets the world's biome intensity when a world is given.
 */
using System.IO;

/// <summary>
/// Values are stored as bytes and numbered from zero in declaration order, so inserting a member
/// renumbers every member after it.
/// </summary>
public enum PackageType : byte
{
    Undefined,
    Chunk,
    EntityPosAndRot,
    PlayerStats,
    SimpleRPC,
    RequestToEnterGame,
    ChunkRemove,
    EntityRemove,
    EntitySpawn,
    PlayerId,
    AudioManagerClientMessage,
    DamageEntity,
    AddScore,
    SetBlock,
    EntityRelPosAndRot,
    EntityVelocity,
    EntityRotation,
    EntityTeleport,
    PlayerDenied,
    PlayerDisconnect,
    PlayerData,
    EntityLookAt,
    WorldSpawnPoints,
    GameStats,
    RecipesList,
    WorldInfo,
    RequestToSpawnPlayer,
    ClientInfo,
    WorldData,
    ServerSettings,
    PlayerStealthState,
    PlayerInventory,
    SetAttackTarget,
    PlayerHordeEvent,
    ChunkClusterInfo,
    EmitSmell,
    EntityStatBuff,
    EntityStatChanged,
    MultiBuffClassActionExecute,
    PersistentPlayerData,
    TEUnlockServer,
    ItemActionEffects,
    ConfigFile,
    EntitySpeeds,
    MapChunks,
    MapPosition,
    TileEntityUpdate
}

public partial class WorldDataPackage : Package
{
	public WorldDataPackage()
	{
	}

	public WorldDataPackage(AtmosphereBlend _bi)
	{
		this.biomeIntensity = _bi;
	}

	public virtual PackageType GetPackageType2()
	{
		return PackageType.WorldData;
	}

	public virtual void Read2(BinaryReader _reader)
	{
		this.biomeIntensity = AtmosphereBlend.Default;
		this.biomeIntensity.Read(_reader);
	}

	public virtual void Write2(BinaryWriter _writer)
	{
		// Base data is written before the blend, while Read2 reads only the blend.
		base.Write(_writer);
		this.biomeIntensity.Write(_writer);
	}

	public virtual void ApplyToWorld(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// A null world is skipped, so nothing is changed.
		if (_world != null)
		{
			_world.BiomeIntensity = this.biomeIntensity;
		}
	}

	public virtual int GetDataSize()
	{
		// Returns a constant size and does not measure the written data.
		return 8;
	}
}
