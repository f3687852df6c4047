using UnityEngine;

namespace Bigfoot
{
    /// <summary>
    /// Base of the scene-wide behaviours. Instance is the active one in the scene, or one made on a new
    /// GameObject when there is none; after a scene change the old one reads as null and the new one is
    /// found.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
