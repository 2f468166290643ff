using UnityEngine;

namespace Common.Utils
{
    /// <summary>
    /// The one place that reads and writes the game's time scale.
    /// </summary>
    public static class TimeScaleHelper
    {
        public static float value
        {
            get { return Time.timeScale; }
            set { Time.timeScale = value; }
        }
    }
}
