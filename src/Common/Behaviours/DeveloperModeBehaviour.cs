using Common.Managers;

namespace Common.Behaviours
{
    /// <summary>
    /// Whether developer tools, such as the ad test suite, are offered.
    /// </summary>
    public class DeveloperModeBehaviour : MonoBehaviourSingleton<DeveloperModeBehaviour>
    {
        public bool isDeveloper;
    }
}
