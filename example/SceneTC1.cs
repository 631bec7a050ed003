/*
 * Builds the Triple Chance screen: a GameModelTC holding two independent views. Each view is a
 * full Game built by View under its own name. View assigns every created object to a Game field
 * and keeps seat and info templates under Scene.Prefabs. Row and column buttons for the double
 * grid and for each of the ten triple tabs carry a section (2 or 3), a row flag and a tab index,
 * and each button's click goes to its own btnClick. Tab headers switch panes through the tab
 * component on the right panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TC1;

/// <summary>
/// The Triple Chance screen: GameModelTC over two views (TC1 and TC2), each with the single and
/// double grids, ten tabs of triple seats, row and column buttons, chips, random bets, the three
/// wheels, the highlight, history and the win dialogs.
/// </summary>
public static class SceneTC1
{
    public static GameModelTC Build(GameObject parent)
    {
        var model = Scene.Add<GameModelTC>("TripleChance", parent);
        // Both views come from the same code, differ only in name, and share no objects.
        model.view1 = View("TC1", model.gameObject);
        model.view2 = View("TC2", model.gameObject);
        return model;
    }

    static Game View(string name, GameObject parent)
    {
        var game = Scene.Add<Game>(name, parent);
        var go = game.gameObject;
        // Each name must match a public instance field of Game exactly, and the sprite is loaded
        // under that same name. GetField returns null for an unknown name, and SetValue then
        // throws.
        foreach (var s in new[] { "redImg", "greenImg", "redSelectedImg", "greenSelectedImg", "wonImg", "myNumberWonImg",
            "clearBtnEnabled", "rebetBtnEnabled", "infoBtnEnabled", "doubleUpBtnEnabled" })
        {
            typeof(Game).GetField(s).SetValue(game, Scene.Sprite(s));
        }
        // Eight sprites each for the enabled and disabled random buttons.
        game.randSpritesEnabled = Scene.Sprites("randOn", 8);
        game.randSpritesDisabled = Scene.Sprites("randOff", 8);

        game.singleBetSlotPrefab = Seat("SinglePrefab");
        game.doubleBetSlotPrefab = Seat("DoublePrefab");
        game.tripleBetSlotPrefab = Seat("TriplePrefab");
        // Slot info templates carry number, play-for and win texts; total info templates carry
        // only the win text.
        game.betSlotInfoPrefab = Info("SlotInfo", "NumberTxt", "PlayForTxt", "WinTxt");
        game.betSlotInfoRPrefab = Info("SlotInfoR", "NumberTxt", "PlayForTxt", "WinTxt");
        game.totalPlayInfoPrefab = Info("TotalInfo", "WinTxt");
        game.totalPlayInfoRPrefab = Info("TotalInfoR", "WinTxt");
        var win = Scene.Add<DC1.WinDialogDC>("WinDialog", Scene.Prefabs);
        win.winTxt = Scene.Text("WinAmount", win.gameObject);
        win.winSingleTxt = Scene.Text("SingleWin", win.gameObject);
        win.winDoubleTxt = Scene.Text("DoubleWin", win.gameObject);
        win.winTripleTxt = Scene.Text("TripleWin", win.gameObject);
        game.winDialogPrefab = win.gameObject;
        var win2X = Scene.Add<Windialog2X>("WinDialog2X", go);
        win2X.winTxt = Scene.Text("WinAmount", win2X.gameObject);
        win2X.powerTxt = Scene.Text("Power", win2X.gameObject);
        game.windialog2X = win2X.gameObject;
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);

        game.singleBetContainer = Scene.Add<GridLayoutGroup>("SingleContainer", go).gameObject;
        game.doubleBetContainer = Scene.Add<GridLayoutGroup>("DoubleContainer", go).gameObject;
        // The double grid's lines use section 2 and tab 0.
        Lines(Scene.Obj("DoubleRows", go), 2, true, 0);
        Lines(Scene.Obj("DoubleCols", go), 2, false, 0);

        game.rightPanel = Scene.Obj("RightPanel", go);
        var tabs = game.rightPanel.AddComponent<tripleNumberPanelSwitch>();
        tabs.enableSprite = Scene.Sprite("tabOn");
        tabs.disableSprite = Scene.Sprite("tabOff");
        tabs.betSprite = Scene.Sprite("tabBet");
        tabs.highlightedSprite = Scene.Sprite("tabHover");
        game.tripleBetContainer = Scene.Obj("TripleContainer", game.rightPanel);
        var tabRow = Scene.Obj("TabRow", Scene.Obj("TabBar", game.rightPanel));
        tabs.tripleNumberPan = new GameObject[10];
        tabs.tripleBetTabHeader = new Button[10];
        for (int j = 0; j < 10; j++)
        {
            // Pane names come from j * 100 written with three digits: j = 0 gives "000Pan", j = 1
            // gives "100Pan", and j = 9 gives "900Pan".
            var pan = Scene.Obj((j * 100).ToString("D3") + "Pan", game.tripleBetContainer);
            Scene.Obj("InnerFrame", pan);
            Lines(Scene.Obj("Rows", pan), 3, true, j);
            Lines(Scene.Obj("Cols", pan), 3, false, j);
            tabs.tripleNumberPan[j] = pan;
            // The copy gives each header lambda its own tab. A for-loop variable is one variable
            // for all iterations, so capturing j directly would make every header call
            // panSwitcher(10).
            int tab = j;
            tabs.tripleBetTabHeader[j] = Scene.Button("Tab" + j, tabRow, () => tabs.panSwitcher(tab));
            tabs.tripleBetTabHeader[j].gameObject.AddComponent<Tab>();
        }

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.infoBtn.gameObject.AddComponent<Animator>();
        Scene.Button("QuitBtn", go, game.Quit);
        // Button names join the prefix and the count, for example "LeftRandom75" and
        // "RightRandom100". The two sides differ only in their last count.
        game.secLeftRandom = Randoms("LeftRandom", go, new[] { 5, 10, 15, 20, 25, 50, 75 });
        game.secRightRandom = Randoms("RightRandom", go, new[] { 5, 10, 15, 20, 25, 50, 100 });
        game.insuffBalanceBox = Scene.Obj("InsuffBox", go);
        Scene.Text("InsuffTxt", game.insuffBalanceBox);
        game.insuffBalanceBoxR = Scene.Obj("InsuffBoxR", go);
        Scene.Text("InsuffTxt", game.insuffBalanceBoxR);
        // Both insufficient-balance boxes start hidden, after their text has been added.
        game.insuffBalanceBox.SetActive(false);
        game.insuffBalanceBoxR.SetActive(false);

        var chips = Scene.Obj("Chips", go);
        int[] values = { 1, 5, 10, 50, 100, 500 };
        game.selectedChip = new HoverButton[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<HoverButton>();
            game.selectedChip[i].chips = values[i];
        }

        var wheel = Scene.Add<Wheel>("Wheel", go);
        // Three rings of ten positions each, none of them kept in a field.
        foreach (var ring in new[] { "outerWheel", "midWheel", "innerWheel" })
        {
            Scene.Spinner(ring, wheel.gameObject, 10);
        }
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        Scene.Image("CenterImage", wheel.centerWheel);
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        game.wheel = wheel;
        game.highlight = Scene.Add<Highlight>("Highlight", go);
        game.highlight.outerHighlight = Ring("Outer", game.highlight.gameObject);
        game.highlight.midHighlight = Ring("Mid", game.highlight.gameObject);
        game.highlight.innerHighlight = Ring("Inner", game.highlight.gameObject);
        // Here the frame is a child of the highlight, and no background is made.
        game.highlight.frame = Scene.Add<Animator>("Frame", game.highlight.gameObject).gameObject;

        game.blinkAnimator = Scene.Add<Animator>("Blink", go);
        game.frameSparkle = Scene.Add<Animator>("FrameSparkle", go);
        game.highSparkle = Scene.Add<Animator>("HighSparkle", go);
        game.balAnimPanel = Scene.Obj("BalAnimPanel", go);
        Scene.Add<Animator>("BalAnim", game.balAnimPanel);
        game.winTxt = Scene.Text("WinTxt", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.Result = Scene.Text("Result", go);
        game.balanceTxt = Scene.Text("Balance", go);
        game.currentDate = Scene.Text("Date", go);
        game.currentTime = Scene.Text("Time", go);
        game.gameVersion = Scene.Text("Version", go);
        game.leftTxt = Scene.Image("LeftTxt", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.infoPanel = Scene.Info(go);

        var history = Scene.Obj("History", go);
        // The history has 18 text cells plus a separate set of 6 bonus images.
        game.gamePlayHis = new Text[18];
        for (int i = 0; i < 18; i++)
        {
            game.gamePlayHis[i] = Scene.Text("His" + i, history);
        }
        game.hisBonusImg = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            game.hisBonusImg[i] = Scene.Image("Bonus" + i, history);
        }
        return game;
    }

    /// <summary>
    /// A seat template: an image with UISetup and an outlined Label.
    /// </summary>
    static GameObject Seat(string name)
    {
        var seat = Scene.Image(name, Scene.Prefabs).gameObject;
        seat.AddComponent<UISetup>();
        Scene.Text("Label", seat).gameObject.AddComponent<Outline>();
        return seat;
    }

    /// <summary>
    /// A template with one Text child per given name, created in the given order.
    /// </summary>
    static GameObject Info(string name, params string[] texts)
    {
        var info = Scene.Obj(name, Scene.Prefabs);
        foreach (var t in texts)
        {
            Scene.Text(t, info);
        }
        return info;
    }

    /// <summary>
    /// Ten row or column buttons named "+0" to "+9": the name parses as the digit and does not
    /// clash with the seats that GameObject.Find looks up by name.
    /// </summary>
    static void Lines(GameObject parent, int section, bool row, int tab)
    {
        // The ten buttons share section, row and tab, and differ only in the digit of their name.
        // Each click goes to that button's own GroupBtnScript.btnClick.
        for (int i = 0; i < 10; i++)
        {
            var btn = Scene.Button("+" + i, parent);
            var group = btn.gameObject.AddComponent<GroupBtnScript>();
            group.section = section;
            group.row = row;
            group.tab = tab;
            btn.onClick.AddListener(group.btnClick);
        }
    }

    /// <summary>
    /// One button per count, in the order of counts.
    /// </summary>
    static Button[] Randoms(string name, GameObject parent, int[] counts)
    {
        var buttons = new Button[counts.Length];
        for (int i = 0; i < counts.Length; i++)
        {
            buttons[i] = Scene.Button(name + counts[i], parent);
        }
        return buttons;
    }

    /// <summary>
    /// The same as the STW2 Ring: an empty object with one Text named after it.
    /// </summary>
    static GameObject Ring(string name, GameObject parent)
    {
        var ring = Scene.Obj(name, parent);
        Scene.Text(name + "Txt", ring);
        return ring;
    }
}
