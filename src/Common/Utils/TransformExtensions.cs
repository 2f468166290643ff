using UnityEngine;

namespace Common.Utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first descendant with that name, depth first, whether active or not; null if none.
        /// </summary>
        public static Transform FindChildRecursively(this Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child;
                }
                Transform found = child.FindChildRecursively(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
