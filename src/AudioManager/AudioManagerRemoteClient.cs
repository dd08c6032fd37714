using AudioManager.Details;

namespace AudioManager
{
	/// <summary>
	/// Provides a client for remote audio managers
	/// </summary>
	public class AudioManagerRemoteClient : AudioManagerClientView
    {
		/// <summary>
		/// Creates a new audio manager remote client, using a client and a world to derive logic
		/// </summary>
		/// <param name="client">Client in use</param>
		/// <param name="world">World in use</param>
        public AudioManagerRemoteClient(Entity2 client, World world) : base(client, world) { }

		/// <summary>
		/// Starts local playback of a specified sound
		/// </summary>
		/// <param name="sourceEntity">Entity that triggered the creation of this sound</param>
		/// <param name="sound">Sound being played</param>
		/// <param name="master">Sound master in use</param>
		/// <param name="playMode">Mode the sound is being played in</param>
		protected override void PlaySound(Entity2 sourceEntity, Sound sound, SoundMaster master, EnumSoundPlayMode playMode)
        {
            // Create the message
	        var message = new NetPackage_AudioManagerClientMessage(Entity2.LocalEntityId, sourceEntity.EntityId, sound != null ? sound.SoundBundle.Name : null, playMode);

			// Send it to all clients
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(ViewEntity.EntityId, 1, message);
		}
    }
}
