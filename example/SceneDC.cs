/*
 * Builds the Double Chance game under the given parent and fills the GameDC fields the game reads:
 * sprites, seat and info prefabs, containers, group, action, random and chip buttons, the wheel
 * and highlight, texts, history cells and dialogs. Templates go under Scene.Prefabs, which
 * Scene.Common must have created first, and everything live hangs under the "DC1" object. Wheel
 * and Highlight are helpers called from Build, and each returns the component Build stores.
 */
using UnityEngine;
using UnityEngine.UI;
using DC1;

/// <summary>
/// The Double Chance screen: ten single and a hundred double seats, the row and column buttons,
/// chips, the action and random buttons, the two-digit wheel, its highlight, history and dialogs.
/// </summary>
public static class SceneDC1
{
    public static GameDC Build(GameObject parent)
    {
        var game = Scene.Add<GameDC>("DC1", parent);
        var go = game.gameObject;
        game.redImg = Scene.Sprite("red");
        game.greenImg = Scene.Sprite("green");
        game.redSelectedImg = Scene.Sprite("redSelected");
        game.greenSelectedImg = Scene.Sprite("greenSelected");
        game.wonImg = Scene.Sprite("won");
        game.myNumberWonImg = Scene.Sprite("myNumberWon");

        // A single seat prefab: a button with a ButtonDC, an outlined "Label" text and an
        // "AmountBox" that holds an "Amount" text.
        var slot = Scene.Button("SlotPrefab", Scene.Prefabs).gameObject;
        slot.AddComponent<ButtonDC>();
        Scene.Text("Label", slot).gameObject.AddComponent<Outline>();
        Scene.Text("Amount", Scene.Obj("AmountBox", slot));
        // The chained assignment points both fields at the same object, so single and double seats
        // are cloned from one template.
        game.singleBetSlotPrefab = game.doubleBetSlotPrefab = slot;
        game.singleBetContainer = Scene.Obj("SingleBets", go);
        game.doubleBetContainer = Scene.Obj("DoubleBets", go);
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);
        game.betSlotInfoPrefab = Scene.Obj("BetSlotInfo", Scene.Prefabs);
        // The info prefab's three texts are told apart only by these names.
        foreach (var name in new[] { "NumberTxt", "PlayForTxt", "WinTxt" })
        {
            Scene.Text(name, game.betSlotInfoPrefab);
        }
        game.betSlotInfoRPrefab = Scene.Obj("BetSlotInfoR", Scene.Prefabs);
        game.totalPlayInfoPrefab = Scene.Obj("TotalPlayInfo", Scene.Prefabs);
        Scene.Text("WinTxt", game.totalPlayInfoPrefab);
        game.totalPlayInfoRPrefab = Scene.Obj("TotalPlayInfoR", Scene.Prefabs);
        Scene.Text("WinTxt", game.totalPlayInfoRPrefab);
        game.insuffBalanceBox = Scene.Obj("InsuffBalanceBox", go);
        Scene.Text("InsuffMsg", game.insuffBalanceBox);
        // The insufficient-balance box starts hidden.
        game.insuffBalanceBox.SetActive(false);

        // Row "+4" bets 40..49, column "+4" bets 04..94: the sign keeps the names apart from the seats.
        foreach (var row in new[] { true, false })
        {
            var groups = Scene.Obj(row ? "Rows" : "Cols", go);
            for (int i = 0; i < 10; i++)
            {
                // Each pass makes ten buttons "+0".."+9" under its own panel, so the two passes
                // give twenty group buttons, every one with section 2.
                var group = Scene.Button("+" + i, groups).gameObject.AddComponent<GroupBtnDC>();
                group.row = row;
                group.section = 2;
            }
        }

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.infoBtn.gameObject.AddComponent<Animator>();
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        // Seven disabled and eight enabled sprites, named randDisabled0.. and randEnabled0...
        game.randSpritesDisabled = Scene.Sprites("randDisabled", 7);
        game.randSpritesEnabled = Scene.Sprites("randEnabled", 8);
        int[] counts = { 5, 10, 15, 20, 25, 50, 75 };
        game.secLeftRandom = new Button[counts.Length];
        for (int i = 0; i < counts.Length; i++)
        {
            // secLeftRandom[i] pairs with counts[i], so index 3 is the "Random20" button.
            game.secLeftRandom[i] = Scene.Button("Random" + counts[i], go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 2, 5, 10, 50, 100, 500 };
        game.selectedChip = new BetChipDC[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<BetChipDC>();
            // The array follows the order of values, so selectedChip[0] is the 2 chip and
            // selectedChip[5] the 500 chip.
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighLight = Scene.Image("ChipHighLight", go).gameObject;

        game.wheel = Wheel(go);
        game.highlight = Highlight(go);
        game.Result = Scene.Text("Result", go);
        game.winTxt = Scene.Text("WinTxt", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.balanceTxt = Scene.Text("Balance", go);
        game.nextSpin = Scene.Text("NextSpin", go);
        game.currentDate = Scene.Text("Date", go);
        game.currentTime = Scene.Text("Time", go);
        game.gameVersion = Scene.Text("Version", go);
        game.timerBg = Scene.Image("TimerBar", go);
        game.leftTxt = Scene.Image("LeftTxt", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.balAnimPanel = Scene.Obj("BalAnimPanel", go);
        Scene.Add<Animator>("BalAnim", game.balAnimPanel);
        game.infoPanel = Scene.Info(go);

        var history = Scene.Obj("History", go);
        // Twelve history slots: text "His{i}" pairs by index with image "HisBonus{i}".
        game.gamePlayHis = new Text[12];
        game.hisBonusImg = new Image[12];
        for (int i = 0; i < 12; i++)
        {
            game.gamePlayHis[i] = Scene.Text("His" + i, history);
            game.hisBonusImg[i] = Scene.Image("HisBonus" + i, history);
        }

        // The win dialog is a template under the inactive holder and runs only as clones. The 2X
        // dialog sits live under the game object and is left active.
        var dialog = Scene.Add<WinDialogDC>("WinDialogDC", Scene.Prefabs);
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        dialog.winSingleTxt = Scene.Text("SingleWin", dialog.gameObject);
        dialog.winDoubleTxt = Scene.Text("DoubleWin", dialog.gameObject);
        game.winDialogPrefab = dialog.gameObject;
        var dialog2X = Scene.Add<Windialog2X>("WinDialog2X", go);
        dialog2X.winTxt = Scene.Text("WinAmount", dialog2X.gameObject);
        dialog2X.powerTxt = Scene.Text("Power", dialog2X.gameObject);
        game.windialog2X = dialog2X.gameObject;
        return game;
    }

    /// <summary>
    /// The wheel: digit wheels "midWheel" and "innerWheel", the centre wheel (with InnerDC), coins
    /// and power badge.
    /// </summary>
    static WheelDC Wheel(GameObject parent)
    {
        var wheel = Scene.Add<WheelDC>("Wheel", parent);
        // Both digit wheels get ten slots, so slot i is digit i on each and the pair covers 10 ×
        // 10 = 100 results.
        Scene.Spinner("midWheel", wheel.gameObject, 10);
        Scene.Spinner("innerWheel", wheel.gameObject, 10);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        // InnerDC goes on the centre wheel object beside its Animator, which also gets a
        // "CenterImage" child.
        wheel.centerWheel.AddComponent<InnerDC>();
        Scene.Image("CenterImage", wheel.centerWheel);
        // The coin particle system is a template under Prefabs.
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        // Ten power sprites, power0..power9.
        wheel.powerValSprite = Scene.Sprites("power", 10);
        return wheel;
    }

    static HighlightDC Highlight(GameObject parent)
    {
        var highlight = Scene.Add<HighlightDC>("Highlight", parent);
        // The highlight carries its own Animator.
        highlight.gameObject.AddComponent<Animator>();
        foreach (var name in new[] { "Outer", "Mid", "Inner" })
        {
            Scene.Text(name + "Txt", Scene.Obj(name, highlight.gameObject));
        }
        // GetChild(0..2) depends on the creation order just above (Outer, Mid, Inner); a child
        // added before them would shift these indices.
        highlight.outerHighlight = highlight.transform.GetChild(0).gameObject;
        highlight.midHighlight = highlight.transform.GetChild(1).gameObject;
        highlight.innerHighlight = highlight.transform.GetChild(2).gameObject;
        // The frame is created on the parent, as a sibling of the highlight rather than inside it.
        highlight.frame = Scene.Add<Animator>("Frame", parent).gameObject;
        return highlight;
    }
}
