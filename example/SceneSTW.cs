/*
 * Builds the Spin-to-Win 2 and Spin-to-Win screens under a parent and assigns the created objects
 * to fields of each game component. Each screen makes one seat template under Scene.Prefabs and a
 * grid container, and does not build the ten seats itself. SceneSTW2.Wheel and SceneSTW2.Highlight
 * return GameObjects, so SceneSTW1 can reuse Highlight and fetch the component from it. SceneSTW1
 * builds its own wheel inline, because it needs STW1's wheel type.
 */
using UnityEngine;
using UnityEngine.UI;
using STW2;

/// <summary>
/// The Spin-to-Win 2 screen: ten digit seats, chips, the action and random buttons, the wheel,
/// its highlight, history and win dialog.
/// </summary>
public static class SceneSTW2
{
    public static GameSpin Build(GameObject parent)
    {
        var game = Scene.Add<GameSpin>("STW2", parent);
        var go = game.gameObject;

        // The seat template is an outlined button with an Animator and a ButtonSTW. It holds a
        // Label with its own Outline, an Amount text inside AmountBox, and a Chips container.
        var slot = Scene.Button("SlotPrefab", Scene.Prefabs).gameObject;
        slot.AddComponent<Animator>();
        slot.AddComponent<Outline>();
        var seat = slot.AddComponent<ButtonSTW>();
        Scene.Text("Label", slot).gameObject.AddComponent<Outline>();
        Scene.Text("Amount", Scene.Obj("AmountBox", slot));
        seat.ChipContainer = Scene.Obj("Chips", slot);
        // The chip image template sits under Scene.Prefabs, not inside the seat.
        seat.chipImage = Scene.Image("ChipImage", Scene.Prefabs).gameObject;
        game.singleBetSlotPrefab = slot;
        // A GridLayoutGroup arranges whatever children are placed in this container.
        game.singleBetContainer = Scene.Add<GridLayoutGroup>("BetContainer", go).gameObject;
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.oddsBtn = Scene.Button("OddsBtn", go);
        game.evensBtn = Scene.Button("EvensBtn", go);
        game.muteBtn = Scene.Button("MuteBtn", go);
        // The mute button is the one action button left out of this list, so it gets no hand
        // cursor.
        foreach (var button in new[] { game.clearBtn, game.rebetBtn, game.infoBtn, game.doubleUpBtn, game.oddsBtn, game.evensBtn })
        {
            button.gameObject.AddComponent<HandCursorButton>();
        }
        game.muteOn = Scene.Sprite("muteOn");
        game.muteOff = Scene.Sprite("muteOff");
        game.randSpritesDisabled = Scene.Sprite("randDisabled");
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // The names run Random2, Random4, Random6 and Random8.
            game.secLeftRandom[i] = Scene.Button("Random" + (2 * i + 2), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 1, 5, 10, 50, 100 };
        game.selectedChip = new BetChipSTW[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // The chip component is looked up by child index rather than taken from the created
            // image. This works only while Chips holds nothing but these images, in creation
            // order. ChipHighLight goes under go, so it does not shift the indices.
            Scene.Image("Chip" + values[i], chips);
            game.selectedChip[i] = chips.transform.GetChild(i).gameObject.AddComponent<BetChipSTW>();
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighLight = Scene.Image("ChipHighLight", go).gameObject;

        // Wheel and Highlight return the GameObject, not the component.
        game.wheel = Wheel(go);
        game.Result = Scene.Text("Result", go);
        game.highlight = Highlight(go);

        game.winTxt = Scene.Text("WinTxt", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.balanceTxt = Scene.Text("Balance", go);
        game.usernameTxt = Scene.Text("UserName", go);
        game.currentDateT = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.loadingBar = Scene.Image("TimerBar", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.instructionPanel = Scene.Add<InstructionPanel>("InstructionPanel", go);
        game.infoPanel = Scene.Info(go);

        var history = Scene.Obj("History", go);
        game.gamePlayHis = new GameObject[10];
        game.scoreCardColors = new Color[10];
        for (int i = 0; i < 10; i++)
        {
            var cell = Scene.Image("His" + i, history).gameObject;
            Scene.Text("Number", cell);
            Scene.Image("Badge", cell);
            game.gamePlayHis[i] = cell;
            // The red channel rises by 25 per cell: 0 for His0, 125 for His5 and 225 for His9, so
            // the byte cast never wraps.
            game.scoreCardColors[i] = new Color32((byte)(25 * i), 0, 0, 255);
        }

        // The dialog is built under the game itself, yet it is stored in winDialogPrefab.
        var dialog = Scene.Add<WindialogSTW>("WinDialog", go);
        dialog.gameObject.AddComponent<Animator>();
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        dialog.powerTxt = Scene.Text("Power", dialog.gameObject);
        game.winDialogPrefab = dialog.gameObject;
        return game;
    }

    /// <summary>
    /// The wheel: a digit wheel named "innerWheel", the centre wheel, coins and power badge.
    /// </summary>
    public static GameObject Wheel(GameObject parent)
    {
        var wheel = Scene.Add<WheelSTW>("Wheel", parent);
        // Ten positions, one per digit; this spinner is not kept in a field.
        Scene.Spinner("innerWheel", wheel.gameObject, 10);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        // CenterImage is a child of the centre wheel's object.
        Scene.Image("CenterImage", wheel.centerWheel);
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        return wheel.gameObject;
    }

    /// <summary>
    /// The highlight with its three rings; the frame and background lie outside it, since Reset
    /// hides the highlight itself.
    /// </summary>
    public static GameObject Highlight(GameObject parent)
    {
        var highlight = Scene.Add<HighlightSTW>("Highlight", parent);
        highlight.outerHighlight = Ring("Outer", highlight.gameObject);
        highlight.midHighlight = Ring("Mid", highlight.gameObject);
        highlight.innerHighlight = Ring("Inner", highlight.gameObject);
        highlight.frame = Scene.Add<Animator>("Frame", parent).gameObject;
        highlight.HighLightBG = Scene.Image("HighLightBG", parent).gameObject;
        // The background starts hidden.
        highlight.HighLightBG.SetActive(false);
        return highlight.gameObject;
    }

    /// <summary>
    /// A ring is an empty object with a single Text child named after it, for example "OuterTxt"
    /// inside "Outer".
    /// </summary>
    static GameObject Ring(string name, GameObject parent)
    {
        var ring = Scene.Obj(name, parent);
        Scene.Text(name + "Txt", ring);
        return ring;
    }
}

/// <summary>
/// The Spin-to-Win screen: as STW2's, with coloured seats and history, the balance animation, and
/// each seat's Button wired to its numberSelection.
/// </summary>
public static class SceneSTW1
{
    public static STW1.GameSpin Build(GameObject parent)
    {
        var game = Scene.Add<STW1.GameSpin>("STW1", parent);
        var go = game.gameObject;

        // The Button itself is kept because its onClick is wired to numberSelection on the seat
        // component of the same object.
        var slot = Scene.Button("SlotPrefab", Scene.Prefabs);
        var seat = slot.gameObject.AddComponent<STW1.ButtonSTW>();
        slot.onClick.AddListener(seat.numberSelection);
        // Here the Label sits inside a Face image, whereas the STW2 seat puts it straight under
        // the button.
        Scene.Text("Label", Scene.Image("Face", slot.gameObject).gameObject);
        Scene.Text("Amount", Scene.Obj("AmountBox", slot.gameObject));
        seat.ChipContainer = Scene.Obj("Chips", slot.gameObject);
        seat.chipImage = Scene.Image("ChipImage", Scene.Prefabs).gameObject;
        game.singleBetSlotPrefab = slot.gameObject;
        game.singleBetContainer = Scene.Add<GridLayoutGroup>("BetContainer", go).gameObject;
        game.betSlotInfoLayer = Scene.Obj("BetSlotInfoLayer", go);

        game.clearBtn = Scene.Button("ClearBtn", go);
        game.rebetBtn = Scene.Button("RebetBtn", go);
        game.infoBtn = Scene.Button("InfoBtn", go);
        game.doubleUpBtn = Scene.Button("DoubleBtn", go);
        game.oddsBtn = Scene.Button("OddsBtn", go);
        game.evensBtn = Scene.Button("EvensBtn", go);
        foreach (var button in new[] { game.clearBtn, game.rebetBtn, game.infoBtn, game.doubleUpBtn, game.oddsBtn, game.evensBtn })
        {
            button.gameObject.AddComponent<HandCursorButton>();
        }
        // Seat sprites and history sprites come in the same four colours.
        game.redSprite = Scene.Sprite("red");
        game.whiteSprite = Scene.Sprite("white");
        game.yellowSprite = Scene.Sprite("yellow");
        game.blackSprite = Scene.Sprite("black");
        game.redHisSprite = Scene.Sprite("redHis");
        game.whiteHisSprite = Scene.Sprite("whiteHis");
        game.yellowHisSprite = Scene.Sprite("yellowHis");
        game.blackHisSprite = Scene.Sprite("blackHis");
        game.randSpritesDisabled = Scene.Sprite("randDisabled");
        game.secLeftRandom = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            game.secLeftRandom[i] = Scene.Button("Random" + (2 * i + 2), go);
        }

        var chips = Scene.Obj("Chips", go);
        int[] values = { 1, 5, 10, 50, 100 };
        game.selectedChip = new STW1.BetChipSTW[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // Chips here are taken straight from the created images, so no child order is relied
            // on.
            game.selectedChip[i] = Scene.Image("Chip" + values[i], chips).gameObject.AddComponent<STW1.BetChipSTW>();
            game.selectedChip[i].chips = values[i];
        }
        game.chipHighLight = Scene.Image("ChipHighLight", go).gameObject;

        // The same layout as SceneSTW2.Wheel, built inline so that it can use STW1.WheelSTW.
        var wheel = Scene.Add<STW1.WheelSTW>("Wheel", go);
        Scene.Spinner("innerWheel", wheel.gameObject, 10);
        wheel.centerWheel = Scene.Add<Animator>("CenterWheel", wheel.gameObject).gameObject;
        Scene.Image("CenterImage", wheel.centerWheel);
        wheel.coinPSPrefab = Scene.Add<ParticleSystem>("CoinPS", Scene.Prefabs).gameObject;
        wheel.powerSpinImg = Scene.Image("PowerSpin", wheel.gameObject);
        wheel.powerValSprite = Scene.Sprites("power", 10);
        game.wheel = wheel;
        game.Result = Scene.Text("Result", go);
        // Reuses the STW2 highlight builder and fetches its HighlightSTW from the returned object.
        game.highlight = SceneSTW2.Highlight(go).GetComponent<HighlightSTW>();

        game.winTxt = Scene.Text("WinTxt", go);
        game.txtInPlay = Scene.Text("InPlay", go);
        game.txtTimer = Scene.Text("Timer", go);
        game.txtMsg = Scene.Text("Msg", go);
        game.txtRoomID = Scene.Text("RoomID", go);
        game.balanceTxt = Scene.Text("Balance", go);
        game.currentDateT = Scene.Text("DateTime", go);
        game.gameVersion = Scene.Text("Version", go);
        game.loadingBar = Scene.Image("TimerBar", go);
        game.ButtonBlocker = Scene.Image("ButtonBlocker", go);
        game.ButtonBlocker2 = Scene.Image("ButtonBlocker2", go);
        game.instructionPanel = Scene.Add<InstructionPanel>("InstructionPanel", go);
        game.infoPanel = Scene.Info(go);
        game.balAnimPanel = Scene.Obj("BalAnimPanel", go);
        // This animator object is named "BalanceAnim", while SC1 and TC1 use "BalAnim".
        Scene.Add<Animator>("BalanceAnim", game.balAnimPanel);

        // History cells match STW2's, but no colour table is filled.
        var history = Scene.Obj("History", go);
        game.gamePlayHis = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            var cell = Scene.Image("His" + i, history).gameObject;
            Scene.Text("Number", cell);
            Scene.Image("Badge", cell);
            game.gamePlayHis[i] = cell;
        }

        // The same dialog type and layout as on the STW2 screen.
        var dialog = Scene.Add<WindialogSTW>("WinDialog", go);
        dialog.gameObject.AddComponent<Animator>();
        dialog.winTxt = Scene.Text("WinAmount", dialog.gameObject);
        dialog.powerTxt = Scene.Text("Power", dialog.gameObject);
        game.winDialogPrefab = dialog.gameObject;
        return game;
    }
}
