/*
 * Places each configuration's animals in a fan around the player, set on the ground, and keeps
 * their objects so Clear can destroy them together. An attacker, or an animal given a speed, also
 * gets a Movement that is handed to MovementsManager, which steps it from then on. GetPrefab finds
 * a kind's prefab by its object name, for placing here and for the configuration's own check.
 */
using System;
using System.Collections.Generic;
using Common.Managers;
using Gameplay.Enemies.Movements;
using UnityEngine;

namespace Gameplay.Enemies
{
    /// <summary>
    /// Places the level's animals around the player and hands their movements to the
    /// MovementsManager.
    /// </summary>
    public class EnemiesSpawnersManager : Manager
    {
        /// <summary>
        /// One prefab a kind, named after it.
        /// </summary>
        public Enemy[] prefabs;
        List<GameObject> spawned = new List<GameObject>();

        public Enemy GetPrefab(string kind)
        {
            // Array.Find gives null when no prefab has that name, and the first match when several
            // do.
            return Array.Find(prefabs, prefab => prefab.name == kind);
        }

        public void AddSpawnConfiguration(EnemiesSpawnConfiguration config)
        {
            // Positions are taken from where the player stands and faces at the moment of the
            // call.
            Transform player = MonoBehaviourSingleton<Gameplay.Player.Player>.get.transform;
            for (int i = 0; i < config.count; i++)
            {
                // Yaw of animal i. For example, with the player facing 0°, angle 30, spread 10 and
                // count 3, the yaws are 30°, 40° and 50°.
                Quaternion around = Quaternion.Euler(0, player.eulerAngles.y + config.angle + i * config.spread, 0);
                // Forward turned by that yaw, distance metres out from the player, then moved onto
                // whatever collider lies below or above.
                Vector3 position = PhysicsUtils.FindGroundAtPos(player.position + around * Vector3.forward * config.distance);
                // Broadside: facing the player's right.
                Enemy enemy = Instantiate(GetPrefab(config.kind), position, around * Quaternion.Euler(0, 90, 0));
                // Renamed to its kind, dropping the suffix Instantiate adds to a copy's name.
                enemy.name = config.kind;
                spawned.Add(enemy.gameObject);

                // An attacker always runs at the player, whatever its speed. Any other animal
                // moves only with a speed above 0, and otherwise stands still with no Movement.
                Movement movement = enemy.attacker ? new AttackMovement() : config.speed > 0 ? new WalkMovement() : null;
                if (movement != null)
                {
                    movement.enemy = enemy;
                    movement.speed = config.speed;
                    Manager.Get<MovementsManager>().Add(movement);
                }
            }
        }

        public void Clear()
        {
            foreach (GameObject go in spawned)
                Destroy(go);

            // Emptied so a later Clear does not reach objects it has already destroyed.
            spawned.Clear();
        }
    }
}
