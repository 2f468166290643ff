/*
 * Coordinates the player's components: input, cameras, weapon, weapon animator and crosshair.
 * Awake disables them all, switches the state machine to LoadingState and counts a new session.
 * ActivateWith places the player at a spawn transform, stores the wind and enables everything
 * again. Shoot is called by input; it spends one round of ammo and sends a request to
 * ShootingManager with OnHit as the callback, which shows points and hit-camera feedback. Many
 * steps index per-weapon arrays with GlobalConfig's WeaponLevel minus one, so WeaponLevel is
 * treated as 1-based and must lie within those arrays.
 */
using Common.Managers;
using Common.Managers.Audio;
using Common.Utils;
using Gameplay.Rules;
using UnityEngine;
using States;

namespace Gameplay.Player
{
    public class Player : MonoBehaviourSingleton<Player>
    {
        public float heightAboveGround = 1.0f;
        public Animator dieAnimator;
        /// <summary>
        /// Indexed by WeaponLevel minus one. Level 1 uses element 0.
        /// </summary>
        public GameObject[] goActiveOnlyInGameplay;
        private PlayerInput playerInput;
        private PlayerMainCamera playerMainCamera;
        private PlayerHitCamera playerHitCamera;
        private PlayerWeapon playerWeapon;
        private PlayerWeaponAnimator playerWeaponAnimator;
        private PlayerCrosshair playerCrosshair;
        private RulesManager rulesManager;
        /// <summary>
        /// Stored by ActivateWith and passed into each shot request.
        /// </summary>
        private float wind = 0.0f;

        private Sound soundConfig;

        /// <summary>
        /// Becomes true only after ActivateWith has run at least once. Nothing shown resets it.
        /// </summary>
        public bool initializedDuringThisSession
        {
            get;
            private set;
        }

        private void Awake()
        {
            playerInput = GetComponent<PlayerInput>();
            playerMainCamera = GetComponent<PlayerMainCamera>();
            playerHitCamera = GetComponent<PlayerHitCamera>();
            playerWeapon = GetComponent<PlayerWeapon>();
            playerWeaponAnimator = GetComponent<PlayerWeaponAnimator>();
            playerCrosshair = GetComponent<PlayerCrosshair>();

            // Runs before any activation, so the weapon model and the input stay off until
            // ActivateWith.
            DisableAll();

            //initialize
            rulesManager = Manager.Get<RulesManager>();
            Manager.Get<StateMachineManager>().SetState<LoadingState>(null);

            PlayerSession.IncrementSessionNo();

            // Weapon levels 1 and 4 use the multishot animation. EnableAll applies the same rule
            // again on each activation.
            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 4 || MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 1)
            {
                playerWeaponAnimator.SetMultishot(true);
            }
        }

        private void EnableAll()
        {
            playerInput.enabled =
            playerMainCamera.enabled =
            playerHitCamera.enabled =
            playerWeapon.enabled =
            playerWeaponAnimator.enabled = true;

            //activate the gameobject of the current weapon which will just be visible in-game(ie arrows and weapons)
            goActiveOnlyInGameplay[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].SetActive(true);

            // Runs after the weapon object is switched on, so the arrow spawn point is searched in
            // the current weapon's hierarchy.
            playerWeapon.UpdateArrowSpawnTransform();
            playerWeaponAnimator.UpdateAnimator(goActiveOnlyInGameplay[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1]);

            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 4 || MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 1)
            {
                playerWeaponAnimator.SetMultishot(true);
            }
            else
            {
                playerWeaponAnimator.SetMultishot(false);
            }
        }

        private void DisableAll()
        {
            playerInput.enabled =
            playerMainCamera.enabled =
            playerHitCamera.enabled =
            playerWeapon.enabled =
            playerWeaponAnimator.enabled = false;
            // Hides only the current level's weapon object. Objects for other levels are left as
            // they are.
            goActiveOnlyInGameplay[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1].SetActive(false);

            playerWeapon.UpdateArrowSpawnTransform();
            playerWeaponAnimator.UpdateAnimator(goActiveOnlyInGameplay[MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel - 1]);
        }

        public void ActivateWith(Transform positionTransform, float wind)
        {
            dieAnimator.SetBool("Dead", false);
            // Raises the player by heightAboveGround, for example a spawn at y=0 with the default
            // 1.0 gives y=1.
            transform.position = positionTransform.position + Vector3.up * heightAboveGround;
            transform.rotation = positionTransform.rotation;
            this.wind = wind;

            // Components are enabled before their Reset calls, so input and animation start from a
            // clean state on every activation.
            EnableAll();
            playerInput.Reset();
            playerWeaponAnimator.Reset();

            initializedDuringThisSession = true;
        }

        public void HideWeapon()
        {
            // Only weapon level 1 restarts its reload animation before hiding.
            if (MonoBehaviourSingleton<GlobalConfig>.get.WeaponLevel == 1)
            {
                playerWeaponAnimator.RestartReloadAnimation();
            }

            playerWeaponAnimator.HideWeapon();
            playerCrosshair.SetCrosshairVisible(false, false);
        }

        public void Deactivate()
        {
            DisableAll();
        }

        public bool HasAmmo()
        {
            // Shoot does not check this itself. PlayerInput stops handling touches while it
            // returns false.
            return rulesManager.stats.remainingAmmo > 0;
        }

        public void Shoot()
        {
            //decrement ammo
            rulesManager.stats.remainingAmmo -= 1;

            //play shoot animations and particles
            playerWeaponAnimator.Shoot();

            //request to create new arrow to be shot
            ShootingManager shootingManager = Manager.Get<ShootingManager>();
            //align arrow velocity with the crosshair (don't shoot out of the center of the weapon), shoot in that direction
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(playerWeapon.arrowSpawnTransform.position);
            // The arrow spawn point is projected to the screen, and a camera ray is cast back
            // through that pixel. The arrow then flies along the line of sight through the
            // crosshair, which PlayerCrosshair places at the same projected point, rather than
            // straight out of the weapon.
            Vector3 velocity;
            velocity = Camera.main.ScreenPointToRay(screenPoint).direction;
            ShootingManager.ShootInput input = new ShootingManager.ShootInput()
            {
                position = playerWeapon.arrowSpawnTransform.position,
                direction = velocity,
                wind = wind,
                speed = MonoBehaviourSingleton<GlobalConfig>.get.arrowShootPower,
                onHitCallback = OnHit
            };
            // The hit is reported later through OnHit, not as a return value.
            shootingManager.RequestShoot(input);
            shootingManager.PlayShootSound();
        }

        private void OnHit(ShootingManager.ShootOutput output)
        {
            // Floating points appear for any scoring enemy hit, even when the camera feedback
            // below is skipped.
            if (output.gotEnemy && output.points > 0)
            {
                playerHitCamera.ShowPoints(output.hitPosition, output.points);
            }

            // Both early returns skip only the hit-camera sequence, because the points were
            // already shown above.
            if (rulesManager.HasScoreRules())
            {
                //do not give feedback to the player if playing some game mode
                return;
            }

            if (playerInput.IsTouching())
            {
                //do not give feedback when user aims to shoot
                return;
            }

            // Uses the camera's current forward direction, not the arrow's flight direction.
            if (output.gotEnemy && output.points > 0)
            {
                playerHitCamera.StartHitCameraWithPoints(output.hitPosition, Camera.main.transform.forward, output.points);
            }
            else
            {
                playerHitCamera.StartHitCamera(output.hitPosition, Camera.main.transform.forward);
            }
        }

        /// <summary>
        /// Slows global time to the configured death time scale. The crosshair fade uses real time,
        /// so it is not affected.
        /// </summary>
        public void Die()
        {
            TimeScaleHelper.value = MonoBehaviourSingleton<GlobalConfig>.get.dieTimeScale;

            var rulesManager = Manager.Get<RulesManager>();
            // Looks up RulesManager again through Manager.Get rather than using the cached field.
            // Each death costs one hit point.
            rulesManager.stats.hp--;

            // Expects the current state to be a GameplayState, because the result of the cast is
            // used without a null check.
            var gameplayState = Manager.Get<StateMachineManager>().currentState as GameplayState;
            gameplayState.ShowDeathAnimation();

            dieAnimator.SetBool("Dead", true);

            playerWeaponAnimator.EnableDyingSpeed();
        }
    }
}
