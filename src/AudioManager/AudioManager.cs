using System.Collections.Generic;
using UnityEngine;

namespace AudioManager
{
	// The world's sounds: on the server it passes a player's sound on to the other clients (ServerAudio), each through the
	// view of that client's player, which lets through what the player can hear; on a client it plays it (ClientAudio).
	public class AudioManager
	{
		private Dictionary<int, AudioManagerClientView> views = new Dictionary<int, AudioManagerClientView>();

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
			List<EntityPlayer> players = _entity.world.GetPlayers();
			for (int i = 0; i < players.Count; i++)
			{
				if (players[i].entityId == _playerId)
				{
					continue;
				}
				AudioManagerClientView view;
				if (!this.views.TryGetValue(players[i].entityId, out view))
				{
					view = new AudioManagerRemoteClient(players[i], _entity.world);
					this.views[players[i].entityId] = view;
				}
				view.PlaySound(_entity, _clipName, _playMode);
			}
		}

		// The views' clocks move on, which their sounds' least delays are measured by.
		public void Tick(float _dt)
		{
			foreach (AudioManagerClientView view in this.views.Values)
			{
				view.Tick(_dt);
			}
		}

		// The engine stand-in has no audio device, so a sound played here is only logged.
		public static void PlayButtonClick()
		{
			Log.Out("Sound button click");
		}

		/// <summary>
		/// Plays the sound from the entity's audio source: once, or looped until a loop end or stop stops it.
		/// </summary>
		public void PlayLocalSound(Entity2 _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
			AudioSource source = _entity.gameObject.GetComponent<AudioSource>();
			if (source == null)
			{
				source = _entity.gameObject.AddComponent<AudioSource>();
			}
			if (_playMode == EnumSoundPlayMode.OneShot || _playMode == EnumSoundPlayMode.Loop)
			{
				source.clip = (AudioClip)Resources.Load("Sounds/" + _clipName, typeof(AudioClip));
				source.loop = _playMode == EnumSoundPlayMode.Loop;
				source.Play();
			}
			else
			{
				source.Stop();
			}
		}

		// A sound for the entity's player alone, played here (and so only logged).
		public void PlayLocalOneShot(int _entityId, string _clipName)
		{
			Log.Out("Sound " + _clipName + " for entity " + _entityId);
		}

		public void PlayOneShot(int _entityId, string _clipName)
		{
			this.PlayLocalOneShot(_entityId, _clipName);
		}
	}
}
