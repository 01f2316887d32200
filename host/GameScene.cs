using Lean.Gui;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The night: the player starts at the origin of the office (z below 6), facing the hall (+z).
// Each target stands at the camera's height (3.33) in its own direction, given as the turn in
// degrees to the right that aims at it (README lists them). Each stands half a degree past its
// turn: aimed exactly, the view's cosine can round above 1, which the scripts' checks exclude.
public static partial class Scenes
{
    const float Eye = 3.33f;

    static Vector3 Around(float turn, float distance) =>
        new Vector3(Mathf.Sin((turn + 0.5f) * Mathf.Deg2Rad) * distance, Eye, Mathf.Cos((turn + 0.5f) * Mathf.Deg2Rad) * distance);

    static GameObject Place(string name, Vector3 at, int layer = 0, Transform parent = null) => Make(name, parent, at.x, at.y, at.z, layer);

    static BoxCollider Box(GameObject o, Vector3 size, Vector3 center = default)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    static MeshRenderer Mesh(GameObject o, Material material)
    {
        MeshRenderer renderer = o.AddComponent<MeshRenderer>();
        renderer.material = material;
        return renderer;
    }

    static void Game()
    {
        GameObject globalObject = Make("GlobalVariables");
        GlobalVariables global = globalObject.AddComponent<GlobalVariables>();
        LanguageDictionary dictionary = Make("LanguageDictionary").AddComponent<LanguageDictionary>();
        global.dictionary = dictionary;
        global.switches = new[] { true, true, true, true, true };
        global.needCameraUpdate = new bool[5];
        global.lightBreakMin = 20;
        global.lightBreakMax = 40;
        global.objectDistance = 100;

        Set(global, "widgetText", Label("FPS", ""));
        Set(global, "pointsText", Label("Points", "0"));
        Set(global, "pointsShadowText", Label("PointsShadow", "0"));
        GameObject pointsFolder = Make("PointsFolder");
        Set(global, "pointsFolder", pointsFolder.transform);
        Text addPoints = Label("AddPoints", "", pointsFolder.transform);
        addPoints.gameObject.AddComponent<AddPointsScript>();
        addPoints.gameObject.SetActive(false);
        Set(global, "addPointsText", addPoints);
        Set(global, "versionText", Label("Version", ""));
        GameObject fear = Make("Fear");
        Set(global, "fearText", Label("FearLabel", "FEAR", fear.transform));
        Image fearBar = Picture("FearBar", fear.transform);
        fearBar.fillAmount = 0;
        Set(global, "fearProgressBar", fearBar);
        Set(global, "fearObject", Make("FearMarker", fear.transform).transform);
        Set(global, "transformator", Picture("TransformatorIcon", null, null, 0));
        Image lightsOff = Picture("LightsOff", null, null, 0.8f);
        lightsOff.gameObject.SetActive(false);
        Text cursor = Label("Cursor", " ");
        Image gameImage = Picture("GameImage");
        gameImage.gameObject.SetActive(false);
        Image gameOverPanel = Picture("GameOverPanel", null, null, 0);
        Text gameOverPoints = Label("GameOverPoints", "0");
        Text gameOver = Label("GameOver", "GAME OVER");
        foreach (Component c in new Component[] { gameOverPanel, gameOverPoints, gameOver }) c.gameObject.SetActive(false);
        Set(global, "gameOverPanel", gameOverPanel);
        Set(global, "gameOverPoints", gameOverPoints);
        Set(global, "gameOverText", gameOver);

        TimeManager clock = Make("TimeManager").AddComponent<TimeManager>();
        clock.globalVariables = global;
        clock.timeText = Label("Time", "00:00");
        clock.timeLeftText = Label("TimeLeft", "06:00");

        // the pause panel
        SettingsManager settings = Make("SettingsManager").AddComponent<SettingsManager>();
        GameObject panel = Make("PausePanel");
        panel.SetActive(false);
        settings.dictionary = dictionary;
        Set(settings, "audioSource", Music("Ambience", 0.5f));
        Set(settings, "globalVariables", global);
        Set(settings, "settingsObj", panel);
        Press("Pause", settings.OnSettingsOpen);
        SettingsRows(settings, global, global.OnLanguageChanged, panel.transform);
        Set(global, "backToGameText", Label("BackToGameLabel", "BACK TO GAME", Press("BackToGame", settings.OnSettingsClose, panel.transform).transform));
        Set(global, "backToMenuText", Label("BackToMenuLabel", "BACK TO MENU", Press("BackToMenu", settings.BackToMenu, panel.transform).transform));

        // the player
        GameObject playerObject = Make("Player", null, 0, 2.72f, 0, 2);
        playerObject.tag = "Player";
        Transform player = playerObject.transform;
        playerObject.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        Player playerScript = playerObject.AddComponent<Player>();
        playerScript.speed = 3;
        playerScript.sprintSpeed = 6;
        Set(playerScript, "lightOffPanel", lightsOff.gameObject);
        Transform rightEye = Make("RightEye", player, 0.3f, 0.61f, 0).transform;
        Transform leftEye = Make("LeftEye", player, -0.3f, 0.61f, 0).transform;
        GameObject cameraObject = Make("PlayerCamera", player, 0, 0.61f, 0, 2);
        cameraObject.tag = "MainCamera";
        PlayerCamera playerCamera = cameraObject.AddComponent<PlayerCamera>();
        playerCamera.mainCamera = cameraObject.AddComponent<Camera>();
        playerCamera.player = player;
        playerCamera.item = globalObject.transform;
        playerCamera.itemPlace = Make("ItemPlace", cameraObject.transform, 0.5f, 0.6f, 1.5f).transform;
        Set(playerCamera, "cursorText", cursor);
        Set(playerCamera, "gameImage", gameImage);
        Set(playerCamera, "drop", new Sprite("drop"));
        Set(playerCamera, "turnOn", new Sprite("turnOn"));
        Set(playerCamera, "take", new Sprite("take"));

        // the phone controls
        GameObject joystickObject = Make("Joystick");
        GameObject stick = Make("Stick", joystickObject.transform);
        Button run = Press("RunButton", null, joystickObject.transform);
        run.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        run.gameObject.AddComponent<JoystickButton>();
        Joystick joystick = joystickObject.AddComponent<Joystick>();
        Set(joystick, "globalVariables", global);
        Set(joystick, "walkJoystick", stick.AddComponent<LeanJoystick>());
        Set(joystick, "runButton", run.GetComponent<Image>());
        Set(joystick, "joystick", stick.transform);
        Set(joystick, "fear", fear.transform);
        Press("GameButton", global.OnGameButtonDown);
        GameObject prompt = Make("ObjectClick");
        prompt.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        ObjectClick objectClick = prompt.AddComponent<ObjectClick>();
        objectClick.globalVariables = global;
        objectClick.playerCameraTr = cameraObject.transform;

        // five switches, each 2.2 from the start
        Material green = new Material("green"), red = new Material("red");
        float[] switchTurns = { 66, 106, 146, 186, 226 };
        for (int i = 0; i < 5; i++)
        {
            GameObject switchObject = Place("Switch" + (i + 1), Around(switchTurns[i], 2.2f), 12);
            Switch lever = switchObject.AddComponent<Switch>();
            lever.number = i + 1;
            lever.playerCamera = playerCamera;
            lever.gameSwitch = switchObject;
            lever.greenMaterial = green;
            lever.redMaterial = red;
            lever.player = player;
            lever.globalVariables = global;
            GameObject cube = Make("Switch" + (i + 1) + "Lever", switchObject.transform, 0, 1, -0.75f);
            Mesh(cube, green);
            lever.switchTr = cube.transform;
            Set(lever, "cursorText", cursor);
        }

        // eight drawers, each 5 from the start, sliding 1 toward it when opened
        float[] drawerTurns = { 46, 86, 126, 166, 206, 246, 278, 310 };
        GameObject[] drawers = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            drawers[i] = Place("Drawer" + (i + 1), Around(drawerTurns[i], 5), 13);
            Shelf shelf = drawers[i].AddComponent<Shelf>();
            shelf.globalVariables = global;
            shelf.player = player;
            shelf.playerTr = player;
            shelf.playerCamera = playerCamera;
            shelf.lockerTr = Make("Locker" + (i + 1), drawers[i].transform, 0, 0.3f, 0).transform;
            Vector3 away = Around(drawerTurns[i], 0.5f);
            Set(shelf, "speed", new Vector3(away.x, 0, away.z));
            Set(shelf, "cursorText", cursor);
        }
        Set(global, "shelfs", drawers);
        string[] boosterNames = { "Chocolate", "Tracker", "Transformator" };
        GameObject[] boosters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            boosters[i] = Make(boosterNames[i], null, 0, -20, 0, 14);
            Booster booster = boosters[i].AddComponent<Booster>();
            booster.typeOfBooster = (Booster.TypeOfBooster)i;
            booster.playerCamera = playerCamera;
            booster.playerTr = player;
            booster.globalVariables = global;
        }
        Set(global, "boosters", boosters);

        // throwables, each 4 from the start on a small table
        Material hand = new Material("hand");
        string[] throwables = { "Rubbish", "Box" };
        float[] throwTurns = { 24, -24 };
        for (int i = 0; i < 2; i++)
        {
            Vector3 at = Around(throwTurns[i], 4);
            Box(Make("Table" + (i + 1), null, at.x, 1.5f, at.z), new Vector3(1, 3, 1));
            GameObject thing = Place(throwables[i], at, 11);
            thing.AddComponent<Rigidbody>();
            Box(thing, new Vector3(0.5f, 0.5f, 0.5f));
            Object throwable = thing.AddComponent<Object>();
            throwable.usualMaterial = Mesh(thing, new Material(throwables[i].ToLower())).material;
            throwable.handMaterial = hand;
            throwable.typeOfObject = (Object.TypeOfObject)i;
            throwable.globalVariables = global;
            throwable.itemPlace = playerCamera.itemPlace;
            throwable.playerCamera = playerCamera;
            throwable.cursorText = cursor;
            throwable.playerTr = player;
        }

        // three monsters; patrol points in the hall
        Vector3[] patrol = { new Vector3(-20, 0, 15), new Vector3(0, 0, 20), new Vector3(20, 0, 15), new Vector3(-20, 0, 45), new Vector3(0, 0, 50), new Vector3(20, 0, 45) };
        Transform[] destinations = new Transform[patrol.Length];
        for (int i = 0; i < patrol.Length; i++) destinations[i] = Place("Patrol" + (i + 1), patrol[i]).transform;
        string[] monsterNames = { "Zombie", "Ghost", "Death" };
        for (int i = 0; i < 3; i++)
        {
            GameObject monster = Make(monsterNames[i], null, 0, 0, 30, 8);
            monster.tag = "Monster";
            monster.AddComponent<NavMeshAgent>();
            monster.AddComponent<Animation>();
            Box(monster, new Vector3(2, 6, 2), new Vector3(0, 3, 0));
            Animatronic animatronic = monster.AddComponent<Animatronic>();
            monster.AddComponent<MonsterCollision>().animatronic = animatronic;
            animatronic.monsterI = i;
            animatronic.speed = 2 + i;
            animatronic.runSpeed = 5 + i;
            Set(animatronic, "globalVariables", global);
            Set(animatronic, "player", player);
            Set(animatronic, "playerRightEye", rightEye);
            Set(animatronic, "playerLeftEye", leftEye);
            Set(animatronic, "destinations", destinations);
            Material body = new Material(monsterNames[i].ToLower());
            Set(animatronic, "bodyDetails", new[] { Mesh(Make(monsterNames[i] + "Body", monster.transform, 0, 3, 0), body) });
            Set(animatronic, "bodyMaterial", new[] { body });
            Set(animatronic, "redMaterial", new[] { red });
            Set(animatronic, "trackerMaterial", new Material("tracker"));
        }

        // the security cameras, one over each area of the hall
        GameObject camerasObject = Make("Cameras");
        Cameras cameras = camerasObject.AddComponent<Cameras>();
        cameras.player = player;
        cameras.globalVariables = global;
        Vector3[] camerasAt = { new Vector3(-10, 8, 45), new Vector3(-18, 8, 25), new Vector3(0, 8, 35), new Vector3(18, 8, 30), new Vector3(20, 8, 40) };
        cameras.cameraObj = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            cameras.cameraObj[i] = Place("Cam" + (i + 1), camerasAt[i], 0, camerasObject.transform);
            cameras.cameraObj[i].SetActive(false);
        }
        Set(cameras, "cameras", camerasObject);

        // the cupboard, behind the doorway straight ahead, in the hall
        GameObject cupboardObject = Place("Cupboard", Around(0, 8.5f));
        Box(cupboardObject, new Vector3(4, 6.66f, 3));
        Cupboard cupboard = cupboardObject.AddComponent<Cupboard>();
        cupboard.globalVariables = global;
        cupboard.cupboard = cupboardObject.transform;
        cupboard.player = player;
        cupboard.door1 = Make("Door1", cupboardObject.transform, 0.75f, 0, -1.5f).transform;
        cupboard.door2 = Make("Door2", cupboardObject.transform, -0.75f, 0, -1.5f).transform;
        Box(Make("CupboardTrigger", cupboardObject.transform, 0, 0, -3), new Vector3(4, 6.66f, 3)).isTrigger = true;

        // the floor, and the wall between the office and the hall with a doorway at the cupboard
        Box(Make("Floor", null, 0, -0.5f, 20), new Vector3(120, 1, 120));
        Box(Make("WallLeft", null, -15.5f, 5, 6.5f, 3), new Vector3(29, 10, 1));
        Box(Make("WallRight", null, 15.5f, 5, 6.5f, 3), new Vector3(29, 10, 1));
    }
}
