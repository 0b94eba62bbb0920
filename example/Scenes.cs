// The game's scenes, built in code in place of Unity's scene files: blank placeholders, no art.
// Scene 0 is the main menu, 1 the garage (not part of this code: it loads empty), 2 the game.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Host calls this before loading scene 0. Engine.Load runs the builder kept under an index,
    /// and index 1 has none, so loading it only destroys the old scene and leaves it empty.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = MainMenu;
        Engine.scenes[2] = Game;
    }

    /// <summary>A new object under parent; under a RectTransform it gets one too, as UI objects do.</summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // The GameObject constructor uses RectTransform as the transform type and first adds the
        // object as a root. SetParent with false then moves it under parent with a zero
        // localPosition, so it sits at the parent's position.
        GameObject go = new GameObject(name, parent is RectTransform ? types.Append(typeof(RectTransform)).ToArray() : types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent, params Type[] types) where T : Component
    {
        // T goes first in the list, so GetComponent<T> returns the T just added. For example,
        // Make<Text>("message", canvas, Animator, DeactivateMe) yields the Text.
        return Make(name, parent, types.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        Button button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static void MainMenu()
    {
        // The canvas gets its own RectTransform, so every object Make builds under it gets one
        // too.
        Transform canvas = Make("Canvas", null, typeof(RectTransform), typeof(UIAdapter)).transform;
        canvas.GetComponent<UIAdapter>().lowResFactor = 1.5f;
        MainMenuController menu = Make<MainMenuController>("MainMenu", null);
        menu.menuStart = Make("start", canvas).transform;
        menu.menuLevelSelect = Make("levels", canvas).transform;
        Button("btn_play", menu.menuStart, menu.OnPlayClicked);
        Button("btn_garage", menu.menuStart, menu.OnGarageClicked);
        Button("btn_more_games", menu.menuStart, menu.OnMoreGameClicked);
        Button("btn_whats_new", menu.menuStart, menu.OnWhatsNewClicked);
        menu.btnRateUs = Button("btn_rate_us", menu.menuStart, menu.OnRateUsClicked).gameObject;
        // Only the start menu shows at first: the rate button and the level select start hidden.
        menu.btnRateUs.SetActive(false);
        menu.menuLevelSelect.gameObject.SetActive(false);

        // This is added while the scene is still building, so no Awake runs yet. Because the level
        // select is inactive, its MenuController and plates first wake when that object is set
        // active.
        MenuController levels = menu.menuLevelSelect.gameObject.AddComponent<MenuController>();
        levels.levelPlatesHolder = Make("plates", menu.menuLevelSelect).transform;
        for (int i = 0; i < 12; i++)
        {
            // Twelve plates, plate0 to plate11, each a LevelPlate and Button with two labels,
            // three star images and a child named disabled.
            Transform plate = Make("plate" + i, levels.levelPlatesHolder, typeof(LevelPlate), typeof(Button)).transform;
            Make<Text>("lbl_level", plate);
            Make<Text>("lbl_time", plate);
            for (int s = 0; s < 3; s++) Make<Image>("star" + s, plate);
            Make("disabled", plate);
        }
        // Back goes to the main menu's controller, while previous and next go to the level
        // select's own MenuController.
        Button("btn_back", menu.menuLevelSelect, menu.OnBackClicked);
        Button("btn_previous", menu.menuLevelSelect, levels.OnPreviusSetClicked);
        Button("btn_next", menu.menuLevelSelect, levels.OnNextSetClicked);

        // The banner is a root with its own RectTransform, so its children get RectTransforms as
        // well. The cast of exit_panel to RectTransform just below depends on that.
        HouseBannerAdLoader banner = Make<HouseBannerAdLoader>("Banner", null, typeof(RectTransform));
        banner.bannerPlaceholder = Make("placeholder", banner.transform, typeof(Image), typeof(Button)).transform;
        banner.exitBgPanel = (RectTransform)Make("exit_panel", banner.transform).transform;
        banner.exitButton = Make<Button>("btn_exit", banner.transform);
    }

    static void Game()
    {
        // All three controllers share one object, which is how ui and indicators are fetched from
        // it below.
        GameController game = Make<GameController>("GameController", null, typeof(MotorbikeUIController), typeof(LevelIndicatorsController));
        MotorbikeUIController ui = game.GetComponent<MotorbikeUIController>();
        LevelIndicatorsController indicators = game.GetComponent<LevelIndicatorsController>();
        game.IsMobile = true;
        // While disabled, the indicators get neither Start nor Update, since Frame skips disabled
        // behaviours; Awake still runs when the scene wakes.
        indicators.enabled = false;
        // Unity's serializer leaves unassigned arrays empty, not null.
        indicators.coins = indicators.checkpoints = new Transform[0];

        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        game.lblLivesCount = Make<Text>("lbl_lives", canvas);
        game.lblLevelTime = Make<Text>("lbl_time", canvas);
        indicators.playerProgress = Make<Slider>("progress", canvas);
        // slide_area lives under the slider and is 800 units wide. Both marker prefabs are made
        // under it, so they stay in the scene as its children rather than being taken out with
        // Prefab.
        indicators.handleSlideArea = (RectTransform)Make("slide_area", indicators.playerProgress.transform).transform;
        indicators.handleSlideArea.rect = new Rect(0, 0, 800, 20);
        indicators.coinIndicatorPrefab = (RectTransform)Make("coin_marker", indicators.handleSlideArea, typeof(Image)).transform;
        indicators.checkpointIndicatorPrefab = (RectTransform)Make("checkpoint_marker", indicators.handleSlideArea, typeof(Image)).transform;
        // The message label also carries an Animator and DeactivateMe, and it starts hidden along
        // with the dialogs below.
        ui.message = Make<Text>("message", canvas, typeof(Animator), typeof(DeactivateMe));

        game.dialogLevelCompleted = Make("dialog_completed", canvas);
        Transform completed = game.dialogLevelCompleted.transform;
        game.lblStarsScore = Make<Text>("lbl_stars", completed);
        game.lblFrontFlipsScore = Make<Text>("lbl_front_flips", completed);
        game.lblBackFlipsScore = Make<Text>("lbl_back_flips", completed);
        game.lblLevelFinishedScore = Make<Text>("lbl_level_bonus", completed);
        game.lblLevelFinishedTime = Make<Text>("lbl_time", completed);
        game.lblTotalScore = Make<Text>("lbl_total", completed);
        game.highscoreMark = Make("highscore", completed);
        game.dialogLevelFailed = Make("dialog_failed", canvas);
        game.lblCurrentMoney = Make<Text>("lbl_money", game.dialogLevelFailed.transform);
        game.lblContinueAtCost = Make<Text>("lbl_continue", game.dialogLevelFailed.transform);
        game.dialogLblMessage = Make<Text>("lbl_message", game.dialogLevelFailed.transform);
        game.dialogLevelPaused = Make("dialog_paused", canvas);
        game.dialogAdPaused = Make("dialog_ad_paused", canvas);
        // Each of these starts inactive, so its scripts neither Awake nor Update until
        // SetActive(true) wakes it, and Host's show skips it.
        foreach (GameObject hidden in new[] { ui.message.gameObject, game.highscoreMark, game.dialogLblMessage.gameObject,
            game.dialogLevelCompleted, game.dialogLevelFailed, game.dialogLevelPaused, game.dialogAdPaused })
            hidden.SetActive(false);

        // Tagged MainCamera so Camera.main can find it. Motorcycle_Controller.Start relies on that
        // to hand its body to SmoothFollow.
        Make("camera", null, typeof(Camera), typeof(SmoothFollow)).tag = "MainCamera";
        Make("snap_emitter", null, typeof(ParticleSystem));
        // Builds 36 levels, level0 to level35, and pulls each out of the scene at once, so their
        // scripts wake only on the copies that Instantiate makes.
        game.levelPrefabs = Enumerable.Range(0, 36).Select(Level).ToArray();
        // A single bike prefab, kept out of the scene the same way.
        game.motoPrefabs = new[] { Bike() };
    }

    /// <summary>A level from x 0 to 100: coins at 20, 40 and 60, the checkpoint at 50, a snapper at 30.</summary>
    static GameObject Level(int index)
    {
        Transform level = Make("level" + index, null).transform;
        Transform coins = Make("coins", level).transform;
        for (int i = 0; i < 3; i++)
            Make("coin" + i, coins, typeof(CoinRotator), typeof(Collider)).transform.position = new Vector3(20 + 20 * i, 1, 0);
        Transform checkpoints = Make("checkpoints", level).transform;
        Make("Checkpoint", checkpoints, typeof(Checkpoint), typeof(Collider)).transform.position = new Vector3(50, 0, 0);
        Make("level_start", checkpoints);
        Transform finish = Make("finish", checkpoints).transform;
        finish.position = new Vector3(100, 0, 0);
        // The trigger has a zero localPosition, so its world position is the finish's (100, 0, 0),
        // which was set just before.
        Make("finish trigger", finish, typeof(Collider));
        Make("ground", level, typeof(Collider));
        GameObjectSnapper snapper = Make<GameObjectSnapper>("snapper", level, typeof(AudioSource), typeof(Collider));
        // The plank is made after this move with a zero localPosition, so it also reports x 30.
        snapper.transform.position = new Vector3(30, 0, 0);
        snapper.snappingGameObject = Make("plank", snapper.transform);
        snapper.snapSound = new AudioClip { name = "snap" };
        // This runs while the scene is still loading, so Load's wake pass never reaches the
        // object. Only instantiated copies, which Clone adds to roots and wakes, run their
        // scripts.
        Engine.Prefab(level.gameObject);
        return level.gameObject;
    }

    static GameObject Bike()
    {
        // The AudioSource sits on the bike root, where PlayCrowdCheering looks it up with
        // GetComponent.
        Motorcycle_Controller bike = Make<Motorcycle_Controller>("bike", null, typeof(AudioSource));
        bike.transform.position = new Vector3(0, 1, 0);
        bike.crowdCheering = new AudioClip { name = "cheering" };
        // The child must be named body: Motorcycle_Controller.Awake finds it by that name under
        // the bike and takes its Rigidbody.
        Transform body = Make("body", bike.transform, typeof(Rigidbody)).transform;
        Make("body_trigger", body, typeof(BodyTrigger), typeof(Collider));
        Make("rear_wheel", body, typeof(Collider)).tag = "rear_wheel";
        Engine.Prefab(bike.gameObject);
        return bike.gameObject;
    }
}
