/*
 * Builds one prefab per screen under the prefab holder: a connector component on a RectTransform
 * root, with children made through UI, Label, Picture and Press, handed to BuildStates in Main.cs.
 * Each child is appended after its earlier siblings, so the order of calls here fixes every
 * child's sibling index, and moving a call shifts the indices that the connectors rely on.
 * Children a connector needs go into its public fields, and Named then renames those after the
 * fields. Children that no field holds keep the names given here.
 */
using Gameplay.Player;
using States;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screens' views: each connector's prefab with its fields set, and every child that its
/// Start or Update reaches by index at that index.
/// </summary>
public static partial class Main
{
    /// <summary>
    /// The common first children of a screen: the sound switch and the achievements button.
    /// </summary>
    static void Corner(Transform view, out Button sound, out Button achievements)
    {
        // Sound is made first, so on every screen that calls this it is the root's child 0 and
        // achievements is child 1. Callers must call this before adding any other child to the
        // root.
        sound = Press(view, "Sound");
        achievements = Press(view, "Achievements");
    }

    /// <summary>
    /// A dialog's panel: its content, whose first child is a header with the title's text.
    /// </summary>
    static Transform PanelContent(Transform view)
    {
        // Builds Panel, then Content inside it, and adds the Header before returning, so whatever
        // the caller adds next starts at Content's child 1.
        Transform content = UI(UI(view, "Panel").transform, "Content").transform;
        Label(UI(content, "Header").transform, "Text", "");
        return content;
    }

    static LoadingStateConnector LoadingView()
    {
        var view = View<LoadingStateConnector>();
        // The text is set in the prefab itself, so every copy starts with it.
        Label(view.transform, "Text", "加载中...");
        return view;
    }

    static LoadSceneryStateConnector LoadSceneryView()
    {
        var view = View<LoadSceneryStateConnector>();
        Label(view.transform, "Text", "加载中...");
        return view;
    }

    static TitleStateConnector TitleView()
    {
        var view = View<TitleStateConnector>();
        Transform t = view.transform;
        Picture(t, "Logo");
        Transform buttons = UI(UI(t, "Menu").transform, "Buttons").transform;
        // The Start container holds a button also named Start. Named renames only the inner
        // button, to startButton, and the container keeps its name. The empty label still adds a
        // Text child.
        view.startButton = Press(UI(buttons, "Start").transform, "Start", "");
        // Rate, Share and More go into no field, so they keep these names.
        Press(buttons, "Rate");
        Press(buttons, "Share");
        Press(buttons, "More");
        // The container and the button inside it are held by two fields, so both are renamed:
        // seeOtherGamesGO and seeOtherGamesButton.
        view.seeOtherGamesGO = UI(buttons, "SeeOtherGames");
        view.seeOtherGamesButton = Press(view.seeOtherGamesGO.transform, "SeeOtherGamesButton");
        view.wwwButton = Press(buttons, "Www");
        // Here the sound, achievements and ad-test buttons sit under Bar, not at the root where
        // Corner would put them.
        Transform bar = UI(t, "Bar").transform;
        view.soundOnOffButton = Press(bar, "Sound");
        view.achievementsButton = Press(bar, "Achievements");
        view.adTestsButton = Press(bar, "AdTests");
        Picture(t, "Version");
        return Named(view);
    }

    static ChooseLevelStateConnector ChooseLevelView()
    {
        var view = View<ChooseLevelStateConnector>();
        Transform t = view.transform;
        view.scrollRect = UI(t, "Scroll").AddComponent<ScrollRect>();
        view.levelsGrid = UI(view.scrollRect.transform, "Grid").AddComponent<GridLayoutGroup>();
        // Grid is a child of Scroll and becomes its content. The cast holds because UI gives every
        // object a RectTransform.
        view.scrollRect.content = (RectTransform)view.levelsGrid.transform;
        view.returnButton = Press(t, "Return");
        Transform bar = UI(t, "Bar").transform;
        view.soundOnOffButton = Press(bar, "Sound");
        view.achievementsButton = Press(bar, "Achievements");
        Picture(t, "Banner");
        // Four nested objects, Header, Ribbon, Title and Label, end in an empty Text named Text.
        Label(UI(UI(UI(UI(t, "Header").transform, "Ribbon").transform, "Title").transform, "Label").transform, "Text", "");

        // One entry per level: "1" finished, "2" playable, "3" blocked.
        GameObject level = UI(prefabs, "Level");
        // The level prefab hangs off the prefab holder, not the view, so Named leaves it and its
        // entries unrenamed. Entries 1 and 2 get a Button and entry 3 does not. Every entry holds
        // Background and then Number, at indices 0 and 1.
        foreach (string state in new[] { "1", "2", "3" })
        {
            Transform entry = state == "3" ? UI(level.transform, state).transform : Press(level.transform, state).transform;
            Picture(entry, "Background");
            Label(entry, "Number", "");
        }
        view.levelPrefab = level;
        return Named(view);
    }

    static StartLevelStateConnector StartLevelView()
    {
        var view = View<StartLevelStateConnector>();
        Transform t = view.transform;
        // The out arguments write the two buttons straight into the connector's fields, so Named
        // renames them soundOnOffButton and achievementsButton.
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        view.backToMapButton = Press(t, "BackToMap");
        Transform panel = UI(t, "Panel").transform;
        Label(panel, "Title", "排行榜");
        // All three groups are created with the name ScoreGroup. Because their controllers sit in
        // fields, Named renames them playerScoreGroup, friendScoreGroup and bestScoreGroup, which
        // tells them apart.
        view.playerScoreGroup = ScoreGroup(panel, "你的成绩");
        view.friendScoreGroup = ScoreGroup(panel, "好友最佳");
        view.bestScoreGroup = ScoreGroup(panel, "全球最佳");
        view.throbbler = Picture(panel, "Throbbler").gameObject;
        view.rankingsButton = Press(panel, "Rankings", "排行榜");
        view.playButton = Press(panel, "Play", "开始");
        return Named(view);
    }

    static ScoreGroupController ScoreGroup(Transform parent, string caption)
    {
        // Caption is child 0 and Score is child 1. Named walks only the connector's fields, not
        // this controller's, so the Score label keeps its name.
        GameObject group = UI(parent, "ScoreGroup");
        Label(group.transform, "Caption", caption);
        var controller = group.AddComponent<ScoreGroupController>();
        controller.scoreText = Label(group.transform, "Score", "");
        return controller;
    }

    static GameplayStateConnector GameplayView()
    {
        var view = View<GameplayStateConnector>();
        Transform t = view.transform;
        // Each HUD element is a container plus an inner Text named Text. The container and the
        // text sit in separate fields, so both get field names.
        view.whiteTimerGameObject = UI(t, "WhiteTimer");
        view.whiteTimerText = Label(view.whiteTimerGameObject.transform, "Text", "");
        view.redTimerGameObject = UI(t, "RedTimer");
        view.redTimerText = Label(view.redTimerGameObject.transform, "Text", "");
        view.ammoGameObject = UI(t, "Ammo");
        view.arrowsText = Label(view.ammoGameObject.transform, "Text", "");
        view.pointsGameObject = UI(t, "Points");
        view.pointsText = Label(view.pointsGameObject.transform, "Text", "");
        // Points and kills each get their own controller from Bumper on their container.
        view.pointsAnimator = Bumper(view.pointsGameObject);
        view.killsGameObject = UI(t, "Kills");
        view.killsText = Label(view.killsGameObject.transform, "Text", "");
        view.killsAnimator = Bumper(view.killsGameObject);
        view.windGameObject = UI(t, "Wind");
        Label(view.windGameObject.transform, "Text", "风");
        // The casts hold because UI objects carry a RectTransform. Each side holds one Arrow
        // picture.
        view.windLeft = (RectTransform)UI(view.windGameObject.transform, "Left").transform;
        Picture(view.windLeft, "Arrow");
        view.windRight = (RectTransform)UI(view.windGameObject.transform, "Right").transform;
        Picture(view.windRight, "Arrow");
        view.pauseButton = Press(t, "Pause");
        view.deathGameObject = UI(t, "Death");
        Label(view.deathGameObject.transform, "Text", "");
        view.deathAnimator = view.deathGameObject.AddComponent<Animator>();
        // This controller holds one state, dying, and, unlike the one Bumper builds, no parameters
        // or transitions.
        var death = new RuntimeAnimatorController { name = "Death" };
        death.AddState("dying", 2f);
        view.deathAnimator.runtimeAnimatorController = death;
        return Named(view);
    }

    static DisplayRulesStateConnector DisplayRulesView()
    {
        var view = View<DisplayRulesStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        Label(t, "LevelCaption", "关卡");
        Picture(t, "Decoration");
        // Content's children run in this order: Header, Rules, Footer, LevelBadge, WindRule. The
        // start button sits inside Footer and the level text inside LevelBadge.
        Transform content = PanelContent(t);
        view.rulesContainer = (RectTransform)UI(content, "Rules").transform;
        view.startButton = Press(UI(content, "Footer").transform, "Start", "");
        view.levelText = Label(UI(content, "LevelBadge").transform, "Text", "");
        view.windRuleGameObject = UI(content, "WindRule");
        Picture(view.windRuleGameObject.transform, "Icon");
        Label(view.windRuleGameObject.transform, "Text", "注意风向");
        Picture(t, "Hint");

        // The rule prefab is built under the holder, outside the view, so its Icon and Text keep
        // their names.
        GameObject rule = UI(prefabs, "Rule");
        Picture(rule.transform, "Icon");
        Label(rule.transform, "Text", "");
        view.rulePrefab = rule;
        return Named(view);
    }

    static TutorialStateConnector TutorialView()
    {
        var view = View<TutorialStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        view.menuButton = Press(t, "Menu");
        Picture(t, "Hand");
        Transform content = PanelContent(t);
        Transform steps = UI(content, "Steps").transform;
        // Builds Step1, Step2 and Step3, each with Picture at index 0 and Text at index 1. No
        // field holds them, so their names stay.
        for (int i = 1; i <= 3; i++)
        {
            Transform step = UI(steps, "Step" + i).transform;
            Picture(step, "Picture");
            Label(step, "Text", "");
        }
        view.startButton = Press(UI(content, "Footer").transform, "Start", "");
        Picture(t, "Hint");
        return Named(view);
    }

    static PauseStateConnector PauseView()
    {
        var view = View<PauseStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        Picture(t, "Hint");
        // Unlike PanelContent, this header holds Icon, Game and Paused rather than a single Text.
        Transform content = UI(UI(t, "Panel").transform, "Content").transform;
        Transform header = UI(content, "Header").transform;
        Picture(header, "Icon");
        Label(header, "Game", "");
        Label(header, "Paused", "");
        view.quitButton = Press(content, "Quit", "");
        view.restartButton = Press(content, "Restart", "");
        // The slider and its Value text are children of the Sensitivity label, in that order. The
        // slider runs from 1 to 20.
        Text sensitivity = Label(content, "Sensitivity", "");
        view.sensitivitySlider = UI(sensitivity.transform, "Slider").AddComponent<Slider>();
        view.sensitivitySlider.minValue = 1;
        view.sensitivitySlider.maxValue = 20;
        view.sensitivityText = Label(sensitivity.transform, "Value", "");
        view.returnButton = Press(content, "Return", "");
        return Named(view);
    }

    static SuccessStateConnector SuccessView()
    {
        var view = View<SuccessStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        view.backToMapButton = Press(t, "BackToMap");
        Transform content = PanelContent(t);
        // The field holds only the Points container, so its inner Text keeps the name Text.
        view.pointsGameObject = UI(content, "Points");
        Label(view.pointsGameObject.transform, "Text", "");
        view.leadershipsButton = Press(content, "Leaderships", "排行榜");
        // Restart and NextLevel share Footer, while Leaderships sits beside Footer in Content.
        Transform footer = UI(content, "Footer").transform;
        view.restartButton = Press(footer, "Restart", "重新开始");
        view.nextLevelButton = Press(footer, "NextLevel", "");
        Picture(t, "Hint");
        return Named(view);
    }

    static FailureStateConnector FailureView()
    {
        var view = View<FailureStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        view.backToMapButton = Press(t, "BackToMap");
        Picture(t, "Hint");
        Transform content = PanelContent(t);
        view.pointsGameObject = UI(content, "Points");
        Label(view.pointsGameObject.transform, "Text", "");
        // AdditionalInfo and Skip are containers held by fields, so each is renamed. The button
        // inside Skip becomes skipButton, and Restart sits alone inside RestartRow.
        view.additionalInfoGameObject = UI(content, "AdditionalInfo");
        Label(view.additionalInfoGameObject.transform, "Text", "");
        view.shopButton = Press(content, "Shop", "商店");
        view.skipGameObject = UI(content, "Skip");
        view.skipButton = Press(view.skipGameObject.transform, "SkipButton", "");
        view.restartButton = Press(UI(content, "RestartRow").transform, "Restart", "");
        return Named(view);
    }

    static PreRewardedAdStateConnector PreRewardedAdView()
    {
        var view = View<PreRewardedAdStateConnector>();
        Transform t = view.transform;
        Corner(t, out view.soundOnOffButton, out view.achievementsButton);
        view.returnButton = Press(t, "Return");
        // The overlay is switched off in the prefab. Instantiate copies that active flag, so each
        // screen starts without the overlay.
        view.waitingOverlayGameObject = UI(t, "Waiting");
        Label(view.waitingOverlayGameObject.transform, "Text", "请稍候...");
        view.waitingOverlayGameObject.SetActive(false);
        Transform content = PanelContent(t);
        // Message sits in no field and keeps its name.
        Label(content, "Message", "");
        view.okButton = Press(UI(content, "Footer").transform, "Ok", "");
        Picture(t, "Hint");
        return Named(view);
    }

    static ShopStateConnector ShopView()
    {
        var view = View<ShopStateConnector>();
        Transform t = view.transform;
        view.returnButton = Press(t, "Return");
        view.playButton = Press(t, "Play", "开始");
        view.showPlayButton = true;
        view.waitingOverlayGameObject = UI(t, "Waiting");
        Label(view.waitingOverlayGameObject.transform, "Text", "请稍候...");
        view.waitingOverlayGameObject.SetActive(false);
        Transform row = UI(UI(t, "Weapons").transform, "Row").transform;
        // All five arrays have length 4, one slot for each weapon panel the loop below builds.
        view.weaponButton = new Button[4];
        view.alternativeWeaponButton = new Button[4];
        view.currentOverlay = new GameObject[4];
        view.overlayLockedButton = new Button[4];
        view.watchAdsButton = new GameObject[4];
        // These sprites are neither GameObjects nor Components, so Named skips them.
        view.buttonLocked = new Sprite { name = "buttonLocked" };
        view.buttonCurrent = new Sprite { name = "buttonCurrent" };
        view.buttonEquip = new Sprite { name = "buttonEquip" };
        for (int i = 0; i < 4; i++)
        {
            // Panel names count from 1 while array slots count from 0. The Equip button in Weapon1
            // becomes weaponButton[0], and the one in Weapon4 becomes weaponButton[3].
            Transform panel = UI(UI(row, "Weapon" + (i + 1)).transform, "Panel").transform;
            Picture(panel, "Model");
            view.alternativeWeaponButton[i] = Press(panel, "Outline");
            // Each panel's children run Model, Outline, then Name, Stability, ReloadSpeed and
            // Accuracy, each with an inner Text, then Equip, WatchAds, Current and Locked.
            foreach (string part in new[] { "Name", "Stability", "ReloadSpeed", "Accuracy" })
            {
                Label(UI(panel, part).transform, "Text", "");
            }
            view.weaponButton[i] = Press(panel, "Equip", "");
            // watchAdsButton stores the object of a Text label, not a Button.
            view.watchAdsButton[i] = Label(panel, "WatchAds", "").gameObject;
            view.currentOverlay[i] = Picture(panel, "Current").gameObject;
            // The current-weapon overlay is hidden in the prefab, so copies start with it off.
            view.currentOverlay[i].SetActive(false);
            view.overlayLockedButton[i] = Press(panel, "Locked");
        }
        return Named(view);
    }

    static RateUsStateConnector RateUsView()
    {
        var view = View<RateUsStateConnector>();
        Transform t = view.transform;
        view.soundOnOffButton = Press(t, "Sound");
        Label(t, "Title", "给我们评分");
        Transform stars = UI(t, "Stars").transform;
        // Five stars, all named Star, are laid out 50 apart: i = 0 gives x = −100 and i = 4 gives
        // x = 100. Named renames them stars[0] to stars[4].
        view.stars = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            view.stars[i] = Picture(stars, "Star");
            view.stars[i].transform.localPosition = new Vector3(-100 + 50 * i, 0, 0);
        }
        view.applyButton = Press(t, "Apply", "评分");
        view.returnButton = Press(t, "Return");
        return Named(view);
    }

    static FeedbackStateConnector FeedbackView()
    {
        var view = View<FeedbackStateConnector>();
        Transform t = view.transform;
        view.soundOnOffButton = Press(t, "Sound");
        view.returnButton = Press(t, "Return");
        Label(t, "Title", "告诉我们如何改进");
        // The InputField goes on the Input object, which Named renames feedbackInputField.
        view.feedbackInputField = UI(t, "Input").AddComponent<InputField>();
        view.sendButton = Press(t, "Send", "发送");
        return Named(view);
    }
}
