using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// The one instance of T in the scene, found on first use and kept until it is destroyed.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T get
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        public static T I
        {
            get { return get; }
        }
    }
}
