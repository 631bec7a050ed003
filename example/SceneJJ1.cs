/*
 * Builds the Jolly Joker game under the given parent and fills the GameJoker fields it reads.
 * Nested loops over rank r 0..2 and suit s 0..3 lay out twelve live seats, each wired to its
 * ButtonJJ. Groups makes the suit and rank panels, and Ring makes each highlight ring with its
 * text. The wheel's 3-slot outer and 4-slot mid spinners give 3 × 4 = 12 combinations, one per
 * seat.
 */
using UnityEngine;
using UnityEngine.UI;
using JJ1;

/// <summary>
/// The Jolly Joker screen (rooms JJ1 and JJ2): twelve card seats "00".."23" (rank digit, suit
/// digit), the suit rows and rank columns, chips, the action and random buttons, the card wheel,
/// its highlight, history and dialogs.
/// </summary>
public static class SceneJJ1
{
    public static GameJoker Build(GameObject parent)
    {
        var game = Scene.Add<GameJoker>("Joker", parent);
        var go = game.gameObject;
        game.normalSprite = Scene.Sprite("normal");
        game.betSprite = Scene.Sprite("bet");
        game.winSprite = Scene.Sprite("win");
        game.BtnEnabled = Scene.Sprite("btnEnabled");
        game.randSpritesDisabled = Scene.Sprite("randDisabled");
        game.CardValueI = Scene.Sprites("value", 3);
        game.CardSuiteI = Scene.Sprites("suit", 4);

        // Each seat has three children before Init adds its value chip as child 3; child 0/2 is
        // JJ2's undo mark.
        game.betButtonContainer = Scene.Obj("Cards", go).transform;
        // The rank loop is outer, so seats are created as 00, 01, 02, 03, 10 … 23; a seat's
        // sibling index is 4 * r + s, e.g. seat "12" is child 6 of Cards.
        for (int r = 0; r < 3; r++)
        {
            for (int s = 0; s < 4; s++)
            {
                var seat = Scene.Button($"{r}{s}", game.betButtonContainer.gameObject);
                var card = Scene.Obj("Card", seat.gameObject);
                Scene.Image("Rank", card);
                Scene.Image("Suit", card);
                Scene.Image("Undo", card);
                Scene.Image("Glow", seat.gameObject);
                Scene.Image("Frame", seat.gameObject);
                seat.gameObject.AddComponent<Animator>();
                // ButtonJJ is added inside the AddListener call, so each click runs the new
                // component's numberSelection.
                seat.onClick.AddListener(seat.gameObject.AddComponent<ButtonJJ>().numberSelection);
            }
        }
        // Suit rows AH, AD, AC, AS get tab 0..3 and rank columns AK, AQ, AJ get tab 0..2, matching
        // the suit and rank digits in the seat names.
        game.rowButtonPanel = Groups("Suits", go, true, "AH", "AD", "AC", "AS");
        game.columnButtonPanel = Groups("Ranks", go, false, "AK", "AQ", "AJ");
        // The chip value template lives under Prefabs and has a "Label" text.
        game.chipVPrefab = Scene.Image("ChipV", Scene.Prefabs).gameObject;
        Scene.Text("Label", game.chipVPrefab);

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // 2 * i + 4 names the buttons Random4, Random6, Random8 and Random10.
            game.secLeftRandom[i] = Scene.Button("Random" + (2 * i + 4), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 10, 50, 100, 500, 1000 };
        game.selectedChip = new BetChipJJ[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<BetChipJJ>();
            // selectedChip[0] is the 10 chip and selectedChip[4] the 1000 chip.
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighlight = Scene.Image("ChipHighlight", go).transform;

        var wheel = Scene.Add<WheelJJ>("Wheel", go);
        // Three rank slots outside and four suit slots in the middle.
        Scene.Spinner("outerWheel", wheel.gameObject, 3);
        Scene.Spinner("midWheel", wheel.gameObject, 4);
        // This centre wheel gets no image child.
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        game.wheel = wheel;
        game.Result = Scene.Obj("Result", go).transform;
        // Here both the result value and the result suit are images.
        Scene.Image("ResultValue", game.Result.gameObject);
        Scene.Image("ResultSuit", game.Result.gameObject);

        // The frame and background lie outside the highlight, since Reset hides the highlight.
        game.highlight = Scene.Add<HighLightJJ>("Highlight", go);
        game.highlight.outerHighlight = Ring("Outer", game.highlight.gameObject);
        game.highlight.midHighlight = Ring("Mid", game.highlight.gameObject);
        game.highlight.innerHighlight = Ring("Inner", game.highlight.gameObject);
        game.highlight.frame = Scene.Add<Animator>("Frame", go).gameObject;
        game.highlight.HighLightBG = Scene.Image("HighLightBG", go).gameObject;
        // The highlight background starts hidden.
        game.highlight.HighLightBG.SetActive(false);

        game.txtInPlay = Scene.Text("InPlay", go);
        game.winTxt = Scene.Text("WinTxt", go);
        game.winNameTxt = Scene.Text("WinName", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.Balance = Scene.Text("Balance", go);
        game.currentDateT = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.timerImage = Scene.Image("TimerBar", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.playWinWI = Scene.Image("PlayWin", go);
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);
        // The win animation's end event calls AnimationEndE.DisableObject.
        game.scoreCadAnim = Scene.Add<Animator>("ScoreCardAnim", go).gameObject;
        game.scoreCadAnim.AddComponent<AnimationEndE>();
        game.balAnimPanel = Scene.Obj("BalanceAnimPanel", go);
        Scene.Add<Animator>("BalanceAnim", game.balAnimPanel);
        game.instructionPanel = Scene.Add<InstructionPanelJJ>("InstructionPanel", go);
        game.infoPanel = Scene.Info(go);

        var history = Scene.Obj("History", go);
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            var cell = Scene.Obj("His" + i, history);
            var card = Scene.Obj("Card", cell);
            Scene.Image("Value", card);
            Scene.Image("Suit", card);
            // The badge sits one level down, inside a "BadgeHolder".
            Scene.Image("Badge", Scene.Obj("BadgeHolder", cell));
            game.gamePlayHis[i] = cell.transform;
        }

        var dialog2X = Scene.Add<Windialog2X>("WinDialog2X", go);
        dialog2X.winTxt = Scene.Text("WinAmount", dialog2X.gameObject);
        dialog2X.powerTxt = Scene.Text("Power", dialog2X.gameObject);
        game.windialog2X = dialog2X.gameObject;
        // Reuses DC1's dialog type with only the amount text set; it is a template under Prefabs.
        var dialog = Scene.Add<DC1.WinDialogDC>("WinDialog", Scene.Prefabs);
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        game.winDialogPrefab = dialog.gameObject;
        return game;
    }

    /// <summary>
    /// A panel of group buttons: suit rows (tab = suit digit) or rank columns (tab = rank digit).
    /// </summary>
    static Transform Groups(string name, GameObject parent, bool row, params string[] keys)
    {
        var panel = Scene.Obj(name, parent);
        for (int i = 0; i < keys.Length; i++)
        {
            // The group entries are plain Images carrying GroupButtonJJ; no Button component is
            // added here.
            var group = Scene.Image(keys[i], panel).gameObject.AddComponent<GroupButtonJJ>();
            group.row = row;
            group.tab = i;
        }
        return panel.transform;
    }

    /// <summary>
    /// Returns the ring object, whose only child is the text "{name}Txt".
    /// </summary>
    static GameObject Ring(string name, GameObject parent)
    {
        var ring = Scene.Obj(name, parent);
        Scene.Text(name + "Txt", ring);
        return ring;
    }
}
