using UnityEngine;

namespace WelbeVel.Pool.Impl
{
    /// <summary>
    /// An object its spawner uses again: Ready puts it back in the pool, inactive until spawned.
    /// </summary>
    public class PoolableItem : MonoBehaviour
    {
        public void Ready()
        {
            gameObject.SetActive(false);
        }
    }
}
