using System.IO;

/// <summary>
/// Byte-backed and positional: inserting or reordering entries shifts every later number, and peers
/// using the old order misread packets.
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

	/// <summary>
	/// Wraps atmosphere settings so they can be sent as one package.
	/// </summary>
	public WorldDataPackage(AtmosphereBlend _bi)
	{
		this.fd0007 = _bi;
	}

	public virtual PackageType GetPackageType2()
	{
		return PackageType.WorldData;
	}

	public virtual void Read2(BinaryReader _reader)
	{
		this.fd0007 = AtmosphereBlend.Default;
		this.fd0007.Read(_reader);
	}

	public virtual void Write2(BinaryWriter _writer)
	{
		base.Write(_writer);
		this.fd0007.Write(_writer);
	}

	public virtual void ApplyToWorld(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// A null world leaves the package unapplied and raises no error.
		if (_world != null)
		{
			_world.fd008d = this.fd0007;
		}
	}

	public virtual int GetDataSize()
	{
		return 8;
	}
}
