namespace AudioManager
{
	// The world's sounds: on the server it passes a player's sound on to the other clients (ServerAudio), on a client it plays it (ClientAudio).
	public class AudioManager
	{
		public static bool DebugOutput;

		public AudioManager ServerAudio;

		public AudioManager ClientAudio;

		public AudioManager(bool _bServer)
		{
			if (_bServer)
			{
				this.ServerAudio = this;
			}
			else
			{
				this.ClientAudio = this;
			}
		}

		public void PlaySoundFromPlayer(int _playerId, Entity2 _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClientsExceptEntityId(1, _playerId, new NetPackage_AudioManagerClientMessage(_playerId, _entity.entityId, _clipName, _playMode));
		}

		// The engine stand-in has no audio device, so a sound played here is only logged.
		public static void PlayButtonClick()
		{
			Log.Out("Sound button click");
		}

		public void PlayLocalSound(Entity2 _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
			Log.Out("Sound " + _clipName + " (" + _playMode + ") at entity " + _entity.entityId);
		}
	}
}
