/*
 * Builds from code every object the game needs when the runtime loads: audio clips and mixer
 * groups, the managers, the canvas, one object per UI state holding its screen prefab, and the
 * player. Root records each top-level object in roots. Start then keeps all of them across scene
 * loads and wakes them in build order, skipping the prefab holder. The building blocks below make
 * the hierarchy pieces used in Main.Views.cs, and Named renames each connector's children after
 * its fields. BuildAudio has to run before BuildStates, because Sound reads the clips that
 * BuildAudio fills.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Behaviours;
using Common.Behaviours;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States.UI;
using Common.Waterfall;
using Gameplay;
using Gameplay.Audio;
using Gameplay.Enemies;
using Gameplay.Enemies.Movements;
using Gameplay.Player;
using Gameplay.Rules;
using States;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: builds what the main scene held, each object kept across scene loads. Every
/// root is built inactive and woken when all are built, the Player last, whose Awake sets the first
/// state. Prefabs sit under an inactive holder, so that only their copies wake.
/// </summary>
public static partial class Main
{
    /// <summary>
    /// Inactive holder that View and the level and rule prefabs attach to.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Every root made by Root, in creation order, which is also the order in which Start wakes
    /// them.
    /// </summary>
    static List<GameObject> roots;
    /// <summary>
    /// Indexed by each GameSound's integer value; BuildAudio fills it and Sound reads it.
    /// </summary>
    static AudioClip[] clips;
    static AudioMixerGroup mainGroup;
    static AudioMixerGroup weaponGroup;

    [RuntimeInitializeOnLoadMethod]
    static void Start()
    {
        // roots must exist before the first Root call, and the prefab holder before any View.
        roots = new List<GameObject>();
        prefabs = Root("Prefabs").transform;

        // The order matters: BuildStates calls Sound, which reads clips from BuildAudio, and
        // BuildPlayer receives the canvas from BuildCanvas.
        BuildAudio();
        BuildManagers();
        Canvas canvas = BuildCanvas();
        BuildStates();
        GameObject player = BuildPlayer(canvas);
        canvas.worldCamera = Camera.main;
        // Each scene loaded after this point calls BuildScenery.
        SceneManager.sceneLoaded += BuildScenery;

        // Every root, including the holder and the player, is kept across scene loads before any
        // of them is activated.
        foreach (GameObject root in roots)
        {
            UnityEngine.Object.DontDestroyOnLoad(root);
        }
        foreach (GameObject root in roots)
        {
            // The holder stays inactive, so the connectors inside it never wake.
            if (root != player && root.transform != prefabs)
            {
                root.SetActive(true);
            }
        }
        player.SetActive(true);
    }

    // ---- building blocks ----

    /// <summary>
    /// A root object, inactive until the start wakes it.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        // The object is deactivated before any component is added, so Unity holds back each
        // component's Awake until Start activates the root.
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Child(Transform parent, string name, Vector3 localPosition = default(Vector3))
    {
        var go = new GameObject(name);
        // worldPositionStays false keeps the local values instead of recomputing them from the
        // world position. The default localPosition puts the object at its parent's origin.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject UI(Transform parent, string name)
    {
        // The RectTransform is created along with the object, so UI components added later find
        // one and the RectTransform casts in Main.Views.cs hold.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(Transform parent, string name, string text)
    {
        var label = UI(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(Transform parent, string name)
    {
        return UI(parent, name).AddComponent<Image>();
    }

    /// <summary>
    /// A button that grows while pressed, with an optional text child.
    /// </summary>
    static Button Press(Transform parent, string name, string label = null)
    {
        var go = UI(parent, name);
        var button = go.AddComponent<Button>();
        // Assigning image also makes it the Button's target graphic.
        button.image = go.AddComponent<Image>();
        go.AddComponent<ScaleButtonOnPointer>();
        // A null label adds no child. An empty string still adds a Text child named Text with no
        // text, as the Start and Equip buttons get.
        if (label != null)
        {
            Label(go.transform, "Text", label);
        }
        return button;
    }

    /// <summary>
    /// A connector's prefab: its root under the prefab holder.
    /// </summary>
    static T View<T>() where T : UIConnector
    {
        // The root is named after the connector type, for instance TitleStateConnector, and
        // ArcheryUIState copies this name to each instance.
        return UI(prefabs, typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// Names each object that a connector's field holds after that field ("startButton",
    /// "weaponButton[1]"), so that the player's commands can find it.
    /// </summary>
    static T Named<T>(T connector) where T : UIConnector
    {
        var named = new HashSet<GameObject>();
        // Only public instance fields are read. .NET returns them in no promised order, so which
        // of two fields holding one object gives it its name rests on that order.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = field.GetValue(connector);
            // Null fields fail this test and are skipped. Sprites pass it, but NameInside drops
            // them because they are neither GameObjects nor Components.
            if (value is UnityEngine.Object single)
            {
                NameInside(connector, single, field.Name, named);
            }
            else if (value is Array array && typeof(UnityEngine.Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                // Arrays of Unity objects name each element by its index: ShopStateConnector's
                // weaponButton yields weaponButton[0] to weaponButton[3].
                for (int i = 0; i < array.Length; i++)
                {
                    NameInside(connector, (UnityEngine.Object)array.GetValue(i), field.Name + "[" + i + "]", named);
                }
            }
        }
        return connector;
    }

    /// <summary>
    /// An object that two fields hold keeps the first one's name.
    /// </summary>
    static void NameInside(UIConnector connector, UnityEngine.Object value, string name, HashSet<GameObject> named)
    {
        // A Component resolves to its GameObject, and anything else gives null.
        GameObject go = value as GameObject ?? (value as Component)?.gameObject;
        // Only objects strictly below the connector's root are renamed. The root keeps its type
        // name, and prefabs under the holder, such as Level or Rule, keep theirs. named.Add
        // returns false for an object already renamed, which keeps the first name.
        if (go != null && go.transform != connector.transform && go.transform.IsChildOf(connector.transform) && named.Add(go))
        {
            go.name = name;
        }
    }

    /// <summary>
    /// An animator controller with a "Bump" trigger that plays a short bump.
    /// </summary>
    static Animator Bumper(GameObject go)
    {
        // Each call makes a new controller, so points and kills do not share one.
        var controller = new RuntimeAnimatorController { name = "Bump" };
        controller.AddParameter("Bump", AnimatorControllerParameterType.Trigger);
        AnimatorState idle = controller.AddState("idle");
        AnimatorState bump = controller.AddState("bump", 0.3f);
        // Idle moves to bump when the Bump trigger is set.
        idle.AddTransition(bump).AddCondition(AnimatorConditionMode.If, 0, "Bump");
        // The transition back to idle has no condition added.
        bump.AddTransition(idle, true);
        var animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    // ---- audio ----

    static void BuildAudio()
    {
        // The array is sized by the number of enum values and indexed by each value's integer, so
        // the values must run from 0 to count − 1 without gaps.
        clips = new AudioClip[Enum.GetValues(typeof(GameSound)).Length];
        foreach (GameSound sound in Enum.GetValues(typeof(GameSound)))
        {
            // 44100 samples at 44100 Hz in one channel make a one-second clip, and false means the
            // clip is not streamed.
            clips[(int)sound] = AudioClip.Create(sound.ToString(), 44100, 1, 44100, false);
        }
        var mixer = new AudioMixer { name = "Mixer" };
        mainGroup = mixer.AddGroup("Master", "MainVolume");
        // The weapon group is added beneath the main group.
        weaponGroup = mixer.AddGroup("Weapon", "WeaponVolume", mainGroup);

        var mixers = Root("MixersManager").AddComponent<MixersManager>();
        mixers.mixer = mixer;
        mixers.mainGroup = mainGroup;
        mixers.weaponGroup = weaponGroup;
        Root("ClipsManager").AddComponent<ClipsManager>().clips = clips;

        GameObject music = Root("MusicManager");
        var source = music.AddComponent<AudioSource>();
        // 44100 × 120 samples at 44100 Hz make a 120-second stereo clip, created as streamed.
        source.clip = AudioClip.Create("MUSIC", 44100 * 120, 2, 44100, true);
        source.outputAudioMixerGroup = mainGroup;
        music.AddComponent<MusicManager>().source = source;
    }

    static Sound Sound(GameSound sound, bool weapon = false)
    {
        return new Sound { clip = clips[(int)sound], weaponSound = weapon };
    }

    // ---- managers ----

    static void BuildManagers()
    {
        Root("StateMachineManager").AddComponent<StateMachineManager>();
        Root("ModelManager").AddComponent<ModelManager>();
        Root("StatsManager").AddComponent<StatsManager>();
        Root("FeedbackManager").AddComponent<FeedbackManager>();
        Root("SocialPlatformManager").AddComponent<SocialPlatformManager>();
        Root("CrosspromoManager").AddComponent<CrosspromoManager>().icon = new Sprite { name = "icon" };
        Root("HeyzapManagerV2").AddComponent<HeyzapManagerV2>();
        Root("LevelsManager").AddComponent<LevelsManager>();
        Root("RulesManager").AddComponent<RulesManager>();
        Root("AchievementsManager").AddComponent<AchievementsManager>();
        Root("MovementsManager").AddComponent<MovementsManager>();
        Root("GlobalConfig").AddComponent<GlobalConfig>();
        Root("DeveloperModeBehaviour").AddComponent<DeveloperModeBehaviour>();
        Root("AdWaterfall").AddComponent<AdWaterfall>();
        BuildGameplayManagers();
    }

    static Canvas BuildCanvas()
    {
        GameObject canvasObject = Root("Canvas");
        var canvas = canvasObject.AddComponent<Canvas>();
        // CanvasManager holds the canvas so that ArcheryUIState can reach it through Manager.Get.
        Root("CanvasManager").AddComponent<CanvasManager>().canvas = canvas;
        return canvas;
    }

    // ---- states ----

    /// <summary>
    /// A state's object, named after its class, holding its connector's prefab.
    /// </summary>
    static S State<S, C>(C connectorPrefab) where S : ArcheryUIState<C> where C : UIConnector
    {
        // connectorPrefab is set while the root is still inactive, so it is in place before the
        // state's Awake runs.
        var state = Root(typeof(S).Name).AddComponent<S>();
        state.connectorPrefab = connectorPrefab;
        return state;
    }

    static void BuildStates()
    {
        // One Sound is built once and given to every state that slides in.
        Sound slideIn = Sound(GameSound.WINDOW_SLIDE_IN);
        State<LoadingState, LoadingStateConnector>(LoadingView());
        State<TitleState, TitleStateConnector>(TitleView());
        State<ChooseLevelState, ChooseLevelStateConnector>(ChooseLevelView()).onStartSoundConfig = slideIn;
        State<StartLevelState, StartLevelStateConnector>(StartLevelView()).onStartSoundConfig = slideIn;
        State<LoadSceneryState, LoadSceneryStateConnector>(LoadSceneryView());
        State<GameplayState, GameplayStateConnector>(GameplayView());
        State<DisplayRulesState, DisplayRulesStateConnector>(DisplayRulesView()).onStartSoundConfig = slideIn;
        State<TutorialState, TutorialStateConnector>(TutorialView()).onStartSoundConfig = slideIn;
        State<PauseState, PauseStateConnector>(PauseView()).onStartSoundConfig = slideIn;
        var success = State<SuccessState, SuccessStateConnector>(SuccessView());
        // Success and failure set gameSound as well as their own start sound, both from the same
        // GameSound value.
        success.gameSound = GameSound.LEVEL_SUCCESS;
        success.onStartSoundConfig = Sound(GameSound.LEVEL_SUCCESS);
        var failure = State<FailureState, FailureStateConnector>(FailureView());
        failure.gameSound = GameSound.LEVEL_FAILURE;
        failure.onStartSoundConfig = Sound(GameSound.LEVEL_FAILURE);
        State<PreRewardedAdState, PreRewardedAdStateConnector>(PreRewardedAdView()).onStartSoundConfig = slideIn;
        State<ShopState, ShopStateConnector>(ShopView());
        State<RateUsState, RateUsStateConnector>(RateUsView()).onStartSoundConfig = slideIn;
        State<FeedbackState, FeedbackStateConnector>(FeedbackView()).onStartSoundConfig = slideIn;
    }
}
