/*
 * Keeps game-wide pause state, a shared stateData dictionary for values kept between uses, and
 * asynchronous scene loading. Pause sets Time.timeScale to 0 and later restores the scale it
 * saved. LoadScene starts a load whose scene activation is held back. The WaitForSceneToLoad
 * coroutine releases it only after a minimum time has passed, the load has reached 0.9 progress,
 * the callback has run, and any transition has finished.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Base
{

    public abstract class BaseStateManager<T> : BaseSingleton<T> where T : BaseStateManager<T>
    {
        public bool paused = false;
        public Dictionary<string, object> stateData = new Dictionary<string, object>();
        protected class SceneChangeData
        {
            public AsyncOperation asyncOperation;
            public bool removeCurrentScene = true;
            public Action onLoadFunction;
            public float waitAfterLoaded;
            public float minLoadTime;
            public bool useScaledTime;

            public SceneChangeData(AsyncOperation asyncOperation, bool removeCurrentScene, Action onLoadFunction, float waitAfterLoaded, float minLoadTime, bool useScaledTime)
            {
                this.asyncOperation = asyncOperation;
                this.removeCurrentScene = removeCurrentScene;
                this.onLoadFunction = onLoadFunction;
                this.waitAfterLoaded = waitAfterLoaded;
                this.minLoadTime = minLoadTime;
                this.useScaledTime = useScaledTime;
            }
        }
        /// <summary>
        /// Time scale to restore on unpause. It is recorded only while not paused, so pausing twice
        /// doesn't store 0.
        /// </summary>
        private float unpausedTimeScale = 1;
        private AsyncOperation loadingOperation;

        public virtual void Pause(bool p)
        {
            // With timeScale 0.5, Pause(true) saves 0.5 and sets 0, and Pause(false) restores 0.5.
            if (!paused)
            {
                unpausedTimeScale = Time.timeScale;
            }
            paused = p;
            if (paused)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = unpausedTimeScale;
            }
        }
        public virtual void TogglePause()
        {
            Pause(!paused);
        }
        public virtual void LoadScene(string sceneName, bool removeCurrentScene, Action onLoadFunction = null, float waitAfterLoaded = 0, float minLoadTime = 0, bool useScaledTime = false)
        {
            // A newer load replaces the earlier wait. The earlier operation is allowed to activate
            // so it doesn't stay held back.
            StopCoroutine("WaitForSceneToLoad");
            if (loadingOperation != null)
            {
                loadingOperation.allowSceneActivation = true;
            }
            // Single replaces the loaded scenes and Additive adds to them.
            AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneName, removeCurrentScene ? LoadSceneMode.Single : LoadSceneMode.Additive);
            asyncOperation.allowSceneActivation = false;
            loadingOperation = asyncOperation;
            SceneChangeData sceneChangeData = new SceneChangeData(asyncOperation, removeCurrentScene, onLoadFunction, waitAfterLoaded, minLoadTime, useScaledTime);
            StartCoroutine("WaitForSceneToLoad", sceneChangeData);
        }
        protected virtual IEnumerator WaitForSceneToLoad(SceneChangeData sceneChangeData)
        {
            yield return StartCoroutine(BaseQuick.WaitTime(sceneChangeData.minLoadTime, sceneChangeData.useScaledTime));
            while (true)
            {

                // Unity stops reporting progress at 0.9 while activation is held, so 0.9 means the
                // load is ready to activate.
                if (sceneChangeData.asyncOperation.progress >= 0.9f)
                {
                    if (sceneChangeData.onLoadFunction != null)
                    {
                        sceneChangeData.onLoadFunction();
                    }
                    float time = 0;
                    if (sceneChangeData.removeCurrentScene)
                    {
                        // Uses the transition's duration, then waits for the longer of that
                        // duration and waitAfterLoaded.
                        time = BaseQuick.RemoveAllWithTransition(null, false);
                    }
                    yield return StartCoroutine(BaseQuick.WaitTime(Mathf.Max(time, sceneChangeData.waitAfterLoaded), sceneChangeData.useScaledTime));
                    sceneChangeData.asyncOperation.allowSceneActivation = true;
                    break;
                }
                else
                {
                    // Checks progress again every 0.1 s.
                    yield return StartCoroutine(BaseQuick.WaitTime(0.1f, sceneChangeData.useScaledTime));
                }
            }
        }

    }
}
