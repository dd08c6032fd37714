/*
 * Decides, for one listening entity, whether a requested sound may play, and passes the approved
 * requests to a subclass that produces the audio. The public PlaySound resolves a clip name to a
 * per-bundle Sound and a per-name SoundMaster. Both are created on first use and cached for the
 * life of the view. It then applies distance, rate and voice limits against a clock that only Tick
 * advances. It stamps the accepted play times and hands off to the abstract PlaySound. Tick must
 * be called regularly, because every limit check compares against the accumulated time.
 */
using AudioManager.Details;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AudioManager
{
    public abstract class AudioManagerClientView : IDisposable
    {
        #region Classes

        /// <summary>
        /// Represents an instance of playing sound effect.
        /// </summary>
        protected class Sound : SoundState, ILinkedListNode
        {

            public Sound(SoundBundle soundBundle)
                : base(soundBundle, true)
            {
                
            }

            #region ILinkedListNode Impl.

            /// <summary>
            /// Neighbour links are stored on the Sound itself, so a Sound can sit in a linked list
            /// without a separate node object.
            /// </summary>
            public ILinkedListNode LLPrev { get; set; }

            public ILinkedListNode LLNext { get; set; }
            #endregion

        }
        #endregion

        #region Fields

        /// <summary>
        /// Seconds accumulated from the dt values passed to Tick. It is the only clock that the
        /// rate and voice limits are measured against.
        /// </summary>
        private double time;

        private World world;

        private Entity2 viewEntity;

        /// <summary>
        /// One Sound per sound bundle ID, so repeated plays of the same clip share one set of
        /// timing and limit state. Dispose disposes each entry and then nulls this field.
        /// </summary>
        private Dictionary<int, AudioManagerClientView.Sound> sounds = new Dictionary<int, AudioManagerClientView.Sound>();

        /// <summary>
        /// One SoundMaster per master name, shared by every sound whose bundle names that master.
        /// </summary>
        private Dictionary<string, SoundMaster> masters = new Dictionary<string, SoundMaster>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an instance of AudioManagerClientView.
        /// </summary>
        public AudioManagerClientView(Entity2 client, World world)
        {
            this.viewEntity = client;
            this.world = world;
        }

        #endregion

        #region Audio Management

        /// <summary>
        /// Receives only requests that passed the checks. For LoopEnd and LoopStop, sound and
        /// master can be null when no clip was given, so implementations must accept null.
        /// </summary>
        protected abstract void PlaySound(Entity2 sourceEntity, AudioManagerClientView.Sound sound, SoundMaster master, EnumSoundPlayMode playMode);
        #endregion

        #region Player Binding

        /// <summary>
        /// Equivalent to calling AudioManagerClientView.PlaySound(sourceEntity, clipName, playMode, false).
        /// </summary>
        /// <param name="sourceEntity">The entity which originated the audio, used for audio maxdistance filtering.</param>
        /// <param name="clipName">Name of the audio clip to be played.</param>
        /// <param name="playMode">Manner by which to play the audio clip.</param>
        public void PlaySound(Entity2 sourceEntity, string clipName, EnumSoundPlayMode playMode)
        {
            this.PlaySound(sourceEntity, clipName, playMode, false);
        }

        /// <summary>
        /// Plays or stops a sound.
        /// </summary>
        /// <param name="sourceEntity">The entity which originated this sound, used for audio maxdistance filtering.</param>
        /// <param name="clipName">Name of the sound to be played.</param>
        /// <param name="playMode">Mode by which the sound should be played.</param>
        /// <param name="stateOnly">Whether to suppress the playing of audio.</param>
        public void PlaySound(Entity2 sourceEntity, string clipName, EnumSoundPlayMode playMode, bool stateOnly)
        {
            // An empty clip name is treated like no clip at all.
            if (clipName != null && clipName.IsEmpty())
            {
                clipName = null;
            }
            var sound = (clipName != null) ? this.GetSoundForClip(clipName) : null;
            // A named clip with no known bundle is dropped silently.
            if (clipName != null && sound == null)
            {
                return;
            }
            // Ending a loop needs a known sound, so without one the request becomes a plain stop.
            if (playMode == EnumSoundPlayMode.LoopEnd && sound == null)
            {
                playMode = EnumSoundPlayMode.LoopStop;
            }
            var master = (sound != null) ? this.GetSoundMaster(sound.SoundBundle.Master.Name) : null;

            switch (playMode)
            {
            case EnumSoundPlayMode.OneShot:
            case EnumSoundPlayMode.Loop:
                if (sound == null)
                {
                    return;
                }
                // Only one-shots are filtered by distance. Loops start regardless of how far away
                // the source is.
                if (playMode != EnumSoundPlayMode.Loop)
                {
                    float maxDistance = sound.Mix.MaxDistance;
                    var playA = sourceEntity.GetPosition() - this.ViewEntity.GetPosition();
                    // Squared lengths are compared, which avoids a square root. With MaxDistance
                    // 20 the limit is 400: an offset of (12,0,16) gives exactly 400 and still
                    // plays, while (15,0,16) gives 481 and is suppressed.
                    if (playA.sqrMagnitude > maxDistance * maxDistance)
                    {
                        if (AudioManager.DebugOutput)
                        {
                            Log.Out("AudioManagerClientView(" + this.ViewEntity.entityId + "): '" + sound.SoundBundle.Name + "' was suppressed because it is too far away.");
                        }
                        return;
                    }
                }
                // Despite its name, this flag is set only when a master or sound limit blocks the
                // play.
                bool ignoreSoundRules = false;
                // Sounds made by the listening entity itself bypass every master and sound limit.
                if (this.ViewEntity.entityId != sourceEntity.entityId)
                {
                    bool masterSuppressed = !master.CanPlayNewSound(this.time);
                    bool soundSuppressed = !sound.CanPlayNewSound(this.time);
                    if (masterSuppressed || soundSuppressed)
                    {
                        ignoreSoundRules = true;
                        if (AudioManager.DebugOutput)
                        {
                            // The master is checked first, so when both limits fail, only the
                            // master is named in the log.
                            if (masterSuppressed)
                            {
                                // A limit failure counts as a rate limit when the delay has not
                                // yet elapsed; any other failure is reported as a voice limit.
                                // Example: MinDelay 0.1, master.Time 5.0, time 5.05 gives an
                                // elapsed 0.05, below 0.1, so it counts as a rate limit.
                                bool minDelay = master.Mix.MinDelay > 0.0 && this.time - master.Time < master.Mix.MinDelay;
                                if (minDelay)
                                {
                                    Log.Out("AudioManagerClientView(" + this.ViewEntity.entityId + "): '" + sound.SoundBundle.Name + "' was suppressed (rate limit exceeded on master '" + master.Name + "').");
                                }
                                else
                                {
                                    Log.Out("AudioManagerClientView(" + this.ViewEntity.entityId + "): '" + sound.SoundBundle.Name + "' was suppressed (voice limit exceeded on master '" + master.Name + "').");
                                }
                            }
                            else if (soundSuppressed)
                            {
                                bool minDelay = sound.Mix.MinDelay > 0.0 && this.time - sound.Time < sound.Mix.MinDelay;
                                if (minDelay)
                                {
                                    Log.Out("AudioManagerClientView(" + this.ViewEntity.entityId + "): '" + sound.SoundBundle.Name + "' was suppressed (rate limit exceeded).");
                                }
                                else
                                {
                                    Log.Out("AudioManagerClientView(" + this.ViewEntity.entityId + "): '" + sound.SoundBundle.Name + "' was suppressed (voice limit exceeded).");
                                }
                            }
                        }
                    }
                }
                if (!ignoreSoundRules)
                {
                    // Play times are stamped before the stateOnly exit. A state-only request
                    // therefore still counts towards later rate limiting, even though no audio is
                    // produced.
                    sound.Time = this.Time;
                    master.Time = this.Time;
                    if (stateOnly)
                    {
                        return;
                    }
                    this.PlaySound(sourceEntity, sound, master, playMode);
                    return;
                }
                return;
            // Ending or stopping a loop skips every distance and limit check and leaves the
            // timestamps unchanged.
            case EnumSoundPlayMode.LoopEnd:
            case EnumSoundPlayMode.LoopStop:
                if (stateOnly)
                {
                    return;
                }
                this.PlaySound(sourceEntity, sound, master, playMode);
                return;
            }
        }

        #endregion

        #region IDisposable Impl.

        /// <summary>
        /// Implementation of IDisposable.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes every cached Sound and drops the dictionary. After this, any call that looks up
        /// a sound would meet a null dictionary, so the view must not be used again.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (SoundState sound in this.sounds.Values)
                {
                    sound.Dispose();
                }
                this.sounds = null;
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Object Management

        /// <summary>
        /// Time count for this client view.
        /// </summary>
        public double Time
        {
            get
            {
                return this.time;
            }
        }

        /// <summary>
        /// Gets the client that owns this view.
        /// </summary>
        public Entity2 ViewEntity
        {
            get
            {
                return this.viewEntity;
            }
        }

        /// <summary>
        /// Gets a sound for an audio clip.
        /// </summary>
        /// <param name="clipName">Name of the audio clip.</param>
        /// <returns>a new or existing sound.</returns>
        protected AudioManagerClientView.Sound GetSoundForClip(string clipName)
        {
            // Bundles are resolved through the shared AudioClipManager, but each view keeps its
            // own Sound per bundle. Two listeners hearing the same clip therefore have independent
            // limits.
            SoundBundle soundBundle = AudioClipManager.Instance.InternalGetSoundBundle(clipName);
            if (soundBundle == null)
            {
                return null;
            }
            AudioManagerClientView.Sound sound;
            if (this.sounds.TryGetValue(soundBundle.ID, out sound))
            {
                return sound;
            }
            sound = new AudioManagerClientView.Sound(soundBundle);
            // The new Sound is cached on first request, so it keeps its play time for later rate
            // checks.
            this.sounds[soundBundle.ID] = sound;
            return sound;
        }

        /// <summary>
        /// Gets a master for a name.
        /// </summary>
        /// <param name="name">Name of the master.</param>
        /// <returns>a new or existing master.</returns>
        protected SoundMaster GetSoundMaster(string name)
        {
            SoundMaster master;
            if (this.masters.TryGetValue(name, out master))
            {
                return master;
            }
            // A missing master is built from the configured mix for that name, and later lookups
            // reuse this instance.
            master = new SoundMaster(name, AudioManagerConfig.GetMaster(name).GetSoundMix(), true);
            this.masters[name] = master;
            return master;
        }

        /// <summary>
        /// World this instance is associated with.
        /// </summary>
        protected World World
        {
            get
            {
                return this.world;
            }
        }

        #endregion

        #region Player Control

        /// <summary>
        /// Advances the time count of this client view and mixes its audio.
        /// </summary>
        public void Tick(float dt)
        {
            // The clock advances before mixing, so MixAudio and any sounds it triggers see the
            // updated Time.
            this.time += (double)dt;
            this.MixAudio(dt);
        }

        /// <summary>
        /// An empty hook that runs once per Tick. Subclasses override it to do per-frame audio
        /// work.
        /// </summary>
        protected virtual void MixAudio(float dt)
        {
        }
        #endregion
    }
}
