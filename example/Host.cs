// Plays the Unity host's part: builds the game's scenes as the Unity project holds them (sprites are
// blank placeholders with a name), runs frames and turns the player's taps into button clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Seconds of game time per simulated frame, so Wait(1) runs 50 frames and each Tap adds one.
    /// </summary>
    public const float Dt = 0.02f;

    /// <summary>
    /// Loads scene 0, as the player does when the game starts, and runs it until the menu is up.
    /// </summary>
    public static void Start()
    {
        // Scene builders are indexed as the build settings list scenes: 0 is start-up, 1 the menu,
        // and 2 to 5 all use the one Level builder.
        Engine.scenes = new Action[] { Startup, Menu, Level, Level, Level, Level };
        // LoadLevel only records the index. Frame(0) then builds scene 0 at the end of a frame
        // that moves no time.
        Application.LoadLevel(0);
        Engine.Frame(0);
        // Two frames are needed. The first runs LoadMenu.Start, which asks for scene 1, and that
        // scene is swapped in at the end of the same frame. The second runs the menu's own Start.
        Wait(Dt * 2);
    }

    public static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames, so 1.1 s gives 55 frames. The loop stops early once
        // Application.Quit has set Engine.quit.
        for (int n = (int)Math.Round(seconds / Dt); n > 0 && !Engine.quit; n--)
        {
            Engine.Frame(Dt);
        }
    }

    /// <summary>
    /// Clicks the named active button, if it is interactable, then runs one frame.
    /// </summary>
    public static void Tap(string name, string arg = null)
    {
        // Only an active object that carries a Button can be tapped, and the first in creation
        // order wins. A hidden or non-interactable button does nothing, as the player could not
        // press it.
        var button = Engine.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null || !button.interactable)
        {
            return;
        }
        // The tapped button becomes the selected object before its handler runs, so the handler
        // can read which button was pressed.
        EventSystem.current.currentSelectedGameObject = button.gameObject;
        // arg plays the part of the argument set in the button's OnClick list. Buttons wired to a
        // parameterless Action drop it.
        button.onClick(arg);
        // The frame after the click lets Start, Update, Invoke and any scene load requested by the
        // handler take effect before the next command.
        Engine.Frame(Dt);
    }

    public static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel);
        // Only root objects are walked here; the recursive Show visits their children and skips
        // any inactive subtree.
        Engine.objects.Where(g => g.transform.parent == null).ToList().ForEach(g => Show(g.transform, "  "));
        // The prefs file holds one key, a tab and a value per line; it is printed on one line as
        // key=value pairs.
        Console.WriteLine("PlayerPrefs: " + (File.Exists(PlayerPrefs.path) ? string.Join(", ", File.ReadAllLines(PlayerPrefs.path)).Replace('\t', '=') : ""));
    }

    static void Show(Transform t, string indent)
    {
        var g = t.gameObject;
        if (!g.activeSelf)
        {
            return;
        }
        var text = g.GetComponent<Text>();
        var button = g.GetComponent<Button>();
        // A line reads like `btnSound [button, soundOff]`, `coins "700"` or `Camera at (0.00,
        // 2.00, -10.00)`.
        Console.WriteLine(indent + g.name
            + (text != null ? " \"" + text.text + "\"" : "")
            + (button != null ? (button.interactable ? " [button" : " [button, off") + (button.image.sprite != null ? ", " + button.image.sprite.name : "") + "]" : "")
            + (g.GetComponent<Camera>() != null ? " at " + t.position : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// SetActive(true) runs while the object has only its Transform. So Awake and OnEnable of
    /// components added later wait until Engine.Load activates each new root, after the builder has
    /// filled every field.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
        }
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The handler gets the string passed to Tap as its argument.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action<string> click, bool active = true)
    {
        var b = Add<Button>(name, parent, active);
        b.onClick = click;
        return b;
    }

    static Button Btn(string name, GameObject parent, Action click, bool active = true)
    {
        // Wraps a parameterless handler and drops the tap's argument.
        return Btn(name, parent, _ => click(), active);
    }

    static List<GameObject> Boxes(GameObject trains, int n, bool active)
    {
        // Each train has six boxes named like train2box4, all under one Trains object. The active
        // flag shows or hides all six together.
        return Enumerable.Range(0, 6).Select(k => Obj("train" + n + "box" + k, trains, active)).ToList();
    }

    static lerp_cam Rig(GameObject root)
    {
        // The camera starts at initialPos (0, 2, -10). Its three targets sit at x = -10, 0 and 10
        // with z = -5, and camSlider starts hidden.
        var cam = Add<lerp_cam>("CameraRig", root);
        cam.lerpCam = Add<Camera>("Camera", cam.gameObject);
        cam.initialPos = Obj("initialPos", cam.gameObject).transform;
        cam.initialPos.position = new Vector3(0, 2, -10);
        cam.lerpCam.transform.position = cam.initialPos.position;
        cam.target = Enumerable.Range(0, 3).Select(k => Obj("target" + k, cam.gameObject).transform).ToList();
        for (int k = 0; k < 3; k++)
        {
            cam.target[k].position = new Vector3(10 * k - 10, 2, -5);
        }
        cam.camSlider = Obj("camSlider", cam.gameObject, false);
        return cam;
    }

    static void Startup()
    {
        Obj("UIData", null).AddComponent<UIData>();
        Obj("Loader", null).AddComponent<LoadMenu>();
    }

    static void Menu()
    {
        var root = Obj("Menu", null);
        var m = root.AddComponent<MainMenu>();
        var names = new[] { "MainPanal", "TrainPanal", "Flash", "LevelPanal", "NoCoins", "Loading", "QuitPanal" };
        // Only MainPanal, index 0, starts active. The order of names fixes the indexes used below:
        // 1 is TrainPanal, 3 LevelPanal, 4 NoCoins and 6 QuitPanal.
        m.Panals = names.Select((n, k) => Obj(n, root, k == 0)).ToList();
        var main = m.Panals[0];
        m.soundOn = new Sprite { name = "soundOn" };
        m.soundOff = new Sprite { name = "soundOff" };
        m.btnSound = Btn("btnSound", main, m.soundSwitch);
        Btn("Play", main, m.Play);
        Btn("trainSlection", main, m.trainSlection);
        Btn("Quit", main, m.Quit);
        Btn("RateUs", main, m.RateUs);
        Btn("bikeattack", main, m.bikeattack);
        Btn("car", main, m.car);
        Btn("gif", main, m.gif);
        Btn("gif2", main, m.gif2);
        Btn("MoreGame", main, () => UIData._Instance.MoreGame());
        Btn("YSZC", main, () => UIData._Instance.YSZC());
        m.inAppPanal = Btn("inAppPanal", main, m.inAppDis).gameObject;

        var trainPanal = m.Panals[1];
        m.next = Btn("next", trainPanal, m.Next).gameObject;
        m.previouse = Btn("previouse", trainPanal, m.previous).gameObject;
        m.btn_Go = Btn("btn_Go", trainPanal, m.lvls).gameObject;
        m.btn_select = Btn("btn_select", trainPanal, m.Select);
        Btn("Back_1", trainPanal, m.Back_1);
        m.txts = new[] { "name", "type", "speed", "price" }.Select(n => Add<Text>(n, trainPanal)).ToList();

        m.btnContainer = Obj("btnContainer", m.Panals[3]);
        // A foreach variable is fresh on each pass, so each lambda keeps its own level number from
        // 0 to 9. Every level button starts non-interactable.
        foreach (int i in Enumerable.Range(0, 10))
        {
            Btn("lvl" + i, m.btnContainer, () => m.lvlSelection(i)).interactable = false;
        }
        Btn("Back", m.Panals[3], m.Back);
        Yes("NoCoins", m.Panals[4]);
        Btn("yes", m.Panals[6], m.yes);
        Btn("No", m.Panals[6], m.No);

        var trains = Obj("Trains", root);
        // Only train 0's boxes start visible in the menu.
        m.trains = Enumerable.Range(0, 6).Select(n => new MainMenu.Course { box = Boxes(trains, n, n == 0) }).ToList();
        m.coins = Add<Text>("coins", root);
        Add<Text>("CoinNum", root).gameObject.AddComponent<CoinNum>();
        Btn("AddCoin", root, m.AddCoin);
        m.AddCoinGa = Obj("AddCoinGa", root, false);
        Yes("AddCoinGa", m.AddCoinGa);
        m.AddCoinGaCall = Btn("AddCoinGaCall", root, m.inAppDis, false).gameObject;
        m.CarCall = Btn("CarCall", root, m.inAppDis, false).gameObject;
        m.Leve = Btn("Leve", root, m.inAppDis, false).gameObject;
        // Only the menu's rig is tagged "Control"; the rig built by Level keeps "Untagged".
        Rig(root).gameObject.tag = "Control";
    }

    // A MyDelegate prompt with its Yes and No buttons.
    static void Yes(string name, GameObject panal)
    {
        // The prompt's buttons are named after the panel, for example NoCoinsYes and NoCoinsNo.
        var d = panal.AddComponent<MyDelegate>();
        Btn(name + "Yes", panal, d.YesBtn);
        Btn(name + "No", panal, d.NoBtn);
    }

    /// <summary>
    /// One builder serves scenes 2 to 5, so every level scene has the same objects.
    /// </summary>
    static void Level()
    {
        var root = Obj("Level", null);
        var ui = root.AddComponent<UIManagers>();
        ui.pausePanal = Obj("pausePanal", root, false);
        Btn("resume", ui.pausePanal, ui.resume);
        Btn("Restart", ui.pausePanal, ui.Restart);
        Btn("MainMenu_", ui.pausePanal, ui.MainMenu_);
        ui.InsPanal = Obj("InsPanal", root, false);
        // Ins1 to Ins3 all call tapIns and start hidden inside the hidden InsPanal.
        ui.InsBtns = Enumerable.Range(1, 3).Select(k => Btn("Ins" + k, ui.InsPanal, ui.tapIns, false).gameObject).ToList();
        Btn("SkipIns", ui.InsPanal, ui.SkipIns);
        Btn("SkipGpIns", ui.InsPanal, ui.SkipGpIns);
        Btn("OK", ui.InsPanal, ui.OK);
        ui.HUD = Obj("HUD", root, false);
        Btn("HUD_Dis", ui.HUD, ui.HUD_Dis);
        ui.wistle = Add<AudioSource>("wistle", root);
        var trains = Obj("Trains", root);
        // In a level, every train's boxes start hidden.
        ui.trains = Enumerable.Range(0, 6).Select(n => new UIManagers.Course { box = Boxes(trains, n, false) }).ToList();
        Btn("Pause", root, ui.Pause);
        Btn("fnc_wistle", root, ui.fnc_wistle);
        Btn("bikeattack", root, ui.bikeattack);
        Btn("car", root, ui.car);

        var timer = root.AddComponent<Timer>();
        timer.txt_time = Add<Text>("txt_time", root);
        timer.lvlOverPanal = Obj("lvlOverPanal", root, false);
        timer.lvlOverPanal.AddComponent<Ins>();
        Btn("Next", timer.lvlOverPanal, ui.Next);
        Add<Text>("CoinNum", root).gameObject.AddComponent<CoinNum>();
        var cam = Rig(root);
        Btn("CamControl", root, cam.CamControl);
    }
}
