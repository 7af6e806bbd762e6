/*
 * Runs one shared audio manager that fades the global listener volume, plays music on its own
 * AudioSource and plays effects on the AudioSource of any GameObject passed in. Update moves
 * realVolume a little each frame toward the muted or master level and writes it to
 * AudioListener.volume, so MuteMaster only sets a target. Music changes run as coroutines started
 * by string name, which lets PlayMusic and StopMusic cancel any fade in progress with
 * StopCoroutine before starting a new one. Awake must run before any music call, since it creates
 * musicAudioSource.
 */
using UnityEngine;
using System.Collections;

namespace Base
{

    public abstract class BaseSoundManager<T> : BaseSingleton<T> where T : BaseSoundManager<T>
    {

        /// <summary>
        /// Bundles a clip with its settings so one object can be passed to a coroutine started by
        /// name.
        /// </summary>
        protected class ChangeMusicData
        {
            public AudioClip clip;
            public bool loop = true;
            public float volume = 1;
            public ChangeMusicData(AudioClip clip, float volume, bool loop)
            {
                this.clip = clip;
                this.volume = volume;
                this.loop = loop;
            }
        }
        private bool muteMusic = false;
        private bool muteEffects = false;
        private bool muteMaster = false;
        [HideInInspector]
        public float masterVolume = 1;
        protected float mutedVolume = 0;
        /// <summary>
        /// Unmuted music volume from the last PlayMusic call, which MuteMusic(false) puts back.
        /// </summary>
        private float lastMusicVolume = 1;
        /// <summary>
        /// Volume the listener is actually set to; it moves toward masterVolume or mutedVolume in
        /// Update.
        /// </summary>
        protected float realVolume = 0;
        protected AudioSource musicAudioSource;

        protected override void Awake()
        {
            base.Awake();
            // Uses an AudioSource already on the object, or adds one.
            musicAudioSource = GetComponent<AudioSource>();
            if (musicAudioSource == null)
            {
                musicAudioSource = gameObject.AddComponent<AudioSource>();
            }
        }
        protected virtual void Update()
        {
            // Moves one volume unit per real second, ignoring timeScale; going from 1 to 0 takes
            // one second. The clamp stops it overshooting the target.
            if (muteMaster && realVolume > mutedVolume)
            {
                realVolume -= Time.unscaledDeltaTime;
                realVolume = Mathf.Clamp(realVolume, mutedVolume, masterVolume);
            }
            else if (!muteMaster && realVolume < masterVolume)
            {
                realVolume += Time.unscaledDeltaTime;
                realVolume = Mathf.Clamp(realVolume, mutedVolume, masterVolume);
            }

            AudioListener.volume = realVolume;
        }
        public virtual void MuteMaster(bool mute, bool immediate = false)
        {
            muteMaster = mute;
            if (immediate)
            {
                // Skips the fade; the next Update writes this value to the listener.
                realVolume = mute ? mutedVolume : masterVolume;
            }
        }

        public virtual void MuteMusic(bool mute)
        {
            muteMusic = mute;
            if (mute)
            {
                musicAudioSource.volume = 0;
            }
            else
            {
                musicAudioSource.volume = lastMusicVolume;
            }
        }

        public virtual void MuteEffects(bool mute)
        {
            muteEffects = mute;
        }

        /// <summary>
        /// A negative volume keeps the source's current volume, and muted effects get volume 0.
        /// PlayOneShot lets the clip overlap with whatever the source is already playing.
        /// </summary>
        public virtual void PlayOneShotSound(GameObject g, AudioClip sound, float volume = -1)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = g.AddComponent<AudioSource>();
                }
                if (volume >= 0)
                {
                    audioSource.volume = volume * (muteEffects ? 0 : 1);
                }
                else
                {
                    audioSource.volume = (muteEffects ? 0 : audioSource.volume);
                }
                audioSource.PlayOneShot(sound);
            }
        }



        /// <summary>
        /// Unlike PlayOneShotSound, this takes over the source's clip, so any sound already playing
        /// there is stopped first.
        /// </summary>
        public virtual void PlaySound(GameObject g, AudioClip sound, float volume = -1, bool loop = false)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = g.AddComponent<AudioSource>();
                }
                if (volume >= 0)
                {
                    audioSource.volume = volume * (muteEffects ? 0 : 1);
                }
                else
                {
                    audioSource.volume = (muteEffects ? 0 : audioSource.volume);
                }
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
                audioSource.clip = sound;
                audioSource.loop = loop;
                audioSource.Play();
            }
        }
        /// <summary>
        /// With stopAll set, the source is stopped whatever clip it is playing. A null sound still
        /// returns without stopping anything.
        /// </summary>
        public virtual void StopSound(GameObject g, AudioClip sound, bool stopAll = false)
        {
            if (sound != null)
            {
                AudioSource audioSource = g.GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    if (audioSource.isPlaying)
                    {
                        if (audioSource.clip == sound || stopAll)
                        {
                            audioSource.Stop();
                        }
                    }
                }
            }
        }
        public virtual void PlayMusic(AudioClip music, float volume = 1.0f, bool loop = true)
        {
            // Does nothing if the same clip is already playing, so repeated calls don't restart
            // the track.
            if (music != null && (musicAudioSource.clip != music || !musicAudioSource.isPlaying))
            {
                // Stores the volume before muting is applied, so unmuting restores the requested
                // level rather than 0.
                lastMusicVolume = volume;

                StopCoroutine("ChangeMusic");
                StopCoroutine("FadeOutMusic");
                StopCoroutine("FadeInMusic");

                ChangeMusicData musicData = new ChangeMusicData(music, volume * (muteMusic ? 0 : 1), loop);
                // A playing track fades out before the new one fades in. With nothing playing, the
                // new track only fades in.
                if (musicAudioSource.isPlaying)
                {
                    StartCoroutine("ChangeMusic", musicData);
                }
                else
                {
                    StartCoroutine("FadeInMusic", musicData);
                }
            }
        }
        protected virtual IEnumerator FadeOutMusic()
        {
            // Each step removes a tenth of the starting volume, so the fade takes about ten 0.1 s
            // waits; from 0.8 it drops 0.08 per step. The loop also ends if the clip stops playing
            // by itself.
            float delta = musicAudioSource.volume;
            while (musicAudioSource.isPlaying && musicAudioSource.volume > 0)
            {
                musicAudioSource.volume -= delta * 0.1f;
                yield return StartCoroutine(BaseQuick.WaitTime(0.1f, false));
            }
            // Step sizes can leave a small remainder, so the volume is forced to 0 before
            // stopping.
            musicAudioSource.volume = 0;
            musicAudioSource.Stop();
        }
        protected virtual IEnumerator ChangeMusic(ChangeMusicData changeMusicData)
        {
            // Both steps are started by name so StopCoroutine by name can cancel them.
            yield return StartCoroutine("FadeOutMusic");
            yield return StartCoroutine("FadeInMusic", changeMusicData);
        }
        protected virtual IEnumerator FadeInMusic(ChangeMusicData changeMusicData)
        {
            musicAudioSource.clip = changeMusicData.clip;
            musicAudioSource.loop = changeMusicData.loop;
            musicAudioSource.Play();
            musicAudioSource.volume = 0;
            // Rises by a tenth of the target per step; a target of 0.5 adds 0.05 every 0.1 s. A
            // target of 0 (music muted) skips the loop.
            float delta = changeMusicData.volume;

            while (musicAudioSource.isPlaying && musicAudioSource.volume < changeMusicData.volume)
            {
                musicAudioSource.volume += delta * 0.1f;
                yield return StartCoroutine(BaseQuick.WaitTime(0.1f, false));
            }
            // Snaps to the exact target, since the last step can overshoot.
            musicAudioSource.volume = changeMusicData.volume;
        }
        public virtual void StopMusic()
        {
            StopCoroutine("ChangeMusic");
            StopCoroutine("FadeOutMusic");
            StopCoroutine("FadeInMusic");
            StartCoroutine("FadeOutMusic");
        }

    }
}
