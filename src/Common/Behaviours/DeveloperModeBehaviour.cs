using Common.Managers;
using UnityEngine;

namespace Common.Behaviours
{
    /// <summary>
    /// Whether developer tools, such as the ad test suite, are offered: only in a development build.
    /// </summary>
    public class DeveloperModeBehaviour : MonoBehaviourSingleton<DeveloperModeBehaviour>
    {
        public bool isDeveloper;

        void Awake()
        {
            isDeveloper = Debug.isDebugBuild;
        }
    }
}
