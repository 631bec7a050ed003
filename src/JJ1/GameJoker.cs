/*
 * Runs one betting table for a wheel game. It takes server events through the GameCentre methods
 * and stages the player's bets locally in seatBetDict and groupBetDict. While staging, it debits
 * balance and credits inPlay on the client side, checks each bet against balance and table limits,
 * and sends the whole staged set in one "bet" extension request when the stop-betting event
 * arrives. After the lucky-number event it waits for the countdown to reach zero, spins the
 * wheels, reveals the two-digit result, highlights wins and redraws the spin history. Init must
 * run before any bet, clear or reset call because it creates the four bet dictionaries, and Start
 * must run before random bets because it fills the section slot lists.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtils;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Aptitude;

namespace JJ1
{
    /// <summary>
    /// The MonoBehaviour that implements GameCentre for the JJ variants; most branches switch on
    /// UIManager.Instance.gameType, so one component serves JJ1, JJ2 and JJ3 with small layout
    /// differences.
    /// </summary>
    public class GameJoker : MonoBehaviour, GameCentre
    {
        public GameObject betSlotInfoLayer;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Sprite BtnEnabled;
        /// <summary>
        /// Wheel root; Init looks up its "outerWheel" and "midWheel" children by name, so renaming
        /// them in the scene breaks Init with a null reference.
        /// </summary>
        public WheelJJ wheel;
        public HighLightJJ highlight;
        Animator infoAnimator;
        public Text txtInPlay;
        public Text winTxt;
        public Text winNameTxt;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        /// <summary>
        /// Full-screen input blockers, shown when betting closes and hidden when it opens;
        /// EnableBlocker and HighlightWonNumber treat ButtonBlocker2 as optional, but UpdateMsg
        /// uses it without a null check.
        /// </summary>
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Transform Result;
        public GameObject scoreCadAnim;
        public Transform[] gamePlayHis;
        /// <summary>
        /// Sprites indexed directly by a result digit (second digit here, first digit in
        /// CardValueI), so each array needs an entry for every digit 0 to 9 that the server can
        /// send.
        /// </summary>
        public Sprite[] CardSuiteI;
        public Sprite[] CardValueI;
        public Sprite normalSprite;
        public Sprite betSprite;
        public Sprite winSprite;
        public Image playWinWI;
        public Text Balance;
        public InstructionPanelJJ instructionPanel;
        public Transform chipHighlight;
        /// <summary>
        /// Chip choices; element 0 is the default chip that Init and Reset load into curChip.
        /// </summary>
        public BetChipJJ[] selectedChip;
        /// <summary>
        /// Random-bet buttons for section 4, paired by index with randBetChips in initRandomBetUI.
        /// </summary>
        public Button[] secLeftRandom;
        public Sprite randSpritesDisabled;
        public bool FirstGame = false;
        public GameObject chipVPrefab;
        public Transform rowButtonPanel,columnButtonPanel;
        public Transform betButtonContainer;
        public GameObject winDialogPrefab;
        public GameObject windialog2X;
        [HideInInspector]
        public GameObject spinWheelCtrl0;
        [HideInInspector]
        public SpinWheelnew spinScriptCS0;
        [HideInInspector]
        public GameObject spinWheelCtrl1;
        [HideInInspector]
        public SpinWheelnew spinScriptCS1;
        public InfoPanel infoPanel;
        public GameObject betChipPrefab;
        public Text currentDateT;
        public Text gameVersion;
        public Image timerImage; //timer bar
        public GameObject balAnimPanel;
        /// <summary>
        /// Static, so every instance of this class shares these lists; clrAction and DisablePlay
        /// walk them to reset or lock every bet button.
        /// </summary>
        public static List<ButtonJJ> betButtons = new();
        public static List<GroupButtonJJ> grpButtons = new();
        /// <summary>
        /// initRandomBetUI reads randBetChips[i] for each button i, so this array must have at
        /// least as many entries as secLeftRandom has buttons.
        /// </summary>
        int[] randBetChips = {4,6,8,10}; //chips needed to place for random bet for each section

        /// <summary>
        /// Gate for every Send* bet method: true while bets may be staged, false from five seconds
        /// left until the next reset.
        /// </summary>
        bool playstatus;
        /// <summary>
        /// Keeps the StartCountdown loop alive; cleared when the timer hits zero or StopGame runs.
        /// </summary>
        bool gameStarted;

        #region GameInit

        string rules;
        /// <summary>
        /// Per-seat caps used by SendRandomBetRequest and the default branch of ValidateSingleBet,
        /// chosen by seat key length (1, 2 or 3 characters).
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit; // 0XX-9XX
        /// <summary>
        /// Handle to the running countdown, kept so UpdateResetResponse can stop the old loop
        /// before starting a new one.
        /// </summary>
        IEnumerator countdownTimerCo;
        /// <summary>
        /// Handle to the pending WaitForGameOver, so a later lucky response replaces an earlier one
        /// instead of spinning twice.
        /// </summary>
        IEnumerator waitForGame;
        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        readonly object lock_ = new();
        /// <summary>
        /// Key is the entry's position in the server's history list; the same number selects the
        /// gamePlayHis slot it is drawn into, and entry 0 sets the wheels' resting position on
        /// init.
        /// </summary>
        Dictionary<int, SpinHistory> spinHistoryDict = new();

        //initial bet placeholders
        public List<string> section1Slots = new(); //0-9
        /// <summary>
        /// Filled once by the InitSec*BetSlots methods in Start; GenRandomBet and ValidateRandBet
        /// copy these lists before removing picks, so the originals stay intact.
        /// </summary>
        public List<string> section2Slots = new(); //00-99
        public List<string> section3Slots = new(); //000-999
        public List<string> section4Slots = new();
        public List<string> section5Slots = new();
        public List<string> section6Slots = new();

        /// <summary>
        /// Returns null when no Result transform is assigned instead of throwing.
        /// </summary>
        public Transform GetResult()
        {
            Transform resultTransform = null;
            if (Result)
            {
                resultTransform = Result.transform;
            }

            return resultTransform;
        }

        /// <summary>
        /// Created in Init from winDialogPrefab and kept for the life of the component.
        /// </summary>
        public GameObject winDialog
        {
            get;
            set;
        }
        public int singleBetWinChips
        {
            get;
            set;
        }
        public int doubleBetWinChips
        {
            get;
            set;
        }
        /// <summary>
        /// Reset to zero and then set to the round's total win in HighlightWonNumber; ShowWinDialog
        /// reads it to fill the power-spin win dialog.
        /// </summary>
        public int totalBetWinChips
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// The six slot lists must be filled before any random bet, since the random-bet code
        /// indexes into them; FirstGame starts true and is cleared by the first reset.
        /// </summary>
        void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();

            gameVersion.gameObject.SetActive(false);
            FirstGame = true;
            UpdateGameVersion();
        }

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        void Update()
        {
            // Rewritten every frame with day-month-year and a 12-hour clock with AM/PM marker.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }
        #region  GameCentre Interface implementation.
        /// <summary>
        /// Must run before any bet or reset handler, since those read and write the four
        /// dictionaries created here; listeners are added, not replaced, so every extra call adds
        /// another handler per button.
        /// </summary>
        public void Init(string rName)
        {
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            infoPanel.EnablePanel(false);

            clearBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                DoubleBtnPressed();
            });
            infoBtn.onClick.AddListener(() => {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                InfoBtnPressed();
            });
            // Clear, double and repeat start disabled; they are turned on by staging bets, by
            // reset (repeat) or by the button code elsewhere.
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            ResetHighlight();
            highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();
            // Selects the first chip both logically and visually, matching what Reset restores
            // later.
            selectedChip[0].selected = true;
            chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
            curChip = selectedChip[0].chips;
            // The section number 4 is fixed here, so every left-side random button bets into
            // section4Slots.
            initRandomBetUI(secLeftRandom, randBetChips, 4);

            // Cached wheel scripts; UpdateInitResponse and StartWheelRotation drive them through
            // temp and the rotation calls.
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject; //outer wheel control
            spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

            // Each row group button gets a value chip labelled "Play"; the chip image has alpha 0
            // so only its text shows, and JJ2 and JJ3 hide the chip entirely.
            for (int i = 0; i < rowButtonPanel.childCount; i++)
            {
                GameObject valueU = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
                valueU.transform.localPosition = new Vector3(0, 0);
                rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = valueU;
                valueU.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueU.transform.GetChild(0).GetComponent<Text>().text = "Play";
                valueU.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ3:
                    case GameType.GameJJ2:

                        valueU.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        valueU.SetActive(false);

                        break;
                }
            }

            // Same as the row loop, with the chip offset to (17.5, -7.5) inside each column
            // button.
            for (int i = 0; i < columnButtonPanel.childCount; i++)
            {
                GameObject valueU = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
                columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = valueU;
                valueU.transform.localPosition = new Vector3(17.5f, -7.5f);
                valueU.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueU.transform.GetChild(0).GetComponent<Text>().text = "Play";
                valueU.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ3:
                    case GameType.GameJJ2:

                        valueU.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        valueU.SetActive(false);

                        break;
                }
            }

            // Bet buttons get their value chip offset per variant; the "Play" label is written
            // after the switch, so in JJ3 the chip is inactive but its text still reads "Play".
            for (int i = 0; i < betButtonContainer.childCount; i++)
            {
                GameObject valueU = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));

                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ2:
                        valueU.transform.localPosition = new Vector3(1.26f, -20);
                        break;
                    case GameType.GameJJ3:
                        valueU.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        valueU.SetActive(false);
                        break;
                    case GameType.GameJJ1:
                        valueU.transform.localPosition = new Vector3(0, -20);
                        break;
                }
                betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = valueU;
                valueU.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueU.transform.GetChild(0).GetComponent<Text>().text = "Play";
            }

            // SetParent keeps the world scale by default, so the scale is set back to 1 after
            // parenting under betSlotInfoLayer.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1f, 1f, 1f);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

            scoreCadAnim.SetActive(false);
        }

        public void ResetHighlight()
        {
            highlight.Reset();
        }

        /// <summary>
        /// Shows the first digit through CardValueI and the second through CardSuiteI; for "73"
        /// that is CardValueI[7] and CardSuiteI[3]. An empty string hides both images, as
        /// StartWheelRotation does before a spin.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                Result.GetChild(0).GetComponent<Image>().enabled = true;
                Result.GetChild(1).GetComponent<Image>().enabled = true;

                // Needs at least two characters, each a decimal digit, or int.Parse or Substring
                // throws.
                int firstCard = int.Parse(number.Substring(0, 1));
                int secCard = int.Parse(number.Substring(1, 1));

                Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[firstCard];
                Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[secCard];
            }
            else
            {
                Result.GetChild(0).GetComponent<Image>().enabled = false;
                Result.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }

        /// <summary>
        /// The loop copies secRandBetChips[i] into a local so each lambda captures its own value;
        /// with the default arrays, button 2 calls RandBet(4, 8).
        /// </summary>
        void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                randButtons[i].onClick.AddListener(() => RandBet(section, randomChip));
            }
        }

        /// <summary>
        /// FindObjectsOfType scans the loaded scene on every call, so this reaches every active
        /// GroupButtonJJ, not only those in grpButtons.
        /// </summary>
        public void ClearGroupButtonValue()
        {
            GroupButtonJJ[] gbJJ = FindObjectsOfType<GroupButtonJJ>();
            foreach (GroupButtonJJ g in gbJJ)
            {
                g.clearV();
            }
        }
        public void UpdateTotalBalanceGroup()
        {
            GroupButtonJJ[] gbJJ = FindObjectsOfType<GroupButtonJJ>();
            foreach (GroupButtonJJ g in gbJJ)
            {
                g.UpdateTotalAmount();
            }
        }

        /// <summary>
        /// Only redraws the label and informs UIManager; callers must assign the balance property
        /// first for the new value to be kept.
        /// </summary>
        public void UpdateBalance(int data)
        {
            Balance.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// GenRandomBet reports how many picks were affordable; FULL stays silent, while PARTIAL
        /// and NONE both raise the not-enough-points alert, on top of any alert OnError already
        /// raised.
        /// </summary>
        public void RandBet(int section, int randomChip)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            RandomBet randBet = GenRandomBet(section, randomChip, OnError);
            bool placed = false;
            bool partialPlaced = false;
            switch (randBet)
            {
                case RandomBet.FULL:
                    placed = true;
                    break;
                case RandomBet.PARTIAL:
                    placed = true;
                    partialPlaced = true;
                    break;
                case RandomBet.NONE:
                    placed = false;
                    break;
            }
            if (!placed || partialPlaced)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                // Alerto!
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Only MaxLimitReachedException gets the limit message; every other exception, including
        /// NotEnoughCoinsException, index or null errors, is reported to the player as not enough
        /// points.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                // Alerto!
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                // Alerto!
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Swaps every random button to the disabled sprite; interactable is left unchanged.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int index = 0;
            foreach (Button randButton in secLeftRandom)
            {
                randButton.GetComponent<Image>().sprite = randSpritesDisabled;
                index++;
            }
        }

        #region Util

        /// <summary>
        /// Seats are scene objects named exactly after their seat keys; OnUndo, UpdateChipsOnSeat
        /// and the group bet code rely on the same naming.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find($"{seatNo}");
        }

        /// <summary>
        /// Takes the first two characters of the result; for JJ1 and JJ3 the seat object named by
        /// them, such as "73", plays its win animation, while JJ2 skips the seat animation.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int single, int doubleW, int triple)
        {
            singleBetWinChips = 0;
            totalBetWinChips = 0;

            string c1 = number.Substring(0, 1);
            string c2 = number.Substring(1, 1);

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    GameObject seat = GameObject.Find($"{c1}{c2}");
                    seat.GetComponent<ButtonJJ>().PlayAnimation();

                    break;
            }

            // totalBetWinChips was just zeroed, so after this it equals totalWin.
            totalBetWinChips += totalWin;

            // Winning path: balance animation, win message and sound now, then the power-spin win
            // dialog four seconds later through winHighLight.
            if (totalBetWinChips > 0)
            {
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
                StartCoroutine(winHighLight(totalWin, number));
            }

            // Re-enables closing the game and the info button whether or not the round was won.
            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(false);
            }
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
            EnablePlayButton(GameUtils.ButtonType.INFO, true);
        }

        /// <summary>
        /// Invoke looks the method up by its string name, so renaming DisableStartAnimPanel stops
        /// the panel from hiding after 1.25 seconds without any compile error.
        /// </summary>
        void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }

        void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }

        #endregion

        public void SwitchSpritePlayWin(bool b)
        {
        }

        /// <summary>
        /// Delays the win dialog so it appears after the highlight animation has started.
        /// </summary>
        IEnumerator winHighLight(int totalWin, string number)
        {
            yield return new WaitForSeconds(4f);
            ShowWinDialog();
        }

        /// <summary>
        /// Only power-spin rounds (multiplier above 1) get this dialog, and it closes itself after
        /// seven seconds via Invoke by name.
        /// </summary>
        public void ShowWinDialog()
        {
            if (powerSpinValue > 1)
            {
                Windialog2X dialog = windialog2X.GetComponent<Windialog2X>();
                dialog.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                dialog.EnableDialog(true);
                Invoke("CloseWinDialog", 7f);
            }
        }

        /// <summary>
        /// Also called from UpdateResetResponse so a dialog still open at the next round is hidden.
        /// </summary>
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
        }

        /// <summary>
        /// Enabling swaps in the BtnEnabled sprite, but disabling only clears interactable and
        /// leaves the current sprite; INFO only toggles interactable.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                    {
                        clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                    {
                        doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    rebetBtn.interactable = enable;
                    break;
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Assumes a 90-second round: 45 seconds left fills half the bar, 90 fills it fully, and
        /// Image clamps the amount to the 0..1 range.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            float timerRemaining = 90f - time;
            timerImage.fillAmount = timerRemaining / 90f;
        }
        #region UI call

        public void EnableScoreAnim()
        {

        }

        /// <summary>
        /// Only acts on two-character results; "52" shows CardValueI[5] and CardSuiteI[2] in slot
        /// index, which must be within gamePlayHis.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            if (data.Length == 2)
            {
                string number = data;

                int firstCard = int.Parse(number.Substring(0, 1));
                int secCard = int.Parse(number.Substring(1, 1));

                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Image>().sprite = CardValueI[firstCard];
                    gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[secCard];

                    // Multipliers 0 and 1 hide the badge; any other value picks
                    // powerValSprite[bonus - 1], so bonus 3 shows sprite 2.
                    if (bonus != 1 && bonus != 0)
                    {
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite =
                        wheel.GetComponent<WheelJJ>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                    }
                    else
                    {
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }

        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }
        #endregion
        #region UI events

        //event from Client
        public void ClearBtnPressed()
        {
            SendClearRequest();
        }

        //event from Client
        public void RepeatBtnPressed()
        {
            SendRebetRequest(OnError);
        }

        //event from Client
        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }

        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        #endregion
        #region Game wheel UI
        /// <summary>
        /// The four power-mode methods below take (mode, value) but WheelJJ takes (value, mode);
        /// the order is swapped in each forward call.
        /// </summary>
        public void CancelTweens()
        {
            wheel.CancelTweens();
        }

        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        }

        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }
        #endregion

        //event from server
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        //event from Client
        public void ShowInstructionpanel()
        {
            instructionPanel.EnablePanel(true);
            Invoke("hideInstruction", 3f);
        }

        private void hideInstruction()
        {
            instructionPanel.EnablePanel(false);
        }

        //event from Server
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int roomIDCutIndex = roomid.Length / 2;
                string roomIDLeft = roomid.Substring(0, roomIDCutIndex);
                string roomIDRight = roomid.Substring(roomIDCutIndex, roomid.Length - roomIDCutIndex);
                roomid = roomIDLeft + "JJ" + roomIDRight;
            }
            else
            {
                roomid = roomid + "JJ";
            }
            txtRoomID.text = roomid;
        }

        //event from Server
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                txtTimer.text = sec.ToString("D2");
                UpdateTimerBar(sec);

                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = Color.green;
                }
                else if (sec <= 5)
                {
                    txtTimer.color = Color.red;
                }
                else
                {
                    txtTimer.color = Color.green;
                }
            }
        }

        /// <summary>
        /// True opens betting: message, place-bets sound and both blockers hidden; false shows both
        /// blockers and the no-more-play message.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                ButtonBlocker2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlike UpdateMsg this changes no message, which lets DisableUI(false) lock input while
        /// leaving the current text.
        /// </summary>
        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(true);
                }
            }
            else
            {
                if (ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(false);
                }
                ButtonBlocker.gameObject.SetActive(false);
            }
        }
        #region Interface Property getters / setters
        /// <summary>
        /// Stored on GameController.Instance rather than here, so every local debit and credit
        /// below is visible to other code that reads that controller.
        /// </summary>
        public int balance
        {
            get
            {
                return GameController.Instance.balance;

            }
            set
            {
                GameController.Instance.balance = value;
            }
        }
        /// <summary>
        /// Seconds left in the betting phase; StartCountdown decrements it and WaitForGameOver
        /// waits for it to reach zero.
        /// </summary>
        public int gameTime
        {
            get;
            set;
        }

        /// <summary>
        /// Value of one chip; every single, group, array, random and double bet uses it at the time
        /// of the call.
        /// </summary>
        [HideInInspector]
        public int curChip
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the block of 100 triple keys used by section 3; tab 4 covers "400" to "499".
        /// </summary>
        public int tripleBetTabIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Seat key to the total staged on that seat this round; values are totals, not increments,
        /// and may sit at 0 after an undo or rebet.
        /// </summary>
        public Dictionary<string, int> seatBetDict
        {
            get;
            set;
        }
        public Dictionary<string, int> groupBetDict
        {
            get;
            set;
        }
        /// <summary>
        /// Snapshot of the last round's stakes taken in UpdateResetResponse; SendRebetRequest
        /// restores it.
        /// </summary>
        public Dictionary<string, int> previousBet
        {
            get;
            set;
        }
        public Dictionary<string, int> previousGroupBet
        {
            get;
            set;
        }
        /// <summary>
        /// Sum of chips moved out of balance this round; every Send* method adjusts balance and
        /// inPlay by the same amount in opposite directions.
        /// </summary>
        public int inPlay
        {
            get;
            set;
        }
        public bool powerSpinMode
        {
            get;
            set;
        }
        /// <summary>
        /// Round multiplier; UpdateLuckyResponse treats any value above 1 as power mode.
        /// </summary>
        public int powerSpinValue
        {
            get;
            set;
        }
        #endregion

        #region Game logic 
        //Server Event
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;

            this.gameTime = gameTime;
            GameController.Instance.responceTime = System.DateTime.Now;
            // The request-to-response delay is taken off the parameter gameTime, which feeds the
            // ≤5 check and UpdateTimer; the property already holds the uncorrected value that
            // StartCountdown counts down. TimeSpan.Seconds is only the seconds component, so 1m05s
            // subtracts 5.
            TimeSpan diff = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime -= diff.Seconds;
            }
            Debug.Log(gameTime + " game Timer init");
            string luckyNo = string.Empty;
            int spinCounter = 0;

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.GameJJ3:
                case GameType.GameJJ2:

                    // The dictionary is cleared before refilling, so the counter keys from 0 never
                    // collide on repeat init.
                    spinHistoryDict.Clear();
                    spinCounter = 0;

                    foreach (SpinHistory data in spinHistory)
                    {
                        spinHistoryDict.Add(spinCounter, data);

                        // The newest entry sets the wheels' resting position without animation:
                        // "37" puts the outer wheel at 3 and the middle wheel at 7.
                        if (spinCounter == 0)
                        {
                            luckyNo = data.luckyNo;

                            Debug.Log(luckyNo + " lucky");
                            int outer = System.Convert.ToInt32(luckyNo.Substring(0, 1));
                            int mid = System.Convert.ToInt32(luckyNo.Substring(1, 1));
                            spinScriptCS0.temp = outer;
                            spinScriptCS1.temp = mid;
                            spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                            spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                        }

                        spinCounter++;
                    }

                    ShowSpinHistory();

                    break;
            }

            // With five seconds or less left, betting is closed at once and the no-more-play
            // message and blockers are shown.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI(true);
            }
            else
            {
                playstatus = true;
            }

            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateTimer(gameTime);
            UpdatePlayForChips(inplay);
            UpdateMsg(playstatus);

            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // Without the this. prefix the else branch assigns the parameter, so the logs and
            // ShowPowerModeBeforeSpin see 1 while the property keeps its previous value.
            if (powerSpinMode)
            {
                this.powerSpinValue = powerSpinValue;
            }
            else
            {
                powerSpinValue = 1;
            }
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            this.balance = balance;

            UpdateBalance(balance);

            // The countdown reads the gameTime property and gameStarted, both set at the top of
            // this method.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        /// <summary>
        /// Replaces the stored history but does not redraw it; Highlight calls ShowSpinHistory at
        /// the end of the spin so the new result appears only after the reveal.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();

            int spinCounter = 0;

            foreach (SpinHistory data in dt)
            {
                spinHistoryDict.Add(spinCounter, data);
                spinCounter++;
            }
        }

        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> data in spinHistoryDict)
            {
                string luckyNo = data.Value.luckyNo;
                int bonus = data.Value.bonusSpin;
                UpdateGamePlayHistory(data.Key, luckyNo, bonus);
            }
        }

        //event from Server
        public void UpdateCurrentTimeResponse(int sec)
        {

        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {

        }

        //event from Server
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
            {
                powerSpinMode = true;
            }
            else
            {
                powerSpinMode = false;
            }
            UpdateSpinHistory(spinHistory);

            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine(waitForGame);
        }
        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {

        }
        public void UpdateStopResponse()
        {

        }

        //event from server
        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {

        }


        //gameReset(true/false)- autoClaim status
        public void UpdateResetResponse(GameUtils.ResetData rData)
        {

            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            // The old countdown is stopped and a fresh enumerator created here, but it is started
            // only at the end, after gameTime holds the new round's value.
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);

            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            // inPlay is zeroed first, so the SendClearRequest call further down refunds nothing
            // and only empties the dictionaries and visuals.
            inPlay = 0;
            previousBet.Clear();
            previousGroupBet.Clear();

            if (FirstGame)
            {
                FirstGame = false;
            }

            // Both loops add into the just-cleared snapshots; keys come from dictionaries, so Add
            // cannot hit a duplicate.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> kvp in seatBetDict)
                {
                    previousBet.Add(kvp.Key, kvp.Value);
                }
            }

            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> kvp in groupBetDict)
                {
                    previousGroupBet.Add(kvp.Key, kvp.Value);
                }
            }

            // playstatus must be true before SendClearRequest below, which does nothing while
            // betting is closed.
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            clrAction();
            UpdateRoomID(rData.gameID);

            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);

            GameController.Instance.lagProcessed = false;
            seatBetDict.Clear();
            CloseWinDialog();

            UpdatePlayForChips(inPlay);

            SendClearRequest();

            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {

        }

        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {

        }

        public void UpdateAutoClaimResponse(bool autoC)
        {

        }

        public void UpdateClaimTodayTicketResponse(int bal)
        {

        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {

        }

        public void UpdateDeleteResponse(string tid, int balance)
        {

        }

        /// <summary>
        /// Only logs; the local balance and inPlay are not replaced by the server's figures.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {
        }

        /// <summary>
        /// DisableUI(false) raises the blockers without changing the status text, then the staged
        /// bets go out in one request.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            DisableUI(false);
            SendAllBetRequest();
        }

        public void UpdateBetNotSavedResponse(int bal)
        {

        }

        public void UpdateClearResponse(int bal, int betInplay)
        {
        }

        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {

        }

        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
        }

        public void UpdateTransferPointResponse(int tPoint)
        {

        }

        public void UpdateAdjustPointResponse(int aPoint)
        {

        }

        /// <summary>
        /// Ticks once a second: each tick takes one second off, redraws, and at five seconds or
        /// less closes betting; the sound and message fire only on the tick that lands exactly on
        /// 5. The loop ends at zero or when StopGame clears gameStarted.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1.0f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    playstatus = false;
                    if (gameTime == 5)
                    {
                        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                        UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    }
                }
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Clamps at zero, so WaitForGameOver's gameTime &gt; 0 test always ends even if more
        /// seconds are taken than remain.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0) { gameTime = 0; }
            }
        }

        #endregion

        #region Game Events

        /// <summary>
        /// Resets every bet and group button; the inplay sum is looked up in seatBetDict for both
        /// kinds of button, using each button's seat key.
        /// </summary>
        public void clrAction()
        {
            int inplay = 0;

            foreach (ButtonJJ btn in betButtons)
            {
                btn.clear();
                if (seatBetDict.ContainsKey(btn.seat))
                {
                    inplay = inplay + seatBetDict[btn.seat];
                }

            }
            foreach (GroupButtonJJ gp in grpButtons)
            {
                gp.clear();
                if (seatBetDict.ContainsKey(gp.seat))
                {
                    inplay = inplay + seatBetDict[gp.seat];
                }
            }
            // Repeat follows the snapshot; clear and double are only turned off here when nothing
            // is staged, and are left as they were otherwise.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
            }
            else
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            }
            if (inplay <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }
            EnablePlayButton(GameUtils.ButtonType.INFO, true);

        }

        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }

        }

        public void DisablePlay(bool enable)
        {
            foreach (ButtonJJ btn in betButtons)
            {
                btn.clearPlay(enable);
            }
            foreach (GroupButtonJJ gp in grpButtons)
            {
                gp.clearPlay(enable);
            }
        }

        /// <summary>
        /// With notification the no-more-play message and blockers come from UpdateMsg; without it
        /// only the blockers are raised. Either way all four play buttons and the close button are
        /// disabled.
        /// </summary>
        void DisableUI(bool notification = true)
        {
            playstatus = false;
            if (notification)
            {
                UpdateMsg(playstatus);
            }
            else
            {
                EnableBlocker(true);
            }

            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();

            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.INFO, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            DisablePlay(true);
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }

        /// <summary>
        /// Drops staged bets without refunding them; SendClearRequest moves inPlay back to balance
        /// before calling this.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Polls once a frame until the countdown hits zero, so the spin never starts during
        /// betting. The server balance and totalWin are only read when hasWin is true, so totalWin
        /// may be null on a losing round.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }
            int win = 0;
            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                UpdateWonChips("" + win);
            }
            else
            {
                winTxt.text = string.Empty;
            }
            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = "" + win;
        }

        /// <summary>
        /// Validates, collects the section's keys, releases any stakes already on them, draws chip
        /// distinct keys and prices each at curChip. Example: curChip 100, balance 250, no prior
        /// stakes, chip 4: running totals 100 and 200 fit, 300 and 400 do not, so two bets go out
        /// and the result is PARTIAL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<System.Exception> onError)
        {
            int requiredChip = 0;
            ISFSArray randBetArray = new SFSArray();
            int prevBet = 0;
            int funds = 0;

            try
            {
                ValidateRandBet(section, chip);

                List<string> sliceBetKeys = null;
                List<string> randomKeys = new List<string>();

                int start = 0;
                int end = 0;

                if (section == 1)
                {
                    start = 0;
                    end = section1Slots.Count;
                    sliceBetKeys = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    start = 0;
                    end = section2Slots.Count;
                    sliceBetKeys = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 only uses the current tab's block of 100 keys: tab 2 takes
                    // section3Slots[200] to [299], "200" to "299".
                    start = tripleBetTabIndex * 100;
                    end = (tripleBetTabIndex + 1) * 100;
                    sliceBetKeys = new List<string>();

                    for (int i = start; i < end; i++)
                    {
                        sliceBetKeys.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    start = 0;
                    end = section4Slots.Count;
                    sliceBetKeys = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    start = 0;
                    end = section5Slots.Count;
                    sliceBetKeys = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    start = 0;
                    end = section6Slots.Count;
                    sliceBetKeys = new List<string>(section6Slots);
                }

                List<string> newPrevBetSeats = new List<string>();

                //determine points needed to place bets
                foreach (string key in sliceBetKeys)
                {
                    if (seatBetDict.ContainsKey(key))
                    {
                        prevBet += seatBetDict[key];
                        newPrevBetSeats.Add(key);
                    }
                }

                // Each pick is removed from the candidates, so keys are distinct;
                // Random.Range(int, int) excludes the upper bound. Asking for more picks than keys
                // throws inside the try and is passed to onError.
                for (int i = 0; i < chip; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, sliceBetKeys.Count);
                    string seat = sliceBetKeys[randomIndex];
                    randomKeys.Add(seat);
                    sliceBetKeys.Remove(seat);
                }

                // The total grows by curChip per pick, and a pick is added only while the running
                // total fits the funds, so the first affordable picks go out and the rest are
                // dropped.
                foreach (string key in randomKeys)
                {
                    requiredChip += curChip;

                    if (requiredChip <= balance + prevBet)
                    {
                        ISFSObject betObj = new SFSObject();
                        betObj.PutText("seat", key);
                        betObj.PutInt("bet", curChip);
                        randBetArray.AddSFSObject(betObj);
                    }
                }
                // The verdict below is taken against the funds before SendRandomBetRequest takes the stakes.
                funds = balance + prevBet;
                SendRandomBetRequest(section, randBetArray, tripleBetTabIndex, prevBet,
                    newPrevBetSeats, requiredChip, prevBet);
            }
            catch (Exception e)
            {
                onError.Invoke(e);
            }

            if (requiredChip <= funds)
            {
                return RandomBet.FULL;
            }
            else if (randBetArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }

        /// <summary>
        /// The seat object is looked up by name; a ButtonJJ takes precedence over a GroupButtonJJ,
        /// and chip is the seat's new total after the undo.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                button.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ button = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                button.OnUndo(chip);
            }
        }

        /// <summary>
        /// Shows the seat's new total, not an increment, and refreshes every group button's total
        /// afterwards.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ button = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                button.valueUpdates(chip, false);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ button = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                button.valueUpdates(chip, false);
            }
            UpdateTotalBalanceGroup();
        }

        /// <summary>
        /// The result digits are reduced to wheel segments: the first digit modulo 3 for the outer
        /// wheel, the second modulo 4 for the middle wheel. For "73" the outer wheel stops at 1 and
        /// the middle at 3, while temp keeps the raw digits 7 and 3.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            CancelTweens();

            Debug.Log(luckyNo + " : lucky number");
            string c1 = luckyNo.Substring(0, 1);
            Debug.Log("c1:" + c1);
            int number = int.Parse(c1);

            c1 = luckyNo.Substring(1, 1);
            int c2 = int.Parse(c1);

            GameController.Instance.wheelSpinSound.Play();
            UpdateResult(string.Empty);
            //Get result from spin digits

            switch (number)
            {
                case 0:
                case 3:
                case 6:
                case 9:
                    number = 0;
                    break;
                case 1:
                case 4:
                case 7:
                    number = 1;
                    break;
                case 2:
                case 5:
                case 8:
                    number = 2;
                    break;
            }

            switch (c2)
            {
                case 0:
                case 4:
                case 8:
                    c2 = 0;
                    break;
                case 1:
                case 5:
                case 9:
                    c2 = 1;
                    break;
                case 2:
                case 6:
                    c2 = 2;
                    break;
                case 3:
                case 7:
                    c2 = 3;
                    break;
            }
            spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
            spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));

            spinScriptCS0.startRotation(number.ToString(), 1);
            spinScriptCS1.startRotation(c2.ToString(), 2);

            //check if winner has 'x' power from the previous game
            if (GameController.Instance.playerBonus)
            {
                wheel.StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.StartCenterWheelRotation("idle");
            }

            // mid and inner are empty, so Highlight works with the full lucky number passed as
            // outer.
            StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Timeline from the start of the spin: at 5 s the result is queued and the centre wheel
        /// stops, at 6 s the power badge scales, at 8 s the frame, highlight and result cards
        /// appear together, since resJJ adds its own 3 s, then the win handling runs.
        /// </summary>
        IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            ShowResultTxt(outer + mid, totalWon);
            wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1f);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            if (totalWon > 0)
            {
                SwitchSpritePlayWin(true);
            }
            yield return new WaitForSeconds(2f);
            Result.gameObject.SetActive(true);
            highlight.frame.SetActive(true);
            highlight.PlayHighlightAnim();
            // The balance display is refreshed only on a win, since WaitForGameOver updates the
            // stored balance only then.
            if (totalWon > 0)
            {
                highlight.HighLightBG.SetActive(true);
                UpdateBalance(balance);
            }
            GameController.Instance.wheelSpinSound.Stop();

            HighlightWonNumber($"{outer}{mid}{inner}", totalWon, single, doubleW, triple);

            //throw coins
            if (totalWon >= 900)
            {
                wheel.ThrowCoins();
            }

            if (totalWon > 0)
            {
                EnableScoreAnim();
            }
            EnableWinLabel(true);

            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
        }

        /// <summary>
        /// Every listed game type uses the same delayed card reveal; other types show nothing.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    StartCoroutine(resJJ(number));
                    break;
                case GameType.Game52C:
                case GameType.Game16C:

                    StartCoroutine(resJJ(number));

                    break;
            }
        }

        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);

            UpdateResult(number);
        }

        IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);

            ClearBtnPressed();
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);

            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() => {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Walks the ten history slots with an empty result and multiplier 1, then drops the stored
        /// history.
        /// </summary>
        public void ClearHistory()
        {
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 1);
            }

            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Clears history, staged bets and the chip choice; balance and inPlay are not touched.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Clearing gameStarted ends the countdown loop after its current one-second wait.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// When selectedChip is assigned it must have at least one element.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }

        /// <summary>
        /// Section 1 keys are "0" to "9"; section 2 are "00" to "99"; section 3 are "000" to "999",
        /// 1000 keys split into ten tabs of 100.
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve keys: "00"-"03", "10"-"13" and "20"-"23", a 3-by-4 grid of first and second
        /// digits.
        /// </summary>
        void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }

            for (int i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }

            for (int i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Sixteen keys: "00"-"03" through "30"-"33", a 4-by-4 grid.
        /// </summary>
        void InitSec5BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }

            for (int i = 10; i < 14; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }

            for (int i = 20; i < 24; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }

            for (int i = 30; i < 34; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Fifty-two keys from a leading digit 0-3 and an unpadded 0-12, so "09" is two characters
        /// but "010" is three; SendRandomBetRequest picks the limit by that length.
        /// </summary>
        void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("0" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("1" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("2" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("3" + i);
            }
        }
        #endregion


        #region Client Events

        /// <summary>
        /// Refunds lastBet to balance and inPlay even when it is zero or negative, but changes the
        /// stored total only for a positive lastBet. The seat must already be staged in the chosen
        /// dictionary, or the lookup throws KeyNotFoundException. Example: seat "37" holds 500,
        /// lastBet 100, so 400 is stored and shown.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutText("seatno", seat);
            sfsObject.PutInt("lastbet", lastBet);
            sfsObject.PutUtfString("cmd", "clrsb");

            balance = balance + lastBet;
            inPlay = inPlay - lastBet;

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (lastBet > 0)
            {
                if (Group)
                {
                    int netChip = groupBetDict[seat];
                    Debug.Log(netChip + " netCHip" + seat + " " + groupBetDict[seat]);
                    netChip -= lastBet;
                    groupBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
                else
                {
                    int netChip = seatBetDict[seat];
                    netChip -= lastBet;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }
        }

        /// <summary>
        /// Each array entry carries "seat" and "bet"; the amount is taken off that seat's total and
        /// the whole sum refunded. Entries that reach 0 stay in seatBetDict, so the count test
        /// below only fires when no seat was ever staged.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject sfsObject = new SFSObject();
            int netChip = 0;
            sfsObject.PutSFSArray("undobets", betArray);
            sfsObject.PutUtfString("cmd", "clrmb");
            int chipAll = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject data in betArray)
                {
                    int chipC = data.GetInt("bet");
                    string seat = data.GetText("seat");
                    chipAll = chipAll + chipC;

                    netChip = seatBetDict[seat];
                    netChip -= chipC;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }

            balance = balance + chipAll;
            inPlay = inPlay - chipAll;

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            UpdateTotalBalanceGroup();

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Only JJ1, JJ2 and JJ3 while betting is open: all of inPlay goes back to balance, then
        /// the dictionaries and visuals are cleared. Example: balance 1000, inPlay 300 becomes 1300
        /// and 0.
        /// </summary>
        public void SendClearRequest()
        {
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.GameJJ3:
                case GameType.GameJJ2:
                    if (playstatus)
                    {
                        ISFSObject sfsObject = new SFSObject();
                        sfsObject.PutUtfString("cmd", "clear");
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        ClearGroupButtonValue();
                        Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// Doubles as many stakes as the balance covers, in dictionary order, seats first and then
        /// groups. Example: balance 500 and three seats of 200 each: running totals 200 and 400
        /// fit, 600 does not, so two seats become 400, 400 is charged, and NOT_ENOUGH_POINTS is
        /// shown.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();

                    SFSObject sfsObject = new SFSObject();
                    sfsObject.PutUtfString("cmd", "double");
                    int chipsRequired = 0;

                    List<string> keys = new List<string>();
                    //determine points needed to place bets
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsRequired = chipsRequired + entry.Value;

                        if (chipsRequired <= balance)
                        {
                            keys.Add(entry.Key);
                        }
                    }

                    //determine points needed to place bets
                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        chipsRequired = chipsRequired + entry.Value;

                        if (chipsRequired <= balance)
                        {
                            keys.Add(entry.Key);
                        }
                    }

                    //doubling process
                    int totalChips = 0;
                    bool max = false;
                    foreach (var key in keys)
                    {
                        bool valid = false;
                        int currentBet = 0;
                        // The current stake is read from whichever dictionary holds the key, but
                        // the new value is written to the dictionary chosen by isGroupKey.
                        if (seatBetDict.ContainsKey(key))
                        {
                            currentBet = seatBetDict[key];
                        }
                        else
                        {
                            currentBet = groupBetDict[key];
                        }
                        int multiplyBet = currentBet * 2;

                        // A seat whose double goes beyond 10000 keeps its stake; MAX_LIMIT_REACHED
                        // is shown once the others are doubled and charged.
                        if (multiplyBet > 10000)
                        {
                            max = true;
                        }
                        else
                        {
                            if (!valid)
                            {
                                UpdateChipsOnSeat(key, multiplyBet);
                                if (isGroupKey(key))
                                {
                                    groupBetDict[key] = multiplyBet;
                                }
                                else
                                {
                                    seatBetDict[key] = multiplyBet;
                                }
                                // The charge is the original stake, the amount added by doubling,
                                // not the new total.
                                totalChips = totalChips + currentBet;
                            }
                            else
                            {
                                max = valid;
                            }
                        }
                    }

                    Debug.Log($"chipsRequired: {chipsRequired}, balance: {balance}");
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }

                    if (max)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance = balance - totalChips;
                    inPlay = inPlay + totalChips;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the seven "A" group keys; anything else counts as a
        /// seat key.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool groupKey = false;
            if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" ||
                key == "AS")
            {
                groupKey = true;
            }
            else
            {
                groupKey = false;
            }
            return groupKey;
        }

        /// <summary>
        /// Validation runs before anything changes, so a rejected chip leaves balance, inPlay and
        /// the dictionary untouched. Example: seat "42" holds 200, curChip 100, so 300 is stored
        /// and shown.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int chip = curChip;
                    ValidateSingleBet(chip, seat);
                    inPlay = inPlay + chip;
                    balance = balance - chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int netChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        netChip = seatBetDict[seat];
                    }
                    netChip += chip;
                    seatBetDict[seat] = netChip;
                    UpdateChipsOnSeat(seat, netChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }

        }

        /// <summary>
        /// The button sound plays even when betting is closed; the stake is stored under seat in
        /// groupBetDict but drawn on the object named GroupName.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            if (playstatus)
            {
                try
                {
                    int chip = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay = inPlay + chip;
                    balance = balance - chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int netChip = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        netChip = groupBetDict[seat];
                    }
                    netChip += chip;
                    groupBetDict[seat] = netChip;
                    UpdateChipsOnSeat(GroupName, netChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }

        }

        /// <summary>
        /// A row or column bet: validates every covered seat, then records the bet on the group
        /// button and stakes curChip on each connected child seat in seatBetDict; the total charge
        /// is curChip times the child count.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int chipAll = 0;
                    ISFSArray betArray = new SFSArray();
                    int chip = curChip;
                    ValidateMultiBet(section, row, tab, name);
                    GroupButtonJJ groupParent = GameObject.Find($"{name}").GetComponent<GroupButtonJJ>();
                    groupParent.GroupbetCount++;
                    groupParent.chipValueHistory.Add(curChip);
                    foreach (string childname in groupParent.ConnectButtons)
                    {
                        ButtonJJ childButton = GameObject.Find($"{childname}").GetComponent<ButtonJJ>();

                        childButton.groupBetCount++;
                        childButton.parentName.Add(name);
                        childButton.lastbetGroup = row;
                        // The row flag picks which digit of the child's name indexes the parent's
                        // childBetValue: for child "27" a row bet counts index 2, a column bet
                        // index 7. The parent is the last entry of parentName, the one just added.
                        if (childButton.lastbetGroup)
                        {
                            GameObject.Find(childButton.parentName[childButton.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(childButton.name.Substring(0, 1))]++;
                        }
                        else
                        {
                            GameObject.Find(childButton.parentName[childButton.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(childButton.name.Substring(1, 1))]++;
                        }

                        chip = curChip;
                        if (seatBetDict.ContainsKey(childname))
                        {
                            chip = chip + seatBetDict[childname];
                        }
                        UpdateChipsOnSeat(childname, chip);
                        seatBetDict[childname] = chip;

                        chipAll = chipAll + curChip;
                    }

                    balance = balance - chipAll;
                    inPlay = inPlay + chipAll;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }

        }

        /// <summary>
        /// The only method in this class that hands a request to SFSConnect; the other Send*
        /// methods change local state only. Each staged seat goes out as group "GRP1" with one
        /// seat, each group as "GRP" plus its child count with all child seats, for example "GRP3";
        /// zero totals left by undo or rebet are sent too.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray bets = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);

            //Single Bets
            foreach (var bet in seatBetDict)
            {
                ISFSObject seatObj = new SFSObject();
                ISFSObject dataConfig = new SFSObject();
                ISFSArray seatsArray = new SFSArray();

                dataConfig.PutText("group_id", "GRP1");

                seatObj.PutText("seat", bet.Key);
                seatsArray.AddSFSObject(seatObj);
                dataConfig.PutSFSArray("seats", seatsArray);
                dataConfig.PutInt("bet", bet.Value);
                bets.AddSFSObject(dataConfig);
            }

            //Group Bets
            if (groupBetDict.Count > 0)
            {
                foreach (var bet in groupBetDict)
                {
                    // Group keys must match scene object names, or Find returns null and this
                    // throws.
                    GroupButtonJJ gp = GameObject.Find($"{bet.Key}").GetComponent<GroupButtonJJ>();
                    ISFSObject dataConfig = new SFSObject();
                    ISFSArray seatsArray = new SFSArray();
                    dataConfig.PutText("group_id", $"GRP{gp.ConnectButtons.Length}");
                    foreach (string childname in gp.ConnectButtons)
                    {
                        ISFSObject seatObj = new SFSObject();
                        seatObj.PutText("seat", childname);
                        seatsArray.AddSFSObject(seatObj);
                    }
                    dataConfig.PutSFSArray("seats", seatsArray);
                    dataConfig.PutInt("bet", bet.Value);
                    bets.AddSFSObject(dataConfig);
                }
            }

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutSFSArray("bets", bets);
            sfsObject.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("bet", sfsObject);
        }

        /// <summary>
        /// Swaps the section's previous stakes for the new random picks: when any pick exists the
        /// old seats are removed and cleared, the refund is returned, and each pick within its
        /// length limit sets its seat total, replacing rather than adding.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                if (betArray.Count > 0)
                {
                    //remove random seats from current bet
                    foreach (string seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }

                ISFSObject sfsObject = new SFSObject();
                sfsObject.PutSFSArray("bets", betArray);
                sfsObject.PutInt("section", section);
                sfsObject.PutInt("tab_index", tripleBetTabIndex);
                sfsObject.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;

                int chips = 0;
                bool leftRandom = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject data in betArray)
                    {
                        bool maxLimit = false;
                        int chip = data.GetInt("bet");
                        string seat = data.GetText("seat");

                        // The cap follows key length: one character uses singleBetLimit, two
                        // doubleBetLimit, three tripleBetLimit; other lengths get no cap. Capped
                        // picks are skipped and MAX_LIMIT_REACHED is shown once.
                        switch (seat.Length)
                        {
                            case 1:
                                if (chip > singleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                            case 2:
                                if (chip > doubleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                            case 3:
                                if (chip > tripleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                        }

                        if (!maxLimit)
                        {
                            seatBetDict[seat] = chip;
                            UpdateChipsOnSeat(seat, chip);
                            chips += chip;
                        }
                        else
                        {
                            leftRandom = maxLimit;
                        }
                    }
                }

                balance -= chips;
                inPlay += chips;

                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (leftRandom)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Refunds everything staged now, then restores last round's snapshot and charges it.
        /// Example: 300 staged, 500 previous, balance 1000: balance goes to 1300, then 800, and
        /// inPlay goes 300, 0, 500. Repeat is disabled afterwards until the next reset re-enables
        /// it.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();

                    int totalChips = 0;
                    int newPrevChips = 0;
                    List<string> prevBetSeats = new List<string>();
                    List<string> prevBetGroupSeats = new List<string>();

                    ValidateRebet();

                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        totalChips = totalChips + entry.Value;
                        prevBetSeats.Add(entry.Key);
                    }

                    // Seats are zeroed in a second loop, since writing to seatBetDict while
                    // enumerating it would throw.
                    foreach (string seat in prevBetSeats)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }

                    prevBetGroupSeats = new List<string>();

                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        totalChips = totalChips + entry.Value;
                        prevBetGroupSeats.Add(entry.Key);
                    }

                    foreach (string seat in prevBetGroupSeats)
                    {
                        groupBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }

                    // Return current bets to balance and remove them from inplay
                    balance += totalChips;
                    inPlay -= totalChips;

                    // Clear seatBetDict
                    seatBetDict.Clear();

                    foreach (KeyValuePair<string, int> entry in previousBet)
                    {
                        int bet = entry.Value;
                        string seat = entry.Key;
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        newPrevChips += bet;
                    }

                    // Group entries are overwritten in place; groups not in the snapshot keep the
                    // 0 written above.
                    foreach (KeyValuePair<string, int> entry in previousGroupBet)
                    {
                        int bet = entry.Value;
                        string seat = entry.Key;
                        UpdateChipsOnSeat(seat, bet);
                        groupBetDict[seat] = bet;
                        newPrevChips += bet;
                    }

                    balance -= newPrevChips;
                    inPlay += newPrevChips;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError.Invoke(e);
                }
            }
        }
        #endregion
        #region Util
        /// <summary>
        /// Validate if it's valid to place next bet
        /// </summary>
        /// <param name="bet">bet value to place on seat</param>
        /// <param name="seat">the seat player wants to place the bet on</param>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            // The balance test covers only the new chip, while the table limit applies to the
            // seat's (with groupB, the group's) running total. Example: 9,500 on the seat plus a
            // 1,000 chip gives 10,500 and throws MaxLimitReachedException.
            int curSeatBet = bet;


            if (curSeatBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            Dictionary<string, int> betDict = groupB ? groupBetDict : seatBetDict;
            if (betDict.ContainsKey(seat))
            {
                curSeatBet += betDict[seat];
            }

            // JJ, 52C and 16C cap a seat at 10000 and RT1 at 5000; only other game types use the
            // key-length limits, where lengths other than 1 to 3 pass.
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    {
                        if (curSeatBet > 10000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                case GameType.Game52C:
                case GameType.Game16C:
                    {
                        if (curSeatBet > 10000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                case GameType.RT1:
                    {
                        if (curSeatBet > 5000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                default:
                    switch (seat.Length)
                    {
                        case 1:
                            if (curSeatBet > singleBetLimit)
                                throw new MaxLimitReachedException();
                            break;
                        case 2:
                            if (curSeatBet > doubleBetLimit)
                                throw new MaxLimitReachedException();
                            break;
                        case 3:
                            if (curSeatBet > tripleBetLimit)
                                throw new MaxLimitReachedException();
                            break;
                    }
                    break;
            }
        }

        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int val = curChip * 5;

            if (val > balance)
                throw new NotEnoughCoinsException();

            List<string> keys = new List<string>();
            keys.Clear();
            for (int i = 0; i < 10; i++)
            {
                string seat = null;

                if (name == "E")
                {
                    seat = $"{i}";
                    keys.Add(seat);
                }
                else
                {
                    seat = $"{i}";
                    keys.Add(seat);
                }
            }
            foreach (string seat in keys)
            {
                int chip = curChip;
                try
                {
                    ValidateSingleBet(chip, seat);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Checks that each seat of a row or column bet could take one curChip, seat by seat; the
        /// balance test is per loop pass, not a running total across seats.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int val = curChip * 10;
            string seat = null;

            switch (UIManager.Instance.gameType)
            {
                default:
                    if (val > balance)
                        throw new NotEnoughCoinsException();

                    for (int i = 0; i < 10; i++)
                    {
                        int chip = curChip;
                        seat = null;

                        // Default branch keys: section 2 row "4" gives "40" to "49", column "4"
                        // gives "04", "14" ... "94"; section 3 adds the tab's hundreds, so tab 2
                        // column "4" gives "204", "214" ... "294".
                        if (row)
                        {
                            if (section == 2)
                            {
                                seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int start = tab == 0 ? 0 : (tab * 100);
                                seat = (start + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2)
                            {
                                seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int start = tab == 0 ? 0 : (tab * 100);
                                seat = (start + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                            }
                        }
                        try
                        {
                            ValidateSingleBet(chip, seat);
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log(e.ToString());
                            throw e;
                        }
                    }
                    break;
                case GameType.GameJJ1:
                case GameType.GameJJ2:
                case GameType.GameJJ3:
                    // For JJ games only tab and row choose the seats: a row bet checks "0{tab}",
                    // "1{tab}", "2{tab}" against curChip×3, and a column bet checks "{tab}0" to
                    // "{tab}3" against curChip×4. Tab 1 row gives "01", "11", "21".
                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            val = curChip * 3;
                            if (val > balance)
                                throw new NotEnoughCoinsException();

                            seat = $"{i}{tab}";
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }

                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            val = curChip * 4;
                            if (val > balance)
                                throw new NotEnoughCoinsException();

                            seat = $"{tab}{i}";
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }

                    break;
                // Game16C uses the same 3-seat row and 4-seat column layout as the JJ games.
                case GameType.Game16C:

                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            val = curChip * 3;
                            if (val > balance)
                                throw new NotEnoughCoinsException();

                            seat = $"{i}{tab}";
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }

                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            val = curChip * 4;
                            if (val > balance)
                                throw new NotEnoughCoinsException();

                            seat = $"{tab}{i}";
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }

                    break;
            }


        }

        /// <summary>
        /// Validate if random bets is possible
        /// </summary>
        /// <param name="randBetChip">Number of random bets to place</param>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sliceBetKeys = null;
            List<string> randomKeys = new List<string>();
            int start = 0;
            int end = 0;

            if (section == 1)
            {
                start = 0;
                end = section1Slots.Count;
                sliceBetKeys = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                start = 0;
                end = section2Slots.Count;
                sliceBetKeys = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                start = tripleBetTabIndex * 100;
                end = (tripleBetTabIndex + 1) * 100;
                sliceBetKeys = new List<string>();

                for (int i = start; i < end; i++)
                {
                    sliceBetKeys.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                start = 0;
                end = section4Slots.Count;
                sliceBetKeys = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = section5Slots.Count;
                sliceBetKeys = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = section6Slots.Count;
                sliceBetKeys = new List<string>(section6Slots);
            }

            int prevBet = 0;

            //determine points needed to place bets
            foreach (var key in sliceBetKeys)
            {
                if (seatBetDict.ContainsKey(key))
                {
                    prevBet = prevBet + seatBetDict[key];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, sliceBetKeys.Count);
                string seat = sliceBetKeys[randomIndex];
                randomKeys.Add(seat);
                sliceBetKeys.Remove(seat);
            }

            int bets = 0;
            int validBetCounter = 0;

            foreach (string key in randomKeys)
            {
                bets = bets + curChip;

                if (bets <= balance + prevBet)
                {
                    validBetCounter++;
                }
            }

            if (validBetCounter <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Validate if it's valid to perform double bet
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;

            List<string> keys = new List<string>();
            //determine points needed to place bets
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                chipsRequired = chipsRequired + entry.Value;

                if (chipsRequired <= balance)
                {
                    keys.Add(entry.Key);
                }
            }

            //determine points needed to place bets
            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                chipsRequired = chipsRequired + entry.Value;

                if (chipsRequired <= balance)
                {
                    keys.Add(entry.Key);
                }
            }

            if (keys.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when the snapshot's total exceeds the current balance; 800 previous against a
        /// balance of 500 throws whatever is staged now.
        /// </summary>
        public void ValidateRebet()
        {
            int newBetChips = 0, oldBetChips = 0;

            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                newBetChips = newBetChips + entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in previousBet)
            {
                oldBetChips = oldBetChips + entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                newBetChips = newBetChips + entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in previousGroupBet)
            {
                oldBetChips = oldBetChips + entry.Value;
            }

            if (oldBetChips > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }
        #endregion

        #endregion
    }
}
