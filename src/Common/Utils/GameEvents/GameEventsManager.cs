using UnityEngine;
using System.Runtime.CompilerServices;

namespace Common.Utils.GameEvents
{
	/// This class represents singleton instance of game events manager, 
	/// which can be used to propagate events and listen for them.
	public static class GameEventsManager
	{
        public delegate void OnGameEvent(GameEvent ev);

        static OnGameEvent listenersHandler;
		public static event OnGameEvent listeners
        {
            // Synchronized on a static accessor locks the type, so add and remove never
            // interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                listenersHandler += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                listenersHandler -= value;
            }
        }
		
		public static void Propagate(GameEvent ev)
		{
            if (listenersHandler != null)
            {
                // Listeners run in subscription order; an exception from one skips those after it.
                listenersHandler(ev);
            }
		}
	}
}
