// The two scenes, built in code as the engine's scene files would hold them: the objects, their
// names, the scripts on them and the values set in the inspector.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These are the build indexes. Start registers MainMenu first and GamePlay second, and
    /// Register appends new names in order, so the two match.
    /// </summary>
    public const int MainMenu = 0, GamePlay = 1;

    /// <summary>Registers the build list (MainMenu, GamePlay) and loads the scene.</summary>
    public static void Start(int index)
    {
        // Register replaces a scene that has the same name, so calling Start again keeps two
        // entries with the same indexes.
        Host.Register("MainMenu", BuildMainMenu);
        Host.Register("GamePlay", BuildGamePlay);
        // Load builds the scene at once and then wakes and starts its scripts, rather than waiting
        // for a frame's end.
        Host.Load(index);
    }

    /// <summary>
    /// The object joins Host's live list as soon as it is made. Host.building is set during a scene
    /// build, so SetActive and AddComponent wake nothing; LoadPending wakes the active roots
    /// afterwards.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent)
            go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the component, not the object, so callers use .gameObject when they need the object,
    /// as for the popup and the panels.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static void BuildMainMenu()
    {
        Obj("Ads").AddComponent<GoogleMobileAdsDemoScript>();

        var popup = Add<GDRPPopupCallbacks>("GDRPPopup");
        // AfterAccept and AfterOk start inactive, and both buttons start active.
        popup.AccetptButton = Obj("AcceptButton", popup.gameObject);
        popup.AfterAccetpt = Obj("AfterAccept", popup.gameObject, false);
        popup.OkButton = Obj("OkButton", popup.gameObject);
        popup.AfterOk = Obj("AfterOk", popup.gameObject, false);

        var buses = Add<PlayerSelectionHandler>("PlayerSelection");
        var panel = buses.gameObject;
        // Bus1 to Bus4 sit under the panel; the check i == 1 leaves only Bus1 active at first.
        buses.vehicles = Enumerable.Range(1, 4).Select(i => Obj("Bus" + i, panel, i == 1)).ToArray();
        buses.Lock = Obj("Lock", panel, false);
        buses.Select = Obj("Select", panel);
        buses.VideoButton = Obj("VideoButton", panel);
        buses.rightButton = Obj("RightButton", panel, false);
        buses.leftButton = Obj("LeftButton", panel);
        buses.buspriceText = Add<Text>("BusPrice", panel);
        buses.userCash = Add<Text>("UserCash", panel);
        // No price is set for the first bus.
        buses.Bus2Price = 5000;
        buses.Bus3Price = 10000;
        buses.Bus4Price = 15000;

        var levels = Add<LevelSelectionHandler>("LevelSelection");
        // Nine buttons, Level1 to Level9, each with a child Lock1 to Lock9; locks[0] is Lock1
        // under Level1.
        levels.locks = Enumerable.Range(1, 9)
            .Select(i => Obj("Lock" + i, Add<Button>("Level" + i, levels.gameObject).gameObject)).ToArray();
        levels.Loading = Obj("Loading", levels.gameObject, false);
        levels.UnlockAll = Obj("UnlockLevels", levels.gameObject);
    }

    public static void BuildGamePlay()
    {
        // Each scene builds its own Ads object, because LoadPending destroys every root of the old
        // scene before it builds the new one.
        Obj("Ads").AddComponent<GoogleMobileAdsDemoScript>();

        var game = Add<GamePlayScript>("GamePlay");
        var root = game.gameObject;
        game.Timer = 120;
        game.Levels = Enumerable.Range(1, 3).Select(i => Obj("Layout" + i, root)).ToArray();
        // Prefab takes Particle out of the live list, so it serves only as an original for
        // Instantiate; Find and Update never reach it.
        game.Particles = new[] { Host.Prefab(Obj("Particle")) };
        game.Cup = Obj("Cup", root);
        // The Cup's animator starts disabled, so show prints "animator off" for it.
        game.Cup.AddComponent<Animator>().enabled = false;
        game.TimeBar = Obj("TimeBar", root);
        game.TimeText = Add<Text>("TimeText", game.TimeBar);
        game.TimeText.text = "02:00";
        // This single Text is shared, since the HUD gets the same object below.
        game.enemiesLeftLabel = Add<Text>("EnemiesLeft", root);
        game.GameCompleteDialogue = Add<GameCompleteScript>("GameComplete", root, false).gameObject;
        game.GameFailDialogue = Add<GameFailScript>("GameFail", root, false).gameObject;
        game.CupCollectDialogue = Obj("CupCollect", root, false);
        game.ObjectiveDialogue = Obj("Objective", root);

        var pause = Add<PauseDialogueHandler>("Pause");
        pause.PauseDialogue = Obj("PauseDialogue", pause.gameObject, false);

        // The gameplay canvas is an inactive root, referenced by both the arena and the HUD.
        var canvas = Obj("GameplayCanvas", null, false);
        var arena = Add<TCS_ArenaHandler>("Arena");
        var stage = arena.gameObject;
        arena.aiCars = Enumerable.Range(1, 5).Select(i => Enemy("Enemy" + i)).ToArray();
        arena.aiSpawnPositions = Enumerable.Range(1, 5).Select(i =>
        {
            var point = Obj("AISpawn" + i, stage).transform;
            // x = 20i - 60 puts the five points at -40, -20, 0, 20 and 40, all at z 40.
            point.position = new Vector3(20 * i - 60, 0, 40);
            return point;
        }).ToArray();
        arena.introCamera = Add<Camera>("IntroCamera", stage);
        arena.introCamera.gameObject.AddComponent<Animator>();
        // No field keeps this camera or the waypoints container below; they are only present in
        // the scene.
        Add<TCS_VehicleCamera>("VehicleCamera", stage);
        arena.gameplayCanvas = canvas;
        arena.platform = Obj("Platform", stage);
        arena.platform.AddComponent<Animator>();
        arena.skipUIButton = Obj("SkipButton", stage);

        Add<RCC_AIWaypointsContainer>("Waypoints");

        var spawner = Add<TCS_GameplayHandler>("GameplayHandler");
        spawner.spawnPoint = Obj("SpawnPoint", spawner.gameObject).transform;
        spawner.spawnPoint.position = new Vector3(0, 0, -40);
        spawner.vehicles = Enumerable.Range(1, 4).Select(i => Bus("Bus" + i)).ToArray();

        var hud = Add<TCS_MenuHandlerGameplay>("HUD");
        hud.gameplayCanvas = canvas;
        hud.totalEnergyBar = Add<Slider>("EnergyBar", canvas);
        hud.nosBar = Add<Slider>("NosBar", canvas);
        hud.totalPointsLabel = Add<Text>("Points", canvas);
        hud.enemiesLeftLabel = game.enemiesLeftLabel;
        hud.overSpeedBarAnimator = Add<Animator>("OverSpeedBar", canvas);
        hud.overSpeedBarText = Add<Text>("OverSpeedText", hud.overSpeedBarAnimator.gameObject);
        hud.gameoverCanvas = Obj("GameOverCanvas", hud.gameObject, false);
        hud.optionsMenu = Obj("OptionsMenu", hud.gameObject, false);
        hud.soundSprite = Add<Image>("SoundIcon", hud.optionsMenu);
        // These sprites belong to no object; show prints a sprite's name once it is on SoundIcon's
        // image.
        hud.soundsONSprite = new Sprite { name = "SoundOn" };
        hud.soundsOFFSprite = new Sprite { name = "SoundOff" };
        hud.tiltInfo = Obj("TiltInfo", hud.gameObject, false);
    }

    /// <summary>
    /// Shared by enemies and buses: a tag, a Collider (which a trigger passes to the other side), a
    /// Rigidbody and the car controller.
    /// </summary>
    static GameObject Car(string name, string tag)
    {
        var car = Obj(name);
        car.tag = tag;
        car.AddComponent<Collider>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        return car;
    }

    // An AI car: its health bar is a child Image.
    static GameObject Enemy(string name)
    {
        var car = Car(name, "Enemy1");
        var health = car.AddComponent<EnemyHealthController>();
        // Health and TotalHealth both start at 100, and the handler's Health is set to 100
        // separately.
        health.Health = health.TotalHealth = 100;
        health.HealthImage = Add<Image>("Health", car);
        car.AddComponent<EnemyHealthHandler>().Health = 100;
        // Prefab runs after the Health child is added, because it also takes the children out of
        // the scene.
        return Host.Prefab(car);
    }

    // A bus: its health bar is a child Image, and its Weapon child damages the AI cars it touches.
    static GameObject Bus(string name)
    {
        var bus = Car(name, "Player");
        bus.AddComponent<TCS_PlayerHandler>();
        var health = bus.AddComponent<PlayerHealthController>();
        health.Health = health.TotalHealth = 150;
        health.HealthImage = Add<Image>("Health", bus);
        bus.AddComponent<PlayerHealthHandler>();
        // Weapon is its own child with a Collider. Clones keep their children's names, so "trigger
        // Weapon ..." reaches the Weapon of the first active bus that was made.
        var weapon = Obj("Weapon", bus);
        weapon.AddComponent<Collider>();
        weapon.AddComponent<DamageToAi>().Damage = 50;
        return Host.Prefab(bus);
    }
}
