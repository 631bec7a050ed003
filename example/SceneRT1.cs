/*
 * Builds the roulette screen's object tree under a given parent and puts the created objects into
 * the fields of a new GameR, its wheel and its win dialog. The 38 number spots come first, and
 * each is named by its index. Every group spot created after them lists the names of the number
 * spots it covers, so those names must stay "0".."37". Outside bets test each number 1..36 with a
 * predicate, so 0 and 37 belong to no outside bet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RT1;

/// <summary>
/// The roulette screen: the table of number spots "0".."36" and "37" (00) with the group spots
/// around them, chips, action buttons, the wheel and ball, the result tray, history and win dialog.
/// </summary>
public static class SceneRT1
{
    public static GameR Build(GameObject parent)
    {
        var game = Scene.Add<GameR>("RT1", parent);
        var go = game.gameObject;

        var table = Scene.Obj("Table", go);
        game.buttonContainer = Scene.Obj("Board", table).transform;
        // Index and name agree for every spot: BetButtons[17] is the spot named "17", and index 37
        // is the double zero.
        game.BetButtons = new Button[38];
        for (int i = 0; i < 38; i++)
        {
            game.BetButtons[i] = Spot<BetButton>(i.ToString(), game.buttonContainer.gameObject).GetComponent<Button>();
        }
        // Splits, streets, corners and six-lines of the 3-row layout (n, n+1, n+2 a column), the
        // 0-00 split and the five-number bet: each named after its numbers.
        Group(go, "0", "37");
        Group(go, "0", "37", "1", "2", "3");
        // n runs 1, 4, ..., 34, the first number of each of the twelve columns. For n = 1 the loop
        // adds "1-2-3", "1-2", "2-3", "1-4", "2-5", "3-6", "1-2-4-5", "2-3-5-6" and "1-2-3-4-5-6".
        for (int n = 1; n <= 34; n += 3)
        {
            Group(go, N(n), N(n + 1), N(n + 2));
            Group(go, N(n), N(n + 1));
            Group(go, N(n + 1), N(n + 2));
            // The last column has no column after it, so only its street and two splits are made.
            // Without the break, n + 3 would give 37, the double zero.
            if (n == 34) break;
            for (int r = 0; r < 3; r++) Group(go, N(n + r), N(n + r + 3));
            Group(go, N(n), N(n + 1), N(n + 3), N(n + 4));
            Group(go, N(n + 1), N(n + 2), N(n + 4), N(n + 5));
            Group(go, N(n), N(n + 1), N(n + 2), N(n + 3), N(n + 4), N(n + 5));
        }
        for (int i = 0; i < 3; i++)
        {
            // The lambda reads the loop variable i, which is one variable shared by all
            // iterations. It sees the right value only because Outside runs the predicate through
            // ToArray before the loop moves on. C1 + i and R1 + i need C1..C3 and R1..R3 to be
            // consecutive enum values. For the dozens, n = 12 gives 11 / 12 = 0, so "1st12"; n =
            // 13 gives 1, so "2nd12".
            Outside(go, new[] { "1st12", "2nd12", "3rd12" }[i], ButtonConnecter.GroupBetType.C1 + i, n => (n - 1) / 12 == i);
            // i = 0 matches n % 3 == 0 (3, 6, ..., 36), i = 1 matches 2 (2, 5, ..., 35), and i = 2
            // matches 1 (1, 4, ..., 34).
            Outside(go, "2to1-" + (i + 1), ButtonConnecter.GroupBetType.R1 + i, n => n % 3 == (3 - i) % 3);
        }
        // Red is read from the component right after it is added and compared as spot names, so
        // redButtonID must hold the numbers in the same text form that N produces.
        var red = new HashSet<string>(game.redButtonID);
        Outside(go, "1-18", ButtonConnecter.GroupBetType.FH, n => n <= 18);
        Outside(go, "19-36", ButtonConnecter.GroupBetType.SH, n => n > 18);
        Outside(go, "RED", ButtonConnecter.GroupBetType.RED, n => red.Contains(N(n)));
        // Black is every number 1..36 that is not listed as red.
        Outside(go, "BLACK", ButtonConnecter.GroupBetType.BLACK, n => !red.Contains(N(n)));
        Outside(go, "ODD", ButtonConnecter.GroupBetType.ODD, n => n % 2 == 1);
        Outside(go, "EVEN", ButtonConnecter.GroupBetType.EVEN, n => n % 2 == 0);
        game.winMarker = Scene.Image("WinMarker", table).gameObject;

        var chips = Scene.Obj("Chips", go);
        // Each chip component carries its stake in chips, and this order is the order of
        // selectedChip.
        int[] values = { 2, 5, 10, 20, 30, 40, 50, 100 };
        game.selectedChip = new BetChipRT[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<BetChipRT>();
            game.selectedChip[i].chips = values[i];
        }
        game.chipHightLight = Scene.Image("ChipHighLight", go).transform;

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.repeatBtn = Scene.Button("RepeatBtn", go);
        game.doubleBtn = Scene.Button("DoubleBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.refreshBtn = Scene.Button("RefreshBtn", go);
        game.muteBtn = Scene.Button("MuteBtn", go);
        Scene.Text("MuteTxt", game.muteBtn.gameObject).text = "Sound On";
        game.muteEnabled = Scene.Sprite("muteOn");
        game.muteDisabled = Scene.Sprite("muteOff");
        // The website button is wired to OpenUrl but is not kept in a field.
        Scene.Button("WebsiteBtn", go, game.OpenUrl);

        game.version = Scene.Text("Version", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.TimerTxt = Scene.Text("Timer", go);
        game.TimerImage = Scene.Image("TimerImage", go);
        game.TimerAnimImage = Scene.Image("TimerAnim", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.instructionPanel = Scene.Image("InstructionPanel", go).gameObject;
        game.txtInPlay = Scene.Text("InPlay", go);
        game.balanceTxt = Scene.Text("Balance", go);
        game.winNameText = Scene.Text("WinName", go);
        game.winText = Scene.Text("WinTxt", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.infoPanel = Scene.Info(go);

        var tray = Scene.Obj("WinTray", go);
        game.winNumberI = Scene.Image("WinNumber", tray);
        game.Result = Scene.Text("Result", Scene.Obj("ResultBox", tray));
        // One sprite per spot index, as many as BetButtons.
        game.winImages = Scene.Sprites("num", 38);
        game.powerspinImage = Scene.Image("PowerSpin", go);
        game.powerSpinImages = Scene.Sprites("power", 10);

        var history = Scene.Obj("History", go);
        game.gamePlayHis = new Text[10];
        for (int i = 0; i < 10; i++)
        {
            game.gamePlayHis[i] = Scene.Text("His" + i, history);
        }

        var wheel = game.wheel = Scene.Add<WheelR1>("Wheel", go);
        // Both spinners are given 38 positions, one per spot.
        game.spinWheelCtrl = Scene.Spinner("WheelCtrl", wheel.gameObject, 38).gameObject;
        wheel.ballTrack = Scene.Spinner("BallTrack", wheel.gameObject, 38);
        wheel.ballTrack.plus = false;
        wheel.ball = Scene.Image("Ball", wheel.ballTrack.gameObject).gameObject;

        game.winDialog = Scene.Add<WindialogR>("WinDialog", go);
        game.winDialog.winTxt = Scene.Text("WinAmount", game.winDialog.gameObject);
        return game;
    }

    static string N(int n) => n.ToString();

    /// <summary>A spot: a Button with the stake's Text as child 0.</summary>
    static T Spot<T>(string name, GameObject parent) where T : BetButton
    {
        var spot = Scene.Button(name, parent).gameObject.AddComponent<T>();
        Scene.Text("Amount", spot.gameObject);
        return spot;
    }

    static void Group(GameObject go, params string[] seats)
    {
        // The spot's name joins its seat names with "-", for example "1-2-4-5", and ConnectButtons
        // keeps those same seat names.
        Spot<ButtonConnecter>(string.Join("-", seats), go).ConnectButtons = seats;
    }

    static void Outside(GameObject go, string name, ButtonConnecter.GroupBetType type, System.Func<int, bool> covers)
    {
        var spot = Spot<ButtonConnecter>(name, go);
        spot._groupBetTypes = type;
        // Range(1, 36) fixes the candidates, so covers is never asked about 0 or 37, and the names
        // come out in ascending order.
        spot.ConnectButtons = Enumerable.Range(1, 36).Where(covers).Select(N).ToArray();
    }
}
