/*
 * Runs one betting table of a two-digit card wheel game in Unity. It builds the seat name lists
 * and chip labels, keeps the player's stakes per seat and per group in dictionaries, and moves
 * chips between the shared balance and the in-play total whenever bets are placed, doubled,
 * repeated, randomised, undone or cleared. Server responses arrive through the Update...Response
 * methods: the init and reset responses set the round clock and start StartCountdown, and the
 * stop-betting response packs both dictionaries into one "bet" extension request. The lucky-number
 * response waits in WaitForGameOver until the clock reaches zero, then StartWheelRotation,
 * Highlight and HighlightWonNumber run a timed chain of spin, result card, seat highlight and win
 * dialog. A two-character lucky number is read as a value digit followed by a suit digit
 * throughout.
 */
using GameUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Logging;


namespace SC1
{
    public class GameJoker16C : MonoBehaviour, GameUtils.GameCentre
    {
        /// <summary>
        /// True while the round accepts bets. The bet, group, multi-seat, double, repeat, random
        /// and clear senders do nothing while it is false. It turns false at five seconds or less
        /// on the clock and true again on the reset response.
        /// </summary>
        private bool playstatus = false;
        /// <summary>
        /// Keeps StartCountdown looping. It is cleared when the clock reaches zero or StopGame
        /// runs, and set again by the reset response.
        /// </summary>
        private bool gameStarted = false;
        private string rules = "";
        /// <summary>
        /// Per-seat caps read only by SendRandomBetRequest, chosen by seat name length: one
        /// character uses singleBetLimit, two use doubleBetLimit and three use tripleBetLimit.
        /// </summary>
        public int singleBetLimit = 0;
        public int doubleBetLimit = 0;
        public int tripleBetLimit = 0;
        public GameObject betSlotInfoLayer;

        /// <summary>
        /// Listeners for these buttons are added in Init. EnablePlayButton gives a button the
        /// BtnEnabled sprite when it turns the button on.
        /// </summary>
        public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn;
        public Sprite BtnEnabled;

        public WheelSC wheel;
        public HighLightSC highlight;
        Animator infoAnimator;

        /// <summary>
        /// Seconds left in the betting round. It is set by the init and reset responses and lowered
        /// once a second by StartCountdown through UpdateGameTimer, which clamps it at zero.
        /// WaitForGameOver waits for it to stop being positive.
        /// </summary>
        public int gameTime
        {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes the shared GameController instance, so every change here changes the
        /// player's live balance. The Send... methods subtract stakes from it locally as bets are
        /// placed.
        /// </summary>
        public int balance
        {
            get
            {
                return Aptitude.GameController.Instance.balance;
            }
            set
            {
                Aptitude.GameController.Instance.balance = value;
            }
        }

        /// <summary>
        /// Value of the selected chip. Every single, group, multi-seat and random bet stakes this
        /// amount per seat. Init and Reset set it from selectedChip[0].
        /// </summary>
        [HideInInspector]
        public int curChip
        {
            get;
            set;
        }
        /// <summary>
        /// Picks which block of 100 three-digit slots a section 3 random bet draws from, e.g. tab 2
        /// gives "200" to "299". It is also sent as tab_index.
        /// </summary>
        public int tripleBetTabIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Chips staked this round, keyed by seat name such as "7", "37" or "037". Each value is
        /// the seat's running total, not a single chip.
        /// </summary>
        public Dictionary<string, int> seatBetDict
        {
            get;
            set;
        }
        /// <summary>
        /// Chips staked this round on group buttons, keyed by group name. SendAllBetRequest looks
        /// each key up as an active scene object carrying a GroupButtonSC.
        /// </summary>
        public Dictionary<string, int> groupBetDict
        {
            get;
            set;
        }

        /// <summary>
        /// Copy of the last round's seatBetDict, taken in UpdateResetResponse. SendRebetRequest
        /// replays it and ValidateRebet checks its total.
        /// </summary>
        public Dictionary<string, int> previousBet
        {
            get;
            set;
        }

        /// <summary>
        /// Copy of the last round's groupBetDict, taken and used in the same way as previousBet.
        /// </summary>
        public Dictionary<string, int> previousGroupBet
        {
            get;
            set;
        }

        /// <summary>
        /// Guards the subtract-and-clamp of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        public Text txtInPlay;
        public Text winTxt;
        public Text winNameTxt;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        /// <summary>
        /// Overlays that cover the betting area while betting is closed. ButtonBlocker2 is
        /// optional, so every use is guarded by a Unity null check.
        /// </summary>
        public Image ButtonBlocker,ButtonBlocker2;
        /// <summary>
        /// Holds the result card: child 0 shows the value sprite and child 1 shows the suit sprite.
        /// </summary>
        public Transform Result;
        public GameObject scoreCadAnim;
        /// <summary>
        /// History slots with the same index as spinHistoryDict keys. In each slot, child 0 holds
        /// the value and suit images and child 1 holds the bonus badge.
        /// </summary>
        public Transform[] gamePlayHis;

        /// <summary>
        /// Total chips taken from the balance this round. Every bet, undo, repeat and clear moves
        /// the same amount between balance and inPlay in opposite directions.
        /// </summary>
        public int inPlay
        {
            get;
            set;
        }

        /// <summary>
        /// Indexed by single digits of a lucky number: CardValueI by the first digit and CardSuiteI
        /// by the second.
        /// </summary>
        public Sprite[] CardSuiteI;
        public Sprite[] CardValueI;

        public Sprite normalSprite;
        public Sprite betSprite;
        public Sprite winSprite;
        public Image playWinWI;
        public Text Balance;

        /// <summary>
        /// Returns null when Result is unassigned or destroyed, because Unity objects convert to
        /// false in that state.
        /// </summary>
        public Transform GetResult()
        {
            Transform trResult = null;
            if (this.Result)
            {
                trResult = this.Result.transform;
            }
            return trResult;
        }

        public InstructionPanelSC instructionPanel;
        public Transform chipHighlight;
        /// <summary>
        /// Chip selectors. Init and Reset take the first one as the default chip.
        /// </summary>
        public BetChipSC[] selectedChip;
        /// <summary>
        /// Random-bet buttons for section 5. Init binds button i to the seat count randBetChips[i].
        /// </summary>
        public Button[] secLeftRandom;
        public Sprite randSpritesDisabled;
        public bool FirstGame;
        public GameObject chipVPrefab;
        public Transform rowButtonPanel;
        public Transform columnButtonPanel;
        public Transform betButtonContainer;
        /// <summary>
        /// Static, so these lists are shared by every instance and outlive scene loads. clrAction
        /// and DisablePlay walk both lists.
        /// </summary>
        public static List<ButtonSC> betButtons = new List<ButtonSC>();
        public static List<GroupButtonSC> grpButtons = new List<GroupButtonSC>();

        /// <summary>
        /// Multiplier state. A powerSpinValue above 1 shows the 2X win dialog, and
        /// UpdateInitResponse forces the value to 1 when the mode is off.
        /// </summary>
        public bool powerSpinMode
        {
            get;
            set;
        }
        public int powerSpinValue
        {
            get;
            set;
        }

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
        public int totalBetWinChips
        {
            get;
            set;
        }

        /// <summary>
        /// Seat counts for the random-bet buttons, matched by index to secLeftRandom.
        /// </summary>
        private int[] randBetChips = { 4, 6, 8, 10 };

        public GameObject winDialogPrefab;
        public GameObject windialog2X;
        /// <summary>
        /// Found by child name in Init: the 0 pair is outerWheel, which takes the first digit, and
        /// the 1 pair is midWheel, which takes the second.
        /// </summary>
        [HideInInspector]public GameObject spinWheelCtrl0= null;
        [HideInInspector]public SpinWheelnew spinScriptCS0 = null;

        [HideInInspector]
        public GameObject spinWheelCtrl1 = null;
        [HideInInspector]
        public SpinWheelnew spinScriptCS1 = null;
        public InfoPanel infoPanel;
        public GameObject betChipPrefab;
        public Text currentDateT, gameVersion;
        public Image timerImage;

        /// <summary>
        /// Builds all six slot lists, which GenRandomBet and ValidateRandBet draw from. The version
        /// label text is filled in but the label stays hidden.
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

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Refreshes the clock label every frame as day-month-year followed by a 12-hour time with
        /// an AM/PM designator.
        /// </summary>
        void Update()
        {
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        public void ResetHighlight()
        {
            highlight.GetComponent<HighLightSC>().Reset();
        }

        /// <summary>
        /// History keyed by position in the server's list, starting at 0. Entry 0 also supplies the
        /// lucky number that is snapped onto the wheels at init.
        /// </summary>
        Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// Seat names per section. Section 1 is "0" to "9", section 2 is "00" to "99" and section 3
        /// is "000" to "999". Sections 4 and 5 are three and four blocks of four two-digit names.
        /// Section 6 has 52 names built from a digit plus 0 to 12, such as "05" or "312".
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Must run before any bet method, because it creates the four bet dictionaries. It adds
        /// the button listeners (each call adds another set), disables Clear, Double and Repeat,
        /// and selects the first chip. It then finds both wheel scripts and puts a transparent
        /// "Play" chip label under every row, column and seat button.
        /// </summary>
        public void Init(string rName)
        {
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();

            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            // Hides the balance animation panel in case it was left active.
            DisableStartAnimPanel();
            infoPanel.EnablePanel(false);
            clearBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                DoubleBtnPressed();
            });
            infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                InfoBtnPressed();
            });

            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            ResetHighlight();
            highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();
            // The first chip starts selected, and the highlight frame moves onto it so the display
            // agrees with curChip.
            selectedChip[0].selected = true;
            chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
            curChip = selectedChip[0].chips;
            // Section 5 is the only section given random-bet buttons here.
            initRandomBetUI(secLeftRandom, randBetChips, 5);

            // The wheel must have direct children named outerWheel and midWheel, because the
            // component lookups below use these results without a null check.
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

            for (int i = 0; i < rowButtonPanel.childCount; i++)
            {
                // Each row button gets its own chip label, stored in valueChipG so the button can
                // show its stake.
                GameObject bChip = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
                bChip.transform.localPosition = new Vector3(0f, 0f);
                bChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                rowButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = bChip;
                // An alpha of 0 makes the chip image invisible, leaving only the black "Play"
                // text.
                bChip.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 0);
                bChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Play";
                // These offsets inset the text 5 units from the left and right edges and let it
                // extend 5 units above and below the 40×40 chip.
                bChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                bChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                bChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color = Color.black;
            }
            for (int i = 0; i < columnButtonPanel.childCount; i++)
            {

                GameObject bChip = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
                columnButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = bChip;
                bChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                // Column labels sit off the button centre, at (17.5, -7.5).
                bChip.transform.localPosition = new Vector3(17.5f, -7.5f);
                bChip.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 0);
                bChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Play";
                bChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                bChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                bChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color = Color.black;
            }
            for (int i = 0; i < betButtonContainer.childCount; i++)
            {
                GameObject bChip = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
                // Seat labels sit 20 units below the seat centre and keep the prefab's own text
                // layout.
                bChip.transform.localPosition = new Vector3(0f, -20f);
                betButtonContainer.GetChild(i).GetComponent<ButtonSC>().valueChipG = bChip;
                bChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                bChip.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, 0);
                bChip.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Play";
            }
            // Each Init call creates one win dialog and parents it under the bet slot info layer.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            // SetParent keeps the world transform by default, which can change the local scale.
            // Resetting the scale to 1 keeps the prefab's size.
            winDialog.transform.localScale = new Vector3(1, 1, 1);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            scoreCadAnim.SetActive(false);
        }
        /// <summary>
        /// A two-digit number shows its card: the first digit picks the value sprite and the second
        /// picks the suit sprite, so "35" shows CardValueI[3] and CardSuiteI[5]. An empty string
        /// hides both images. Only the first two characters are read.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                this.Result.GetChild(0).GetComponent<Image>().enabled = true;
                this.Result.GetChild(1).GetComponent<Image>().enabled = true;
                int r = int.Parse(number.Substring(0, 1));
                int s = int.Parse(number.Substring(1, 1));
                this.Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[r];
                this.Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[s];
            }
            else
            {
                this.Result.GetChild(0).GetComponent<Image>().enabled = false;
                this.Result.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }

        /// <summary>
        /// Binds each random button to RandBet with the section and that button's own seat count.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                // The count is copied into a local so each listener keeps its own value. A lambda
                // that captured the for-loop variable i would see the loop's final value when
                // clicked.
                int randomChip = secRandBetChips[i];
                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip);
                });

            }
        }

        /// <summary>
        /// FindObjectsOfType returns only active GroupButtonSC components, so inactive groups keep
        /// their values.
        /// </summary>
        public void ClearGroupButtonValue()
        {
            GroupButtonSC[] grpList = FindObjectsOfType<GroupButtonSC>();
            foreach (GroupButtonSC g in grpList)
            {
                g.clearV();
            }
        }
        /// <summary>
        /// Asks every active group button to recompute its shown total. UpdateChipsOnSeat calls
        /// this after each seat change.
        /// </summary>
        public void UpdateTotalBalanceGroup()
        {
            GroupButtonSC[] grpList = FindObjectsOfType<GroupButtonSC>();
            foreach (GroupButtonSC g in grpList)
            {
                g.UpdateTotalAmount();
            }
        }

        /// <summary>
        /// Changes only the label and the UI manager, not balance itself, so callers set balance
        /// before calling it.
        /// </summary>
        public void UpdateBalance(int data)
        {
            Balance.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// Places a random bet and warns when it fell short: the alert appears for PARTIAL and NONE
        /// but not for FULL. Validation failures have already shown their own alert through
        /// OnError.
        /// </summary>
        public void RandBet(int section, int randomChip)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RandomBet result = GenRandomBet(section, randomChip, OnError);
            bool showWarning = false;
            bool showPartialBet = false;

            switch (result)
            {
                case RandomBet.FULL:
                    {
                        showWarning = true;
                        break;
                    }

                case RandomBet.PARTIAL:
                    {
                        showWarning = true;
                        showPartialBet = true;
                        break;
                    }

                case RandomBet.NONE:
                    {
                        showWarning = false;
                        break;
                    }

                default:
                    break;
            }

            // Reached for NONE and PARTIAL, because FULL sets showWarning without setting
            // showPartialBet.
            if (!showWarning || showPartialBet)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }

        }

        /// <summary>
        /// Turns bet validation failures into the status line and alert dialog.
        /// MaxLimitReachedException shows the limit message; any other exception shows the
        /// not-enough-points message.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);

            }
            else
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Resets every random-bet button to the disabled sprite.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int index = 0;
            foreach (Button button in secLeftRandom)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled;
                index++;
            }
        }

        /// <summary>
        /// Seats are scene objects named by their seat number. GameObject.Find returns only an
        /// active object, and returns null when nothing matches.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }


        /// <summary>
        /// Plays the winning seat's animation, finding the seat by its two-digit name such as "37".
        /// With a positive win it refreshes the balance label, plays the balance animation and win
        /// effect, and schedules the win dialog 4 seconds later. In every case it lifts the second
        /// blocker and re-enables the close-game and info buttons.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;
            totalBetWinChips = 0;
            string firstNumber = number.Substring(0, 1);//c1
            string secondNumber = number.Substring(1, 1);//c2
            // Only the first two characters pick the seat. Highlight passes outer plus two empty
            // strings, so this is the lucky number itself.
            GameObject wonSeat = GameObject.Find(firstNumber + secondNumber);
            wonSeat.GetComponent<ButtonSC>().PlayAnimation();
            totalBetWinChips = totalWin;


            if (totalBetWinChips > 0)
            {
                // A positive totalWin can only come from the hasWin branch of WaitForGameOver,
                // which has already stored the server balance, so this shows the won balance.
                UpdateBalance(balance);
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);

                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
               
                StartCoroutine(winHighLight(totalWin, number));

            }
            if (ButtonBlocker2)
                ButtonBlocker2.gameObject.SetActive(false);

            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        public GameObject balAnimPanel;
        /// <summary>
        /// Shows the balance panel, plays BalanceAnim and hides the panel after 1.25 s. Invoke
        /// calls the method by name, so renaming DisableStartAnimPanel stops the hide.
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

        public void SwitchSpritePlayWin(bool b)
        {
        }

        /// <summary>
        /// Waits 4 seconds after the highlight, then shows the win dialog.
        /// </summary>
        IEnumerator winHighLight(int totalWin, string number)
        {
            yield return new WaitForSeconds(4f);
            ShowWinDialog();
        }

        /// <summary>
        /// Shows something only when the multiplier is above 1: the 2X dialog with the win total
        /// and multiplier. CloseWinDialog closes it 7 s later and is called by name through Invoke.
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
        /// Closes the dialog that matches the current multiplier: the 2X one above 1, the plain one
        /// otherwise. The reset response also calls this to close a dialog left open.
        /// </summary>
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
            else
            {
                winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(false);
            }
        }

        /// <summary>
        /// Enabling a button sets the shared BtnEnabled sprite. Disabling only turns off
        /// interactability and leaves the sprite as it is. INFO never changes sprite.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    {
                        if (enable)
                            clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                        clearBtn.interactable = enable;
                        break;
                    }

                case ButtonType.DOUBLE:
                    {
                        if (enable)
                            doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                        doubleUpBtn.interactable = enable;
                        break;
                    }

                case ButtonType.INFO:
                    {
                        infoBtn.interactable = enable;
                        break;
                    }

                case ButtonType.REPEAT:
                    {
                        if (enable)
                            rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                        rebetBtn.interactable = enable;
                        break;
                    }

                default:
                    break;
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        public void EnableScoreAnim()
        {
        }


        /// <summary>
        /// Fills history slot index from a two-character number; data of any other length changes
        /// nothing. A bonus of 0 or 1 hides the badge, and any other value shows
        /// powerValSprite[bonus - 1], so a bonus of 3 shows index 2.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            if (data.Length == 2)
            {
                int h1 = int.Parse(data.Substring(0, 1));
                int h2 = int.Parse(data.Substring(1, 1));
                // Guards only against an empty array; index itself must lie within gamePlayHis.
                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = CardValueI[h1];
                    gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = CardSuiteI[h2];

                    if (bonus != 1 && bonus != 0)
                    {

                        gamePlayHis[index].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = wheel.GetComponent<WheelSC>().powerValSprite[(bonus == 0) ? 0 : bonus - 1];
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

        /// <summary>
        /// Does nothing once betting has closed, because SendClearRequest checks playstatus.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
        }

        /// <summary>
        /// OnError turns validation failures into the status message and alert.
        /// </summary>
        public void RepeatBtnPressed()
        {
            SendRebetRequest(OnError);
        }

        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }

        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void CancelTweens()
        {
            wheel.CancelTweens();
        }

        /// <summary>
        /// These four methods forward to the wheel with the arguments in the wheel's order: value
        /// first, then mode.
        /// </summary>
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

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        /// <summary>
        /// Shows the instructions for 3 seconds. hideInstruction is called by name through Invoke,
        /// so its name must stay as it is.
        /// </summary>
        public void ShowInstructionpanel()
        {
            instructionPanel.EnablePanel(true);
            Invoke("hideInstruction", 3.0f);
        }

        void hideInstruction()
        {
            instructionPanel.EnablePanel(false);
        }

        /// <summary>
        /// Inserts "SC" at the middle of the id; with an odd length the extra character goes to the
        /// second half. For example, "1234" becomes "12SC34", "12345" becomes "12SC345" and "7"
        /// becomes "7SC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if(roomid.Length >=2 ){
                int middleIndex = roomid.Length/2;
                string firstHalf = roomid.Substring(0,middleIndex);
                string secondHalf = roomid.Substring(middleIndex,roomid.Length - middleIndex) ;
                roomid = firstHalf+"SC"+secondHalf ;
            }
            else
                roomid = roomid +"SC";
            txtRoomID.text = roomid;

        }

        /// <summary>
        /// Pads the seconds to two digits, so 5 shows "05", and moves the shared timer image. With
        /// hide set, nothing changes.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                txtTimer.text = sec.ToString("D2");
                Timer.Instance.updateImageTimer(sec);
            }
        }
        
        /// <summary>
        /// true opens betting: the place-your-chips message, the place-bets sound and both blockers
        /// lifted. false shows the no-more-play message and raises both blockers.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if(ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Raises or lowers both blockers without touching the status message. DisableUI uses it
        /// when betting should close silently.
        /// </summary>
        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(enabled);
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(enabled);
            }
            else
            {
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(enabled);
                ButtonBlocker.gameObject.SetActive(enabled);
            }
        }

        /// <summary>
        /// Applies the server's join state. It adjusts the round clock for request lag, loads the
        /// history and snaps the newest lucky number onto the wheels, then sets balance, room,
        /// limits and multiplier and starts the countdown. With 5 seconds or less left, betting
        /// starts closed.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtils.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin,bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            Aptitude.GameController.Instance.responceTime = System.DateTime.Now;
            // The lag between request and response is taken off the remaining time.
            // TimeSpan.Seconds is only the seconds component, so a 1.8 s lag subtracts 1. The
            // adjusted time drives the timer label, the countdown and the wait for the result.
            TimeSpan timeDiff = Aptitude.GameController.Instance.responceTime.Subtract(Aptitude.GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime -= timeDiff.Seconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");

            string luckyNo = string.Empty;
            int index = 0;

            // to avoid duplication, clear the dictionary first
            spinHistoryDict.Clear();
            index = 0;
            foreach (SpinHistory spinHstry in spinHistory)
            {
                spinHistoryDict.Add(index, spinHstry);
                // Only the newest entry positions the wheels, and without animation: the first
                // digit goes to the outer wheel and the second to the middle wheel, so "47" sets
                // temp to 4 and 7.
                if (index == 0)
                {
                    luckyNo = spinHstry.luckyNo;
                    Debug.Log(luckyNo + " lucky");
                    int c1 = System.Convert.ToInt32(luckyNo.Substring(0, 1));
                    int c2 = System.Convert.ToInt32(luckyNo.Substring(1, 1));
                    int c1s = System.Convert.ToInt32(luckyNo.Substring(0, 1));
                    Debug.Log(c1 + " " + c2 + " " + c1s);
                    spinScriptCS0.temp = c1;
                    spinScriptCS1.temp = c2;
                    spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                    spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                }
                index++;
            }
            ShowSpinHistory();

            // Five seconds is the same cut-off StartCountdown uses to close betting, so a late
            // join shows the closed state at once.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI(true);
            }
            else
                playstatus = true;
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
            // With the mode off the multiplier is forced to 1. The chained assignment also
            // overwrites the parameter, so the logs and the wheel call below see 1.
            if (powerSpinMode)
            {
                this.powerSpinValue = powerSpinValue;
            }
            else
            {
                this.powerSpinValue = powerSpinValue = 1;
            }
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            // Set again after the UI calls so that the shared balance holds the server value.
            this.balance = balance;
            UpdateBalance(balance);
            // Starts a fresh countdown. The enumerator is kept so the reset response can stop it.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        IEnumerator countdownTimerCo = null;
        public void UpdateCurrentTimeResponse(int sec)
        {
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<String, int> seatBet)
        {
        }

        /// <summary>
        /// Stores the multiplier, with the mode on exactly when the value is above 1 (2 turns it
        /// on, 1 turns it off). It then replaces the history and queues the result reveal. Any
        /// earlier WaitForGameOver is stopped first, so only the latest result plays.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount,
            TotalWinAmount TWA, List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
                powerSpinMode = true;
            else
                powerSpinMode = false;

            UpdateSpinHistory(spinHistory);

            if(waitForGame != null)
                StopCoroutine(waitForGame);
            waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine(waitForGame);
        }

        /// <summary>
        /// The pending WaitForGameOver, kept so a newer lucky response can stop it.
        /// </summary>
        IEnumerator waitForGame = null;
        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateStopResponse()
        {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {

        }

        /// <summary>
        /// Opens a new round. This round's seat and group bets are copied into previousBet and
        /// previousGroupBet before anything clears them, which is what lets Repeat replay them. The
        /// dictionaries are then emptied, inPlay is zeroed, the room id and clock come from rData
        /// and the countdown is restarted.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            if(countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            // inPlay is zeroed before SendClearRequest runs below, so that call returns nothing to
            // the balance and only empties the bet state.
            inPlay = 0;
            // The old copies are cleared first so the copies below replace the last round's repeat
            // data; Dictionary.Add throws on a key that is already present.
            previousBet.Clear();
            previousGroupBet.Clear();
            if (FirstGame)
            {
                FirstGame = false;
            }
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> sb in seatBetDict)
                {
                    previousBet.Add(sb.Key, sb.Value);
                }
            }
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> gb in groupBetDict)
                {
                    previousGroupBet.Add(gb.Key, gb.Value);
                }
            }
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            // clrAction runs while seatBetDict still holds this round's bets, and it sets Repeat
            // from the copies just made.
            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
            Aptitude.GameController.Instance.lagProcessed = false;
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
           // Empties both bet dictionaries and the group values now that they are copied.
           // playstatus was set to true above, so the call is not skipped.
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

        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {
        }

        /// <summary>
        /// Closes betting silently (blockers up, no message change) and sends every stake of the
        /// round in one request.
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
        /// Ticks once a second while the round is started: each tick lowers gameTime by one and
        /// shows it, betting closes at 5 seconds or less, and the round ends at zero. Starting from
        /// 8, the ticks show 07, 06 and 05, and playstatus turns false on the 05 tick.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    playstatus = false;
                }
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Clamps at zero, so 1 minus 3 gives 0 rather than a negative clock.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }

        /// <summary>
        /// Resets every registered seat and group button, then sets the toolbar. Repeat is enabled
        /// only when last round's bets exist, Clear and Double are disabled when the listed seats
        /// hold no chips in seatBetDict, and Info is enabled.
        /// </summary>
        public void clrAction()
        {
            int tempBetBalanceCalculator = 0;

            foreach (ButtonSC betButtonSC in betButtons)
            {
                betButtonSC.clear();
                if (seatBetDict.ContainsKey(betButtonSC.seat))
                {
                    tempBetBalanceCalculator += seatBetDict[betButtonSC.seat];
                }
            }
            foreach (GroupButtonSC grpButtonSC in grpButtons)
            {
                grpButtonSC.clear();
                if (seatBetDict.ContainsKey(grpButtonSC.seat))
                {
                    tempBetBalanceCalculator += seatBetDict[grpButtonSC.seat];
                }
            }
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
            else
                EnablePlayButton(ButtonType.REPEAT, false);
            if (tempBetBalanceCalculator <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image colour to the target over 0.3 s; a null image is ignored.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        /// <summary>
        /// Passes the flag to every registered seat and group button.
        /// </summary>
        public void DisablePlay(bool enable)
        {
            foreach (ButtonSC betButtonSC in betButtons)
            {
                betButtonSC.clearPlay(enable);
            }
            foreach (GroupButtonSC grpButtonSC in grpButtons)
            {
                grpButtonSC.clearPlay(enable);
            }
        }

        /// <summary>
        /// Closes betting. It turns playstatus off and raises the blockers, with the no-more-play
        /// message when notification is true and silently otherwise. It also disables the
        /// close-game button, closes the info dialog, disables all four toolbar buttons and hides
        /// the win label.
        /// </summary>
        void DisableUI(bool notification = true)
        {
            playstatus = false;
            if (notification)
                UpdateMsg(playstatus);
            else
                EnableBlocker(true);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            DisablePlay(true);
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }

        #region "Betting"

        /// <summary>
        /// Both dictionaries are emptied before clrAction, so its stake total is zero and Clear and
        /// Double end up disabled.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Checks once per frame until the round clock is no longer positive, then applies the
        /// result. On a win it takes the server balance and win amounts and sets the win label;
        /// otherwise it blanks the label. Finally it resets the highlight and starts the wheel
        /// spin.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount,
            TotalWinAmount totalWin, bool hasWin, int balance)
        {
            // WAIT FOR GAME TO OVER
            while (gameTime > 0)
            {
                // yield return null resumes on the next frame, so the wait follows the countdown
                // with at most one frame of delay.
                yield return null;
            }
            int win = 0;
            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;

            // Without a win all amounts stay 0, so the spin chain shows no win effects.
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                UpdateWonChips(win.ToString());
            }
            else
            {
                winTxt.text = string.Empty;
            }

            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Blanks the win label and shows the amount 11 seconds later.
        /// </summary>
        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }
        
        /// <summary>
        /// Stakes curChip on chip randomly chosen distinct seats of a section, keeping only as many
        /// as the balance plus the section's existing stakes can pay. Those existing stakes are
        /// replaced rather than added to. Example: balance 25, no stakes in the section, curChip 10
        /// and chip 4 give running totals 10, 20, 30 and 40; two seats are kept, and since 40 &gt;
        /// 25 with two bets placed the result is PARTIAL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int valueUsed = 0;
            int startBalance = balance;

            ISFSArray betArray = new SFSArray();
            int prevRandBet = 0;
            try
            {
                // Throws NotEnoughCoinsException when not even one seat can be paid. The catch
                // below hands the exception to onError and no bets are applied.
                ValidateRandBet(section, chip);

                List<String> list = null;
                List<String> selectedChipSeatList = new List<string>();
                int startIndex = 0, endIndex = 0;
                if (section == 1)
                {
                    startIndex = 0;
                    endIndex = section1Slots.Count;
                    list = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    startIndex = 0;
                    endIndex = section2Slots.Count;
                    list = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 draws only from the hundred slots of the current tab: tab 2 reads
                    // indices 200 to 299, which are "200" to "299".
                    startIndex = tripleBetTabIndex * 100;
                    endIndex = (tripleBetTabIndex + 1) * 100;
                    list = new List<string>();
                    for (int slotS = startIndex; slotS < endIndex; slotS++)
                        list.Add(section3Slots[slotS]);
                }
                else if (section == 4)
                {
                    startIndex = 0;
                    endIndex = section4Slots.Count;
                    list = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    startIndex = 0;
                    endIndex = section5Slots.Count;
                    list = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    startIndex = 0;
                    endIndex = section6Slots.Count;
                    list = new List<string>(section6Slots);
                }

                List<string> seatListValueUsed = new List<string>();
                // Stakes already on this section's seats count as spendable, because
                // SendRandomBetRequest refunds them before placing the new bets.
                foreach (string seat in list)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevRandBet += seatBetDict[seat];
                        seatListValueUsed.Add(seat);
                    }
                }

                // find first randome bet seats of number of selected chips
                for (int i = 0; i < chip; i++)
                {
                    // Each pick is removed from the list, so the chosen seats are distinct.
                    // Random.Range with int arguments never returns the upper bound.
                    int index = UnityEngine.Random.Range(0, list.Count);
                    string seat = list[index];
                    selectedChipSeatList.Add(seat);
                    list.Remove(seat);
                }


                // Create final list of seats based on bet amount and sufficient balance
                foreach (string seat in selectedChipSeatList)
                {
                    valueUsed += curChip; // curChip will constant for all bets in a row
                                          // Check if there are sufficient balance left in the player account
                    if (valueUsed <= balance + prevRandBet)
                    {
                        ISFSObject obj = new SFSObject();
                        obj.PutText("seat", seat);
                        obj.PutInt("bet", curChip);
                        betArray.AddSFSObject(obj);
                    }
                }

                // Applies the kept bets locally, passing the seats that already held stakes so
                // they can be removed and refunded.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevRandBet, seatListValueUsed, valueUsed, prevRandBet);



            }
            catch (Exception e)
            {
                onError(e);
            }

            // The outcome is judged on the balance before the stakes were taken. If
            // ValidateRandBet throws, valueUsed stays 0 and the method returns FULL after onError
            // has run.
            if (valueUsed <= startBalance + prevRandBet)
            {
                return RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }
        /// <summary>
        /// Sends an undo to whichever component the named object has, trying the seat button first
        /// and then the group button. chip is the seat's remaining total after the undo.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
            {
                ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
                b.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
            {
                GroupButtonSC b = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
                b.OnUndo(chip);
            }
        }

        /// <summary>
        /// Shows chip as the seat's new total (callers pass running totals, not increments), hides
        /// last round's win label and refreshes all group totals.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
            if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
            {
                ButtonSC b = GameObject.Find(seatNo).GetComponent<ButtonSC>();
                b.valueUpdates(chip,false);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
            {
                GroupButtonSC b = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
                b.valueUpdates(chip,false);
            }
            UpdateTotalBalanceGroup();
        }

        #endregion

        #region "Game Play: History"

        /// <summary>
        /// Replaces the history keyed by list position. The slots are redrawn later, when
        /// ShowSpinHistory runs at the end of Highlight.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();

            int index = 0;
            foreach (SpinHistory spinHstry in dt)
            {
                spinHistoryDict.Add(index, spinHstry);
                index++;
            }
        }

        /// <summary>
        /// Redraws each history slot from the dictionary, using the key as the slot index.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> sg in spinHistoryDict)
            {
                string luckyNo = sg.Value.luckyNo;
                int bonus = sg.Value.bonusSpin;

                UpdateGamePlayHistory(sg.Key, luckyNo, bonus);
            }
        }

        #endregion
        /// <summary>
        /// Spins both wheels to the lucky number and starts the reveal. The outer wheel gets the
        /// first digit. The middle wheel gets the second digit reduced to 0–3 by the switch below,
        /// while temp keeps both raw digits. The centre wheel plays 2xAnim when the player has a
        /// bonus.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon,
                                           int single, int doubleW, int triple)
        {
            CancelTweens();
            Debug.Log(luckyNo + " : lucky number");
            string c1s = luckyNo.Substring(0, 1);
            Debug.Log("c1:" + c1s);
            int c1 = int.Parse(c1s);
            c1s = luckyNo.Substring(1, 1);
            int c2 = int.Parse(c1s);
            // The spin sound keeps playing until Highlight stops it at the seat highlight step.
            Aptitude.GameController.Instance.wheelSpinSound.Play();
            // Hides the previous result card while the wheels turn.
            UpdateResult(string.Empty);
            switch (c1)
            {
                case 0:
                    c1 = 0;
                    break;

                case 1:
                    c1 = 1;
                    break;

                case 2:
                    c1 = 2;
                    break;

                case 3:
                    c1 = 3;
                    break;

            }
            // Maps the second digit onto four middle-wheel targets by its remainder mod 4, so 6
            // becomes 2 and 9 becomes 1.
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
            spinScriptCS0.startRotation(c1.ToString(), 1);
            spinScriptCS1.startRotation(c2.ToString(), 2);
            // Reads the bonus flag from the shared controller, not from powerSpinMode.
            if (Aptitude.GameController.Instance.playerBonus)
                wheel.StartCenterWheelRotation("2xAnim");
            else
                wheel.StartCenterWheelRotation("idle");
            StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty,
                totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Times the reveal from the start of the spin. At 5 s the result card is scheduled and the
        /// centre wheel stops; at 6 s the multiplier scales; at 8 s the card, highlight frame and
        /// winning seat are shown, coins are thrown for large wins and the history is redrawn.
        /// StartWheelRotation passes mid and inner as empty strings.
        /// </summary>
        IEnumerator Highlight(string outer, string mid, string inner, int totalWon,
            int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            // The card itself appears 3 s after this call, through resJJ, which lines it up with
            // the highlight at 8 s.
            ShowResultTxt(outer + mid, totalWon);
            wheel.StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1f);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            if (totalWon > 0)
            {
                SwitchSpritePlayWin(true);
            }
            yield return new WaitForSeconds(2f);
            this.Result.gameObject.SetActive(true);
            highlight.EnablePanel(true);
            highlight.frame.SetActive(true);
            highlight.PlayHighlightAnim();
            if (totalWon > 0)
            {
                highlight.HighLightBG.SetActive(true);
            }
            Aptitude.GameController.Instance.wheelSpinSound.Stop();
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            // A win of 900 throws coins and a win of 899 does not.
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
        /// Shows the result card 3 seconds after the call.
        /// </summary>
        void ShowResultTxt(string number, int totalWin)
        {
            StartCoroutine(resJJ(number));
        }
        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);
            UpdateResult(number);
        }

        /// <summary>
        /// After 8 real-time seconds, which ignore Time.timeScale, it clears the bets, disables
        /// Repeat and stops the spin sound. It then pops the result card in by scaling it from 0 to
        /// 1 over 0.3 s and refreshes the balance and in-play labels.
        /// </summary>
        IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();

            EnablePlayButton(ButtonType.REPEAT, false);
            Aptitude.GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            // Scaling to zero with duration 0 makes the card collapse at once, so the grow tween
            // starts from nothing.
            LeanTween.scale(Result.gameObject,
                new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
                {
                    Result.gameObject.SetActive(true);
                    LeanTween.scale(Result.gameObject,
                        new Vector3(1f, 1f, 1f), 0.3f);
                });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Hands each of the ten slots to UpdateGamePlayHistory with empty data, then empties the
        /// stored history.
        /// </summary>
        public void ClearHistory()
        {
            for (int index = 0; index < 10; index++)
                UpdateGamePlayHistory(index, string.Empty, 1);
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Wipes the history, then the stakes and button states, then the chip selection.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Mutes audio and ends the countdown loop at its next check. WaitForGameOver does not
        /// stop, because it waits on gameTime.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Reselects the first chip's value; does nothing when selectedChip is unassigned.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
                curChip = selectedChip[0].chips;
        }

        #region "Init bet slots"

        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// "D2" pads to two digits, so 7 becomes "07".
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// "D3" pads to three digits, so 7 becomes "007". Section 3 uses these 1000 names in tab
        /// blocks of 100.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Three blocks of four: "00"–"03", "10"–"13" and "20"–"23".
        /// </summary>
        private void InitSec4BetSlots()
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
        /// Four blocks of four, ending at "33".
        /// </summary>
        private void InitSec5BetSlots()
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
        /// Thirteen names per leading digit with no padding, so i = 5 gives "05" and i = 12 gives
        /// "012". Names are therefore two or three characters long.
        /// </summary>
        private void InitSec6BetSlots()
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

        #region "Undo"

        /// <summary>
        /// Undoes the last stake on one seat. lastBet moves from inPlay back to balance and is
        /// taken off the seat's total in groupBetDict or seatBetDict, and the seat shows the
        /// remainder; a seat holding 30 with lastBet 10 ends at 20. With lastBet above 0, the seat
        /// must already be a key in the chosen dictionary.
        /// </summary>
        public void SendClearSingleBetRequest(int  lastBet, string seat,bool Group = false)
        {
           
                SFSObject dt = new SFSObject();
                dt.PutText("seatno", seat);
                dt.PutInt("lastbet", lastBet);
                dt.PutUtfString("cmd", "clrsb");
                balance += lastBet;
                inPlay -= lastBet;
            UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

            // A lastBet of zero leaves both dictionaries unchanged.
            if (lastBet > 0)
            {
                
                if (Group)
                {
                    int Chips = groupBetDict[seat];
                    Debug.Log(Chips + " netCHip" +seat+" "+ groupBetDict[seat]);
                    Chips -= lastBet;
                    groupBetDict[seat] = Chips;
                    OnUndo(seat, Chips);
                }
                else
                {
                    int Chips = seatBetDict[seat];
                    Chips -= lastBet;
                    seatBetDict[seat] = Chips;
                    OnUndo(seat, Chips);
                }

            }
        }

        /// <summary>
        /// Undoes a multi-seat stake. Each {seat, bet} entry is taken off that seat's total in
        /// seatBetDict, and the sum moves from inPlay back to balance. Every listed seat must
        /// already be a key in seatBetDict.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject dt = new SFSObject();
            int Chips=0;
            dt.PutSFSArray("undobets", betArray);
            dt.PutUtfString("cmd", "clrmb");

            int TotalBetAmt = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject betData in betArray)
                {
                    int bet = betData.GetInt("bet");
                    string seat = betData.GetText("seat");
                    TotalBetAmt += bet;

                    Chips = seatBetDict[seat];
                    Chips -= bet;
                    seatBetDict[seat] = Chips;
                    OnUndo(seat, Chips);
                }
            }
            balance += TotalBetAmt;
            inPlay -= TotalBetAmt;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UpdateTotalBalanceGroup();
            // Seats brought to zero stay as keys, so this disables Clear and Double only when
            // seatBetDict has no entries at all.
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Refunds the whole in-play amount and wipes the round's stakes, group labels and button
        /// states. It is ignored once betting has closed.
        /// </summary>
        public void SendClearRequest()
        {
            if (playstatus)
            {
                ISFSObject dt = new SFSObject();
                dt.PutUtfString("cmd", "clear");
                balance += inPlay;
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                ClearGroupButtonValue();
                Clear();
            }
        }

        #endregion
        #region "Deal & Bet"

        /// <summary>
        /// Doubles stakes seat by seat while the running total of original stakes fits the balance,
        /// seat stakes first and then group stakes, in dictionary order. Example: balance 100 and
        /// stakes 40, 50 and 30 give totals 40, 90 and 120, so the first two are doubled and 90 is
        /// charged. The not-enough message shows because 120 &gt; 100.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();
                    ISFSObject dt = new SFSObject();
                    dt.PutUtfString("cmd", "double");
                    int chipsRequired = 0;

                    List<string> doubleList = new List<string>();
                    foreach (KeyValuePair<string, int> sb in seatBetDict)
                    {
                        chipsRequired += sb.Value;
                        // The check uses the balance before any doubling is charged; the charge is
                        // made once, after the loop.
                        if (chipsRequired <= balance)
                            doubleList.Add(sb.Key);
                    }
                    foreach (KeyValuePair<string, int> gb in groupBetDict)
                    {
                        chipsRequired += gb.Value;
                        if (chipsRequired <= balance)
                            doubleList.Add(gb.Key);
                    }

                    int prevDoubleBet = 0;
                    bool maxLimitReached = false;

                    foreach (string seat in doubleList)
                    {
                        bool showMaxLimitReached = false;

                        int chips = 0;
                        // A key found in seatBetDict is read from there, otherwise from
                        // groupBetDict.
                        if (seatBetDict.ContainsKey(seat))
                        {
                            chips = seatBetDict[seat];
                        }
                        else
                        {
                            chips = groupBetDict[seat];
                        }

                        int doubleValue = chips * 2;
                        // The doubled amount on any one seat is capped at 10000. A seat going over
                        // keeps its stake and is reported once the others are doubled and charged.
                        if (doubleValue > 10000)
                        {
                            showMaxLimitReached = true;
                        }
                        if (!showMaxLimitReached)
                        {
                            UpdateChipsOnSeat(seat, doubleValue);
                            // isGroupKey decides which dictionary receives the doubled value.
                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = doubleValue;
                            }
                            else
                            {
                                seatBetDict[seat] = doubleValue;
                            }
                            prevDoubleBet += chips;
                        }
                        else
                        {
                            maxLimitReached = showMaxLimitReached;
                        }
                    }
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    // This message is set after the points message, so the limit message is the
                    // one shown when both apply.
                    if (maxLimitReached)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= prevDoubleBet;
                    inPlay += prevDoubleBet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    UpdateTotalBalanceGroup();

                }
                catch (Exception e)
                {
                    onError(e);
                    return;
                }
            }
        }

        /// <summary>
        /// True only for the seven exact keys AK, AQ, AJ, AH, AD, AC and AS.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool result = false;
            if (key == "AK" || key == "AQ" || key == "AJ" ||
                key == "AH" || key == "AD" || key == "AC" || key == "AS")
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Adds one curChip to a seat after validation. Example: balance 500, curChip 10 and seat
        /// "37" holding 20 pass both checks (10 ≤ 500 and 30 ≤ 10000); balance becomes 490, inPlay
        /// grows by 10 and the seat shows 30. A failed check moves no chips.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int chip = curChip;
                    ValidateSingleBet(chip, seat);


                    inPlay += chip;
                    balance -= chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int Chips = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        Chips = seatBetDict[seat];

                    }
                    Chips += chip;
                    seatBetDict[seat] = Chips;
                    UpdateChipsOnSeat(seat, Chips);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());

                    onError(e);
                    
                }
            }
        }

        /// <summary>
        /// Follows the same flow for a group stake: it is validated against groupBetDict and stored
        /// under seat, while the label update goes to the object named GroupName.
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


                    inPlay += chip;
                    balance -= chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int Chips = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        Chips = groupBetDict[seat];

                    }
                    Chips += chip;
                    groupBetDict[seat] = Chips;
                    UpdateChipsOnSeat(GroupName, Chips);
                    return;
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());

                    onError(e);
                    return;
                }
            }
        }

        /// <summary>
        /// Stakes curChip on every seat connected to the group button named name, after
        /// ValidateMultiBet. The group records the bet count and chip, and each seat records the
        /// group as its latest parent and bumps that group's childBetValue entry. The charge is
        /// curChip times the number of connected seats, so 4 seats at 5 chips cost 20.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int groupBetTotal = 0;
                    int chip = curChip;
                    ValidateMultiBet(section, row, tab, name);
                    GroupButtonSC parentGroupButton = GameObject.Find(name).GetComponent<GroupButtonSC>();
                    parentGroupButton.GroupbetCount++;
                    parentGroupButton.chipValueHistory.Add(curChip);
                    // for each individual button update its parent name
                    foreach (string seat in parentGroupButton.ConnectButtons)
                    {
                        ButtonSC seatButton = GameObject.Find(seat).GetComponent<ButtonSC>();
                        seatButton.groupBetCount++;
                        seatButton.parentName.Add(name);
                        // row true marks a horizontal bet; it decides which digit of the seat name
                        // indexes childBetValue.
                        seatButton.lastbetGroup = row;// true horizantal
                        if (seatButton.lastbetGroup)
                        {
                            // Row bets index by the seat's first digit, so seat "21" bumps
                            // childBetValue[2].
                            GameObject.Find(seatButton.parentName[seatButton.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[int.Parse(seatButton.name.Substring(0, 1))]++;
                        }
                        else
                        {
                            // Column bets index by the second digit, so seat "21" bumps
                            // childBetValue[1].
                            GameObject.Find(seatButton.parentName[seatButton.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[int.Parse(seatButton.name.Substring(1, 1))]++;
                        }


                        // Each seat's new total is curChip plus whatever the seat already holds.
                        chip = curChip;
                      
                        if (seatBetDict.ContainsKey(seat))
                        {
                            chip += seatBetDict[seat];

                        }
                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict[seat] = chip;

                        groupBetTotal += curChip;
                    }


                    // The whole group is charged in one step after every seat is updated.
                    balance -= groupBetTotal;
                    inPlay += groupBetTotal;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    UpdateTotalBalanceGroup();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                    return;
                }
            }
        }

        /// <summary>
        /// Packs the whole round into one "bet" extension request. Each single seat becomes an
        /// entry with group_id SC_GRP1, a one-seat list and its total. Each group becomes SC_GRP
        /// followed by its connected seat count, e.g. SC_GRP4, with all its seats and the group's
        /// total.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray betArray = new SFSArray();
            Debug.Log(groupBetDict.Count+" g s "+seatBetDict.Count);
            foreach (KeyValuePair<string, int> sb in seatBetDict)
            {
                ISFSObject bc = new SFSObject();
                ISFSObject sc = new SFSObject();
                ISFSArray scArr = new SFSArray();

                sc.PutText("group_id", "SC_GRP1");
                bc.PutText("seat", sb.Key);
                scArr.AddSFSObject(bc);
                sc.PutSFSArray("seats", scArr);
                sc.PutInt("bet", sb.Value);
                betArray.AddSFSObject(sc);
            }

            if (groupBetDict.Count > 0)
            {
                foreach (KeyValuePair<string, int> gb in groupBetDict)
                {
                    // Each group key must name an active scene object carrying a GroupButtonSC.
                    GroupButtonSC gButton = GameObject.Find(gb.Key).GetComponent<GroupButtonSC>();
                    ISFSObject bc = new SFSObject();
                    ISFSArray bcArr = new SFSArray();
                    bc.PutText("group_id", "SC_GRP" + gButton.ConnectButtons.Length.ToString());
                    foreach (string seat in gButton.ConnectButtons)
                    {
                        ISFSObject sc = new SFSObject();
                        sc.PutText("seat", seat);
                        bcArr.AddSFSObject(sc);
                    }
                    bc.PutSFSArray("seats", bcArr);
                    bc.PutInt("bet", gb.Value);
                    betArray.AddSFSObject(bc);
                }
            }

            SFSObject dt = new SFSObject();
            dt.PutSFSArray("bets", betArray);
            dt.PutUtfString("cmd", "bet");
            Aptitude.SFSConnect.Instance.SendExtensionRequest("bet", dt);
        }

        /// <summary>
        /// Applies a random bet locally. When there are new bets, the section's earlier stakes in
        /// prevBetSeatList are removed and their displays zeroed. Each new seat is then checked
        /// against the limit for its name length and placed unless it is over that limit.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                if (betArray.Count > 0)
                {
                    if (prevBetSeatList.Count > 0)
                    {
                        foreach (string bsl in prevBetSeatList)
                        {
                            seatBetDict.Remove(bsl);
                            UpdateChipsOnSeat(bsl, 0);
                        }
                    }
                }
                SFSObject dt = new SFSObject();
                dt.PutSFSArray("bets", betArray);
                dt.PutInt("section", section);
                dt.PutInt("tab_index", tripleBetTabIndex);
                dt.PutUtfString("cmd", "randomBet");
                // Refunds the earlier stakes that GenRandomBet counted as spendable.
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int randBets = 0;
                bool showMaxLimitReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject block in betArray)
                    {
                        bool maxBetLimitReached = false;
                        int bet = block.GetInt("bet");
                        string seat = block.GetText("seat");
                        // Seat name length picks the limit: "7" uses the single limit, "37" the
                        // double and "037" the triple; other lengths have no limit here. With
                        // singleBetLimit 50 and curChip 100, seat "7" is skipped.
                        switch (seat.Length)
                        {
                            case 1:
                                if (bet > singleBetLimit)
                                    maxBetLimitReached = true;
                                break;
                            case 2:
                                if (bet > doubleBetLimit)
                                    maxBetLimitReached = true;
                                break;
                            case 3:
                                if (bet > tripleBetLimit)
                                    maxBetLimitReached = true;
                                break;
                        }
                        if (!maxBetLimitReached)
                        {
                            // Assigned rather than added, because any earlier stake on a seat of
                            // this section was removed above.
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            randBets += bet;
                        }
                        else
                        {
                            showMaxLimitReached = maxBetLimitReached;
                        }
                    }
                }
                balance -= randBets;
                inPlay += randBets;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                if (showMaxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Replaces this round's stakes with last round's. Every current seat and group stake is
        /// shown as 0 and refunded, both dictionaries are emptied, then previousBet and
        /// previousGroupBet are replayed and their total charged. Repeat is disabled afterwards.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    // Throws before anything changes when last round's total exceeds the current
                    // balance.
                    ValidateRebet();
                    int valueUsed = 0;
                    int inplayLotus = 0;
                    List<string> removeSeatList = new List<string>();
                    List<string> removeSeatListGroup = new List<string>();
                    ValidateRebet();
                    foreach (KeyValuePair<string, int> k in seatBetDict)
                    {
                        valueUsed += k.Value;
                        removeSeatList.Add(k.Key);
                    }
                    foreach (string seat in removeSeatList)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }

                    removeSeatListGroup = new List<string>();
                    foreach (KeyValuePair<string, int> k in groupBetDict)
                    {
                        valueUsed += k.Value;
                        removeSeatListGroup.Add(k.Key);
                    }
                    foreach (string GroupNames in removeSeatListGroup)
                    {
                        groupBetDict[GroupNames] = 0;
                        UpdateChipsOnSeat(GroupNames, 0);
                    }
                    // The current stakes are refunded in one step, after every display has been
                    // zeroed.
                    balance += valueUsed;
                    inPlay -= valueUsed;
                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    foreach (KeyValuePair<string, int> re in previousBet)
                    {
                        int p = re.Value;
                        string seat = re.Key;
                        UpdateChipsOnSeat(seat, p);
                        seatBetDict[seat] = p;
                        // inplayLotus sums the replayed stakes so they are charged in one step
                        // below.
                        inplayLotus += p;
                    }

                    foreach (KeyValuePair<string, int> re in previousGroupBet)
                    {
                        int p = re.Value;
                        string seat = re.Key;
                        UpdateChipsOnSeat(seat, p);
                        groupBetDict[seat] = p;
                        inplayLotus += p;
                    }
                    balance -= inplayLotus;
                    inPlay += inplayLotus;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                    return;
                }
            }
        }

        #endregion

        #region "Bet Validations"

        /// <summary>
        /// Throws NotEnoughCoinsException when the chip alone exceeds the balance, and
        /// MaxLimitReachedException when the seat's total after adding it would pass 10000; a seat
        /// holding 9995 plus a chip of 10 makes 10005 and throws. groupB checks groupBetDict
        /// instead of seatBetDict.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int Chips = bet;
           
            if (Chips > balance)
            {
                throw new NotEnoughCoinsException();
            }
            Dictionary<string, int> betDict = groupB ? groupBetDict : seatBetDict;
            if (betDict.ContainsKey(seat))
            {
                Chips += betDict[seat];
            }
            if (Chips > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        /// <summary>
        /// Requires five chips of balance, then validates seats "0" to "9" with one chip each,
        /// logging and rethrowing the first failure.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int valueUsed = curChip * 5; // cuurChip same for all slot

            if (valueUsed > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> slots = new List<string>();
            slots.Clear();

            for (int s = 0; s < 10; s++)
            {
                string betSlot = null;
                if (name == "E")
                {
                    betSlot = s.ToString();
                    slots.Add(betSlot);
                }
                else
                {
                    betSlot = s.ToString();
                    slots.Add(betSlot);
                }
            }

            foreach (string seatNo in slots)
            {
                int bet = curChip; // cuurChip same for all slot
                try
                {
                    ValidateSingleBet(bet, seatNo);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw (e);
                }
            }
        }

        /// <summary>
        /// A row checks 4 seats named digit+tab and a column checks 4 seats named tab+digit.
        /// Example: a row with tab 2 checks "02".."32", and a column with tab 1 checks
        /// "10".."13". The whole cost (4 chips) must fit the balance.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int valueUsed = curChip * 10; // cuurChip same for all slot
            string seatNo = null;
            if (row)
            {
                for (int valCount = 0; valCount < 4; valCount++)
                {
                    valueUsed = curChip * 4;
                    if (valueUsed > balance)
                    {

                        throw new NotEnoughCoinsException();
                    }
                    seatNo = valCount + "" + tab;
                    try
                    {


                        // Each seat is also held to the 10000 cap, so one full seat rejects the
                        // whole row or column before any chip moves.
                        ValidateSingleBet(curChip, seatNo);


                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw (e);
                    }
                }
            }
            else
            {

                for (int valCount = 0; valCount < 4; valCount++)
                {
                    valueUsed = curChip * 4;
                    if (valueUsed > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    // Column seats put the tab first: tab 1 checks "10" to "13".
                    seatNo = tab + "" + valCount;
                    try
                    {


                        ValidateSingleBet(curChip, seatNo);


                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw (e);
                    }
                }
            }


           
        }

        /// <summary>
        /// Repeats GenRandomBet's seat draw to check that at least one seat can be paid. Every seat
        /// costs curChip, so for a positive seat count this throws exactly when curChip exceeds the
        /// balance plus the section's existing stakes, e.g. curChip 10, balance 5 and no stakes.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<String> list = null;

            List<String> selectedChipSeatList = new List<string>();

            int startIndex = 0, endIndex = 0;

            if (section == 1)
            {
                startIndex = 0;
                endIndex = section1Slots.Count;
                list = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = section2Slots.Count;
                list = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                list = new List<string>();
                for (int slotS = startIndex; slotS < endIndex; slotS++)
                    list.Add(section3Slots[slotS]);
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = section4Slots.Count;
                list = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = section5Slots.Count;
                list = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = section6Slots.Count;
                list = new List<string>(section6Slots);
            }

            int prevRandBets = 0;
            foreach (string seat in list)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevRandBets += seatBetDict[seat];
                }
            }
            for (int i = 0; i < randBetChip; i++)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                string seat = list[index];
                selectedChipSeatList.Add(seat);
                list.Remove(seat);
            }
            int valueUsed = 0;
            int removeRandB = 0;
            foreach (string seat in selectedChipSeatList)
            {
                valueUsed += curChip; // curChip will constant for all bets in a row
                // Check if there are sufficient balance left in the player account
                if (valueUsed <= balance + prevRandBets)
                {
                    removeRandB++;
                }
            }

            if (removeRandB <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when no stake can be doubled, that is when there are no stakes or the first stake
        /// alone exceeds the balance; a balance of 30 with a first stake of 40 throws.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;

            List<string> doubleList = new List<string>();
            foreach (KeyValuePair<string, int> sb in seatBetDict)
            {
                chipsRequired += sb.Value;
                if (chipsRequired <= balance)
                    doubleList.Add(sb.Key);
            }
            foreach (KeyValuePair<string, int> gb in groupBetDict)
            {
                chipsRequired += gb.Value;
                if (chipsRequired <= balance)
                    doubleList.Add(gb.Key);
            }
            if (doubleList.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Checks only last round's seat and group total against the balance as it stands now,
        /// before SendRebetRequest refunds the current stakes. A previous total of 120 against a
        /// balance of 100 throws.
        /// </summary>
        public void ValidateRebet()
        {
            int valueUsed = 0;
            foreach (KeyValuePair<string, int> k in seatBetDict)
            {
                valueUsed += k.Value;
            }

            int prevBetTotalValue = 0;
            foreach (KeyValuePair<string, int> pb in previousBet)
            {
                prevBetTotalValue += pb.Value;
            }
            foreach (KeyValuePair<string, int> k in groupBetDict)
            {
                valueUsed += k.Value;
            }

           
            foreach (KeyValuePair<string, int> pb in previousGroupBet)
            {
                prevBetTotalValue += pb.Value;
            }

            if (prevBetTotalValue > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }

        #endregion
    }
}
