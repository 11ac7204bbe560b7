using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// Base of the managers: Instance is the live T in the scene, found on first use and kept while
    /// it is alive; when there is none, one is made on a new GameObject named after T. The check
    /// uses Unity's == null, so a destroyed instance is replaced.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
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
