/*
 * Shows the attached Image only when the player singleton was not initialized during the current
 * session, and hides it otherwise; the check runs once, in Awake.
 */
using Gameplay.Player;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;

namespace States
{
    public class BackgroundController : MonoBehaviour
    {
        private void Awake()
        {
            if(MonoBehaviourSingleton<Player>.I.initializedDuringThisSession)
            {
                GetComponent<Image>().enabled = false;                
            }
            else
            {
                GetComponent<Image>().enabled = true;
            }
        }
    }
}
