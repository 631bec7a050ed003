/*
 * Builds the 52 Cards game under the given parent and fills the Game52C fields it reads. The card,
 * win dialog and coin particle templates go under Scene.Prefabs, which Scene.Common must have
 * created; the rest lives under "FC1". The wheel pairs a 13-slot outer spinner with a 4-slot mid
 * spinner, so 13 × 4 = 52 combinations, one per card. Highlight builds the ring object that Build
 * stores.
 */
using UnityEngine;
using UnityEngine.UI;
using FC1;

/// <summary>
/// The 52 Cards screen: the card seat prefab (Init lays out the 52 cards), chips, the action and
/// random buttons, the two wheels, result, history and win dialogs.
/// </summary>
public static class SceneFC1
{
    public static Game52C Build(GameObject parent)
    {
        var game = Scene.Add<Game52C>("FC1", parent);
        var go = game.gameObject;

        // The card template is a button with an Animator and Button52C, a "Suit" image, a "Value"
        // text and a "ValueChip" image holding an "Amount" text.
        var card = Scene.Button("CardPrefab", Scene.Prefabs).gameObject;
        card.AddComponent<Animator>();
        var seat = card.AddComponent<Button52C>();
        seat.suiteImg = Scene.Image("Suit", card);
        seat.valueTxt = Scene.Text("Value", card);
        seat.valueChipG = Scene.Image("ValueChip", card).gameObject;
        Scene.Text("Amount", seat.valueChipG);
        game.buttonPrefab = card;
        game.betButtonContainer = Scene.Obj("Cards", go).transform;
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);
        // Four suit sprites, suit0..suit3.
        game.CardSuiteI = Scene.Sprites("suit", 4);

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.BtnEnabled = Scene.Sprite("btnEnabled");
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // 5 * i + 5 names the buttons Random5, Random10, Random15 and Random20 for i = 0..3.
            game.secLeftRandom[i] = Scene.Button("Random" + (5 * i + 5), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 10, 50, 100, 500, 1000 };
        game.selectedChip = new BetChipFC[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<BetChipFC>();
            // The array follows the order of values: selectedChip[0] is 10 and selectedChip[4] is
            // 1000.
            game.selectedChip[i].chips = values[i];
        }
        // Unlike in Double Chance, the chip highlight is a child of the Chips panel, beside the
        // chips.
        game.chipHighlight = Scene.Image("ChipHighlight", chips).transform;

        var wheel = Scene.Add<Wheel52C>("Wheel", go);
        Scene.Spinner("outerWheel", wheel.gameObject, 13);
        Scene.Spinner("midWheel", wheel.gameObject, 4);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        Scene.Image("CenterImage", wheel.centerWheel);
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        // Five power sprites, power0..power4.
        wheel.powerValSprite = Scene.Sprites("power", 5);
        game.wheel = wheel;
        // Result is a bare transform; its "ResultValue" text and "ResultSuit" image are added as
        // children.
        game.Result = Scene.Obj("Result", go).transform;
        Scene.Text("ResultValue", game.Result.gameObject);
        Scene.Image("ResultSuit", game.Result.gameObject);
        game.highlight = Highlight(go);

        game.playWinWI = Scene.Image("PlayWin", go);
        game.normalPlayWinBG = Scene.Sprite("playWinNormal");
        game.wonPlayWinBG = Scene.Sprite("playWinWon");
        game.winTxt = Scene.Text("WinTxt", go);
        game.winNameTxt = Scene.Text("WinName", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.Balance = Scene.Text("Balance", go);
        game.currentDateT = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.instructionPanel = Scene.Add<InstructionPanelFC>("InstructionPanel", go);
        game.infoPanel = Scene.Info(go);
        game.balAnimPanel = Scene.Obj("BalAnimPanel", go);
        Scene.Add<Animator>("BalanceAnim", game.balAnimPanel);
        var timer = Scene.Add<Timer>("TimerImage", go);
        // The Timer's image goes on the Timer's own object, not on a child.
        timer.timerImage = timer.gameObject.AddComponent<Image>();

        var history = Scene.Obj("History", go);
        game.gamePlayHis = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            // Each cell holds a "Card" child with a Value text and a Suit image, plus a Badge
            // image directly in the cell; gamePlayHis keeps the cell's transform.
            var cell = Scene.Obj("His" + i, history);
            var face = Scene.Obj("Card", cell);
            Scene.Text("Value", face);
            Scene.Image("Suit", face);
            Scene.Image("Badge", cell);
            game.gamePlayHis[i] = cell.transform;
        }

        // Reuses DC1's dialog type and also sets its winTripleTxt; it lives under Prefabs, so only
        // clones run.
        var dialog = Scene.Add<DC1.WinDialogDC>("WinDialog", Scene.Prefabs);
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        dialog.winSingleTxt = Scene.Text("WinSingle", dialog.gameObject);
        dialog.winDoubleTxt = Scene.Text("WinDouble", dialog.gameObject);
        dialog.winTripleTxt = Scene.Text("WinTriple", dialog.gameObject);
        game.winDialogPrefab = dialog.gameObject;
        var dialog2X = Scene.Add<Windialog2X>("WinDialog2X", go);
        // The 2X dialog's amount text is named "WinAmount2X", unlike the template's "WinAmount".
        dialog2X.winTxt = Scene.Text("WinAmount2X", dialog2X.gameObject);
        dialog2X.powerTxt = Scene.Text("Power", dialog2X.gameObject);
        game.windialog2X = dialog2X.gameObject;
        return game;
    }

    /// <summary>
    /// The highlight with its three rings; the frame lies outside it, since Reset hides the
    /// highlight itself.
    /// </summary>
    static HighLightFC Highlight(GameObject parent)
    {
        var highlight = Scene.Add<HighLightFC>("Highlight", parent);
        foreach (string ring in new[] { "Outer", "Mid", "Inner" })
        {
            Scene.Text(ring + "Txt", Scene.Obj(ring, highlight.gameObject));
        }
        // These indices follow the loop's creation order: Outer is child 0, Mid 1 and Inner 2.
        highlight.outerHighlight = highlight.transform.GetChild(0).gameObject;
        highlight.midHighlight = highlight.transform.GetChild(1).gameObject;
        highlight.innerHighlight = highlight.transform.GetChild(2).gameObject;
        highlight.frame = Scene.Add<Animator>("Frame", parent).gameObject;
        return highlight;
    }
}
