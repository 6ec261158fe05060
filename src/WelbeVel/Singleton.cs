using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// One instance per type. The first instance to wake keeps Instance; Instance looks the object
    /// up when it is read before that Awake (Account's getters may be). Ini runs once, in Awake.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this as T;
            Ini();
        }

        protected virtual void Ini()
        {
        }
    }
}
