/*
 * Carries a request to play a sound clip on an entity on behalf of a player. Write and Read handle
 * the fields in the same order. Process looks up the entity in the receiving world, then passes
 * the clip to server audio if there is one, and otherwise plays it locally on a client.
 */
using System.IO;

public class NetPackage_AudioManagerClientMessage : Package
{
	public int PlayerId;
	public int EntityId;
	public string ClipName;
	public AudioManager.EnumSoundPlayMode PlayMode;
		
	public NetPackage_AudioManagerClientMessage()
	{
	}
	
	public NetPackage_AudioManagerClientMessage(int playerId, int entityId, string clipName, AudioManager.EnumSoundPlayMode playMode)
	{
		this.PlayerId = playerId;
		this.EntityId = entityId;
		this.ClipName = clipName;
		this.PlayMode = playMode;
	}
			
	public override PackageType GetPackageType()
	{
		return PackageType.AudioManagerClientMessage;
	}

	public override void Read(BinaryReader _reader)
	{
		this.PlayerId = _reader.ReadInt32();
		this.EntityId = _reader.ReadInt32();
		this.ClipName = _reader.ReadString();
		this.PlayMode = (AudioManager.EnumSoundPlayMode)_reader.ReadByte();
		// Write sends a null clip name as an empty string, so an empty string read back is turned
		// into null again.
		if (this.ClipName.IsEmpty<char>())
		{
			this.ClipName = null;
		}
	}
	
	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.PlayerId);
		_writer.Write(this.EntityId);
		_writer.Write((this.ClipName != null) ? this.ClipName : string.Empty);
		_writer.Write((byte)this.PlayMode);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (_world.audioManager != null)
		{
			Entity2 entity = _world.GetEntity(this.EntityId);
			if (entity != null)
			{
				if (_world.audioManager.ServerAudio != null)
				{
					_world.audioManager.ServerAudio.PlaySoundFromPlayer(this.PlayerId, entity, this.ClipName, this.PlayMode);
				}
				else if (_world.audioManager.ClientAudio != null)
				{
					_world.audioManager.PlayLocalSound(entity, this.ClipName, this.PlayMode);
				}
			}
		}
	}

	/// <summary>
	/// Ten bytes is two 4-byte ints, plus a one-byte length prefix for an empty clip name, plus the
	/// play-mode byte.
	/// </summary>
	public override int GetEstimatedPackageSize()
	{
		return 10;
	}
}
