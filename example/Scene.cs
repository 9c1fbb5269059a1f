/*
 * Builds the game's scene in code on this program's engine and drives it from typed commands. The
 * constructor clears the PlayerLoop and makes every object. It attaches the game's scripts, fills
 * their fields and records each clickable object by name with the action a click runs. It also
 * attaches the camera animator's triggers, which only change which placed screen is the current
 * view. Only after all of that does Load run the Awake and OnEnable calls, and one Frame run Start
 * and Update. Do runs one command, and Screen then reports each Text that Visible accepts,
 * combining active state with the current view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the scene's objects with their fields wired, the buttons' OnClick, the animator controllers
/// and the frame loop. The camera moves between the placed screens; only the one it shows can be seen.
/// </summary>
public class Scene {

    static readonly string[] hints = {
        "按书写顺序点出词语的四个部件",
        "跟着手指点击部件",
        "拼对了！",
        "这次自己来拼「游戏」",
        "点错了？按清除重来",
        "现在自己完成吧",
        "教程结束，开始游戏！"
    };

    /// <summary>
    /// Keyed by the object's name across the whole scene, so a second Button with the same name
    /// replaces the first entry. Do runs the stored action directly, and only while Visible accepts
    /// the object.
    /// </summary>
    readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// Root screens the camera moves between. An object under one of them is seen only while that
    /// root is the current view; roots not listed here (Main, Setup, the dialogs) are seen whenever
    /// active.
    /// </summary>
    readonly List<GameObject> placed = new List<GameObject>();
    /// <summary>
    /// Kept only so Screen can tell whether each of them is shown.
    /// </summary>
    readonly GameObject banner, dialog, adDialog;
    /// <summary>
    /// The placed screen the camera shows; null (after ToSetup) hides every placed screen at once.
    /// </summary>
    GameObject view;

    public Scene(string dataPath, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, TargetMarket market = TargetMarket.GooglePlay, string configURL = null) {
        // Reset destroys any earlier scene and sets loading. From here until Load, AddComponent
        // enables no script, so no Awake sees a field that is still unset.
        PlayerLoop.Reset();
        Application.platform = platform;
        Application.persistentDataPath = dataPath;
        // A new Settings each time, so sku and configURL go back to their defaults unless a config
        // URL is passed.
        Settings.instance = new Settings { target = market };
        if (configURL != null) {
            Settings.instance.configURL = configURL;
        }

        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.mainMusicSource = Audio("MainMusic", gm.gameObject, new AudioClip { name = "main" });
        gm.gameMusicSource = Audio("GameMusic", gm.gameObject, new AudioClip { name = "game" });
        // The effects source starts with no clip.
        gm.sfx = Audio("Sfx", gm.gameObject, null);
        gm.buttonSFX = new AudioClip { name = "button" };
        gm.buttonMenuSFX = new AudioClip { name = "menu" };
        gm.masterMixer = new AudioMixer();
        // The word table is read from src/db.csv under the program's base directory.
        // File.ReadAllText throws if the file is absent, and then the constructor ends there.
        gm.dbText = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "src/db.csv")));

        var core = Make("Core").AddComponent<Core>();
        var dev = Make("DevController").AddComponent<DevController>();
        // One object is stored both in dev.banner and in this class's banner field, which Screen
        // reports.
        dev.banner = banner = Make("Banner");
        dev.knob = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1);
        Make("IconResizer").AddComponent<IconResizer>().icon = new Texture2D(4, 4);
        Make("Purchaser").AddComponent<Purchaser>();

        // Creating the Camera component makes it Camera.main; the Animator on the same object
        // receives the screen triggers set further down.
        var cameraObj = Make("Main Camera");
        cameraObj.AddComponent<Camera>();
        var cam = cameraObj.AddComponent<Animator>();
        cameraObj.AddComponent<MainCameraScript>();

        // The first placed screen, and the one shown when the constructor ends.
        var world = Placed("MainWorld");
        var progress = world.AddComponent<MainInWorld>();
        progress.progressBar = Make("ProgressBar", world);
        progress.progressText1 = Label("Progress", world);
        progress.progressText2 = Label("ProgressShadow", world);

        // Main is not placed, so Start, Setup, Leaderboard and BuyNoAd can be clicked whenever
        // Main is active, whatever the view.
        var main = Make("Main");
        var mainScript = main.AddComponent<Main>();
        var menu = main.AddComponent<ButtonHandler>();
        Button("Start", main, menu.StartTheGame);
        Button("Setup", main, menu.Setup);
        mainScript.leaderboardBtn = Button("Leaderboard", main, menu.ShowLeaderboard);
        mainScript.leaderboardIcon = Make("LeaderboardIcon", mainScript.leaderboardBtn);
        mainScript.leaderboardIcon.AddComponent<Image>();
        var iap = Make("IAP", main);
        Button("BuyNoAd", iap, menu.BuyAdFree).AddComponent<IAPButtonScript>().container = iap;
        mainScript.mask = Make("Mask");
        mainScript.mask.AddComponent<Image>();

        var gameRoot = Placed("Game");
        var game = gameRoot.AddComponent<Game>();
        var gameHandler = gameRoot.AddComponent<ButtonHandler>();
        gameRoot.AddComponent<GameCanvasAnimationController>();
        gameRoot.AddComponent<Animator>();
        var layout = gameRoot.AddComponent<GameLayoutScript>();
        gm.game = gameRoot;
        game.buttons = new List<GameObject>();
        // One word button per letter, WordBtnA to WordBtnD, in that order in game.buttons and
        // layout.buttons.
        foreach (var letter in "ABCD") {
            GameObject wordButton = null;
            // The variable is declared before the call so the lambda can capture it. Each pass of
            // the loop has its own variable, so each button passes itself to game.ButtonHandler.
            wordButton = Button("WordBtn" + letter, gameRoot, () => game.ButtonHandler(wordButton));
            wordButton.AddComponent<Image>();
            // The child label has the same name as its button, so Screen prints a word button's
            // text under the button's name.
            wordButton.AddComponent<GameButtonScript>().text = Label(wordButton.name, wordButton);
            game.buttons.Add(wordButton);
        }
        game.inputText = Label("Input", gameRoot);
        game.place = Make("Place", gameRoot);
        var place = game.place.AddComponent<Animator>();
        game.placeTextRight = Label("Word", game.place);
        game.scoreText = Label("Score", gameRoot);
        game.scoreText.AddComponent<Animator>();
        game.timer = Make("Timer", gameRoot);
        // Range(0, 11) gives 11 blocks, Block0 to Block10.
        game.timer.AddComponent<Timer>().blocks = Enumerable.Range(0, 11).Select(i => Animated("Block" + i, game.timer)).ToList();
        game.particle = Make("Particle", gameRoot);
        game.particle.AddComponent<ParticleSystem>();
        // Inactive before Load, so it stays off until a script turns it on.
        game.particle.SetActive(false);
        game.scoreEffect = Animated("ScoreEffect", gameRoot);
        game.dotShadow = Animated("DotShadow", gameRoot);
        game.dotShadow.SetActive(false);
        Button("Clear", gameRoot, gameHandler.GameClear).AddComponent<Placement>().newPos = new Vector2(0, -300);
        layout.timer = game.timer;
        layout.buttons = game.buttons.ToArray();

        var gameUI = Animated("GameUI", gameRoot);
        gameUI.AddComponent<GameUIScript>();
        // Pause is built with Animated and then registered through the overload that takes an
        // existing object.
        var pauseButton = Animated("Pause", gameUI);
        // This one handler also serves Resume and Restart on the pause screen, so those three
        // buttons share one ButtonHandler.
        var pauseHandler = pauseButton.AddComponent<ButtonHandler>();
        Button(pauseButton, pauseHandler.PauseGame);

        var tutorial = Make("Tutorial", gameRoot).AddComponent<Tutorial>();
        // The Select overload with an index names each label after its position.
        tutorial.textList = hints.Select((hint, i) => Label("Hint" + i, tutorial.gameObject, hint)).ToList();
        tutorial.hand = Animated("Hand", tutorial.gameObject);

        var video = Placed("Video");
        var videoHandler = video.AddComponent<ButtonHandler>();
        Label("VideoOffer", video, "看视频复活？");
        Button("AdYes", video, videoHandler.AdYes);
        Button("AdNo", video, videoHandler.AdNo);

        var result = Placed("Result");
        var over = result.AddComponent<GameOverUI>();
        var resultHandler = result.AddComponent<ButtonHandler>();
        over.overTitle = Label("Title", result, "游戏结束");
        over.overTitle.AddComponent<Animator>();
        over.newRecordTitle = Label("NewRecord", result, "新纪录！");
        over.newRecordTitle.AddComponent<Animator>();
        over.textObj = Label("ResultText", result);
        over.hint = Label("Answer", result);
        over.newHighEffect = Make("NewHighEffect", result);
        over.newHighEffect.AddComponent<ParticleSystem>();
        over.newHighEffect.SetActive(false);
        Button("Again", result, resultHandler.RestartFromGameOver);
        Button("Share", result, resultHandler.Share);

        var pause = Placed("PauseScreen");
        pause.AddComponent<PauseUI>().textObj = Label("PauseText", pause);
        Button("Resume", pause, pauseHandler.ResumeGame);
        Button("Restart", pause, pauseHandler.Restart);

        var setup = Make("Setup");
        setup.AddComponent<SetupScript>();
        var help = setup.AddComponent<Help>();
        var setupHandler = setup.AddComponent<ButtonHandler>();
        Button("SetupBack", setup, setupHandler.SetupToMain);
        // These two flip GameManager's flags directly instead of going through a ButtonHandler.
        Button("Sound", setup, () => gm.isSoundOn = !gm.isSoundOn);
        Button("Music", setup, () => gm.isMusicOn = !gm.isMusicOn);
        help.restoreBtn = Button("Restore", setup, setupHandler.Restore);
        Label("RestoreLabel", help.restoreBtn).AddComponent<RestoreScript>();

        dialog = Make("Dialog");
        dialog.AddComponent<Dialog>().text = Label("DialogText", dialog);
        Button("DialogClose", dialog, dialog.AddComponent<ButtonHandler>().DialogClose);
        // Hidden before Load, so Load skips its scripts; their Awake and OnEnable run when
        // something first activates it.
        dialog.SetActive(false);
        gm.dialog = dialog;

        // The same object goes to core.adDialog, which Functions_Native.ShowInterstitialAd
        // activates.
        core.adDialog = adDialog = Make("AdDialog");
        var ad = adDialog.AddComponent<AdDialog>();
        ad.text = Label("AdText", adDialog);
        ad.icon = Make("AdIcon", adDialog);
        ad.icon.AddComponent<Image>();
        Button("AdDownload", adDialog, ad.DownloadBtn);
        Button("AdClose", adDialog, ad.CloseBtn);
        adDialog.SetActive(false);

        // The camera's controller: each trigger moves it to a screen; clips end in their animation events.
        cam.On("Start", () => view = gameRoot, 1, () => cameraObj.SendMessage("OnStartEnd"));
        // Triggers without an end callback only switch the view and start no coroutine.
        cam.On("ToVideo", () => view = video);
        cam.On("VideoToGame", () => view = gameRoot);
        cam.On("PauseEnd", () => view = gameRoot);
        cam.On("Pause", () => view = pause);
        // No placed screen is shown during setup; only unplaced objects such as Setup remain
        // visible.
        cam.On("ToSetup", () => view = null);
        // Both ways to the result show the Result screen and, 1 second later, send OnResuleDone,
        // spelled as the camera scripts' method is.
        foreach (var trigger in new[] { "ToResultDirectly", "ToResultFromVideo" }) {
            cam.On(trigger, () => view = result, 1, () => cameraObj.SendMessage("OnResuleDone"));
        }
        // One ToMain is shared by the three triggers; its OnStateEnter runs at once with default
        // state info and layer 0, and no exit follows.
        var toMain = new ToMain();
        foreach (var trigger in new[] { "PauseToMain", "ResultToMain", "SetupToMain" }) {
            cam.On(trigger, () => {
                view = world;
                toMain.OnStateEnter(cam, default, 0);
            });
        }
        var reset = new PlaceTextReset();
        // Place's Reset runs the state's enter at once and its exit 0.5 seconds later through the
        // Animator's coroutine.
        place.On("Reset", () => reset.OnStateEnter(place, default, 0), 0.5f, () => reset.OnStateExit(place, default, 0));
        view = world;

        // Load activates each active root, so every Awake and OnEnable runs before any Start.
        PlayerLoop.Load();
        // This first frame runs Start (and starts its coroutine if it returns one) and then
        // Update, so the first Screen already shows the started scripts.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Runs a typed command and answers the screen after it.
    /// </summary>
    public string Do(string command) {
        // The limit of 2 keeps everything after the first space as the argument. A command with no
        // space yields one word, and reading words[1] then throws.
        var words = command.Split(' ', 2);
        switch (words[0]) {
            case "click":
                // A known button that is inactive or on a screen other than the view counts as
                // absent. For example, click Again while the view is Game only logs "(no Again to
                // press)".
                if (buttons.TryGetValue(words[1], out var button) && Visible(button.button)) {
                    button.click();
                } else {
                    Debug.Log("(no " + words[1] + " to press)");
                }
                break;
            case "wait":
                // Seconds become frames at 60 a second: wait 0.5 runs RoundToInt(30) = 30 frames.
                // The invariant culture makes "0.5" parse in any locale.
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The key lasts one frame, because Frame clears Input.keyDown at its end; a name
                // that is not a KeyCode makes Enum.Parse throw.
                Input.keyDown = Enum.Parse<KeyCode>(words[1]);
                PlayerLoop.Frame();
                break;
            default:
                Debug.Log("commands: click NAME, wait SECONDS, key Escape");
                break;
        }
        // Every command, unknown ones included, answers with the screen.
        return Screen();
    }

    /// <summary>
    /// Each Text that can be seen, then which of the banner, the dialog and the ad dialog are shown.
    /// </summary>
    public string Screen() {
        // Objects are listed in creation order. An object without a Text gives null, and null > 0
        // is false, so it is skipped, as is a fully transparent Text. Newlines become spaces so
        // that each Text stays on one line.
        var lines = PlayerLoop.objects.Where(o => Visible(o) && o.GetComponent<Text>()?.color.a > 0).Select(o => o.name + ": " + o.GetComponent<Text>().text.Replace("\n", " ")).ToList();
        // These three are not placed, so only their active state decides whether they are shown.
        var shown = new[] { banner, dialog, adDialog }.Where(o => o.activeInHierarchy).Select(o => o.name);
        lines.Insert(0, "== screen");
        lines.Add("shown: " + string.Join(", ", shown));
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Walks up to the root. For example, Block3 sits under Timer under Game; Game is placed, so
    /// Block3 counts only while view is Game and Block3 and all its ancestors are active.
    /// </summary>
    bool Visible(GameObject obj) {
        var root = obj.transform;
        while (root.parent != null) {
            root = root.parent;
        }
        return obj.activeInHierarchy && (!placed.Contains(root.gameObject) || root.gameObject == view);
    }

    /// <summary>
    /// With no parent, SetParent(null) leaves the object a root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null) {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    GameObject Placed(string name) {
        var screen = Make(name);
        placed.Add(screen);
        return screen;
    }

    /// <summary>
    /// The default text is empty. The color keeps Graphic's white with alpha 1, so such a label
    /// still prints as "Name: ".
    /// </summary>
    static GameObject Label(string name, GameObject parent, string text = "") {
        var obj = Make(name, parent);
        obj.AddComponent<Text>().text = text;
        return obj;
    }

    static GameObject Animated(string name, GameObject parent) {
        var obj = Make(name, parent);
        obj.AddComponent<Animator>();
        return obj;
    }

    static AudioSource Audio(string name, GameObject parent, AudioClip clip) {
        var source = Make(name, parent).AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    GameObject Button(string name, GameObject parent, Action click) => Button(Make(name, parent), click);

    /// <summary>
    /// Returns the same object so the caller can chain AddComponent or keep it in a field.
    /// </summary>
    GameObject Button(GameObject button, Action click) {
        buttons[button.name] = (button, click);
        return button;
    }
}
