/*
 * Base for every network message: it maps each PackageType to a concrete class so a received type
 * byte becomes a fresh instance, and defines the read, write and process contract those classes
 * implement. On send, Write puts the type as one byte ahead of the subclass data; on receive,
 * ReadPackageType consumes that byte, CreatePackage builds the matching object, and its Read fills
 * in the rest. The type-to-class table is static and filled once by the static constructor before
 * the class is first used.
 */
using System;
using System.Collections.Generic;
using System.IO;

public abstract class Package
{
	/// <summary>
	/// Filled only by the static constructor and read by CreatePackage; each value must be a
	/// Package subclass with a public parameterless constructor for Activator to build it.
	/// </summary>
	protected static Dictionary<PackageType, Type> m_PackageTypeToClass;
	/// <summary>
	/// Set by SetChannel from the receiving connection's channel.
	/// </summary>
	protected int channel;

	public abstract PackageType GetPackageType();

	/// <summary>
	/// Reads only the package body; the type byte has already been consumed by ReadPackageType.
	/// </summary>
	public abstract void Read(BinaryReader _reader);

	public abstract void Process(World _world, INetConnectionCallbacks _netConnectionCallback);

	/// <summary>
	/// NetConnection sums these into its estimated send size; it is an estimate, not the written
	/// length.
	/// </summary>
	public abstract int GetEstimatedPackageSize();

    // Static constructor
	static Package()
	{
		// Dictionary.Add throws on a duplicate key, so registering one PackageType twice makes the
		// type initializer fail and every later use of Package throw TypeInitializationException.
		m_PackageTypeToClass = new Dictionary<PackageType, Type>();
		m_PackageTypeToClass.Add(PackageType.EntityPosAndRot, typeof(NetPackage_EntityPosAndRot));
		m_PackageTypeToClass.Add(PackageType.EntityRelPosAndRot, typeof(NetPackage_EntityRelPosAndRot));
		m_PackageTypeToClass.Add(PackageType.EntityVelocity, typeof(NetPackage_EntityVelocity));
		m_PackageTypeToClass.Add(PackageType.EntityRotation, typeof(NetPackage_EntityRotation));
		m_PackageTypeToClass.Add(PackageType.EntityTeleport, typeof(NetPackage_EntityTeleport));
		m_PackageTypeToClass.Add(PackageType.Chunk, typeof(NetPackage_Chunk));
		m_PackageTypeToClass.Add(PackageType.PlayerStats, typeof(NetPackage_PlayerStats));
		m_PackageTypeToClass.Add(PackageType.SimpleRPC, typeof(NetPackage_SimpleRPC));
		m_PackageTypeToClass.Add(PackageType.RequestToEnterGame, typeof(NetPackage_RequestToEnterGame));
		m_PackageTypeToClass.Add(PackageType.RequestToSpawnPlayer, typeof(NetPackage_RequestToSpawnPlayer));
		m_PackageTypeToClass.Add(PackageType.ChunkRemove, typeof(NetPackage_ChunkRemove));
		m_PackageTypeToClass.Add(PackageType.EntityRemove, typeof(NetPackage_EntityRemove));
		m_PackageTypeToClass.Add(PackageType.EntitySpawn, typeof(NetPackage_EntitySpawn));
		m_PackageTypeToClass.Add(PackageType.PlayerId, typeof(NetPackage_PlayerId));
		m_PackageTypeToClass.Add(PackageType.AudioManagerClientMessage, typeof(NetPackage_AudioManagerClientMessage));
		m_PackageTypeToClass.Add(PackageType.DamageEntity, typeof(NetPackage_DamageEntity));
		m_PackageTypeToClass.Add(PackageType.AddScore, typeof(NetPackage_AddScore));
		m_PackageTypeToClass.Add(PackageType.SetBlock, typeof(NetPackage_SetBlock));
		m_PackageTypeToClass.Add(PackageType.PlayerDenied, typeof(NetPackage_PlayerDenied));
		m_PackageTypeToClass.Add(PackageType.PlayerDisconnect, typeof(NetPackage_PlayerDisconnect));
		m_PackageTypeToClass.Add(PackageType.PlayerData, typeof(NetPackage_PlayerData));
		m_PackageTypeToClass.Add(PackageType.EntityLookAt, typeof(NetPackage_EntityLookAt));
		m_PackageTypeToClass.Add(PackageType.WorldSpawnPoints, typeof(NetPackage_WorldSpawnPoints));
		m_PackageTypeToClass.Add(PackageType.GameStats, typeof(NetPackage_GameStats));
		m_PackageTypeToClass.Add(PackageType.RecipesList, typeof(NetPackage_RecipesList));
		m_PackageTypeToClass.Add(PackageType.WorldInfo, typeof(NetPackage_WorldInfo));
		m_PackageTypeToClass.Add(PackageType.ClientInfo, typeof(NetPackage_ClientInfo));
		// The only entry whose class does not follow the NetPackage_ naming; GetFriendlyName still
		// reports NetPackage_TileEntityUpdate because it uses the enum name.
		m_PackageTypeToClass.Add(PackageType.TileEntityUpdate, typeof(TileEntityUpdatePackage));
		m_PackageTypeToClass.Add(PackageType.PlayerStealthState, typeof(NetPackage_PlayerStealthState));
		m_PackageTypeToClass.Add(PackageType.PlayerInventory, typeof(NetPackage_PlayerInventory));
		m_PackageTypeToClass.Add(PackageType.SetAttackTarget, typeof(NetPackage_SetAttackTarget));
		m_PackageTypeToClass.Add(PackageType.PlayerHordeEvent, typeof(NetPackage_PlayerHordeEvent));
		m_PackageTypeToClass.Add(PackageType.ChunkClusterInfo, typeof(NetPackage_ChunkClusterInfo));
		m_PackageTypeToClass.Add(PackageType.EmitSmell, typeof(NetPackage_EmitSmell));
		m_PackageTypeToClass.Add(PackageType.EntityStatBuff, typeof(NetPackage_EntityStatBuff));
		m_PackageTypeToClass.Add(PackageType.EntityStatChanged, typeof(NetPackage_EntityStatChanged));
		m_PackageTypeToClass.Add(PackageType.MultiBuffClassActionExecute, typeof(NetPackage_MultiBuffClassActionExecute));
		m_PackageTypeToClass.Add(PackageType.PersistentPlayerData, typeof(NetPackage_PersistentPlayerData));
		m_PackageTypeToClass.Add(PackageType.TEUnlockServer, typeof(NetPackage_TEUnlockServer));
		m_PackageTypeToClass.Add(PackageType.ItemActionEffects, typeof(NetPackage_ItemActionEffects));
		m_PackageTypeToClass.Add(PackageType.ConfigFile, typeof(NetPackage_ConfigFile));
		m_PackageTypeToClass.Add(PackageType.EntitySpeeds, typeof(NetPackage_EntitySpeeds));
		m_PackageTypeToClass.Add(PackageType.MapChunks, typeof(NetPackage_MapChunks));
		m_PackageTypeToClass.Add(PackageType.MapPosition, typeof(NetPackage_MapPosition));
	}

	public Package()
	{
	}

	public static Package CreatePackage(PackageType _type)
	{
		// Each call returns a new instance; a type missing from the table throws
		// KeyNotFoundException from the indexer.
		Package result = (Package)Activator.CreateInstance(m_PackageTypeToClass[_type]);
		return result;
	}

	public virtual void SetChannel(int _channel)
	{
		channel = _channel;
	}

	public static PackageType ReadPackageType(BinaryReader _reader)
	{
		// The type travels as a single byte, so a PackageType value must fit in 0 to 255 to
		// round-trip through Write and this read.
		return (PackageType)VectorIO.ReadByte(_reader);
	}

	public virtual void Write(BinaryWriter _writer)
	{
		// Writes only the type byte, which ReadPackageType expects first.
		VectorIO.Write(_writer, (byte)GetPackageType());
	}

	public virtual string GetFriendlyName()
	{
		// For example, PackageType.Chunk yields "NetPackage_Chunk".
		return "NetPackage_" + GetPackageType();
	}
}
