/*
 * Build dispatches on the scene name to Init, the load screen, MainMenu or Level. Small helpers
 * make named objects under a parent, add components and wrap actions in UnityEvents, so buttons,
 * toggles and sliders call the game's controllers as inspector wiring would. Init makes the
 * objects kept across scenes, including the HUD from Hud; MainMenu and Level make scene-local
 * ones. Some buttons are later found again by the names given here, through Transform.Find or
 * Host.Find.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds each scene's objects in code, with the game's classes, their fields and their events wired
/// as the inspector would. Sprites are blank placeholders with only a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order sets each tile's ScreenIndex, and only index 0 starts unlocked; every name must
    /// also be a public field of ENKUICharacterSelection with a matching name+"BioText" field,
    /// since Hud sets both by reflection.
    /// </summary>
    public static readonly string[] Characters = { "Qais", "Layla", "Sparta", "Elf", "Anoushka", "Robo", "Duke" };
    /// <summary>
    /// SpriteKeys holds the same eleven entries in the same order, differing only in the capital of
    /// the first two; Parts names rig child objects, SpriteKeys the prefixes of sprite names.
    /// </summary>
    static readonly string[] Parts = { "body", "head", "hair", "LFoot", "RFoot", "RHand", "LHand", "sword1", "FWing", "BWing", "Cloth" };
    static readonly string[] SpriteKeys = { "Body", "Head", "hair", "LFoot", "RFoot", "RHand", "LHand", "sword1", "FWing", "BWing", "Cloth" };
    static readonly Vector3 MenuCameraPosition = new Vector3(3.99794f, 1.479764f, -28.00297f);

    public static void Build(string scene)
    {
        // Any name starting with "Level_" builds a level; an unknown name only logs, leaving the
        // scene empty.
        if (scene == "Init") Init();
        else if (scene == "LoadScreen") Obj("LoadScreen").AddComponent<TALTADORLoadScreen>();
        else if (scene == "MainMenu2") MainMenu();
        else if (scene.StartsWith("Level_")) Level(scene);
        else Debug.Log("No scene named " + scene);
    }

    /// <summary>
    /// With no parent the object sits at the root; active false makes the panels that Show actions
    /// reveal later.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static UnityEvent Event(params UnityAction[] calls)
    {
        UnityEvent e = new UnityEvent();
        foreach (UnityAction call in calls) e.AddListener(call);
        return e;
    }

    /// <summary>
    /// Assigning onClick replaces the button's event, so the calls given here are its only
    /// listeners until one is added afterwards, as MainMenu does for ChaptersButton.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params UnityAction[] calls)
    {
        Button button = Add<Button>(name, parent);
        button.onClick = Event(calls);
        return button.gameObject;
    }

    static UnityAction Show(GameObject go, bool active) { return () => go.SetActive(active); }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = Obj("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().transform.position = position;
        return camera;
    }

    /// <summary>The first scene: what is kept across scenes.</summary>
    static void Init()
    {
        GameObject loading = Obj("LoadingCanvas");
        loading.AddComponent<Animator>();
        ENKUILoadingCanvas canvas = loading.AddComponent<ENKUILoadingCanvas>();
        canvas.LoadingPanel = Obj("LoadingPanel", loading, false);
        canvas.FadePanel = Obj("FadePanel", loading);
        canvas.m_Camera = Add<Camera>("LoadingCamera", loading, false).gameObject;
        // The AudioSource goes on before TALTADORDontDestroy, whose Awake takes it with
        // GetComponent; in the other order that lookup would find nothing.
        GameObject music = Obj("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<TALTADORDontDestroy>();
        // The HUD is made in the first scene; TALTADORCharacterController.Start later reaches it
        // through TALTADORGameData.ContextMenuController and makes it active.
        Hud();
    }

    /// <summary>The in-level menu; its Awake keeps it across scenes.</summary>
    static void Hud()
    {
        GameObject hud = Obj("HUD");
        hud.AddComponent<Canvas>();
        ENKUIContextMenuController menu = hud.AddComponent<ENKUIContextMenuController>();
        ENKUICharacterSelection selection = hud.AddComponent<ENKUICharacterSelection>();
        GameObject selectionPanel = menu.CharacterSelectionPanel = Obj("CharacterSelectionPanel", hud);
        GameObject info = menu.CharacterInfoPanel = Obj("CharacterInfoPanel", hud, false);
        selection.CharacterInfoText = Add<Text>("CharacterInfoText", info);
        selection.KnightObject = Obj("UIKnight", info);
        foreach (string part in Parts) Add<Image>(part, selection.KnightObject);
        GameObject box = Obj("CharacterMessageBox", hud, false);
        menu.VideoButton = Button("VideoButton", box, menu.OnCharacterVideoButtonClicked);
        menu.BuyButton = Button("BuyButton", box, menu.BuyCharacter);
        Button("CloseButton", box, Show(box, false));

        HorizontalScrollSnap snap = Add<HorizontalScrollSnap>("CharactersScroller", selectionPanel);
        menu.CharactersPanel = Obj("Characters", snap.gameObject);
        ToggleGroup group = menu.CharactersPanel.AddComponent<ToggleGroup>();
        for (int i = 0; i < Characters.Length; i++)
        {
            // A fresh copy each iteration: the lambdas below capture name, which stays this
            // character's, whereas i is shared by all iterations and ends at Characters.Length.
            string name = Characters[i];
            GameObject tile = Obj(name, menu.CharactersPanel);
            ENKUICharacterButton character = tile.AddComponent<ENKUICharacterButton>();
            tile.AddComponent<Button>().onClick = Event(character.OnClick);
            character.ScreenIndex = i;
            character.CharacterName = name;
            character.IsUnlocked = i == 0;
            character.snap = snap;
            character.SelectionButton = Add<Toggle>(name + "Toggle", tile);
            character.SelectionButton.group = group;
            character.SelectionButton.onValueChanged = Event(character.OnCharacterSelectionChanged);
            // Host.Click runs this listener before it flips the toggle's isOn.
            Host.PointerDown[character.SelectionButton.gameObject] = character.OnCharacterSelectionClick;
            // A usable character calls SwitchCharacter with its name, shows the info panel and
            // hides the selection panel; a locked one records its tile, lets the menu choose the
            // video or buy button, then opens the message box.
            character.m_OnAvailableEvent = Event(() => selection.SwitchCharacter(name), Show(info, true), Show(selectionPanel, false));
            character.m_OnNotAvailableEvent = Event(() => menu.SetMessageBoxCaller(tile), menu.ShowVideoOrBuyButton, Show(box, true));
            // Sets the field named after the character to one Sprite per SpriteKeys entry, in
            // order, named key_character; e.g. for "Layla" they run Body_Layla, Head_Layla through
            // Cloth_Layla, while Elf and Robo get "Cloth_Empty" as the last. A name with no such
            // public field makes GetField return null and SetValue throw.
            typeof(ENKUICharacterSelection).GetField(name).SetValue(selection, SpriteKeys.Select(key => new Sprite
            {
                name = key == "Cloth" && (name == "Elf" || name == "Robo") ? "Cloth_Empty" : key + "_" + name
            }).ToArray());
            typeof(ENKUICharacterSelection).GetField(name + "BioText").SetValue(selection, name + "'s story");
        }

        GameObject controls = Obj("Controls", hud, false);
        menu.AttackButton = Button("AttackButton", controls, menu.OnAttackButtonClick);
        menu.JumpButton = Button("JumpButton", controls, menu.OnJumpButtonClick);
        menu.ShootButton = Button("ShootButton", controls, menu.OnShootButtonClick);
        menu.MissileButton = Button("MissileButton", controls, menu.OnMissileButtonClick);
        menu.KartButtons = Obj("KartButtons", controls);
        Button("KartJumpButton", menu.KartButtons, menu.OnKartJumpButtonClick);
        Button("KartBrakeButton", menu.KartButtons, menu.OnKartBrakeButtonClick);
        Button("KartSpeedButton", menu.KartButtons, menu.OnKartSpeedButtonClick);
        menu.GemsCount = Add<Text>("GemsCount", controls);
        menu.AirTimeLabel = Add<Text>("AirTimeLabel", controls);
        menu.m_SoundToggle = Add<Toggle>("SoundToggle", controls);
        // Set before onValueChanged is assigned on the next line, so turning it on does not call
        // OnSoundToggleButtonValueChanged.
        menu.m_SoundToggle.isOn = true;
        menu.m_SoundToggle.onValueChanged = Event(menu.OnSoundToggleButtonValueChanged);
        // The joystick sits directly under the HUD, not under Controls, so the pause, continue and
        // hide-menus wiring shows and hides it on its own.
        menu.JoystickContainer = Obj("JoystickContainer", hud);
        TALTADORJoystickController joystick = menu.JoystickContainer.AddComponent<TALTADORJoystickController>();
        joystick.Knob = Obj("Knob", menu.JoystickContainer).transform;

        menu.PausePanelUI = Obj("PausePanel", hud, false);
        // Pause calls its handler, shows the pause panel and hides the joystick; Continue calls
        // its handler and undoes both.
        Button("PauseButton", controls, menu.OnPauseButtonClick, Show(menu.PausePanelUI, true), Show(menu.JoystickContainer, false));
        Button("ContinueButton", menu.PausePanelUI, menu.OnContinueButtonClick, Show(menu.PausePanelUI, false), Show(menu.JoystickContainer, true));
        Button("ReplayButton", menu.PausePanelUI, menu.OnReplayButtonClick);
        Button("MenuButton", menu.PausePanelUI, menu.OnBackToMenuClick);
        menu.WinningUI = Obj("WinningUI", hud, false);
        Button("NextLevelButton", menu.WinningUI, menu.OnNextLevelClick);
        Button("GoButton", info, menu.OnGoButtonClicked, menu.HideMenus);
        menu._OnShowCharacterSelectionEvent = Event(Show(selectionPanel, true), Show(info, false), Show(controls, false));
        menu._OnHideMenus = Event(Show(selectionPanel, false), Show(info, false), Show(controls, true), Show(menu.JoystickContainer, true));
    }

    static void MainMenu()
    {
        MainCamera(MenuCameraPosition);
        GameObject root = Obj("Menu");
        // Host.Click refuses taps on anything under this root while the CanvasGroup's
        // blocksRaycasts is off, so turning it off blocks every menu button at once.
        root.AddComponent<CanvasGroup>();
        root.AddComponent<ENKUIForm>();
        ENKUIMainMenuController menu = root.AddComponent<ENKUIMainMenuController>();
        GameObject main = Obj("MainPanel", root);
        main.AddComponent<ENKUIOrder>();
        GameObject chapters = Obj("ChaptersPanel", root, false);
        GameObject credits = Obj("CreditsPanel", root, false);
        GameObject settings = Obj("SettingsPanel", root, false);
        GameObject leaderboard = Obj("LeaderboardPanel", root, false);
        GameObject box = Obj("MessageBox", root, false);
        menu.LevelsPanels = Obj("LevelsPanels", root);
        menu.EndGameMessageBox = Obj("ExitBox", root, false);
        menu.FadeScreenAnimator = Add<Animator>("FadeScreen", root);
        menu.SfxEffectAudioSource = Add<AudioSource>("SfxSource", root);

        menu.BackToMainEvent = Event(Show(chapters, false), Show(main, true), menu.DelayCameraFirstPosition);
        menu.BackFromCreditsEvent = Event(Show(credits, false), Show(main, true));
        menu.BackFromSettingsMenuEvent = Event(Show(settings, false), Show(main, true));
        menu.BackFromLeaderboardEvent = Event(Show(leaderboard, false), Show(main, true));
        menu.BackFromMessageBoxEvent = Event(Show(box, false));
        // Made with no listeners, so these events exist and raising them does nothing.
        menu.BackToChaptersEvent = Event();
        menu.OnEndGameMessageBoxEvent = Event();
        menu.BackFromEndGameMessageBoxEvent = Event();
        // Going back from a level panel hides the main panel, shows the chapters, sets
        // "LevelsState" and moves the camera, in that order.
        menu.BackFromLevelEvent = Event(Show(main, false), Show(chapters, true), () => menu.SetCurrentState("LevelsState"), menu.DelayCameraSecondPosition);
        // Each tuple pairs a hidden panel with the state its button enters and the event its back
        // button raises.
        foreach (var (panel, state, back) in new[] { (chapters, "ChaptersState", menu.BackToMainEvent), (credits, "CreditsState", menu.BackFromCreditsEvent),
            (settings, "SettingsState", menu.BackFromSettingsMenuEvent), (leaderboard, "LeaderboardState", menu.BackFromLeaderboardEvent) })
        {
            // Names come from the panel's: "ChaptersPanel" yields a "ChaptersButton" on the main
            // panel and a "ChaptersBackButton" inside the panel.
            Button(panel.name.Replace("Panel", "Button"), main, () => menu.SetCurrentState(state), Show(main, false), Show(panel, true));
            // back.Invoke binds to the event object held now, so a new event assigned to that
            // field later would not change what this button raises.
            Button(panel.name.Replace("Panel", "BackButton"), panel, () => menu.SetCurrentState("MainState"), back.Invoke);
        }
        // Found by the name the loop made; this listener runs after the three it was given there.
        main.transform.Find("ChaptersButton").GetComponent<Button>().onClick.AddListener(menu.DelayCameraSecondPosition);
        menu.LeaderboardButton = main.transform.Find("LeaderboardButton").gameObject;
        Button("LeaderboardsButton", leaderboard, menu.OnLeaderboardClicked);
        Button("AchievementsButton", leaderboard, menu.OnAchievementsClicked);
        Button("RateButton", main, menu.OnRateUsButtonClicked).AddComponent<ENKUIElement>().transform.position = new Vector3(-2f, -3f, 0f);
        Button("SocialButton", main, menu.OnFacebookButtonClicked).AddComponent<ENKUIElement>().transform.position = new Vector3(10f, -3f, 0f);
        menu.linkAddress = "https://facebook.com/";

        menu.MusicSlider = Add<Slider>("MusicSlider", settings);
        menu.MusicSlider.onValueChanged = Event(menu.OnMusicVolumeChanged);
        menu.SfxSlider = Add<Slider>("SfxSlider", settings);
        menu.SfxSlider.onValueChanged = Event(menu.OnSfxVolumeChanged);

        menu.MsgBoxVideoButton = Button("MsgBoxVideoButton", box, menu.ShowVideoAd);
        menu.MsgBoxBuyButton = Button("MsgBoxBuyButton", box, menu.BuyGame);
        menu.MsgBoxVideoBG = Obj("MsgBoxVideoBG", box);
        menu.MsgBoxVideoText = Obj("MsgBoxVideoText", box);
        menu.MsgBoxBuyText = Obj("MsgBoxBuyText", box);
        menu.MsgBoxPurchaseCompleteText = Obj("MsgBoxPurchaseCompleteText", box);
        Button("MsgBoxCloseButton", box, () => menu.SetCurrentState("ChaptersState"), menu.BackFromMessageBoxEvent.Invoke);
        Button("ExitYesButton", menu.EndGameMessageBox, menu.OnExitGameClicked);
        Button("ExitNoButton", menu.EndGameMessageBox, menu.OnCancelExitGameClicked);

        ENKUIScaler scaler = Add<ENKUIScaler>("ChapterScroller", chapters);
        menu.ChaptersScrollSnap = scaler.gameObject.AddComponent<HorizontalScrollSnap>();
        scaler.ScaleFactor = new Vector3(1.2f, 1.2f, 1f);
        scaler.DisableAllOnStart = true;
        scaler.Container = Obj("Chapters", scaler.gameObject);
        string[] names = { "Forests", "Caves", "Water", "Space", "Castle" };
        // names[i] pairs with levels[i], in the same chapter order as TALTADORLoadScreen's lists,
        // so ChapterIndex agrees with GetChapterIndex for the levels on that chapter's panel.
        string[][] levels = { TALTADORLoadScreen.ForestsLevels, TALTADORLoadScreen.CavesLevels, TALTADORLoadScreen.WaterLevels, TALTADORLoadScreen.SpaceLevels, TALTADORLoadScreen.CastleLevels };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject tile = Obj("Chapter" + (i + 1), scaler.Container);
            tile.tag = "UIButton";
            tile.AddComponent<Collider>();
            ENKUIChapterButton chapter = tile.AddComponent<ENKUIChapterButton>();
            tile.AddComponent<Button>().onClick = Event(chapter.OnClick);
            chapter.ChapterIndex = i;
            chapter.ChapterName = names[i];
            chapter.LockImage = Obj("LockImage", tile, false);
            for (int gem = 0; gem < 3; gem++) Obj("Gem" + gem, tile, false);
            GameObject panel = Obj("PanelLevels_Chapter" + (i + 1), menu.LevelsPanels, false);
            // level and panel are new each iteration, so each button loads its own level and each
            // chapter opens its own panel.
            foreach (string level in levels[i]) Button(level, panel, () => menu.LoadLevel(level));
            chapter.OnClickEvent = Event(() => menu.SetCurrentState("LevelsState"), () => menu.DelayActivate(panel));
            // A locked chapter opens the message box and records its tile as the sender of the
            // video request.
            chapter.OnClickEventLevelLocked = Event(() => menu.SetCurrentState("MessageBoxState"), Show(box, true), () => menu.SetVideoRequestSenderObject(tile));
            chapter.OnVideoWatchedCompleted = Event(() => menu.SetCurrentState("ChaptersState"), Show(box, false));
        }
    }

    static void Level(string scene)
    {
        MainCamera(new Vector3(0f, 0f, -10f)).AddComponent<TALTADORCameraController>();
        // Rigidbody2D and Animator go on before TALTADORCharacterController, whose Awake takes
        // both with GetComponent and registers it in TALTADORGameData.
        GameObject character = Obj("Character");
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<Animator>();
        character.AddComponent<Collider>();
        TALTADORCharacterController controller = character.AddComponent<TALTADORCharacterController>();
        controller.Knight = Obj("Knight", character);
        foreach (string part in Parts) Add<SpriteRenderer>(part, controller.Knight);
        Add<SkinnedMeshRenderer>("ClothMesh", controller.Knight);
        Obj("Checkpoint").AddComponent<TALTADORLastCheckPoint>().transform.position = new Vector3(20f, 2f, 0f);
        // Only levels listed in CavesLevels, matched by exact name, get a cart: "Level_5" does,
        // "Level_7" does not; its Rigidbody2D goes on first because TALTADORCartController's Awake
        // reads it.
        if (Array.IndexOf(TALTADORLoadScreen.CavesLevels, scene) >= 0)
        {
            GameObject cart = Obj("Cart");
            cart.AddComponent<Rigidbody2D>();
            cart.AddComponent<TALTADORCartController>();
        }
    }
}
