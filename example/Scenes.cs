/*
 * Builds the menu and gameplay scenes in code and prints their state. Menu and Gameplay each load
 * a scene first, which in this engine destroys every earlier object. They then create objects,
 * wire their fields and run one step so Awake and Start have run. The static fields keep what
 * Program calls into and what the two line methods read, so each needs its scene built first.
 */
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the objects that the menu and gameplay scenes hold, with blank
/// placeholder objects for art and prefabs, and prints what the screen would show.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Menu; the fields below are set only by Gameplay and stay null in menu mode.
    /// </summary>
    public static PlayerSelectionMenuPlayer rider;
    public static UIController hud;
    public static DetectionSystem player;
    public static RCC_MobileButtons mobileButtons;
    public static RCC_DashboardInputs dashboard;
    public static Rigidbody opponent;
    public static Test homingBody;

    /// <summary>
    /// The parent is set before the position, so x and z are local to the parent and y is always 0;
    /// inactive objects are skipped by lookups, steps and physics.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, 0, z);
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Awake and Start wait for the next engine step, so fields assigned after this call are in
    /// place when they run.
    /// </summary>
    static T Add<T>(string name, float x = 0, float z = 0, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, x, z, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Reads x and z in pairs and drops an odd last value: (0, 60, 60, 60) gives point 0 at (0, 0,
    /// 60) and point 1 at (60, 0, 60).
    /// </summary>
    static Transform[] Points(string name, params float[] xz)
    {
        return Enumerable.Range(0, xz.Length / 2).Select(i => Make(name + i, xz[2 * i], xz[2 * i + 1]).transform).ToArray();
    }

    /// <summary>
    /// The collider shares the body's object, so its attachedRigidbody is this body.
    /// </summary>
    static Rigidbody Body(string name, float x, float z, int layer, string tag, float radius = 1, bool trigger = false)
    {
        var body = Add<Rigidbody>(name, x, z);
        body.gameObject.layer = layer;
        body.gameObject.tag = tag;
        var collider = body.gameObject.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return body;
    }

    /// <summary>
    /// A 0.5-radius trigger, deactivated so the original takes no part in steps or physics.
    /// </summary>
    static GameObject Weapon(string name, WeaponMovementSystem.WeaponType type)
    {
        var weapon = Body(name, 0, 0, 0, "Untagged", 0.5f, true).gameObject;
        weapon.AddComponent<WeaponMovementSystem>()._weaponType = type;
        weapon.SetActive(false);
        return weapon;
    }

    static GameObject Icon(string name, Transform parent)
    {
        var icon = Make(name, parent: parent);
        Add<Image>(name + "Fill", parent: icon.transform);
        return icon;
    }

    /// <summary>
    /// Two inactive containers such as Path1 and Path2; anything under them stays inactive until
    /// one is activated.
    /// </summary>
    static Transform[] Layouts(string name)
    {
        return new[] { Make(name + "1", active: false).transform, Make(name + "2", active: false).transform };
    }

    public static void Menu()
    {
        // Loading must come first: it destroys all objects and clears coroutines and timers, so
        // anything built earlier would be lost.
        SceneManager.LoadScene(Constants.MainMenu);
        var camera = Add<Camera>("Main Camera", 0, -10);
        camera.gameObject.tag = "MainCamera";
        rider = Add<PlayerSelectionMenuPlayer>("Rider");
        rider.gameObject.AddComponent<Animator>();
        rider.follow = camera.gameObject.AddComponent<SmoothFollow>();
        rider.follow.target = rider.transform;
        // Four corners of a 60 by 60 square: (0, 60), (60, 60), (60, 0), then the origin.
        rider.pathway = Points("Waypoint", 0, 60, 60, 60, 60, 0, 0, 0);
        rider.mainMenuPoint = Points("CameraPoint", -20, 0, 20, 0, 20, 60, -20, 60, 30, 80);
        rider.playerSelectionMenuPoint = Make("SelectionPoint", 0, 5).transform;
        // One step runs Awake and Start, then FixedUpdate, physics and LateUpdate, before input is
        // read.
        Engine.Run(Engine.step);
    }

    public static void OpenPlayerSelectionMenu()
    {
        Make("PlayerSelectionMenu", tag: "PlayerSelectionMenu");
    }

    public static string MenuLine()
    {
        return $"{Time.time:F2}s rider {rider.transform.position} camera {Camera.main.transform.position} follow {(rider.follow.enabled ? "on" : "off")} target {(rider.follow.target ? rider.follow.target.gameObject.name : "-")}";
    }

    public static void Gameplay(RaceManager.RaceType raceType, bool freeMode)
    {
        SceneManager.LoadScene(Constants.GamePlay);
        // PlayerPrefs survives loading, so GameManager.ReturnGems returns the 250 set here until
        // something changes it.
        PlayerPrefs.SetInt(Constants.CURRENCY_TYPE_GEMS, 250);
        Add<Camera>("Main Camera", 0, -10).gameObject.tag = "MainCamera";

        // Player on layer 12 and opponent on layer 13; GameplayLine reports whether those layers
        // still collide.
        var body = Body("Player", 0, 0, 12, "Player");
        // At 10 units per second, the player's radius-1 sphere overlaps the Nitro trigger at z 10
        // once 2 units away, at about 0.8 s, and each later pickup about a second apart.
        body.velocity = new Vector3(0, 0, 10);
        body.gameObject.AddComponent<PowerUps>();
        player = body.gameObject.AddComponent<DetectionSystem>();
        player.radius = 20;
        player.forwardDistance = 20;
        player.ObjectInstantiationTransform = Make("Launcher", 0, 2, body.transform).transform;
        player.rocket = new[] { Weapon("Rocket", WeaponMovementSystem.WeaponType.Rocket) };
        player.freezeWeapon = new[] { Weapon("FreezeWeapon", WeaponMovementSystem.WeaponType.Freeze) };
        player.rocketOnHitEffect = new[] { Make("RocketHit", active: false) };
        player.freezeOnHitEffect = new[] { Make("FreezeHit", active: false) };

        opponent = Body("Opponent", 5, 30, 13, "Opponent");
        // AddForce divides by mass here, so an impulse changes the opponent's velocity 1000 times
        // less than the player's.
        opponent.mass = 1000;
        // Matching the player's velocity keeps a 5-unit sideways gap, above the 2-unit radius sum,
        // so they do not touch unless a velocity changes.
        opponent.velocity = new Vector3(0, 0, 10);
        Body("Nitro", 0, 10, 0, "NitroTrigger", 1, true).isKinematic = true;
        Body("RocketPickup", 0, 20, 0, "RocketTrigger", 1, true).isKinematic = true;
        Body("FreezePickup", 0, 30, 0, "FreezeTrigger", 1, true).isKinematic = true;
        Body("QuestionMark", 0, 40, 0, "QuestionMarkTrigger", 1, true).isKinematic = true;
        // GameplayLine prints gone once this body is destroyed, since a destroyed object tests
        // false.
        homingBody = Body("HomingBody", 60, -60, 0, "Untagged").gameObject.AddComponent<Test>();
        homingBody._target = opponent.transform;

        var ui = Make("GameplayUI");
        hud = ui.AddComponent<UIController>();
        hud.shieldBoosterObject = Icon("ShieldBooster", ui.transform);
        hud.speedBoosterObject = Icon("SpeedBooster", ui.transform);
        hud.boosterButton = Make("BoosterButton", parent: ui.transform);
        hud.breakButton = Make("BreakButton", parent: ui.transform);
        hud._boosterBar = Add<Image>("BoosterBar", parent: ui.transform);
        hud.playerSpeed = Add<Text>("Speed", parent: ui.transform);
        hud.gemText = Add<Text>("Gems", parent: ui.transform);
        hud.freeModeScoreText = Add<Text>("Score", parent: ui.transform);
        hud.freeModeScoreText.text = "0";
        hud.freeModeScoreText.enabled = false;

        var canvas = Make("RCC Canvas");
        dashboard = canvas.AddComponent<RCC_DashboardInputs>();
        dashboard.nitrousButton = Make("NitrousButton", parent: canvas.transform, active: false);
        dashboard.rocketButton = Make("RocketButton", parent: canvas.transform, active: false);
        dashboard.freezeButton = Make("FreezeButton", parent: canvas.transform, active: false);
        mobileButtons = canvas.AddComponent<RCC_MobileButtons>();
        mobileButtons.NOSButton = Add<RCC_UIController>("NOS", parent: canvas.transform);
        mobileButtons.brakeButton = Add<RCC_UIController>("Brake", parent: canvas.transform);

        var references = Add<References>("References");
        references.isFreeMode = freeMode;
        references.gameplayUI = ui;
        references.Player = body.gameObject;
        // The inactive original is skipped by the tag search in GameplayLine, which counts 0; an
        // active copy raises the count to 1.
        Add<GameManager>("GameManager")._menusDatabase = new MenusDatabase { PauseMenu = Make("PauseMenu", active: false, tag: "PauseMenu") };
        // RaceManager and SoundManager set their static instance only in Awake, which runs in the
        // step near the end.
        Add<RaceManager>("RaceManager")._raceType = raceType;
        Add<SoundManager>("SoundManager");
        Add<CinematicCamera>("CinematicCamera");
        Add<AdsManager>("AdsManager");
        Add<DisableInFreeMode>("RacePositions");

        var setup = Add<RacingSetup>("RacingSetup");
        setup.data = new RacingSetup.RaceData
        {
            pathContainer = Layouts("Path"),
            spawnpointContainer = Layouts("Spawnpoints"),
            checkpointContainer = Layouts("Checkpoints"),
            finishLine = Layouts("FinishLine"),
            startLine = Layouts("StartLine"),
            cinematicContainer = Layouts("CinematicPoints"),
            powerUps = Layouts("PowerUps").Select(t => t.gameObject).ToArray(),
        };
        // Two checkpoints per layout, at z 50 and 100, so four in all, each inactive until its
        // layout is activated.
        foreach (Transform checkpoints in setup.data.checkpointContainer)
        {
            Add<Checkpoint>("Checkpoint", 0, 50, checkpoints);
            Add<Checkpoint>("Checkpoint", 0, 100, checkpoints);
        }
        // Running one step first means every behaviour has had Awake and Start and the static
        // instances are set when Initialize runs.
        Engine.Run(Engine.step);
        setup.Initialize();
    }

    static string Fill(GameObject icon)
    {
        return icon.activeSelf ? icon.transform.GetChild(0).GetComponent<Image>().fillAmount.ToString("F2") : "off";
    }

    public static string GameplayLine()
    {
        // Needs Gameplay to have run for the static instances and the AdsManager lookup; weapons
        // counts active WeaponMovementSystem objects only, so the two inactive originals give 0.
        return $"{Time.time:F2}s gems {hud.gemText.text} boost {hud._boosterBar.fillAmount:F2} NOS {mobileButtons.NOSButton.pressing} brake {mobileButtons.brakeButton.pressing}"
            + $" buttons nitro {dashboard.nitrousButton.activeSelf} rocket {dashboard.rocketButton.activeSelf} freeze {dashboard.freezeButton.activeSelf}"
            + $" shield {Fill(hud.shieldBoosterObject)} speed {Fill(hud.speedBoosterObject)} layers 12/13 collide {!Physics.GetIgnoreLayerCollision(12, 13)}"
            + $" timeScale {Time.timeScale} pause menus {GameObject.FindGameObjectsWithTag("PauseMenu").Length} score {hud.freeModeScoreText.text}"
            + $" layout {(RaceManager.instance.pathContainer ? RaceManager.instance.pathContainer.gameObject.name : "-")} sound {SoundManager.instance.playing}"
            + $" ads {SingeltonBase<AdsManager>.Instance.requests} opponent {opponent.transform.position} velocity {opponent.velocity} kinematic {opponent.isKinematic}"
            + $" weapons {Object.FindObjectsOfType<WeaponMovementSystem>().Length} homing body {(homingBody ? "flying" : "gone")}";
    }
}
