/*
 * Drives the sound, state and input managers through SceneTest's frame stepping, where each Run
 * frame advances 0.1 s. Sound tests check volume and play state on the AudioSource a call adds to
 * a target and on the one on the SoundManager itself, tracing music fades and master muting
 * through frame counts. State tests time scene loads, the transitions out of the current scene and
 * a pause that saves and restores Time.timeScale. The last tests check the singleton instances and
 * the BaseQuick.WaitTime coroutine under scaled and unscaled time.
 */
using System.Collections;
using Game;
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class ManagerTests : SceneTest
    {
        /// <summary>
        /// One second of mono audio: 44100 samples at 44100 Hz.
        /// </summary>
        private static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

        /// <summary>
        /// Exposes the manager fields BaseSceneLogic keeps to itself, so they can be compared with
        /// the static instances.
        /// </summary>
        private class Logic : BaseSceneLogic
        {
            public object[] Managers => new object[] { stateManager, soundManager, inputManager };
        }

        [Fact]
        public void SoundManagerPlaysStopsAndFadesMusicIn()
        {
            SoundManager sound = SoundManager.instance;
            AudioClip shot = Clip("shot");
            var speaker = new GameObject("Speaker");

            // The call adds the AudioSource to the speaker; true makes it loop.
            sound.PlaySound(speaker, shot, 0.5f, true);
            var source = speaker.GetComponent<AudioSource>();
            Assert.True(source.isPlaying && source.loop && source.clip == shot);
            Assert.Equal(0.5f, source.volume);
            sound.StopSound(speaker, shot);
            Assert.False(source.isPlaying);
            // A one-shot reuses the same source and sets its volume but leaves isPlaying false.
            sound.PlayOneShotSound(speaker, Clip("bang"), 0.25f);
            Assert.Equal("bang", source.oneShotClip.name);
            Assert.False(source.isPlaying);
            Assert.Equal(0.25f, source.volume);

            // paused: the music fades count unscaled time
            StateManager.instance.Pause(true);
            var music = sound.GetComponent<AudioSource>();
            sound.PlayMusic(Clip("theme"), 0.8f);
            Assert.True(music.isPlaying && music.loop);
            // After 0.5 s the volume is part way to 0.8; after 1.5 s it has reached it, though
            // timeScale is 0.
            Run(5);
            Assert.InRange(music.volume, 0.3f, 0.6f);
            Run(10);
            Assert.Equal(0.8f, music.volume);
        }

        [Fact]
        public void ChangingMusicFadesTheOldOutFirstAndStopFadesOut()
        {
            SoundManager sound = SoundManager.instance;
            var music = sound.GetComponent<AudioSource>();
            sound.PlayMusic(Clip("theme"));
            Run(15);

            // Changing track fades the old one first: 0.4 s in, the theme is still loaded at a
            // lowered volume, and only after another second is the battle clip set.
            sound.PlayMusic(Clip("battle"));
            Run(4);
            Assert.Equal("theme", music.clip.name);
            Assert.InRange(music.volume, 0.4f, 0.8f);
            Run(10);
            Assert.Equal("battle", music.clip.name);
            Run(15);
            Assert.Equal(1, music.volume);

            // Stopping fades out too: still playing below full volume after 0.4 s, stopped after
            // 1.4 s; playing the same clip again then starts at once.
            sound.StopMusic();
            Run(4);
            Assert.True(music.isPlaying && music.volume < 1);
            Run(10);
            Assert.False(music.isPlaying);
            sound.PlayMusic(music.clip);
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void MutedMusicAndEffectsPlayAtVolumeZero()
        {
            SoundManager sound = SoundManager.instance;
            var music = sound.GetComponent<AudioSource>();
            var speaker = new GameObject("Speaker");

            // Muted effects start at volume 0 whatever volume is asked for.
            sound.MuteEffects(true);
            sound.PlaySound(speaker, Clip("shot"), 0.7f);
            Assert.Equal(0, speaker.GetComponent<AudioSource>().volume);
            sound.MuteMusic(true);
            sound.PlayMusic(Clip("theme"), 0.9f);
            Run(15);
            Assert.True(music.isPlaying);
            Assert.Equal(0, music.volume);
            // Unmuting restores the asked-for 0.9 at once, without waiting for a frame.
            sound.MuteMusic(false);
            Assert.Equal(0.9f, music.volume);
        }

        [Fact]
        public void MuteMasterEasesTheListenerDownAndBackOrAtOnce()
        {
            SoundManager sound = SoundManager.instance;
            Run(12);
            Assert.Equal(1, AudioListener.volume);

            // The listener eases at one unit a second: 0.5 after 0.5 s, 0 by 1.1 s, 0.3 after 0.3
            // s of unmuting; the second true skips the easing, so one frame is enough.
            sound.MuteMaster(true);
            Run(5);
            Assert.Equal(0.5f, AudioListener.volume, 3);
            Run(6);
            Assert.Equal(0, AudioListener.volume);
            sound.MuteMaster(false);
            Run(3);
            Assert.Equal(0.3f, AudioListener.volume, 3);
            Run(8);
            sound.MuteMaster(true, true);
            Run(1);
            Assert.Equal(0, AudioListener.volume);
        }

        [Fact]
        public void StateManagerLoadsASceneAndTheCurrentOneLeavesWithItsTransitions()
        {
            StateManager state = StateManager.instance;
            GameObject logo = Sprite2D();
            var transition = logo.AddComponent<BaseTransition2D>();
            transition.transitionOutAvailable = true;
            var prop = new GameObject("Prop");
            bool loaded = false;

            // The callback has not run at 0.4 s but has by 0.7 s; by then the current scene's
            // transition out has begun while its objects still exist, and by 1.7 s the logo and
            // prop are destroyed while the StateManager survives.
            state.LoadScene("Next", true, () => loaded = true, 0, 0.5f);
            Run(4);
            Assert.False(loaded);
            Run(3);
            Assert.True(loaded && transition.onTransitionOut && prop != null);
            Run(10);
            Assert.True(logo == null && prop == null);
            Assert.True(state != null);
        }

        [Fact]
        public void SceneWaitsAfterLoadingAndAnAddedSceneKeepsTheCurrentObjects()
        {
            var prop = new GameObject("Prop");
            // Loading with false keeps the current objects for 2 s; with true and 1 as the fourth
            // argument the prop still exists at 0.8 s and is gone by 1.8 s.
            StateManager.instance.LoadScene("Level", false);
            Run(20);
            Assert.True(prop != null);

            StateManager.instance.LoadScene("Next", true, null, 1);
            Run(8);
            Assert.True(prop != null);
            Run(10);
            Assert.True(prop == null);
        }

        [Fact]
        public void PauseStopsTimeAndGivesBackTheScaleThatWasSet()
        {
            StateManager state = StateManager.instance;
            Time.timeScale = 0.5f;

            // Pause saves the 0.5 scale and sets 0; a second Pause(true) while already paused does
            // not overwrite the saved value, so unpausing still gives 0.5.
            state.Pause(true);
            Assert.True(state.paused);
            Assert.Equal(0, Time.timeScale);
            state.TogglePause();
            Assert.False(state.paused);
            Assert.Equal(0.5f, Time.timeScale);
            state.TogglePause();
            Assert.Equal(0, Time.timeScale);
            state.Pause(true);
            state.Pause(false);
            Assert.Equal(0.5f, Time.timeScale);
        }

        [Fact]
        public void ASecondLoadBeforeTheFirstEndsStillChangesTheScene()
        {
            var prop = new GameObject("Prop");
            bool loaded = false;
            // The second load starts before the first ends; after 0.5 s its callback has run and
            // the current objects are gone.
            StateManager.instance.LoadScene("Level", true);
            StateManager.instance.LoadScene("Next", true, () => loaded = true);
            Run(5);
            Assert.True(loaded && prop == null);
        }

        [Fact]
        public void SceneLogicHoldsTheOneInstanceOfEachManager()
        {
            var logic = new GameObject("Logic").AddComponent<Logic>();

            // The fields must hold the very instances the static properties return, and the scene
            // may contain only one StateManager.
            Assert.Equal(new object[] { StateManager.instance, SoundManager.instance, InputManager.instance }, logic.Managers);
            Assert.All(logic.Managers, manager => Assert.NotNull(manager));
            Assert.Single(Object.FindObjectsOfType<StateManager>());
        }

        [Fact]
        public void ASecondSingletonIsDestroyedAndTheFirstSurvivesASceneLoad()
        {
            // The first manager added becomes the instance; the second is destroyed after a frame,
            // and the first is still the instance after a scene load.
            var first = new GameObject("Sound").AddComponent<SoundManager>();
            Assert.Same(first, SoundManager.instance);
            var second = new GameObject("Another").AddComponent<SoundManager>();
            Run(1);
            Assert.True(second == null);

            StateManager.instance.LoadScene("Next", true);
            Run(5);
            Assert.True(first != null);
            Assert.Same(first, SoundManager.instance);
        }

        [Fact]
        public void WaitTimeResumesTheCoroutineAfterItsDelay()
        {
            var host = new GameObject("Host").AddComponent<BaseCamera>();
            bool done = false;
            IEnumerator Wait()
            {
                // true asks for the scaled wait, here unpaused: not done at 0.4 s, done by 0.6 s.
                yield return host.StartCoroutine(BaseQuick.WaitTime(0.5f, true));
                done = true;
            }

            host.StartCoroutine(Wait());
            Run(4);
            Assert.False(done);
            Run(2);
            Assert.True(done);
        }

        [Fact]
        public void ScaledWaitStopsWhilePausedAndUnscaledDoesNot()
        {
            var host = new GameObject("Host").AddComponent<BaseCamera>();
            bool scaledDone = false, unscaledDone = false;
            IEnumerator Wait(bool scaled)
            {
                yield return host.StartCoroutine(BaseQuick.WaitTime(0.3f, scaled));
                if (scaled)
                    scaledDone = true;
                else
                    unscaledDone = true;
            }

            // With timeScale 0 only the unscaled 0.3 s wait ends within 0.5 s; the scaled one ends
            // within 0.5 s of unpausing.
            StateManager.instance.Pause(true);
            host.StartCoroutine(Wait(true));
            host.StartCoroutine(Wait(false));
            Run(5);
            Assert.True(unscaledDone);
            Assert.False(scaledDone);
            StateManager.instance.Pause(false);
            Run(5);
            Assert.True(scaledDone);
        }
    }
}
