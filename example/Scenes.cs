// The example's scenes, built in code in place of the engine's scene files: only what the scripts
// look up or are handed, in the order their Starts must run, with blank placeholder art (named
// textures, materials and clips). Scene 0 is the splash, scene 1 the main menu and the level.
using UnityEngine;

/// <summary>
/// Each level index maps to a builder; Engine.Load clears every object and then calls the builder
/// for the index it is given, so scene 0 is built by Splash and scene 1 by Game.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, Splash);
        Engine.Register(1, Game);
    }

    /// <summary>
    /// Splash has only a camera and one object carrying the splash image as a GUITexture, which is
    /// handed to the Splash script.
    /// </summary>
    static void Splash()
    {
        Camera();
        var g = new GameObject("Splash");
        var texture = Add<GUITexture>(g);
        texture.texture = new Texture("splash");
        Add<Splash>(g).splashTexture = texture;
    }

    /// <summary>
    /// The menu and the level live in this one scene, so both share one camera, sound manager,
    /// pizza and ladybug prefab.
    /// </summary>
    static void Game()
    {
        // The camera comes first so that Camera.main, which Engine.Show and Engine.Pixel use,
        // finds it by its MainCamera tag.
        Camera();
        var sound = new GameObject("SoundManager");
        var soundManager = Add<SoundManager>(sound);
        // Music and effects get separate AudioSources on one object, so muting the music source
        // leaves PlayOneShot on the effects source unaffected.
        soundManager.music = Add<AudioSource>(sound);
        soundManager.music.clip = new AudioClip("music");
        soundManager.sounds = Add<AudioSource>(sound);
        Add<applicationControl>(new GameObject("ApplicationControl"));
        // With the camera at height 20 and orthographicSize 10, the 800 by 600 screen covers world
        // x -13.3 to 13.3 and z -10 to 10, which lies inside this box's 15 by 11 half-extents. A
        // downward screen ray therefore always finds a collider. Example: a ray from the screen
        // centre hits the top at y -1.5, 21.5 units down.
        Add<BoxCollider>(Obj("Ground", null, new Vector3(0, -2, 0))).size = new Vector3(30, 1, 22);

        var pizza = Add<PizzaGenerator>(new GameObject("Pizza"));
        pizza.soundManager = soundManager;
        pizza.sound_Eaten = new AudioClip("eaten");
        // Eight slices on a circle of radius 1 around the pizza, 45 degrees apart; for example, i
        // = 2 gives (cos 90°, 0, sin 90°) = (0, 0, 1).
        for (int i = 0; i < 8; i++)
        {
            var slice = Obj("Slice", pizza.transform, new Vector3(System.MathF.Cos(i * System.MathF.PI / 4), 0, System.MathF.Sin(i * System.MathF.PI / 4)));
            Mesh(slice, "pizzaPiece");
            var box = Add<BoxCollider>(slice);
            box.size = new Vector3(0.8f, 0.5f, 0.8f);
            // The slices are triggers, so Physics.Triggers sends OnTriggerEnter when any other
            // enabled collider starts to overlap one of them.
            box.isTrigger = true;
        }
        // Three bonuses in a column at x -11 with z -6, -4 and -2, which the camera shows at pixel
        // x 70 and pixel y 120, 180 and 240.
        Bonus(BonusType.KillAllEnemies, 0, -6);
        Bonus(BonusType.RemovePenalty, 1, -4);
        Bonus(BonusType.FreezeEveryone, 3, -2);

        var swatter = Add<Swatter>(new GameObject("Swatter"));
        swatter.soundManager = soundManager;
        // The effects are children of the swatter at local zero, so they sit wherever the swatter
        // is moved.
        swatter.swatFX_hit = Particles("SwatFX_hit", swatter);
        swatter.swatFX_miss = Particles("SwatFX_miss", swatter);
        swatter.swatFX_pizza = Particles("SwatFX_pizza", swatter);
        swatter.swatFX_bonus = Particles("SwatFX_bonus", swatter);
        swatter.sound_Splat = new AudioClip("splat");
        swatter.sound_SplatMiss = new AudioClip("splatMiss");
        swatter.sound_Wrong = new AudioClip("wrong");
        swatter.sound_Return = new AudioClip("return");
        swatter.sound_Bonus = new AudioClip("bonus");

        // Bug arguments are name, friendly, life, speed and cost; the ladybug is the only friendly
        // one and the only one with a negative cost.
        Enemy ant = Bug("Ant", false, 1, 4, 10), beetle = Bug("Beetle", false, 2, 3, 20), ladybug = Bug("Ladybug", true, 1, 4, -10);
        // The pools hold 8 ants, 4 beetles and 4 ladybugs (16 in all), while the two waves ask for
        // 3 and then 8. The four spawn points are the corners at x ±12 and z -8 or 6, which appear
        // at pixels (40, 60), (760, 60), (40, 480) and (760, 480).
        var spawner = Spawner("EnemySpawner", pizza.transform, new[] {
                new EnemiesList { caption = "ants", enemyType = ant, quantity = 8 },
                new EnemiesList { caption = "beetles", enemyType = beetle, quantity = 4 },
                new EnemiesList { caption = "ladybugs", enemyType = ladybug, quantity = 4 } },
            new[] {
                new EnemiesWave { enemyTypes = new[] { ant }, totalQuantity = 3, delay = 2 },
                new EnemiesWave { enemyTypes = new[] { ant, beetle, ladybug }, totalQuantity = 8, delay = 2.5f } },
            new Vector3(-12, 0, -8), new Vector3(12, 0, -8), new Vector3(-12, 0, 6), new Vector3(12, 0, 6));

        // The UI root sits at the world origin, so a child's local position is its world position.
        // A child at (x, y, z) shows at pixel (30x + 400, 30z + 300). Example: Score at (-11, 5,
        // 9) lands at (70, 570).
        var ui = new GameObject("IngameUI").transform;
        var overlay = Obj("Overlay", ui, new Vector3(0, 4, 0));
        // A 27 by 20 unit quad spans about 810 by 600 pixels, covering the whole screen. It starts
        // with its renderer disabled, so Show skips it until UI_Ingame turns it on.
        overlay.transform.localScale = new Vector3(27, 20, 1);
        var overlayRenderer = Mesh(overlay, "overlay");
        overlayRenderer.enabled = false;
        var loading = Text("Loading", ui, new Vector3(0, 5, -4), "LOADING...");
        loading.gameObject.SetActive(false);
        var score = Text("Score", ui, new Vector3(-11, 5, 9), "0");
        Add<SimpleScaleBlinkAnimation>(score.gameObject);
        var time = Text("Time", ui, new Vector3(-4, 5, 9), "0");
        var gameOver = Text("GameOver", ui, new Vector3(0, 5, 6), "YOU LOST!");
        var record = Text("RecordText", ui, new Vector3(0, 5, 7.5f), "");
        var recordAnimator = Add<Simple3DTextAnimator>(record.gameObject);
        recordAnimator.stayOnScreenDelay = 2;
        recordAnimator.scalingSpeed = 2;
        // Both bars sit in the top row at z 9: fails at x 9 with maxValue 0, and lifes at x 2 with
        // maxValue 8.
        var fails = Bar("FailsBar", ui, 9, "fail", 0);
        var lifes = Bar("LifesBar", ui, 2, "life", 8);
        Add<SimpleScaleBlinkAnimation>(lifes.gameObject);
        var pause = Button("PauseButton", ui, 11, 9, 1.5f, "pause");
        var resume = Button("ResumeButton", ui, 0, 3, 4, "resume");
        var restart = Button("RestartButton", ui, 0, 1, 4, "restart");
        // Music and sound toggles get a second texture for their off state. The menu builds its
        // own pair of the same buttons below.
        var music = Button("MusicButton", ui, -2.5f, -1, 2, "musicOn", "musicOff");
        var sounds = Button("SoundButton", ui, 0, -1, 2, "soundOn", "soundOff");
        var exit = Button("ExitButton", ui, 2.5f, -1, 2, "exit");
        var ingame = Add<UI_Ingame>(ui.gameObject);
        ingame.overlay = overlayRenderer;
        ingame.loading = loading;
        ingame.scoreUI = score;
        ingame.timeUI = time;
        ingame.GameOverUI = gameOver;
        // The four end-window rows sit at z 4, 3, 2 and 1, which places the labels at local z -2
        // to -5 under GameOver. Example: GameOver is at (0, 5, 6), so the Score label is at (-2,
        // 5, 4) and its value, 4 to the right, at (2, 5, 4), which is pixel (460, 420).
        ingame.GO_ScoreValue_UI = Value("Score", gameOver.transform, 4);
        ingame.GO_TimeBonusValue_UI = Value("TimeBonus", gameOver.transform, 3);
        ingame.GO_LifeBonusValue_UI = Value("LifeBonus", gameOver.transform, 2);
        ingame.GO_TotalScoreValue_UI = Value("TotalScore", gameOver.transform, 1);
        ingame.recordText = recordAnimator;
        ingame.failsUI = fails;
        ingame.lifesUI = lifes;
        ingame.pauseButton = pause;
        ingame.resumeButton = resume;
        ingame.restartButton = restart;
        ingame.musicButton = music;
        ingame.soundButton = sounds;
        ingame.exitButton = exit;
        ingame.soundManager = soundManager;
        ingame.sound_Click = new AudioClip("click");
        ingame.sound_Record = new AudioClip("record");
        ingame.sound_Lose = new AudioClip("lose");
        ingame.sound_Win = new AudioClip("win");

        // The main menu has its own root beside the in-game UI, so each can be shown or hidden as
        // a whole.
        var menu = new GameObject("MainMenu").transform;
        var play = Button("PlayButton", menu, 0, 2, 4, "play");
        var menuMusic = Button("MusicButton", menu, -2.5f, -1, 2, "musicOn", "musicOff");
        var menuSounds = Button("SoundButton", menu, 0, -1, 2, "soundOn", "soundOff");
        var menuExit = Button("ExitButton", menu, 2.5f, -1, 2, "exit");
        var menuRecord = Text("Record", menu, new Vector3(0, 6, 5), "");
        var help = Obj("HelpWindow", menu, new Vector3(0, 7, 0));
        help.SetActive(false);
        Mesh(help, "help");
        // The help window starts inactive, and its single animation starts from a scale of (0, 1,
        // 0) and lasts 0.5 s.
        Add<SimpleMeshAnimator>(help).animations = new[] { new simpleAnimation { initialScale = new Vector3(0, 1, 0), duration = 0.5f, scalingSpeed = new Vector3(20, 0, 16) } };
        var promo = Add<promo>(Obj("Promo", menu, Vector3.zero));
        promo.delayShowing = 2;
        promo.guiSkin = new GUISkin("menu");
        promo.promos = new[] {
            new Promo { name = "Snail Race", image = new Texture("promoSnails"), url = "http://localhost/snail-race" },
            new Promo { name = "Frog Jump", image = new Texture("promoFrogs"), url = "http://localhost/frog-jump" } };
        // The logo is kept inactive while its animator is added and its two opposite movements are
        // set, and is activated only after that. GameLogic below is built the same way.
        var logo = Obj("Logo", menu, new Vector3(0, 6, 7));
        logo.SetActive(false);
        Mesh(logo, "logo");
        var logoAnimator = Add<SimpleAnimator>(logo);
        logoAnimator.cycled = true;
        logoAnimator.movements = new[] { new Movement { direction = new Vector3(1, 0, 0) }, new Movement { direction = new Vector3(-1, 0, 0) } };
        logo.SetActive(true);
        var menuBugs = Obj("MenuBugs", menu, Vector3.zero).transform;
        // The menu spawner reuses the ladybug prefab with only the two lower spawn points.
        // customParent points it at MenuBugs under the menu root.
        var menuSpawner = Spawner("MenuSpawner", pizza.transform, new[] { new EnemiesList { caption = "ladybugs", enemyType = ladybug, quantity = 4 } },
            new[] { new EnemiesWave { enemyTypes = new[] { ladybug }, totalQuantity = 4, delay = 2 } },
            new Vector3(-12, 0, -8), new Vector3(12, 0, -8));
        menuSpawner.customParent = menuBugs;
        var mainMenu = Add<UI_MainMenu>(menu.gameObject);
        mainMenu.playButton = play;
        mainMenu.musicButton = menuMusic;
        mainMenu.soundButton = menuSounds;
        mainMenu.exitButton = menuExit;
        mainMenu.record = menuRecord;
        mainMenu.helpWindow = help;
        mainMenu.menuEnemySpawner = menuSpawner;
        mainMenu.soundManager = soundManager;
        mainMenu.sound_Click = new AudioClip("click");

        // GameLogic is wired to the pizza, swatter, level spawner and in-game UI, while the menu
        // only holds a reference to it.
        var logicObject = new GameObject("GameLogic");
        logicObject.SetActive(false);
        var logic = Add<GameLogic>(logicObject);
        mainMenu.gameLogic = logic;
        logic.pizzaGenerator = pizza;
        logic.swatter = swatter;
        logic.enemiesSpawner = spawner;
        logic.IngameUI = ingame;
        // The thresholds are pizzaLife 5, killedFriends 3, score 50 and time 40.
        logic.winConditionTreshhold = new WinLoseCondition { pizzaLife = 5, killedFriends = 3, score = 50, time = 40 };
        logicObject.SetActive(true);
    }

    /// <summary>
    /// AddComponent takes a Type and returns a Component, so this casts the result back to the
    /// requested type for the field assignments that follow.
    /// </summary>
    static T Add<T>(GameObject g) where T : Component => (T)g.AddComponent(typeof(T));

    /// <summary>
    /// The parent is set before the position, so the position is taken relative to the parent. A
    /// null parent makes a root object, where the two are the same.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 position)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    static MeshRenderer Mesh(GameObject g, string texture)
    {
        var renderer = Add<MeshRenderer>(g);
        renderer.material = Art(texture);
        return renderer;
    }

    /// <summary>
    /// Each call makes a new Material with a new Texture of that name, so no two objects share a
    /// material.
    /// </summary>
    static Material Art(string texture) => new Material { mainTexture = new Texture(texture) };

    /// <summary>
    /// At orthographicSize 10 the 600-pixel screen height spans 20 world units, giving 30 pixels
    /// per unit around the camera's x 0 and z 0.
    /// </summary>
    static void Camera()
    {
        var g = Obj("Camera", null, new Vector3(0, 20, 0));
        g.tag = "MainCamera";
        Add<Camera>(g).orthographicSize = 10;
    }

    /// <summary>
    /// The MeshRenderer is what Engine.Show lists. When a TextMesh is on the same object, it prints
    /// the text instead of a texture name.
    /// </summary>
    static TextMesh Text(string name, Transform parent, Vector3 position, string text)
    {
        var g = Obj(name, parent, position);
        Add<MeshRenderer>(g);
        var mesh = Add<TextMesh>(g);
        mesh.text = text;
        return mesh;
    }

    // A label with its value text as a child, as the end window shows them.
    static TextMesh Value(string name, Transform parent, float z) =>
        Text(name + "Value", Text(name + "Label", parent, new Vector3(-2, 0, z - 6), name.ToUpper() + ":").transform, new Vector3(4, 0, 0), "0");

    /// <summary>
    /// x and z place the button at height 6, and width scales it on x against a fixed 1.5 on z. The
    /// pressed texture is set only for toggles. Example: pause at (11, 9) shows at pixel (730,
    /// 570).
    /// </summary>
    static UI_Button Button(string name, Transform parent, float x, float z, float width, string texture, string pressed = null)
    {
        var g = Obj(name, parent, new Vector3(x, 6, z));
        g.transform.localScale = new Vector3(width, 1.5f, 1);
        Mesh(g, texture);
        var button = Add<UI_Button>(g);
        if (pressed != null) button.pressedStateTexture = new Texture(pressed);
        Add<SimpleScaleBlinkAnimation>(g);
        return button;
    }

    /// <summary>
    /// Bars sit at height 5 in the top row (z 9), scaled to half size on x and z.
    /// </summary>
    static UI_ProgressBar Bar(string name, Transform parent, float x, string texture, int maxValue)
    {
        var g = Obj(name, parent, new Vector3(x, 5, 9));
        g.transform.localScale = new Vector3(0.5f, 1, 0.5f);
        Mesh(g, texture);
        var bar = Add<UI_ProgressBar>(g);
        bar.maxValue = maxValue;
        return bar;
    }

    static ParticleSystem Particles(string name, Component owner) => Add<ParticleSystem>(Obj(name, owner.transform, Vector3.zero));

    /// <summary>
    /// Bonuses are root objects tagged "bonus" with a default 1-unit box that is not a trigger, so
    /// they are found by the downward ray rather than by overlap.
    /// </summary>
    static void Bonus(BonusType type, int parameter, float z)
    {
        var g = Obj("Bonus" + type, null, new Vector3(-11, 0, z));
        g.tag = "bonus";
        Mesh(g, "bonus" + type);
        Add<BoxCollider>(g);
        var bonus = Add<Bonus>(g);
        bonus.bonusType = type;
        bonus.parameter = parameter;
    }

    // An inactive prefab: a box, the body that shows its skin and frames, and the score text.
    static Enemy Bug(string name, bool friendly, int life, int speed, int cost)
    {
        var g = new GameObject(name) { tag = "enemy" };
        g.SetActive(false);
        Add<BoxCollider>(g).size = new Vector3(1.2f, 1, 1.2f);
        var enemy = Add<Enemy>(g);
        enemy.friendly = friendly;
        enemy.life = life;
        enemy.speed = speed;
        enemy.cost = cost;
        enemy.deadTime = 2;
        enemy.enemySkins = new[] { Art(name.ToLower()) };
        enemy.deadSkins = new[] { Art(name.ToLower() + "Dead") };
        var body = Obj("Body", g.transform, Vector3.zero);
        Mesh(body, name.ToLower());
        var frames = Add<SimpleSpriteAnimator>(body);
        frames.framesMatrixSize = new Vector2(2, 2);
        frames.framesChangingSpeed = 0.1f;
        var scoreText = Add<SimpleMeshAnimator>(Text("ScoreText", g.transform, new Vector3(0, 2, 0), "").gameObject);
        scoreText.changeVisibility = true;
        scoreText.animations = new[] { new simpleAnimation { initialScale = Vector3.zero, duration = 0.5f, scalingSpeed = new Vector3(2, 2, 2) } };
        return enemy;
    }

    /// <summary>
    /// Every spawner gets generationRange 1 and nextWaveDelay 3, and one SpawnPoint child per point
    /// in the given order.
    /// </summary>
    static EnemySpawner Spawner(string name, Transform pizza, EnemiesList[] pools, EnemiesWave[] waves, params Vector3[] points)
    {
        var spawner = Add<EnemySpawner>(new GameObject(name));
        spawner.enemiesPool = pools;
        spawner.waves = waves;
        spawner.generationRange = 1;
        spawner.nextWaveDelay = 3;
        spawner.pizza = pizza;
        foreach (var point in points) Obj("SpawnPoint", spawner.transform, point);
        return spawner;
    }
}
