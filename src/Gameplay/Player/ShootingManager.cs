/*
 * Spawns projectiles for shot requests and turns their hits into points, kill counts, sounds,
 * blood effects and a result for the caller. RequestShoot uses the arrow prefab for weapon level 2
 * and the bullet prefab otherwise, parents the projectile under this manager, and hands it
 * OnHitEnemy and OnHitScenery. Both handlers end in CallCallback, which fills a ShootOutput for
 * the request's onHitCallback. Init must run before any shot, because it fetches the rules and
 * achievements managers and creates the list that Clear empties.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Managers;
using Common.Managers.Audio;
using Gameplay.Audio;
using Gameplay.Rules;
using Debug = UnityEngine.Debug;
using Gameplay.Enemies;

namespace Gameplay.Player
{
	public class ShootingManager : Manager
	{
		/// <summary>
		/// The same instance is handed back to the hit handlers, so the caller's callback is still
		/// reachable when the projectile lands.
		/// </summary>
		public class ShootInput
		{
			public Vector3 position;
			public Vector3 direction;
	
			public float wind;
			public float speed;

			public OnHit onHitCallback;
		}

		public class ShootOutput
		{
			public bool gotEnemy;
			/// <summary>
			/// -1 means no points are reported; scenery hits and modes that hide points use it.
			/// </summary>
			public int points = -1;
			public Vector3 hitPosition;
			public Vector3 hitDir;
		}
	
		public GameObject arrowPrefab;
        public GameObject bulletPrefab;
		List<GameObject> spawnedArrows;
		public Sound soundConfig;

		AchievementsManager achievementsManager;
		RulesManager rulesManager;
	
		public override void Init ()
		{
			rulesManager = Manager.Get<RulesManager>();
			achievementsManager = Manager.Get<AchievementsManager>();
			spawnedArrows = new List<GameObject>();
		}

		public void Clear ()
		{
			foreach(GameObject go in spawnedArrows)
				Destroy(go);

			spawnedArrows.Clear();
		}

		public void RequestShoot (ShootInput input)
		{
			Quaternion arrowRotation = Quaternion.LookRotation(input.direction, Vector3.up);
            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 2)
            {
                arrow = arrowPrefab.Spawn(input.position, arrowRotation).GetComponent<Arrow>();
            }
            else
            {
                arrow = bulletPrefab.Spawn(input.position, arrowRotation).GetComponent<Arrow>();
                Debug.Log("spawned bullet");
            }
			// worldPositionStays keeps the spawn position and rotation unchanged while
			// reparenting.
			arrow.transform.SetParent(transform,worldPositionStays:true);

			arrow.Go(input, OnHitEnemy, OnHitScenery);

			// Tracked so that Clear can destroy every projectile spawned since Init or the last
			// Clear.
			spawnedArrows.Add(arrow.gameObject);
		}

		private Arrow arrow;

		private void OnHitEnemy(ShootInput input, Arrow.HitInfo hitInfo)
		{
			Enemy hitEnemy = hitInfo.hitGameObject.GetComponentInParent<Enemy>();

			bool wasAlive = hitEnemy.isDead;

			if (wasAlive)
			{
				SpawnEffect(hitInfo, 0);
				return;
			}
			hitEnemy.GotHit(hitInfo.hitPoint, hitInfo.hitDir);
			bool isDead = hitEnemy.isDead;

			PlaySound(hitInfo);
			
			// Enemies marked forbiddenToShoot still take the hit, play the sound and spawn
			// effects. They give no points, no achievement notice and no kill.
			int points = 0;

			if(!hitEnemy.forbiddenToShoot)
			{
				points = hitEnemy.GetPointsForHitIn(hitInfo.hitPoint);
				
				achievementsManager.NotifyHit(points);
				
				rulesManager.stats.points += points;
			}

			SpawnEffect(hitInfo, points);

			if(!hitEnemy.forbiddenToShoot && !wasAlive)
			{
				// A kill counts only when GotHit left the enemy dead.
				if (isDead)
					rulesManager.stats.kills++;
			}

			// If the rules show points, the real score is reported with gotEnemy true. Otherwise
			// the result is -1 and false, even though an enemy was hit.
			if(rulesManager.ShowsPoints())
			{
				CallCallback(input, hitInfo, points, true);
			}
			else
				CallCallback(input, hitInfo, -1, false);
		}



		private void OnHitScenery(ShootInput input, Arrow.HitInfo hitInfo)
		{
			achievementsManager.NotifyMiss();

			PlaySound(hitInfo);

			CallCallback(input, hitInfo, -1, false);
		}

		
		void CallCallback(ShootInput input, Arrow.HitInfo hitInfo, int points, bool gotEnemy)
		{
			ShootOutput output = new ShootOutput()
			{
				gotEnemy = gotEnemy,
				points = points,
				hitPosition = hitInfo.hitPoint,
				hitDir = hitInfo.hitDir,
			};
			
			if (input.onHitCallback != null)
				input.onHitCallback(output);
		}

		void PlaySound(Arrow.HitInfo info)
		{
			// Untagged or unlisted tags fall back to the dirt sound.
			GameSound sound = GameSound.HIT_DIRT;

			switch (info.hitGameObject.tag)
			{
				case "Water": sound = GameSound.HIT_WATER; break;
				case "Stone": sound = GameSound.HIT_STONE; break;
				case "Wood": sound = GameSound.HIT_WOOD; break;
				case "Flesh": sound = GameSound.HIT_FLESH; break;
			}

			// Without a Sound config no hit or shoot sound plays. The single Sound object's clip
			// is swapped before each play.
			if (soundConfig != null)
			{
				soundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(sound);
				soundConfig.Play(info.arrow.transform);
			}
		}

		public void PlayShootSound ()
		{
			GameSound sound = GameSound.WEAPON_SHOOT_SNIPER;
			
			if (soundConfig != null)
			{
				soundConfig.clip = Manager.Get<ClipsManager>().GetClipFor(sound);
				soundConfig.Play(null);
			}
		}

		void SpawnEffect(Arrow.HitInfo info, int points)
		{
			if (info.hitGameObject.tag == "Flesh")
			{
				Quaternion fxRotation = Quaternion.LookRotation(info.hitNormal);
                Manager.Get<ParticlesManager>().Spawn(ParticleType.BLOOD, info.hitPoint, fxRotation, info.hitGameObject.transform);
                // With a threshold of 50, a 60-point hit spawns two blood effects at the same
                // spot, while a 50-point hit spawns one.
                if (points > MonoBehaviourSingleton<GlobalConfig>.get.minPointsToDoubleBlood)
					Manager.Get<ParticlesManager>().Spawn(ParticleType.BLOOD, info.hitPoint, fxRotation, info.hitGameObject.transform);
			}
		}
	
		/// <summary>
		/// Receives the ShootOutput once the projectile has hit an enemy or scenery.
		/// </summary>
		public delegate void OnHit(ShootOutput output);
	}
}
