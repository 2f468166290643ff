/*
 * Builds the player and the gameplay managers, with their prefabs, in code. BuildPlayer puts every
 * player component on one root and hangs the camera and four weapon models under an Eyes child. It
 * fills four-slot arrays, indexed by weapon level minus one, for Player, PlayerWeapon and
 * PlayerCrosshair. WeaponController and DieController assemble the animator graphs for the weapons
 * and for dying. BuildGameplayManagers creates the shooting, particle and enemy-spawning managers,
 * and the animals it registers come from Animal.
 */
using Behaviours;
using Common.Managers;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Player;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player: its camera, four weapons with their animators, the crosshair, scope lenses and
/// analog stick; and the managers of play with their prefabs.
/// </summary>
public static partial class Main
{
    /// <summary>
    /// Indexed by weapon level minus one; the entries also name each weapon's model, bone and
    /// animator controller.
    /// </summary>
    static readonly string[] weaponNames = { "Colt", "Crossbow", "Rifle", "Shotgun" };

    static GameObject BuildPlayer(Canvas canvas)
    {
        // Every player component goes on this one root, and the eyes, hit camera and weapons are
        // its children.
        GameObject root = Root("Player");
        var input = root.AddComponent<PlayerInput>();
        var mainCamera = root.AddComponent<PlayerMainCamera>();
        var hitCamera = root.AddComponent<PlayerHitCamera>();
        var weapon = root.AddComponent<PlayerWeapon>();
        root.AddComponent<PlayerWeaponAnimator>();
        var crosshair = root.AddComponent<PlayerCrosshair>();
        var player = root.AddComponent<Player>();

        // Eyes sits 0.6 above the root and carries the death animator; the main camera and every
        // weapon model are its children.
        GameObject head = Child(root.transform, "Eyes", new Vector3(0, 0.6f, 0));
        player.dieAnimator = head.AddComponent<Animator>();
        player.dieAnimator.runtimeAnimatorController = DieController();

        GameObject camera = Child(head.transform, "Main Camera");
        // This tag makes the camera Camera.main, which PlayerHitCamera uses to place the points
        // label.
        camera.tag = "MainCamera";
        camera.AddComponent<PermanentCameraGizmo>();
        camera.AddComponent<AudioListener>();
        mainCamera.mainCamera = camera.GetComponent<Camera>();
        hitCamera.hitCamera = Child(root.transform, "Hit Camera").AddComponent<Camera>();
        // A depth of 1 draws this camera after cameras of lower depth, so while it is active its
        // view lies over theirs.
        hitCamera.hitCamera.depth = 1;
        // Starts off; PlayerHitCamera switches the camera and the label on for a hit.
        hitCamera.hitCamera.gameObject.SetActive(false);
        hitCamera.pointsText = Label(canvas.transform, "hitPoints", "");
        hitCamera.pointsText.gameObject.SetActive(false);

        // Four slots in each array, one per weapon level, so index i is weapon level i + 1.
        player.goActiveOnlyInGameplay = new GameObject[4];
        weapon.weaponTransform = new Transform[4];
        crosshair.scopeLens = new ScopeLens[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject model = Child(head.transform, weaponNames[i]);
            model.SetActive(false);
            var animator = model.AddComponent<Animator>();
            // i + 1 turns the index back into the weapon level that WeaponController branches on.
            animator.runtimeAnimatorController = WeaponController(i + 1);
            GameObject bone = Child(model.transform, weaponNames[i] + "Bone");
            // arrowSpawn is one metre ahead of the bone along the bone's forward axis.
            Child(bone.transform, "arrowSpawn", new Vector3(0, 0, 1));
            Child(bone.transform, "Model", new Vector3(0.2f, -0.25f, 0.6f)).AddComponent<MeshRenderer>();
            // Only the Colt, index 0, gets a legacy Animation with a one-second reload clip. Every
            // other weapon gets a scope lens instead, so scopeLens[0] stays null.
            if (i == 0)
            {
                var reload = model.AddComponent<Animation>();
                reload.clip = new AnimationClip { name = "armsWeaponReload", length = 1f };
            }
            else
            {
                GameObject lens = Child(bone.transform, "ScopeLens", new Vector3(0, 0, 0.3f));
                lens.AddComponent<MeshRenderer>().material = new Material(Shader.Find("_X/Crossbow Scope"));
                crosshair.scopeLens[i] = lens.AddComponent<ScopeLens>();
            }
            player.goActiveOnlyInGameplay[i] = model;
            weapon.weaponTransform[i] = bone.transform;
        }

        crosshair.crosshairImage = Picture(canvas.transform, "crosshair");
        crosshair.crosshairRect = crosshair.crosshairImage.rectTransform;
        // All four crosshair sprite slots are left empty here.
        crosshair.crosshairLevels = new Sprite[4];

        GameObject analog = UI(canvas.transform, "analog");
        Picture(analog.transform, "Base");
        // Base and Stick are children of the analog object, whose anchors AnalogController moves
        // to the touch.
        input.analog = analog.AddComponent<AnalogController>();
        input.analog.stick = Picture(analog.transform, "Stick").rectTransform;
        return root;
    }

    static RuntimeAnimatorController DieController()
    {
        // Two states switched by the Dead flag: alive goes to dead when it is set, and dead goes
        // back to alive when it is cleared.
        var controller = new RuntimeAnimatorController { name = "Die" };
        controller.AddParameter("Dead", AnimatorControllerParameterType.Bool);
        AnimatorState alive = controller.AddState("alive");
        AnimatorState dead = controller.AddState("dead", 2f);
        alive.AddTransition(dead).AddCondition(AnimatorConditionMode.If, 0, "Dead");
        dead.AddTransition(alive).AddCondition(AnimatorConditionMode.IfNot, 0, "Dead");
        return controller;
    }

    /// <summary>
    /// The states that PlayerWeaponAnimator asks for. Scoped weapons (2, 3) aim through
    /// "aim_SCOPE" and "aiming scope" and reload after each shot; the shotgun (4) reloads after its
    /// sixth; the Colt (1) reloads by its legacy clip instead. Leaving "shoot" and "reload" tells
    /// PlayerWeaponAnimator, through WeaponAnimatorInformer.
    /// </summary>
    static RuntimeAnimatorController WeaponController(int level)
    {
        // Levels 2 and 3 are scoped, and their aim states take the scope names.
        bool scoped = level == 2 || level == 3;
        var controller = new RuntimeAnimatorController { name = weaponNames[level - 1] };
        foreach (string flag in new[] { "Aim", "Visible", "Multishot", "ShootDone" })
        {
            controller.AddParameter(flag, AnimatorControllerParameterType.Bool);
        }
        controller.AddParameter("Shoot", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("Reset", AnimatorControllerParameterType.Trigger);
        // Reload and Shoot Reload are integers, compared for equality in the shoot-to-reload
        // transitions below.
        controller.AddParameter("Reload", AnimatorControllerParameterType.Int);
        controller.AddParameter("Shoot Reload", AnimatorControllerParameterType.Int);

        AnimatorState idle = controller.AddState("idle");
        AnimatorState hidden = controller.AddState("hidden");
        AnimatorState aim = controller.AddState(scoped ? "aim_SCOPE" : "aim", 0.25f);
        AnimatorState aiming = controller.AddState(scoped ? "aiming scope" : "aiming");
        AnimatorState shoot = controller.AddState("shoot", 0.3f);
        AnimatorState reload = controller.AddState("reload", level == 4 ? 1.5f : 1f);

        // Reset sends the weapon from any state straight to idle.
        controller.AddAnyStateTransition(idle).AddCondition(AnimatorConditionMode.If, 0, "Reset");
        idle.AddTransition(hidden).AddCondition(AnimatorConditionMode.IfNot, 0, "Visible");
        hidden.AddTransition(idle).AddCondition(AnimatorConditionMode.If, 0, "Visible");
        idle.AddTransition(aim).AddCondition(AnimatorConditionMode.If, 0, "Aim");
        aim.AddTransition(idle).AddCondition(AnimatorConditionMode.IfNot, 0, "Aim");
        aim.AddTransition(aiming, true);
        // Only aiming takes the Shoot trigger, so a shot needs Aim to stay set until aim has
        // passed on to aiming.
        aiming.AddTransition(shoot).AddCondition(AnimatorConditionMode.If, 0, "Shoot");
        aiming.AddTransition(idle).AddCondition(AnimatorConditionMode.IfNot, 0, "Aim");
        if (scoped)
        {
            // Scoped weapons go from shoot to reload when Reload equals 1.
            shoot.AddTransition(reload, true).AddCondition(AnimatorConditionMode.Equals, 1, "Reload");
        }
        if (level == 4)
        {
            // The shotgun goes from shoot to reload when Shoot Reload equals 0.
            shoot.AddTransition(reload, true).AddCondition(AnimatorConditionMode.Equals, 0, "Shoot Reload");
        }
        // shoot always has this plain way back to idle; for the Colt it is the only way out of
        // shoot.
        shoot.AddTransition(idle, true);
        reload.AddTransition(idle, true);
        // These informers report SHOOT_DONE and RELOAD_DONE as shoot and reload are left.
        shoot.AddStateMachineBehaviour<WeaponAnimatorInformer>().informOnExit = WeaponAnimatorInformer.InformMode.SHOOT_DONE;
        reload.AddStateMachineBehaviour<WeaponAnimatorInformer>().informOnExit = WeaponAnimatorInformer.InformMode.RELOAD_DONE;
        return controller;
    }

    static void BuildGameplayManagers()
    {
        var shooting = Root("ShootingManager").AddComponent<ShootingManager>();
        shooting.soundConfig = Sound(GameSound.WEAPON_SHOOT_SNIPER, true);
        shooting.arrowPrefab = Projectile("Arrow");
        // Only the arrow gets a LineRenderer and an ArrowSmudge. Arrow looks for the smudge on a
        // hit and finds none on a bullet.
        shooting.arrowPrefab.AddComponent<LineRenderer>();
        shooting.arrowPrefab.AddComponent<ArrowSmudge>();
        shooting.bulletPrefab = Projectile("Bullet");

        // Blood is the one particle prefab, at index 0.
        Root("ParticlesManager").AddComponent<ParticlesManager>().prefabs = new[] { Child(prefabs, "Blood") };
        // The albino deer marks a forbidden kill when hit, and the bear is an attacker, so it
        // always gets AttackMovement. GetPrefab matches a configuration's kind against these
        // prefabs' names.
        Enemy albino = Animal("AlbinoDeer", 1f);
        albino.forbiddenToShoot = true;
        Enemy bear = Animal("Bear", 1.3f);
        bear.attacker = true;
        Root("EnemiesSpawnersManager").AddComponent<EnemiesSpawnersManager>().prefabs = new[] { Animal("Deer", 1f), albino, bear };
    }

    /// <summary>
    /// A blank animal facing +z, its feet at its origin: a body box and, at its front, a head
    /// sphere, both Flesh. size 1 is a deer's.
    /// </summary>
    static Enemy Animal(string kind, float size)
    {
        var enemy = Child(prefabs, kind).AddComponent<Enemy>();
        // Every measure scales with size. For the bear, size 1.3, the body box is 0.65 by 1.04 by
        // 1.82, centred 1.3 up.
        Solid(enemy.transform, "Body", new Vector3(0, 1, 0) * size, new Vector3(0.5f, 0.8f, 1.4f) * size, "Flesh");
        // For the bear the head sits at (0, 2.08, 1.04) with a radius of 0.325. Enemy gives full
        // points within that radius of the head's centre.
        GameObject head = Child(enemy.transform, "Head", new Vector3(0, 1.6f, 0.8f) * size);
        // The head is made by Child rather than Solid, so its tag is set here by hand.
        head.tag = "Flesh";
        enemy.head = head.AddComponent<SphereCollider>();
        enemy.head.radius = 0.25f * size;
        return enemy;
    }

    static GameObject Projectile(string name)
    {
        GameObject projectile = Child(prefabs, name);
        // A bare Arrow with an empty Model renderer under it; the caller adds any extra parts.
        projectile.AddComponent<Arrow>();
        Child(projectile.transform, "Model").AddComponent<MeshRenderer>();
        return projectile;
    }
}
