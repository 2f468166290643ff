using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// A scene-wide service on its own object. Get finds it in the scene on first use, calls its
    /// Init once and keeps it, until that object is destroyed.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        static Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

        bool initialized;

        public virtual void Init()
        {
        }

        public static T Get<T>() where T : Manager
        {
            Manager manager;
            if (!managers.TryGetValue(typeof(T), out manager) || manager == null)
            {
                manager = FindObjectOfType<T>();
                if (manager == null)
                {
                    throw new Exception("No " + typeof(T).Name + " in the scene");
                }
                managers[typeof(T)] = manager;
            }
            if (!manager.initialized)
            {
                manager.initialized = true;
                manager.Init();
            }
            return (T)manager;
        }
    }
}
