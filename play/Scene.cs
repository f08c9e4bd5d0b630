// The game's scene, built in code from the game's own scripts: what the Unity editor's scene held.
// Placeholder art (sprites, materials, clips) is blank and named.
using System;
using System.Collections.Generic;
using System.Reflection;
using CardGameFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Rebuilds in code the object tree that the game's own scripts expect. It creates managers, the
/// camera, the three gameplay controllers and a canvas of screens and buttons. The statics it fills
/// are what Program reads to print the screen and to resolve typed clicks. Build must run before
/// anything else reads these fields.
/// </summary>
public static class Scene
{
    /// <summary>The UI objects a typed click can reach, by name; the latest first.</summary>
    public static readonly Dictionary<string, List<GameObject>> Named = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// These panels are shown and hidden directly by ScreenAnimations, and Program.Show checks
    /// them.
    /// </summary>
    public static GameObject SettingsPanel, LeaderboardPanel, GameScreenPrompt;
    public static RewardedVideoPanel RewardPanel;
    public static RewardedVideoNotReadyPanel NotReadyPanel;
    public static RestorePurchaseConfirmationUI RestoreUI;
    public static HintController Hints;
    public static UndoController Undos;
    public static CycleThroughImage Themes;
    public static PanelHomeScreenBehaviour HomePanel;

    /// <summary>
    /// Plugin settings and prefab factories are set before Host.LoadScene runs BuildScene.
    /// </summary>
    public static void Build()
    {
        // The billing plugin is given exactly one product.
        NPSettings.Billing.Products = new[] { new BillingProduct("com.zalvovia.pyramid.removeads") };
        var steps = NPSettings.GameServices.AchievementSteps;
        // Chained assignment: two achievements need 10 steps each and the other two need 50.
        steps[GameServicesManager.Classic_Master] = steps[GameServicesManager.Grand_Schemer] = 10;
        steps[GameServicesManager.Pyramid_Master] = steps[GameServicesManager.Grand_Master] = 50;
        // Factories are registered under the names used to look them up. The UIManager's LOADING
        // state names "LoadingImage" below.
        Host.RegisterPrefab("LoadingImage", LoadingImage);
        Host.RegisterPrefab("PromptPrefabs/OneButtonPrompt", OneButtonPrompt);
        Host.LoadScene(BuildScene);
    }

    static void BuildScene()
    {
        var ui = Obj("UIManager").AddComponent<UIManager>();
        // While in the LOADING state, UIManager is given the single LoadingImage prefab.
        ui.uiStatePrefabs.Add(new UIManager.UIStatePrefabs { state = UIState.LOADING, prefabNames = { "LoadingImage" } });

        var sound = Obj("SoundController").AddComponent<SoundController>();
        sound.buttonBackSound = new AudioClip("ButtonBack");
        sound.buttonForwardSound = new AudioClip("ButtonForward");
        sound.tapCardSound = new AudioClip("TapCard");
        sound.tapBlockCardSound = new AudioClip("TapBlockedCard");
        sound.outOfMoveButtonPressSound = new AudioClip("OutOfMove");
        sound.hintSound = new AudioClip("Hint");
        sound.soundOnSelectingGameMode = new AudioClip("SelectGameMode");
        sound.drawOneCardSound = new AudioClip("DrawOneCard");
        // Two separate AudioSource components are added, one for mainSource and one for
        // audioSource.
        sound.mainSource = sound.gameObject.AddComponent<AudioSource>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();

        Obj("OrientationController").AddComponent<OrientationController>();
        Obj("StatTrackingManager").AddComponent<StatTrackingManager>();
        Obj("PlayerStateController").AddComponent<PlayerStateController>();
        Obj("ServerDataController").AddComponent<ServerDataController>();
        Obj("AdController").AddComponent<AdController>();
        Obj("IAPController").AddComponent<IAPController>();
        Obj("GameServicesManager").AddComponent<GameServicesManager>();
        Obj("LocalNotificationController").AddComponent<LocalNotificationController>();
        Obj("UnityAnalyticsController").AddComponent<UnityAnalyticsController>();
        Obj("UIPromptController").AddComponent<UIPromptController>();
        // Both particle objects are children of the CardGameParticles object.
        var particles = Obj("CardGameParticles").AddComponent<CardGameParticles>();
        particles.regularSuitParticle = Obj("RegularSuitParticle", particles.transform);
        particles.goldParticle = Obj("GoldParticle", particles.transform);

        var cameraObject = Obj("Main Camera");
        // The camera sits at z -10 with a far plane of 20, so cards at z 0, which are 10 units
        // away, fall within its range.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>().farClipPlane = 20;
        var shake = cameraObject.AddComponent<CameraBehaviour>();
        shake.shakeDuration = 0.3f;
        // Shakes for 0.3 s with offsets from -0.5 to 0.5.
        shake.ShakeRange = new Vector2(-0.5f, 0.5f);
        var loading = cameraObject.AddComponent<LoadingSceneBehaviour>();
        // The AudioListener sits on the camera object and is handed to the loading behaviour.
        loading.audioListener = cameraObject.AddComponent<AudioListener>();
        Obj("Table").AddComponent<TableScale>();

        var modes = Obj("GameModeManager").AddComponent<GameModeManager>();
        // Gameplay.Build returns each controller inactive. Only the tutorial controller is built
        // with isTutorial set.
        modes.StrategyGameplayController = Gameplay.Build("StrategyGameplayController", false);
        modes.ClassicGameplayController = Gameplay.Build("ClassicGameplayController", false);
        modes.TutorialGameplayController = Gameplay.Build("TutorialGameplayController", true);

        // The canvas is built last, after every manager object already exists.
        BuildCanvas();
    }

    static void BuildCanvas()
    {
        var canvas = Ui("Canvas", null);
        var buttons = canvas.AddComponent<ButtonManager>();
        // The canvas Animator drives ScreenAnimations. HintController is given the same animator
        // below.
        canvas.AddComponent<Animator>().behaviours.Add(new ScreenAnimations());
        var settingManager = canvas.AddComponent<SettingUIManager>();
        var transition = Ui("TransitionScreen", canvas.transform).AddComponent<TransitionScreenManager>();
        transition.gameObject.AddComponent<Image>();
        // spriteImages is a private field, so it is set by reflection. If it were renamed,
        // GetField would return null and SetValue would throw.
        typeof(TransitionScreenManager).GetField("spriteImages", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(transition, new List<Sprite> { Blank("Transition1"), Blank("Transition2") });
        // Prompts are cleared when the UI enters the home, win or lose states.
        canvas.AddComponent<DestroyPromptWhenChangeUIState>().UIState = new[] { UIState.HOME, UIState.GAME_WIN, UIState.GAME_LOSE };

        // Home
        var home = ScreenPanel("HomeScreen", canvas, UIState.HOME);
        var panel = HomePanel = home.AddComponent<PanelHomeScreenBehaviour>();
        // Both card buttons call their mode handler and also move the UI to
        // SHOW_AD_BEFORE_GAME_SCREEN.
        panel.LeftCardButton = Mode("classic", home, buttons.OnClickClassicMode, UIState.SHOW_AD_BEFORE_GAME_SCREEN);
        panel.RightCardButton = Mode("strategy", home, buttons.OnClickStrategyMode, UIState.SHOW_AD_BEFORE_GAME_SCREEN);
        panel.ThreeCardsMenu = Ui("ThreeCardsMenu", home.transform);
        // These copies share the names "classic" and "strategy" with the card buttons. Named holds
        // the later ones first, so a typed click tries them first.
        Mode("classic", panel.ThreeCardsMenu, buttons.OnClickClassicMode, UIState.SHOW_AD_BEFORE_GAME_SCREEN);
        Mode("strategy", panel.ThreeCardsMenu, buttons.OnClickStrategyMode, UIState.SHOW_AD_BEFORE_GAME_SCREEN);
        // XPMenu and NativeAdMenu are children of ThreeCardsMenu, so Show's activeInHierarchy
        // checks are false whenever that menu is hidden.
        panel.XPMenu = Ui("XPMenu", panel.ThreeCardsMenu.transform);
        panel.xpAppName = panel.XPMenu.AddComponent<TextMeshProUGUI>();
        panel.xpAppButton = AddButton("xp", panel.XPMenu, null);
        panel.xpImage = Ui("XPImage", panel.XPMenu.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>();
        panel.NativeAdMenu = Ui("NativeAdMenu", panel.ThreeCardsMenu.transform);
        panel.title = panel.NativeAdMenu.AddComponent<TextMeshProUGUI>();
        panel.iconImage = Ui("AdIcon", panel.NativeAdMenu.transform, typeof(Image), typeof(CanvasGroup)).GetComponent<Image>();
        panel.callToActionButton = AddButton("calltoaction", panel.NativeAdMenu, null);
        // The call-to-action label is a legacy Text on the button's own object, not a TextMeshPro
        // text.
        panel.callToAction = panel.callToActionButton.gameObject.AddComponent<Text>();
        panel.NativeAdCardButton = AddButton("adcard", panel.NativeAdMenu, null);
        Mode("tutorial", home, buttons.OnClickTutorialButton, UIState.GAME_TUTORIAL);
        AddButton("settings", home, buttons.OnClickGoToSettings);
        AddButton("bestscore", home, buttons.OnClickBestScore);
        // No listener is added here. The button carries an OnClickShowAchievementUI component with
        // its own click sound.
        AddButton("achievements", home, null).gameObject.AddComponent<OnClickShowAchievementUI>().soundOnClick = new AudioClip("Achievements");
        AddButton("draw1", home, buttons.OnSelect1CardOption);
        AddButton("draw3", home, buttons.OnSelect3CardsOption);
        // The remove-ads button gets no listener, only the OnClickRemoveAds and
        // DisableObjectIfPurchased components.
        var removeAds = AddButton("removeads", home, null).gameObject;
        removeAds.AddComponent<OnClickRemoveAds>();
        removeAds.AddComponent<DisableObjectIfPurchased>();
        // Starts hidden. ScreenAnimations shows it on TriggerBestScore and hides it on
        // TriggerExitSubMenu or TriggerGameExit.
        LeaderboardPanel = Ui("LeaderboardPanel", home.transform);
        LeaderboardPanel.SetActive(false);
        var boards = new[] { (GameServicesManager.LeaderboardType.HIGHEST_SCORE, "score"),
            (GameServicesManager.LeaderboardType.LOWEST_MOVES, "moves"), (GameServicesManager.LeaderboardType.SHORTEST_TIME, "time") };
        // This builds six buttons, two modes times three boards. For example, Strategy with
        // LOWEST_MOVES is named "strategymoves" and stores Mode as (int)Strategy.
        foreach (var mode in new[] { GameModeManager.GameMode.Classic, GameModeManager.GameMode.Strategy })
        {
            foreach (var (type, name) in boards)
            {
                var board = AddButton(mode.ToString().ToLower() + name, LeaderboardPanel, null).gameObject.AddComponent<OnClickShowLeaderboardUI>();
                board.soundOnClick = new AudioClip("Leaderboard");
                board.leaderboardType = type;
                board.Mode = (int)mode;
            }
        }
        AddButton("boarddraw1", LeaderboardPanel, buttons.OnSelect1CardOptionLeaderBoard);
        AddButton("boarddraw3", LeaderboardPanel, buttons.OnSelect3CardsOptionLeaderBoard);
        AddButton("close", LeaderboardPanel, buttons.OnClickExitOverlayMenu);

        // Game
        var game = ScreenPanel("GameScreen", canvas, UIState.GAME, UIState.GAME_TUTORIAL);
        var controls = Ui("Controls", game.transform);
        var hand = controls.AddComponent<ChangePosWhenHandedChanges>();
        hand.RightHandPos = new Vector3(300, -800, 0);
        hand.LeftHandPos = new Vector3(-300, -800, 0);
        // game.transform.parent is the always-active holder. Controllers placed there keep running
        // while the panel itself is hidden.
        Hints = game.transform.parent.gameObject.AddComponent<HintController>();
        Hints.HintButtons = new[] { AddButton("hint", controls, null) };
        Hints.DisabledHintButton = Ui("DisabledHintButton", controls.transform);
        // The count text sits inside HintBadge, and Program.Count reads that badge's active state
        // through the text's parent.
        Hints.hintCountText = new[] { Ui("HintCount", Ui("HintBadge", controls.transform).transform).AddComponent<TextMeshProUGUI>() };
        Hints.animation = canvas.GetComponent<Animator>();
        Undos = game.transform.parent.gameObject.AddComponent<UndoController>();
        Undos.UndoButtons = new[] { AddButton("undo", controls, null) };
        Undos.undoCountText = new[] { Ui("UndoCount", Ui("UndoBadge", controls.transform).transform).AddComponent<TextMeshProUGUI>() };
        // The tutorial is left by playing it to its end: its menu would resume into GAME, which ends it.
        var menuButton = ScreenPanel("MenuButton", canvas, UIState.GAME);
        // Clicking menu switches to HOME_OVERLAY, which shows MenuScreen.
        AddButton("menu", menuButton, null).gameObject.AddComponent<ChangeGameStateOnClick>().newState = UIState.HOME_OVERLAY;
        Ui("DrawOneLabel", game.transform).AddComponent<DisableObjectWhenIn3Cards>();
        // FlyingScore sits on the holder, while its text and its target point live inside the game
        // panel.
        var score = game.transform.parent.gameObject.AddComponent<FlyingScore>();
        score.text = Ui("FlyingScore", game.transform).AddComponent<TextMeshProUGUI>();
        score.ScorePoint = Ui("ScorePoint", game.transform).transform;
        score.animator = score.text.gameObject.AddComponent<Animator>();
        // Starts hidden. ScreenAnimations flips it on each TriggerGameScreenPrompt, and its ok
        // button calls TurnOffGameScreenPrompt.
        GameScreenPrompt = Ui("GameScreenPrompt", game.transform);
        GameScreenPrompt.SetActive(false);
        AddButton("ok", GameScreenPrompt, buttons.TurnOffGameScreenPrompt);

        // The video panels are not ScreenPanels and stay active. Show treats them as visible when
        // their CanvasGroup blocks raycasts.
        RewardPanel = Ui("RewardedVideoPanel", canvas.transform, typeof(CanvasGroup), typeof(Animator)).AddComponent<RewardedVideoPanel>();
        RewardPanel.animator = RewardPanel.GetComponent<Animator>();
        RewardPanel.blockRaycast = RewardPanel.GetComponent<CanvasGroup>();
        // These names repeat names used elsewhere. Named keeps the latest first, so "ok" tries the
        // newest matching button first.
        RewardPanel.okButton = AddButton("ok", RewardPanel.gameObject, null);
        RewardPanel.cancelButton = AddButton("cancel", RewardPanel.gameObject, null);
        RewardPanel.removeAdsButton = AddButton("removeads", RewardPanel.gameObject, null);
        NotReadyPanel = Ui("RewardedVideoNotReadyPanel", canvas.transform, typeof(CanvasGroup), typeof(Animator)).AddComponent<RewardedVideoNotReadyPanel>();
        NotReadyPanel.animator = NotReadyPanel.GetComponent<Animator>();
        NotReadyPanel.blockRaycast = NotReadyPanel.GetComponent<CanvasGroup>();
        NotReadyPanel.OkButton = AddButton("ok", NotReadyPanel.gameObject, null);

        // In-game menu, win, lose and the tutorial's end
        var menu = ScreenPanel("MenuScreen", canvas, UIState.HOME_OVERLAY);
        Change(AddButton("resume", menu, null), UIState.GAME);
        Change(AddButton("home", menu, buttons.OnClickReturnHome), UIState.HOME);
        Change(AddButton("newgame", menu, buttons.OnClickNewGame), UIState.GAME);
        Change(AddButton("restart", menu, buttons.OnClickRestartGame), UIState.GAME);
        AddButton("settings", menu, buttons.OnClickGoToSettings);
        var win = ScreenPanel("WinScreen", canvas, UIState.GAME_WIN);
        Change(AddButton("newgame", win, buttons.OnClickNewGame), UIState.GAME);
        Change(AddButton("home", win, buttons.OnClickReturnHome), UIState.HOME);
        var lose = ScreenPanel("LoseScreen", canvas, UIState.GAME_LOSE);
        Change(AddButton("newgame", lose, buttons.OnClickNewGame), UIState.GAME);
        Change(AddButton("restart", lose, buttons.OnClickRestartGame), UIState.GAME);
        Change(AddButton("home", lose, buttons.OnClickReturnHome), UIState.HOME);
        // The tutorial's end screen is shown in two states, and play leads to GAME.
        var tutorialEnd = ScreenPanel("TutorialEndScreen", canvas, UIState.GAME_WIN_TUTORIAL, UIState.CLASSIC_END_TUTORIAL);
        Change(AddButton("play", tutorialEnd, null), UIState.GAME);

        // Settings: shown by the settings button, left through SettingUIManager
        SettingsPanel = ScreenPanel("SettingsScreen", canvas);
        settingManager.settingPanel = SettingsPanel;
        // back is not a Button, so Name registers it by hand to make "click back" reach its
        // ChangeGameStateOnClick.
        var back = Ui("back", SettingsPanel.transform).AddComponent<ChangeGameStateOnClick>();
        back.newState = UIState.HOME;
        back.ChangeSettingUI = true;
        Name(back.gameObject);
        // Each toggle flips its GameSettings flag in place, and Show prints the new value.
        AddButton("sound", SettingsPanel, () => GameSettings.SoundOn = !GameSettings.SoundOn);
        AddButton("notifications", SettingsPanel, () => GameSettings.NotificationOn = !GameSettings.NotificationOn);
        AddButton("hand", SettingsPanel, () => GameSettings.RightHandLayout = !GameSettings.RightHandLayout);
        AddButton("restore", SettingsPanel, buttons.OnRestoreIAPButtonPress);
        AddButton("terms", SettingsPanel, buttons.OpenTermServiceLink);
        var link = AddButton("link", SettingsPanel, null).gameObject.AddComponent<OpenURL>();
        link.url = "https://example.com/more-games";
        // The OpenURL component's method is wired as the button's listener explicitly.
        link.GetComponent<Button>().onClick.AddListener(link.OpenUrl);
        var themes = Ui("Themes", SettingsPanel.transform);
        Themes = themes.AddComponent<CycleThroughImage>();
        Themes.name = themes.AddComponent<Text>();
        // All three theme buttons share the name "theme". Their blank sprites carry the theme
        // names.
        Themes.backgroundImage = new[] { Theme("Original Theme", themes), Theme("Green Theme", themes), Theme("Blue Theme", themes) };
        RestoreUI = SettingsPanel.AddComponent<RestorePurchaseConfirmationUI>();
        RestoreUI.confirmationUI = Ui("RestoreConfirmation", SettingsPanel.transform);
        RestoreUI.message = RestoreUI.confirmationUI.AddComponent<TextMeshProUGUI>();
        RestoreUI.okButton = AddButton("ok", RestoreUI.confirmationUI, null);
        // The panel is hidden only after all of its children are built.
        SettingsPanel.SetActive(false);
    }

    /// <summary>
    /// Factory for the loading prefab. DestroyOnExit on its animator destroys it when the exit
    /// state is entered.
    /// </summary>
    static GameObject LoadingImage()
    {
        var image = new GameObject("LoadingImage", typeof(RectTransform));
        image.AddComponent<Animator>().behaviours.Add(new DestroyOnExit());
        image.AddComponent<UIElementBehaviour>();
        image.AddComponent<LoadingImageBehaviour>();
        return image;
    }

    /// <summary>
    /// Factory for the one-button prompt. Each object it builds adds its own ok and cancel buttons
    /// to Named.
    /// </summary>
    static GameObject OneButtonPrompt()
    {
        var prompt = new GameObject("OneButtonPrompt", typeof(RectTransform));
        var behaviour = prompt.AddComponent<UIPromptBehaviour>();
        behaviour.animator = prompt.AddComponent<Animator>();
        behaviour.animator.behaviours.Add(new OnExitPromptAnimation());
        behaviour.textUI = prompt.AddComponent<TextMeshProUGUI>();
        behaviour.buttons = new[] { AddButton("ok", prompt, null) };
        behaviour.closeButton = AddButton("cancel", prompt, null);
        return prompt;
    }

    /// <summary>
    /// Gives a plain Transform; a null parent leaves the object at the scene root.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Always puts RectTransform first in the component list, followed by any extra component
    /// types.
    /// </summary>
    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        var types = new List<Type> { typeof(RectTransform) };
        types.AddRange(components);
        var go = new GameObject(name, types.ToArray());
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A screen stays on the canvas; its OnChangeUIStateBehaviour shows its panel in its states.</summary>
    static GameObject ScreenPanel(string name, GameObject canvas, params UIState[] states)
    {
        // The holder stays active and owns the OnChangeUIStateBehaviour, so it can show the hidden
        // inner panel again.
        var holder = Ui(name + "Holder", canvas.transform);
        var panel = Ui(name, holder.transform);
        var show = holder.AddComponent<OnChangeUIStateBehaviour>();
        show.gameObjects = new[] { panel };
        show.activeGameState = new List<UIState>(states);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Inserts at the front, so objects that share a name pile up with the newest first.
    /// </summary>
    static void Name(GameObject go)
    {
        if (!Named.TryGetValue(go.name, out var list))
            Named[go.name] = list = new List<GameObject>();
        list.Insert(0, go);
    }

    /// <summary>
    /// A null onClick leaves the click entirely to the components added to the button afterwards.
    /// </summary>
    static Button AddButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Ui(name, parent.transform).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        Name(button.gameObject);
        return button;
    }

    static void Change(Button button, UIState state)
    {
        button.gameObject.AddComponent<ChangeGameStateOnClick>().newState = state;
    }

    /// <summary>
    /// The button runs onClick and also switches the UI to the given state.
    /// </summary>
    static GameObject Mode(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, UIState state)
    {
        var button = AddButton(name, parent, onClick);
        Change(button, state);
        return button.gameObject;
    }

    static Button Theme(string name, GameObject parent)
    {
        var button = AddButton("theme", parent, null);
        button.gameObject.AddComponent<Image>().sprite = Blank(name);
        return button;
    }

    public static Sprite Blank(string name)
    {
        // Makes a blank 1×1 texture sprite with a centred pivot; only its name tells it apart from
        // the others.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>What the canvas's animations did to panels: shows or hides them as each trigger plays.</summary>
    class ScreenAnimations : StateMachineBehaviour
    {
        /// <summary>
        /// Applies, on entering each triggered state, what the canvas's clips would do to the
        /// panels. GameScreenPrompt is flipped, not set, so a second trigger hides it again.
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.shortNameHash == AnimationHashID.TriggerGameSetting)
                SettingsPanel.SetActive(true);
            else if (stateInfo.shortNameHash == AnimationHashID.TriggerBestScore)
                LeaderboardPanel.SetActive(true);
            else if (stateInfo.shortNameHash == AnimationHashID.TriggerExitSubMenu || stateInfo.shortNameHash == AnimationHashID.TriggerGameExit)
                LeaderboardPanel.SetActive(false);
            else if (stateInfo.shortNameHash == AnimationHashID.TriggerGameScreenPrompt)
                GameScreenPrompt.SetActive(!GameScreenPrompt.activeSelf);
        }
    }

    /// <summary>The end of a UI element's exit animation, whose event destroyed it.</summary>
    class DestroyOnExit : StateMachineBehaviour
    {
        /// <summary>
        /// Entering the TriggerGameExit state destroys the element through its UIElementBehaviour.
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.shortNameHash == AnimationHashID.TriggerGameExit)
                animator.GetComponent<UIElementBehaviour>().DestroyObject();
        }
    }
}
