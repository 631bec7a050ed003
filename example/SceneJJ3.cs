/*
 * Builds the Jolly Joker 3 game under the given parent, inactive, and fills the GameJoker fields
 * it reads. Seats are first stored in a 3×4 grid, then a second pass links each one to its
 * arrow-key neighbours. The EventSystem is put on Scene.Root and Scene.UI is switched to keyboard
 * input, so Scene.Common must run before Build or Scene.UI is null here. Groups, Wheel, Highlight
 * and Ring are helpers Build calls, each returning an object it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using JJ3;

/// <summary>
/// The Jolly Joker 3 screen: the 3×4 card seats "rs" (rank r, suit s), the rank and suit group
/// buttons, chips, action and random buttons, the two wheels, result, history and win dialog.
/// Keys drive it too: the EventSystem starts on seat "00", whose neighbours the arrows bet on.
/// </summary>
public static class SceneJJ3
{
    public static GameJoker Build(GameObject parent)
    {
        var game = Scene.Add<GameJoker>("JJ3", parent);
        var go = game.gameObject;
        go.SetActive(false);  // until UIManager.ShowGame, so Start reads the logged-in user
        // Set while the object is still inactive, before its Start can run.
        game.totalGameTime = 60;
        game.gameIDMark = "JJ";

        var chipV = Scene.Image("ChipV", Scene.Prefabs).gameObject;
        Scene.Text("Value", chipV);
        Scene.Text("Label", chipV);
        game.chipVPrefab = chipV;

        game.normalSprite = Scene.Sprite("normal");
        game.betSprite = Scene.Sprite("bet");
        game.wonPlayWinBG = Scene.Sprite("wonPlayWin");
        game.normalPlayWinBG = Scene.Sprite("playWin");
        game.BtnEnabled = Scene.Sprite("btnEnabled");
        game.randSpritesDisabled = Scene.Sprite("randDisabled");
        game.CardValueI = Scene.Sprites("value", 3);
        game.CardSuiteI = Scene.Sprites("suit", 4);

        var cards = Scene.Obj("Cards", go);
        game.betButtonContainer = cards.transform;
        var grid = new Button[3, 4];
        for (int r = 0; r < 3; r++)
        {
            for (int s = 0; s < 4; s++)
            {
                // The grid keeps every seat so the next pass can link neighbours; the name joins
                // the digits, e.g. r = 2, s = 1 gives "21".
                var seat = grid[r, s] = Scene.Button("" + r + s, cards);
                var jj = seat.gameObject.AddComponent<ButtonJJ>();
                // Each seat carries an "Input" field and a "Card" image with its own Animator and
                // SpriteChangeJJ.
                jj.inputField = Scene.Add<InputField>("Input", seat.gameObject);
                var card = Scene.Image("Card", seat.gameObject).gameObject;
                card.AddComponent<Animator>();
                card.AddComponent<SpriteChangeJJ>();
                seat.onClick.AddListener(jj.numberSelection);
            }
        }
        // Linking needs a second pass because a neighbour must exist before it can be referenced.
        // For example, grid[1,2] ("12") gets left "11", right "13", up "02" and down "22". Edge
        // seats get null, so "03" has no right neighbour and "23" no down neighbour.
        for (int r = 0; r < 3; r++)
        {
            for (int s = 0; s < 4; s++)
            {
                grid[r, s].selectOnLeft = s > 0 ? grid[r, s - 1] : null;
                grid[r, s].selectOnRight = s < 3 ? grid[r, s + 1] : null;
                grid[r, s].selectOnUp = r > 0 ? grid[r - 1, s] : null;
                grid[r, s].selectOnDown = r < 2 ? grid[r + 1, s] : null;
            }
        }
        // The EventSystem is placed on the scene root, not under the game, and starts with seat
        // "00" selected.
        var events = Scene.Add<EventSystem>("EventSystem", Scene.Root);
        events.currentSelectedGameObject = grid[0, 0].gameObject;
        Scene.UI.inputType = InputType.Keyboard;

        // Groups returns the panel object, and its transform is what GameJoker stores.
        game.rowButtonPanel = Groups("SuitGroups", go, new[] { "AH", "AD", "AC", "AS" }, true).transform;
        game.columnButtonPanel = Groups("RankGroups", go, new[] { "AK", "AQ", "AJ" }, false).transform;

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.betButton = Scene.Button("BetBtn", go);
        game.closeBtn = Scene.Button("GameCloseBtn", go);
        game.closeTabBtn = Scene.Button("CloseTabBtn", go);
        // The pay slip button is wired straight to SendPaySlipRequest and is not kept in any
        // field.
        Scene.Button("PaySlipBtn", go, game.SendPaySlipRequest);
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            game.secLeftRandom[i] = Scene.Button("Random" + (2 * i + 4), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 1, 5, 10, 50, 100, 500 };
        game.selectedChip = new HoverButton[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // The chips here are HoverButtons valued 1 through 500, in the order of values.
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<HoverButton>();
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighlight = Scene.Image("ChipHighlight", go).transform;

        // Wheel and Highlight return GameObjects, not components.
        game.wheel = Wheel(go);
        game.Result = Scene.Obj("Result", go).transform;
        Scene.Image("Value", game.Result.gameObject);
        Scene.Image("Suit", game.Result.gameObject);
        game.highlight = Highlight(go);

        game.winTxt = Scene.Text("WinTxt", go);
        game.winNameTxt = Scene.Text("WinName", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("TimerTxt", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.WintxtMsg = Scene.Text("WinMsg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.drawTime = Scene.Text("DrawTime", go);
        game.Balance = Scene.Text("Balance", go);
        game.UserName = Scene.Text("UserName", go);
        game.currentDate = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.playWinWI = Scene.Image("PlayWin", go);
        var timer = Scene.Add<Timer>("TimerImage", go);
        timer.timerImage = timer.gameObject.AddComponent<Image>();
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.loadingPanel = Scene.Obj("LoadingPanel", go);
        game.balanceAnim = Scene.Obj("BalanceAnim", go);
        // The score card here is a plain hidden object with no Animator.
        game.scoreCadAnim = Scene.Obj("ScoreCard", go);
        game.scoreCadAnim.SetActive(false);
        game.minBetPopUp = Scene.Obj("MinBetPopUp", go);
        game.infoPanel = Scene.Info(go);

        var history = Scene.Obj("History", go);
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            var cell = Scene.Obj("His" + i, history);
            // The history cell's Value, Suit and Badge images and its Time text sit directly in
            // the cell.
            Scene.Image("Value", cell);
            Scene.Image("Suit", cell);
            Scene.Image("Badge", cell);
            Scene.Text("Time", cell);
            game.gamePlayHis[i] = cell.transform;
        }

        // The win dialog is live under the game and starts hidden, rather than being cloned from a
        // template.
        var dialog = Scene.Add<Windialog2X>("WinDialog", go);
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        dialog.powerTxt = Scene.Text("Power", dialog.gameObject);
        dialog.gameObject.SetActive(false);
        game.winDialog = dialog.gameObject;
        return game;
    }

    /// <summary>
    /// Group buttons by key: a suit group (row) covers ranks 0–2 of suit i, a rank group ranks i's four suits.
    /// </summary>
    static GameObject Groups(string name, GameObject parent, string[] keys, bool row)
    {
        var panel = Scene.Obj(name, parent);
        for (int i = 0; i < keys.Length; i++)
        {
            var group = Scene.Button(keys[i], panel).gameObject.AddComponent<GroupButtonJJ>();
            group.row = row;
            group.tab = i;
            // A suit group gets three seat names "{j}{i}", and a rank group gets four "{i}{j}". AD
            // (i = 1) lists "01", "11", "21"; AQ (i = 1) lists "10", "11", "12", "13".
            group.ConnectButtons = new string[row ? 3 : 4];
            for (int j = 0; j < group.ConnectButtons.Length; j++)
            {
                group.ConnectButtons[j] = row ? "" + j + i : "" + i + j;
            }
        }
        return panel;
    }

    /// <summary>
    /// The wheels: "outerWheel" of the 3 ranks, "midWheel" of the 4 suits, the centre, coins and power badge.
    /// </summary>
    static GameObject Wheel(GameObject parent)
    {
        var wheel = Scene.Add<WheelJJ>("Wheel", parent);
        // Three rank slots outside and four suit slots in the middle, one combination per seat.
        Scene.Spinner("outerWheel", wheel.gameObject, 3);
        Scene.Spinner("midWheel", wheel.gameObject, 4);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        // The coin particle template goes under Prefabs, so only its clones run.
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        return wheel.gameObject;
    }

    static GameObject Highlight(GameObject parent)
    {
        var highlight = Scene.Add<HighLightJJ>("Highlight", parent);
        highlight.outerHighlight = Ring("Outer", highlight.gameObject);
        highlight.midHighlight = Ring("Mid", highlight.gameObject);
        highlight.innerHighlight = Ring("Inner", highlight.gameObject);
        highlight.frame = Scene.Add<Animator>("Frame", parent).gameObject;
        // The background is created on the parent, outside the highlight, and starts hidden.
        highlight.HighLightBG = Scene.Image("HighLightBG", parent).gameObject;
        highlight.HighLightBG.SetActive(false);
        return highlight.gameObject;
    }

    static GameObject Ring(string name, GameObject parent)
    {
        // Returns the ring object, whose only child is the text "{name}Txt".
        var ring = Scene.Obj(name, parent);
        Scene.Text(name + "Txt", ring);
        return ring;
    }
}
