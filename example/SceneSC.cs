/*
 * Builds the 16 Cards screen under a parent and assigns the created objects to a new GameJoker16C,
 * its wheel, its highlight and two win dialogs. Seats are named by two digits: first i / 4, then i
 * % 4. The row and column buttons list seats by those same names, so the naming in Build and in
 * Groups must agree. Templates such as the chip value label, the coin particles and the DC1 win
 * dialog go under Scene.Prefabs rather than under the game.
 */
using UnityEngine;
using UnityEngine.UI;
using SC1;

/// <summary>
/// The 16 Cards screen: seats "00".."33", row and column buttons, chips, the action and random
/// buttons, the two-ring wheel, its highlight, result card, history and dialogs.
/// </summary>
public static class SceneSC1
{
    public static GameJoker16C Build(GameObject parent)
    {
        var game = Scene.Add<GameJoker16C>("SC1", parent);
        var go = game.gameObject;
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);
        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.BtnEnabled = Scene.Sprite("btnEnabled");
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // The names run Random4, Random6, Random8 and Random10.
            game.secLeftRandom[i] = Scene.Button("Random" + (2 * i + 4), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 10, 50, 100, 500, 1000 };
        game.selectedChip = new BetChipSC[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<BetChipSC>();
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighlight = Scene.Image("ChipHighlight", chips).transform;

        // A template kept under Scene.Prefabs, with a "Value" text child.
        var chipV = Scene.Image("ChipV", Scene.Prefabs).gameObject;
        Scene.Text("Value", chipV);
        game.chipVPrefab = chipV;
        game.betButtonContainer = Scene.Obj("Board", go).transform;
        for (int i = 0; i < 16; i++)
        {
            // Seat i = 6 is named "12" and seat i = 15 is named "33". Each seat gets an Animator,
            // a ButtonSC and the children Card, Label and Back, in that order.
            var seat = Scene.Button((i / 4) + "" + (i % 4), game.betButtonContainer.gameObject).gameObject;
            seat.AddComponent<Animator>();
            seat.AddComponent<ButtonSC>();
            Scene.Obj("Card", seat);
            Scene.Obj("Label", seat);
            Scene.Obj("Back", seat);
        }
        // These panels are named "Rows" and "Cols".
        game.rowButtonPanel = Groups("Row", go, true);
        game.columnButtonPanel = Groups("Col", go, false);

        game.wheel = Wheel(go);
        game.highlight = Highlight(go);
        game.Result = Scene.Obj("Result", go).transform;
        Scene.Image("Value", game.Result.gameObject);
        Scene.Image("Suit", game.Result.gameObject);
        game.CardValueI = Scene.Sprites("value", 4);
        game.CardSuiteI = Scene.Sprites("suit", 4);
        game.scoreCadAnim = Scene.Obj("ScoreCardAnim", go);

        game.winTxt = Scene.Text("WinTxt", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("TimerTxt", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.Balance = Scene.Text("Balance", go);
        game.currentDateT = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.instructionPanel = Scene.Add<InstructionPanelSC>("InstructionPanel", go);
        game.infoPanel = Scene.Info(go);
        // The timer component is not kept in any game field; only its fill image is set here.
        var timer = Scene.Add<Timer>("TimerImage", go);
        timer.timerImage = Scene.Image("TimerFill", timer.gameObject);

        var history = Scene.Obj("History", go);
        // Each history cell holds a Card with Value and Suit images, and a Bonus with a Badge
        // image.
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            var cell = Scene.Obj("His" + i, history);
            var card = Scene.Obj("Card", cell);
            Scene.Image("Value", card);
            Scene.Image("Suit", card);
            Scene.Image("Badge", Scene.Obj("Bonus", cell));
            game.gamePlayHis[i] = cell.transform;
        }

        game.balAnimPanel = Scene.Obj("BalAnimPanel", go);
        Scene.Add<Animator>("BalAnim", game.balAnimPanel);
        // This dialog is built under Scene.Prefabs and stored as a prefab, while the 2X dialog
        // sits directly under the game.
        var win = Scene.Add<DC1.WinDialogDC>("WinDialog", Scene.Prefabs);
        win.winTxt = Scene.Text("WinAmount", win.gameObject);
        win.winSingleTxt = Scene.Text("Single", win.gameObject);
        win.winDoubleTxt = Scene.Text("Double", win.gameObject);
        win.winTripleTxt = Scene.Text("Triple", win.gameObject);
        game.winDialogPrefab = win.gameObject;
        var dialog2X = Scene.Add<Windialog2X>("WinDialog2X", go);
        dialog2X.winTxt = Scene.Text("WinAmount", dialog2X.gameObject);
        dialog2X.powerTxt = Scene.Text("Power", dialog2X.gameObject);
        game.windialog2X = dialog2X.gameObject;
        return game;
    }

    /// <summary>
    /// Four group buttons: a row bets "0t".."3t", a column "t0".."t3".
    /// </summary>
    static Transform Groups(string name, GameObject parent, bool row)
    {
        var panel = Scene.Obj(name + "s", parent);
        for (int t = 0; t < 4; t++)
        {
            var g = Scene.Button(name + t, panel).gameObject.AddComponent<GroupButtonSC>();
            g.row = row;
            g.tab = t;
            // Each group covers four seats. Row2 lists "02", "12", "22" and "32", the seats whose
            // second digit is 2 (i = 2, 6, 10, 14). Col1 lists "10" to "13" (i = 4 to 7).
            g.ConnectButtons = new string[4];
            for (int i = 0; i < 4; i++)
            {
                g.ConnectButtons[i] = row ? i + "" + t : t + "" + i;
            }
        }
        return panel.transform;
    }

    static WheelSC Wheel(GameObject parent)
    {
        var wheel = Scene.Add<WheelSC>("Wheel", parent);
        // The outer and middle spinners have four positions each and are not kept in any field of
        // the wheel.
        Scene.Spinner("outerWheel", wheel.gameObject, 4);
        Scene.Spinner("midWheel", wheel.gameObject, 4);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        return wheel;
    }

    /// <summary>
    /// The highlight with its rings, frame and background.
    /// </summary>
    static HighLightSC Highlight(GameObject parent)
    {
        var highlight = Scene.Add<HighLightSC>("Highlight", parent);
        // The Text is created inside each ring object, and transform.parent climbs back to the
        // ring, which is what the field stores.
        highlight.outerHighlight = Scene.Text("OuterTxt", Scene.Obj("Outer", highlight.gameObject)).transform.parent.gameObject;
        highlight.midHighlight = Scene.Text("MidTxt", Scene.Obj("Mid", highlight.gameObject)).transform.parent.gameObject;
        highlight.innerHighlight = Scene.Text("InnerTxt", Scene.Obj("Inner", highlight.gameObject)).transform.parent.gameObject;
        // Unlike the STW2 highlight, the frame and background here are children of the highlight
        // itself.
        highlight.frame = Scene.Add<Animator>("Frame", highlight.gameObject).gameObject;
        highlight.HighLightBG = Scene.Image("HighLightBG", highlight.gameObject).gameObject;
        // The background starts hidden.
        highlight.HighLightBG.SetActive(false);
        return highlight;
    }
}
