/*
 * Picks the player's start point for a level from a set of scene transforms, and quits the game
 * when Escape is pressed.
 */
using UnityEngine;

namespace Gameplay
{
    public class Scenery : MonoBehaviour
    {
        public Transform[] playerPositionTransforms;

        private Transform preparedPlayerPositionTransform;

        public Transform GetPlayerPositionTransformForLevelNo(int levelNo)
        {
            // The first call fixes the choice, so later calls return the same transform whatever
            // levelNo they pass.
            if (preparedPlayerPositionTransform == null)
            {
                PreparePlayerPositionTransform(levelNo);
            }

            return preparedPlayerPositionTransform;
        }

        private void PreparePlayerPositionTransform(int levelNo)
        {
            // Level numbers wrap around the array: level 5 with 3 transforms uses index 2. The
            // chosen transform is itself moved to the position that FindGroundAtPos returns.
            preparedPlayerPositionTransform = playerPositionTransforms[levelNo%playerPositionTransforms.Length];
            preparedPlayerPositionTransform.position = PhysicsUtils.FindGroundAtPos(preparedPlayerPositionTransform.position);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("back buttone clicked: " + gameObject.name);
                AdUtils.quitGame();
            }
        }
    }
}
