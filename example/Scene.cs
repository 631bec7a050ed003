using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Aptitude;
using GameUtils;

/// <summary>
/// Builds in code what the Unity scene holds: only the objects, names, arrays, prefabs and
/// children that the scripts look up, with blank sprites for the art.
/// </summary>
public static class Scene
{
    /// <summary>The scene's root: built inactive, so every Awake runs once the fields are set.</summary>
    public static GameObject Root;
    /// <summary>An inactive holder for prefabs: they never run, only their clones do.</summary>
    public static GameObject Prefabs;
    public static GameObject Canvas;
    public static UIManager UI;

    public static GameObject Obj(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent)
    {
        return Add<Text>(name, parent);
    }

    public static Image Image(string name, GameObject parent)
    {
        var img = Add<Image>(name, parent);
        img.sprite = Sprite(name);
        return img;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null)
    {
        var img = Image(name, parent);
        var btn = img.gameObject.AddComponent<Button>();
        btn.image = img;
        if (onClick != null)
        {
            btn.onClick.AddListener(onClick);
        }
        return btn;
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Sprite(name + i);
        }
        return sprites;
    }

    /// <summary>
    /// A wheel of `slots` items: slot i for digit i, over one turn a second.
    /// </summary>
    public static SpinWheelnew Spinner(string name, GameObject parent, int slots)
    {
        var wheel = Add<SpinWheelnew>(name, parent);
        wheel.prize = new List<int>();
        wheel.gameItemNumber = new int[slots];
        for (int i = 0; i < slots; i++)
        {
            wheel.prize.Add(i);
            wheel.gameItemNumber[i] = i;
        }
        wheel.animationCurves = new List<AnimationCurve> { new AnimationCurve() };
        wheel.randomTime = 3;
        wheel.swNum = 1;
        return wheel;
    }

    /// <summary>
    /// What every game's scene has: the camera with GameController, the managers, the header,
    /// login screen, loader and alert. The game's own builder adds its screen under Canvas.
    /// </summary>
    public static void Common(GameType gameType, string room)
    {
        Root = new GameObject("Scene");
        Root.SetActive(false);
        Prefabs = Obj("Prefabs", Root);
        Prefabs.SetActive(false);

        var camera = Obj("Main Camera", Root);
        var controller = camera.AddComponent<GameController>();
        controller.wheelSpinSound = Add<AudioSource>("WheelSpinSound", camera);

        var managers = Obj("Managers", Root);
        var ui = UI = Add<UIManager>("UIManager", managers);
        ui.gameType = gameType;
        var connect = Add<SFSConnect>("SFSConnect", managers);
        connect.userName = "player";
        connect.roomName = room;
        var audio = Add<AudioManager>("AudioManager", managers);
        audio.music = Sources("Music", audio.gameObject, 3);
        audio.effects = Sources("Effects", audio.gameObject, 14);
        audio.numbers = Sources("Number", audio.gameObject, 38);
        var manager = Add<GameManager>("GameManager", managers);

        Canvas = Obj("Canvas", Root);
        var header = Add<Header>("Header", Canvas);
        header.closeBtn = Button("CloseBtn", header.gameObject, manager.closeGameRequest);
        ui.header = header;
        ui.balanceTxt = Text("Balance", header.gameObject);
        ui.passwordBtn = Button("PasswordBtn", header.gameObject);

        ui.login = Obj("Login", Canvas);
        Button("ExitBtn", ui.login, manager.Exit);
        ui.login.SetActive(false);

        ui.loader = Add<GenericLoader>("Loader", Canvas);
        ui.loader.slider = Add<Slider>("Slider", ui.loader.gameObject);
        Text("LoadingTxt", ui.loader.gameObject);

        var alert = Add<AlertDialog>("AlertDialog", Canvas);
        alert.msgTxt = Text("AlertMsg", alert.gameObject);
        Button("AlertCloseBtn", alert.gameObject, () => manager.closeGO(alert.gameObject));
        ui.alertDialog = alert.gameObject;
        ui.alertDialog.SetActive(false);

        manager.AlertBox = Obj("AlertBox", Canvas);
        manager.AlertMsg = Text("AlertBoxMsg", manager.AlertBox);

        ui.winPS = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            ui.winPS[i] = Add<ParticleSystem>("WinPS" + (i + 1), Canvas);
        }
    }

    static AudioSource[] Sources(string name, GameObject parent, int count)
    {
        var sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
        {
            sources[i] = Add<AudioSource>(name + i, parent);
        }
        return sources;
    }

    /// <summary>
    /// The game's info panel, with its info and history pages and a close button.
    /// </summary>
    public static InfoPanel Info(GameObject parent)
    {
        var info = Add<InfoPanel>("InfoPanel", parent);
        info.infoPage = Obj("InfoPage", info.gameObject);
        info.historyPage = Obj("HistoryPage", info.gameObject);
        Button("InfoCloseBtn", info.gameObject, info.OnCloseInfoDialog);
        return info;
    }
}
