/*
 * Gives each subclass type one instance, found or created on first access, that survives scene
 * loads; any extra copy destroys its GameObject in Awake.
 */
using UnityEngine;

namespace Base
{
    public abstract class BaseSingleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
    {

        /// <summary>
        /// Each closed generic type gets its own static field, so every T keeps its own instance.
        /// </summary>
        protected static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject singletonObject = new GameObject(typeof(T).Name);
                        _instance = singletonObject.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            // An object created by the getter runs Awake inside AddComponent, before _instance is
            // assigned, so it passes the null check and keeps itself.
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
                Destroy(gameObject);
        }
    }
}
