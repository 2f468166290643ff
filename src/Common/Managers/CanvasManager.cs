using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Holds the canvas that every screen is shown on.
    /// </summary>
    public class CanvasManager : Manager
    {
        public Canvas canvas;
    }
}
