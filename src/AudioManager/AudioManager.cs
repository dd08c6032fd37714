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

		private World world;

		public AudioManager(World _world, bool _bServer)
		{
			this.world = _world;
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

		// The click of a menu key, played where the player listens (the main camera).
		public static void PlayButtonClick()
		{
			if (Camera.main != null)
			{
				AudioManager.play(Camera.main.gameObject, "Misc/button_click", false);
			}
		}

		/// <summary>
		/// Plays a clip of the sound's node in sounds.xml (one of them at random) on the object's audio source.
		/// </summary>
		private static void play(GameObject _go, string _soundName, bool _loop)
		{
			AudioSource source = _go.GetComponent<AudioSource>();
			if (source == null)
			{
				source = _go.AddComponent<AudioSource>();
			}
			List<string> clips;
			if (!AudioManagerConfig.Sounds.TryGetValue(_soundName, out clips) || clips.Count == 0)
			{
				Log.Warning("Sound " + _soundName + " has no node in sounds.xml");
				return;
			}
			source.clip = (AudioClip)Resources.Load("Sounds/" + clips[UnityEngine.Random.Range(0, clips.Count)], typeof(AudioClip));
			source.loop = _loop;
			source.Play();
		}

		/// <summary>
		/// Plays the sound from the entity's audio source: once, or looped until a loop end or stop stops it.
		/// </summary>
		public void PlayLocalSound(Entity2 _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
			if (_playMode == EnumSoundPlayMode.OneShot || _playMode == EnumSoundPlayMode.Loop)
			{
				AudioManager.play(_entity.gameObject, _clipName, _playMode == EnumSoundPlayMode.Loop);
			}
			else if (_entity.gameObject.GetComponent<AudioSource>() != null)
			{
				_entity.gameObject.GetComponent<AudioSource>().Stop();
			}
		}

		// A sound for the entity's player alone, played here at the entity.
		public void PlayLocalOneShot(int _entityId, string _clipName)
		{
			Entity2 entity = this.world.GetEntity(_entityId);
			if (entity != null)
			{
				this.PlayLocalSound(entity, _clipName, EnumSoundPlayMode.OneShot);
			}
		}

		public void PlayOneShot(int _entityId, string _clipName)
		{
			this.PlayLocalOneShot(_entityId, _clipName);
		}
	}
}
