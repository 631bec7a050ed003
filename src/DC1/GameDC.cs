/*
 * Runs the client side of a number game in Unity. It builds the 0–9 and 00–99 bet boards and keeps
 * the player's stakes in seatBetDict and groupBetDict. As bets are placed, cleared, doubled,
 * repeated or drawn at random, it moves chips between balance (stored in GameController) and
 * inPlay, then spins the mid and inner wheels and shows the winning slots. Server replies arrive
 * through the GameCentre methods in a fixed order: UpdateInitResponse seeds time, limits and
 * history and starts the StartCountdown coroutine; UpdateStopBettingResponse sends the collected
 * bets; UpdateLuckyResponse waits for the timer to reach zero before spinning and highlighting;
 * UpdateResetResponse snapshots the bets for rebet and opens the next round. Init must run before
 * any bet method or response handler, because it creates the dictionaries, boards and wheel
 * references they read. The playstatus flag, set by the countdown and the responses, gates the
 * clear, double, bet, random and rebet requests.
 */
using GameUtils;
using Aptitude;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using Sfs2X.Entities.Data;
using System;


namespace DC1
{
    /// <summary>
    /// Implements GameCentre, so the Update*Response methods are where server replies enter.
    /// Several of them have empty bodies and leave every field as it was.
    /// </summary>
    public class GameDC : MonoBehaviour, GameCentre
    {
        #region unity inspector param

        /// <summary>
        /// redImg and greenImg colour the board slots. In HighlightWonNumber the winning slot gets
        /// myNumberWonImg when the matching win count is positive, and wonImg otherwise.
        /// </summary>
        public Sprite redImg;
        public Sprite greenImg;
        public Sprite redSelectedImg;
        public Sprite greenSelectedImg;
        public Sprite wonImg;
        public Sprite myNumberWonImg;
        public GameObject singleBetSlotPrefab;
        public GameObject doubleBetSlotPrefab;
        public GameObject chipHighLight;
        public GameObject betSlotInfoPrefab;
        public GameObject totalPlayInfoPrefab;
        public GameObject betSlotInfoRPrefab;
        public GameObject totalPlayInfoRPrefab;
        public GameObject rowSelectRightPrefab;
        public GameObject rowSelectLeftPrefab;
        public GameObject colSelectUpPrefab;
        public GameObject betSlotInfoLayer;
        public GameObject singleBetContainer;
        public GameObject doubleBetContainer;
        /// <summary>
        /// Both arrays are indexed in the order of randBetChips. OnClearLeftRandom reads
        /// randSpritesDisabled[i] for secLeftRandom[i], so it needs at least as many entries as
        /// there are left random buttons.
        /// </summary>
        public Sprite[] randSpritesDisabled;
        public Sprite[] randSpritesEnabled;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Sprite clearBtnEnabled;
        public Sprite rebetBtnEnabled;
        public Sprite infoBtnEnabled;
        public Sprite doubleUpBtnEnabled;
        /// <summary>
        /// Button i is wired in Init to draw randBetChips[i] random seats. Because randBetChips has
        /// seven entries, more than seven buttons would index past its end in initRandomBetUI.
        /// </summary>
        public Button[] secLeftRandom;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public WheelDC wheel;
        public Text winTxt;
        public HighlightDC highlight;
        /// <summary>
        /// Fetched from infoBtn in Init, so EnableInfoAnimation throws if it runs before Init.
        /// </summary>
        private Animator infoAnimator;
        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        /// <summary>
        /// Switched on when betting closes and off when it opens, through UpdateMsg and
        /// EnableBlocker. HighlightWonNumber also hides ButtonBlocker2 after a result is shown.
        /// </summary>
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Text nextSpin;
        public Text Result;
        /// <summary>
        /// Indexes 0–5 hold the two-digit results and 6–11 their last digit, as written by
        /// ShowSpinHistory. ClearHistory writes all twelve, so the array needs at least twelve
        /// entries.
        /// </summary>
        public Text[] gamePlayHis;
        public Text[] spinTime;
        /// <summary>
        /// May be shorter than gamePlayHis, because UpdateGamePlayHistory checks the index against
        /// its length before touching it.
        /// </summary>
        public Image[] hisBonusImg;
        /// <summary>
        /// Element 0 is the chip selected in Init and the one Reset restores curChip from.
        /// </summary>
        public BetChipDC[] selectedChip;

        /// <summary>
        /// Found in Init as the "midWheel" child of wheel. Its script receives the first digit of
        /// each result.
        /// </summary>
        [HideInInspector]
        public GameObject spinWheelCtrl2;
        [HideInInspector]
        public SpinWheelnew spinScriptCS2;

        /// <summary>
        /// Found in Init as the "innerWheel" child of wheel. Its script receives the second digit
        /// of each result.
        /// </summary>
        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;


        public Animator blinkAnimator;
        public InfoPanel infoPanel;
        public GameObject winDialogPrefab;
        /// <summary>
        /// Shown by ShowWinDialog and hidden by CloseWinDialog, and only when powerSpinValue is
        /// above 1.
        /// </summary>
        public GameObject windialog2X;
        /// <summary>
        /// Tweened red by DisableUI when betting closes, and back to white by UpdateResetResponse.
        /// </summary>
        public Image leftTxt;
        public GameObject winDialogTint;
        public Image timerBg;
        public Text currentDate;
        public Text currentTime;


        public Text gameVersion;

        public Text balanceTxt;
        public GameObject balAnimPanel;

        #endregion

        #region properties
        /// <summary>
        /// True while bets are accepted. StartCountdown and DisableUI clear it once five or fewer
        /// seconds remain, and UpdateInitResponse and UpdateResetResponse set it.
        /// </summary>
        private bool playstatus = false;
        /// <summary>
        /// Keeps the StartCountdown loop running. StopGame clears it, as does the countdown when it
        /// reaches zero.
        /// </summary>
        private bool gameStarted = false;
        private string rules;
        /// <summary>
        /// Per-seat caps, chosen by the length of the seat key (1, 2 or 3 characters). They stay
        /// zero until UpdateInitResponse, so before then any positive bet on such a seat fails
        /// ValidateSingleBet with MaxLimitReachedException.
        /// </summary>
        public int singleBetLimit = 0;
        public int doubleBetLimit = 0;
        public int tripleBetLimit = 0;
        public GameObject betSlotInfoUI { get; private set; }
        public GameObject totalPlayInfoUI { get; private set; }
        public GameObject betSlotInfoRUI { get; private set; }
        public GameObject totalPlayInfoRUI { get; private set; }
        public GameObject winSingleBetSlotInfoUI { get; private set; }
        public GameObject winDoubleBetSlotInfoUI { get; private set; }
        public GameObject winDialog { get; set; }
        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Selects one block of 100 keys in section3Slots for random triple bets. For example, 2
        /// selects "200" through "299"; values above 9 index past the list.
        /// </summary>
        public int tripleBetTabIndex { get; set; }


        /// <summary>
        /// Kept so UpdateResetResponse can stop the running countdown before starting a fresh one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Holds the pending WaitForGameOver, so a new result can stop the previous wait and only
        /// one spin is queued.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// These are seat counts, not chip values. A button mapped to 15 draws fifteen distinct
        /// seats, each staked at curChip.
        /// </summary>
        private int[] randBetChips = {5, 10, 15, 20, 25, 50, 75};

        /// <summary>
        /// Keyed by position 0, 1, 2… in the order the server sent. ShowSpinHistory displays only
        /// keys 0 to 5.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();


        /// <summary>
        /// Set by HighlightWonNumber. Highlight and ShowWinDialog read totalBetWinChips afterwards,
        /// so they depend on HighlightWonNumber having run first.
        /// </summary>
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }

        /// <summary>
        /// Static, so one list is shared by every GameDC and outlives any single instance.
        /// clrAction calls Clear on each entry.
        /// </summary>
        public static List<ButtonDC> clearbtnDC = new List<ButtonDC>();


        /// <summary>
        /// Maps a seat name to the total chips staked on it this round. SendAllBetRequest sends
        /// only this dictionary.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }

        /// <summary>
        /// Maps a group key to its chips. SendGroupBetRequest and SendDoubleRequest write to it,
        /// the latter when isGroupKey says so.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }

        /// <summary>
        /// A copy of seatBetDict taken in UpdateResetResponse, which SendRebetRequest replays in
        /// the next round.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }

        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// Chips staked this round. Each bet and undo method moves the same amount between balance
        /// and inPlay, so their sum is preserved across those calls. UpdateResetResponse zeroes
        /// inPlay without touching balance.
        /// </summary>
        public int inPlay { get; set; }

        /// <summary>
        /// UpdateLuckyResponse sets the mode true whenever the value is above 1. A value above 1
        /// also enables the 2X win dialog.
        /// </summary>
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        /// <summary>
        /// Seat keys for random bets by section, filled in Start. The section passed to
        /// GenRandomBet picks one of these lists.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Holds no value of its own; every read and write goes through
        /// GameController.Instance.balance, so any other reader of that controller sees each change
        /// made here.
        /// </summary>
        public int balance
        {
            get => GameController.Instance.balance;
            set => GameController.Instance.balance = value;
        }

        /// <summary>
        /// Seconds left for betting. StartCountdown lowers it once a second, and UpdateGameTimer
        /// keeps it at zero or above.
        /// </summary>
        public int gameTime { get; set; }

        #endregion


        #region Unity Life-Cycle
        /// <summary>
        /// Unity calls Start once per component, so the six slot lists are filled a single time
        /// before any random bet can read them.
        /// </summary>
        private void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
            
            gameVersion.gameObject.SetActive(false);
            // The version text is written even though the object is hidden on the line above, so
            // showing it later needs no further update.
            UpdateGameVersion();

            EnableWinLabel(false);


        }

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Refreshes the clock every frame. "hh" is the 12-hour hour and "tt" the AM/PM designator
        /// of the current culture.
        /// </summary>
        void Update()
        {
            currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
            currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
        }

        #endregion


        #region GameCentre Implementation

        public void Init(string rName)
        {
            // Created here rather than at declaration, so any bet method or response handler that
            // runs before Init fails with a null reference.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            // Hides the balance animation panel in case it was left active in the scene.
            DisableStartAnimPanel();

            InitSingleBetContainer();

            InitDoubleBetContainer();

            infoPanel.EnablePanel(false);

            // AddListener accumulates listeners, so calling Init a second time would make each
            // click run its handler twice.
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

            // Clear, Repeat and Double start disabled until bets exist. EnablePlayButton swaps in
            // the enabled sprite only when enabling.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            ResetHighlight();
            highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();

            InitSlotInfo();


            // Section 2 tells RandBet to reset the left buttons' sprites before lighting the one
            // pressed.
            initRandomBetUI(secLeftRandom, randBetChips, 2);


            // Makes chip 0 the default stake. The highlight is moved onto it, and curChip is read
            // from it after SelectChip.
            selectedChip[0].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            selectedChip[0].selected = true;


            chipHighLight.transform.position = selectedChip[0].transform.position;

            selectedChip[0].SelectChip(2);

            curChip = selectedChip[0].chips;



            // Both wheels are located by child name. If either child is renamed, Find returns null
            // and the .gameObject access throws.
            spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS2 = spinWheelCtrl2.GetComponent(typeof(SpinWheelnew)) as SpinWheelnew;

            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = spinWheelCtrl3.GetComponent(typeof(SpinWheelnew)) as SpinWheelnew;


            // One win dialog instance is made from the prefab, hidden, and parented to the overlay
            // layer. OnDestroy removes it.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialogDC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }

        /// <summary>
        /// Only forwards to HighlightDC.Reset. WaitForGameOver calls it before each spin.
        /// </summary>
        public void ResetHighlight()
        {
            highlight.Reset();
        }

        /// <summary>
        /// Makes six hidden overlays under betSlotInfoLayer. Three of them come from
        /// betSlotInfoPrefab: the hover info and the two win markers used by HighlightWonNumber.
        /// Scale is reset after parenting so the parent's scale does not shrink or stretch them.
        /// </summary>
        public void InitSlotInfo()
        {
            betSlotInfoUI = Instantiate(betSlotInfoPrefab);
            betSlotInfoUI.SetActive(false);
            betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winSingleBetSlotInfoUI.SetActive(false);
            winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winDoubleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
            totalPlayInfoUI.SetActive(false);
            totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            betSlotInfoRUI.SetActive(false);
            betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

            totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
            totalPlayInfoRUI.SetActive(false);
            totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// Unity's bool conversion on Text is false for an unassigned or destroyed component, so
        /// the method returns null instead of throwing in those cases.
        /// </summary>
        public Transform GetResult()
        {
            Transform result = null;
            if (Result)
            {
                result = Result.transform;
            }

            return result;
        }

        public void UpdateNextSpinTxt(string data)
        {
            nextSpin.text = data;
        }

        /// <summary>
        /// A for loop shares one i across all iterations, so each lambda captures its own copies of
        /// the chip and button instead of i. secRandBetChips must be at least as long as
        /// randButtons.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (var i = 0; i < randButtons.Length; i++)
            {
                var randomChip = secRandBetChips[i];
                var randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip, randButton);
                });
            }
        }

        /// <summary>
        /// The sprite index follows the order of randBetChips. Resetting the left buttons first
        /// leaves only the pressed one lit.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
                
            // GenRandomBet both validates and places the bets. When it catches an exception it
            // calls OnError and returns NONE.
            var res = GenRandomBet(section, randomChip, OnError);

            var enabled = false;
            var partial = false;
            switch (res)
            {
                case RandomBet.FULL:
                    enabled = true;
                    break;
                case RandomBet.PARTIAL:
                    enabled = true;
                    partial = true;
                    break;
                case RandomBet.NONE:
                    enabled = false;
                    break;
                default:
                    break;
            }

            // Example: a FULL result from a section-2 button mapped to 10 first returns every left
            // button to its disabled sprite, then gives this one randSpritesEnabled[1]. Chip
            // values without a case leave the sprite as it is.
            if (enabled)
            {
                if (section == 2)
                {
                    OnClearLeftRandom();
                    
                }

                switch (randomChip)
                {
                    case 5:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[0];
                        break;
                    case 10:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[1];
                        break;
                    case 15:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[2];
                        break;
                    case 20:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[3];
                        break;
                    case 25:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[4];
                        break;
                    case 50:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[5];
                        break;
                    case 75:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[6];
                        break;
                    case 100:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[7];
                        break;
                    default:
                        break;
                }
            }

            // Both the NONE and PARTIAL results land here, so after a partial fill the status line
            // still warns about points even though some bets were placed.
            if (!enabled || partial)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
        }


        /// <summary>
        /// Only MaxLimitReachedException gets the limit text. Every other exception, including
        /// NotEnoughCoinsException and any runtime error caught by a Send* method, shows the
        /// not-enough-points dialog.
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
        /// Pairs button i with disabled sprite i, which returns every left random button to its
        /// unlit state.
        /// </summary>
        public void OnClearLeftRandom()
        {
            var i = 0;
            foreach (var r in secLeftRandom)
            {
                r.GetComponent<Image>().sprite = randSpritesDisabled[i];
                i++;
            }
        }


        /// <summary>
        /// Destroy takes effect at the end of the frame, so the old children stay findable by name
        /// until then. Slots are named "0" to "9", matching section1Slots, so GameObject.Find(seat)
        /// can reach them.
        /// </summary>
        public void InitSingleBetContainer()
        {
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }

            for (var i = 0; i < 10; i++)
            {
                var singleBetSlot = Instantiate(singleBetSlotPrefab);
                singleBetSlot.transform.SetParent(singleBetContainer.transform);
                singleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
                singleBetSlot.transform.GetChild(0).GetComponent<Text>().fontSize = 40;
                // Odd digits are red, with redBtn set; even digits are green. For example, "3" is
                // red and "4" is green.
                if (i % 2 != 0)
                {
                    singleBetSlot.GetComponent<ButtonDC>().redBtn = true;
                    singleBetSlot.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    singleBetSlot.GetComponent<Image>().sprite = greenImg;
                }

                singleBetSlot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                singleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                singleBetSlot.name = i.ToString();

            }
        }

        /// <summary>
        /// Builds 100 slots, 00–99, whose colours alternate by digit parity and flip for every
        /// other row of ten, so the board forms a checkerboard.
        /// </summary>
        public void InitDoubleBetContainer()
        {
            foreach (Transform child in doubleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }

            var tempRedOrGreen = string.Empty;

            for (var i = 0; i < 100; i++)
            {
                // At i = 0, 20, 40… the marker becomes "red", and at i = 10, 30, 50… it becomes
                // empty. This flips which parity is red for each row of ten.
                if (i % 10 == 0)
                {
                    tempRedOrGreen = tempRedOrGreen == string.Empty ? "red" : string.Empty;
                }

                var doubleBetSlot = Instantiate(doubleBetSlotPrefab);
                doubleBetSlot.transform.SetParent(doubleBetContainer.transform);
                doubleBetSlot.transform.GetChild(0).GetComponent<Text>().fontSize = 20;
                doubleBetSlot.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // Rows 10–19, 30–39… take this branch, where even numbers are red. So "10" is red
                // and "11" green, while in row 0–9 "00" is green and "01" red.
                if (tempRedOrGreen == string.Empty)
                {
                    if (i % 2 == 0)
                    {
                        doubleBetSlot.GetComponent<ButtonDC>().redBtn = true;
                        doubleBetSlot.GetComponent<Image>().sprite = redImg;
                    }
                    else
                    {
                        doubleBetSlot.GetComponent<Image>().sprite = greenImg;
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        doubleBetSlot.GetComponent<Image>().sprite = greenImg;
                    }
                    else
                    {
                        doubleBetSlot.GetComponent<ButtonDC>().redBtn = true;
                        doubleBetSlot.GetComponent<Image>().sprite = redImg;
                    }
                }

                doubleBetSlot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                doubleBetSlot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                // The label shows i without padding, but the name is two digits. Slot 7 reads "7"
                // and is named "07", which matches section2Slots and keeps it distinct from single
                // slot "7" for GameObject.Find.
                doubleBetSlot.name = i.ToString("D2");


            }
        }

        /// <summary>
        /// GameObject.Find searches the whole scene, returns only active objects, and gives null
        /// when nothing matches.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Expects a three-character number. For "447", characters 1–2 give double slot "47" and
        /// character 2 gives single slot "7". The s and d counts decide how each slot is drawn.
        /// </summary>
        public void HighlightWonNumber(string number, int totaWin,int s,int d,int t)
        {
            singleBetWinChips = 0;
            doubleBetWinChips = 0;
            totalBetWinChips = 0;

            var firstSecondPart = number.Substring(1, 2);
            var firstPart = number.Substring(2, 1);

            // Transform.Find returns null for a missing child, and the .gameObject access then
            // throws, so both names must exist on the boards.
            var doubleBetWonSlot = doubleBetContainer.transform.Find(firstSecondPart).gameObject;
            var singleBetWonSlot = singleBetContainer.transform.Find(firstPart).gameObject;

            GameController cController = GameController.Instance;

            singleBetWinChips = s;
            doubleBetWinChips = d;
            totalBetWinChips = totaWin;

            // Shifts the win overlay up and right of the slot in world units.
            var pointerOffset = new Vector3(0.5f, 0.7f, 0.0f);


            //	Draw Winning Bets Visuals
            if (singleBetWinChips > 0)
            {
                // seatBetDict[seat] throws KeyNotFoundException if no stake is recorded for the
                // winning seat, so a positive s must come with a bet on that seat.
                var seat = singleBetWonSlot.GetComponent<ButtonDC>().seat;
                var playForChips = seatBetDict[seat];

                singleBetWonSlot.GetComponent<Image>().sprite = myNumberWonImg;
                // The overlay is shown only when betPriceMap has an entry for the key length: 1
                // for the single slot, 2 for the double.
                if (cController.betPriceMap.ContainsKey(seat.Length))
                {
                    winSingleBetSlotInfoUI.SetActive(true);
                    winSingleBetSlotInfoUI.transform.position = singleBetWonSlot.transform.position + pointerOffset;
                    winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playForChips.ToString();
                    winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
                }

                UIManager.Instance.PlayWinPS(singleBetWonSlot.transform, 1);
            }
            else
            {
                singleBetWonSlot.GetComponent<Image>().sprite = wonImg;
            }

            if (doubleBetWinChips > 0)
            {
                var seat = doubleBetWonSlot.GetComponent<ButtonDC>().seat;
                var playForChips = seatBetDict[seat];

                doubleBetWonSlot.GetComponent<Image>().sprite = myNumberWonImg;
                if (cController.betPriceMap.ContainsKey(seat.Length))
                {
                    winDoubleBetSlotInfoUI.SetActive(true);
                    winDoubleBetSlotInfoUI.transform.position = doubleBetWonSlot.transform.position + pointerOffset;
                    winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playForChips.ToString();
                    winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
                }

                UIManager.Instance.PlayWinPS(doubleBetWonSlot.transform, 2);
            }
            else
            {
                doubleBetWonSlot.GetComponent<Image>().sprite = wonImg;
            }

            //	End: Draw Winning Bets Visuals

            if (totalBetWinChips > 0)
            {
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                // Wins of 900 or more skip this sound, and Highlight calls wheel.ThrowCoins for
                // them instead.
                if (totalBetWinChips < 900)
                {
                    AudioManager.Instance.PlayEffects(Effects.WIN);
                }
                StartCoroutine(ShowWinDialog());
                
            }

            // After the result, the second blocker, the close button and the info button are
            // released, even when nothing was won.
            ButtonBlocker2.gameObject.SetActive(false);

            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
    }

        /// <summary>
        /// The panel is hidden 1.25 s later through Invoke by method name, so renaming
        /// DisableStartAnimPanel breaks the hide.
        /// </summary>
        private void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }

        private void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }

        /// <summary>
        /// Waits 3 s, then reads powerSpinValue, so the value current at that moment decides
        /// whether the 2X dialog opens. CloseWinDialog is invoked by name 7 s after it opens.
        /// </summary>
        private IEnumerator ShowWinDialog()
        {
            yield return new WaitForSeconds(3f);
            if (powerSpinValue > 1)
            {
                Windialog2X windialog2XScript = windialog2X.GetComponent<Windialog2X>();
                windialog2XScript.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                windialog2XScript.EnableDialog(true);
                Invoke("CloseWinDialog", 7.0f);
            }
            
        }


        /// <summary>
        /// Also called from UpdateResetResponse, so a new round closes a 2X dialog that is still
        /// open while powerSpinValue stays above 1.
        /// </summary>
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
        }

        #endregion

        /// <summary>
        /// Disabling only clears interactable and leaves the current sprite. ButtonType values
        /// without a case are ignored.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    {
                        if (enable)
                        {
                            clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                        }

                        clearBtn.interactable = enable;
                        break;
                    }
                case ButtonType.DOUBLE:
                    {
                        if (enable)
                        {
                            doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                        }

                        doubleUpBtn.interactable = enable;
                        break;
                    }
                case ButtonType.INFO:
                    {
                        if (enable)
                        {
                            infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                        }

                        infoBtn.interactable = enable;
                        break;
                    }
                case ButtonType.REPEAT:
                    {
                        if (enable)
                        {
                            rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                        }

                        rebetBtn.interactable = enable;
                        break;
                    }
            }
        }

        /// <summary>
        /// The state names must exist in the info button's Animator. A zero transition time
        /// switches states at once.
        /// </summary>
        public void EnableInfoAnimation(bool enable)
        {
            if (enable)
            {
                infoAnimator.CrossFade("InfoBtnAnimation", 0.0f);
            }
            else
            {
                infoAnimator.CrossFade("InfoIdleAnimation", 0.0f);
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// gamePlayHis[index] is not bounds-checked, but hisBonusImg is. A bonus of 2 shows
        /// powerValSprite[1]; a bonus of 1 or less hides the image, which is how ClearHistory
        /// blanks it.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            gamePlayHis[index].text = data;
            if (index < hisBonusImg.Length)
            {
                if (bonus > 1)
                {
                    hisBonusImg[index].gameObject.SetActive(true);
                    hisBonusImg[index].sprite = wheel.GetComponent<WheelDC>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                {
                    hisBonusImg[index].gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Only sets the label. Callers update inPlay themselves.
        /// </summary>
        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        /// <summary>
        /// Goes through SendClearRequest, which does nothing while playstatus is false.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
        }

        /// <summary>
        /// On a failed check, OnError receives the exception from ValidateRebet.
        /// </summary>
        public void RepeatBtnPressed()
        {

            SendRebetRequest(OnError);
        }

        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }

        /// <summary>
        /// OnError receives the exception from ValidateDoubleBet or the doubling itself.
        /// </summary>
        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void UpdateResult(string data)
        {
            Result.text = data;
        }

        /// <summary>
        /// The text clears 3 s after the latest message through HideMsg, which is invoked by name.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            CancelInvoke("HideMsg");
            Invoke("HideMsg", 3.0f);
        }

        public void UpdateTimerBar(float time)
        {
            timerBg.fillAmount = time;
        }

        /// <summary>
        /// Reached only through Invoke strings in UpdateStatusMsg, so it must keep this exact name.
        /// </summary>
        void HideMsg()
        {
            txtMsg.text = string.Empty;
        }

        public void CancelTweens()
        {
            wheel.CancelTweens();
        }

        /// <summary>
        /// These four wrappers take (mode, value) but pass the arguments to WheelDC as (value,
        /// mode).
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

        /// <summary>
        /// The overlays and win dialog are parented to betSlotInfoLayer rather than to this object,
        /// so they are destroyed explicitly here.
        /// </summary>
        void OnDestroy()
        {
            Destroy(winDialog);
            Destroy(betSlotInfoUI);
            Destroy(winSingleBetSlotInfoUI);
            Destroy(winDoubleBetSlotInfoUI);
            Destroy(totalPlayInfoUI);
            Destroy(betSlotInfoRUI);
            Destroy(totalPlayInfoRUI);
        }

        #region Socket Response
        

        /// <summary>
        /// Display only: it writes the label and the UIManager copy and does not change balance.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// Inserts "DC" at the midpoint. "123456" becomes "123DC456", the odd-length "12345"
        /// becomes "12DC345", and a single character "7" becomes "7DC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int halfroom = roomid.Length / 2;
                string firstHalf = roomid.Substring(0, halfroom);
                string secondHalf = roomid.Substring(halfroom, roomid.Length - halfroom);
                roomid = firstHalf + "DC" + secondHalf;
            }
            else
            {
                roomid = roomid + "DC";
            }
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Invokes every second
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            // With hide true nothing changes, including the fill bar.
            if (hide == false)
            {
                txtTimer.text = sec.ToString("D2");
                // Five seconds or fewer turns red, and 6 to 180 is white. Above 180 the previous
                // colour stays.
                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = Color.white;

                }
                else if (sec <= 5)
                {
                    txtTimer.color = Color.red;
                }
                else if (sec <= 180)
                {
                    txtTimer.color = Color.white;
                }

                // The bar fills over a 60-second round. With 45 s left the fill is 15 / 60 = 0.25,
                // and at 0 s it is full.
                var progress = 60.0f - sec;
                UpdateTimerBar(progress / 60.0f);
            }
        }

        /// <summary>
        /// True opens betting: it shows the place-chips text, plays the cue and lifts both
        /// blockers. False shows the no-more-play text and raises both blockers.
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
        /// ButtonBlocker2 is checked with Unity's null test before use, while ButtonBlocker is
        /// required to be assigned.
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
        #endregion

        #region

        /// <summary>
        /// Called on join. It seeds the clock, history, wheels, limits and balance, then starts the
        /// countdown. It can run before or after a round has begun, which is why the remaining time
        /// is corrected for network delay.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            GameController.Instance.responceTime = System.DateTime.Now;
            // TimeSpan.Seconds is only the seconds component (0–59), so a delay of 1 min 3 s
            // subtracts 3.
            TimeSpan ts = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
                
            if (gameTime > 0)
            {
                // This writes the parameter, which shadows the property, and the next line copies
                // it into the property.
                gameTime -= ts.Seconds;
                this.gameTime = gameTime;
            }

            Debug.Log(gameTime + " game Timer init");

            var spinValue = string.Empty;
                
            var index = 0;
            // Entry 0 is the latest result. Its digits set the wheels straight away, so "47" puts
            // the mid wheel on 4 and the inner wheel on 7. A non-digit character makes
            // Convert.ToInt32 throw.
            spinHistoryDict.Clear();
            foreach (var spin in spinHistory)
            {
                spinHistoryDict.Add(index, spin);
                if (index == 0)
                {
                    spinValue = spin.luckyNo;

                    var midDigit = Convert.ToInt32(spinValue.Substring(0, 1));
                    var innerDigit = Convert.ToInt32(spinValue.Substring(1, 1));

                    spinScriptCS2.temp = midDigit;
                    spinScriptCS3.temp = innerDigit;
                    spinScriptCS2.startRotationImmediate(spinValue.Substring(0, 1), 2);
                    spinScriptCS3.startRotationImmediate(spinValue.Substring(1, 1), 3);
                }

                index++;
            }

            ShowSpinHistory();

            // Joining with five or fewer seconds left opens the round already closed. DisableUI
            // also blocks input and locks the buttons.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI();
            }
            else
            {
                EnableInfoAnimation(true);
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
            // In the else branch only the parameter becomes 1, and that is what gets logged and
            // passed to ShowPowerModeBeforeSpin; the powerSpinValue property keeps its earlier
            // value.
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
            // Sets the controller's balance before the second UpdateBalance. The earlier
            // UpdateBalance call only drew the label.
            this.balance = balance;
            UpdateBalance(balance);


            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            // Any value above 1 turns the mode on, and 1 or less turns it off.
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

            // The history is stored now but displayed only after the spin, when Highlight calls
            // ShowSpinHistory.
            UpdateSpinHistory(spinHistory);
         
            // Stopping the earlier wait means a second result before the timer ends replaces the
            // first rather than spinning twice.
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

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
        }

        /// <summary>
        /// Opens the next round: it snapshots last round's bets, resets the boards, takes the new
        /// game ID and time from rData, and restarts the countdown.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            // The new countdown is created here but started only at the end, after gameTime has
            // been replaced, so it counts from the new round's time.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            countdownTimerCo = StartCountdown();

            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);

            inPlay = 0;

            // The snapshot must come before clrAction and seatBetDict.Clear. For example, bets
            // {"47":10, "3":5} become previousBet and enable Repeat.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                previousBet.Clear();
                foreach (var bet in seatBetDict)
                {
                    previousBet.Add(bet.Key, bet.Value);
                }
            }

            // The first UpdateMsg call uses the old playstatus. This second call, with playstatus
            // true, is what lifts the blockers.
            playstatus = true;
                
            UpdateMsg(playstatus);
            Debug.Log("reset powerSpinMode: " + powerSpinMode);
            Debug.Log("reset powerSpinValue: " + powerSpinValue);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
                
                
            // Runs while seatBetDict still holds last round's bets, so Clear and Double are
            // disabled here only if there were none.
            clrAction();
            winSingleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.SetActive(false);

            UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));

            UpdateRoomID(rData.gameID);

            gameStarted = true;
            gameTime = rData.gameTime;

            UpdateTimer(gameTime);
            Aptitude.GameController.Instance.lagProcessed = false;
                
            EnableInfoAnimation(true);
                
            highlight.StopHighlightAnim();


            seatBetDict.Clear();
            CloseWinDialog();

            UpdatePlayForChips(inPlay);
                
            // StopCoroutine on an enumerator that was never started has no effect, so this pair
            // simply starts the new countdown.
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
        /// Only logs. Balance and inPlay here are tracked locally by the Send* methods.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {
        }

        public void UpdateStopBettingResponse()
        {
            // Raises the blockers silently (notification false), then sends the round's bets.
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

        #endregion

        /// <summary>
        /// Each second it lowers gameTime by one and redraws the timer. From 7 s, the tick that
        /// reaches 5 plays the no-more-bets cue once, and from 5 down playstatus is false so the
        /// Send* methods ignore input. It ends at 0, or after the current wait once StopGame clears
        /// gameStarted.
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
        /// Never goes below zero: with gameTime 1 and seconds 3, the result is clamped from -2 to
        /// 0.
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
        /// Calls Clear on every button in the static list and sums the stakes of those buttons'
        /// seats. Clear and Double are disabled only when that sum is zero; info is enabled either
        /// way.
        /// </summary>
        public void clrAction()
        {
            var totalBetCount = 0;
            foreach (var btn in clearbtnDC)
            {
                btn.Clear();
                if (seatBetDict.ContainsKey(btn.seat))
                {
                    totalBetCount += seatBetDict[btn.seat];
                }

            }

            OnClearLeftRandom();
            if (totalBetCount <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }

            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image's colour over 0.3 s. A null image is skipped.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        /// <summary>
        /// With notification true, UpdateMsg shows the message and raises both blockers. With
        /// false, only the blockers are raised. Either way the close button, info panel and the
        /// four play buttons are locked and the info animation stops.
        /// </summary>
        private void DisableUI(bool notification = true)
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
                
            UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnableInfoAnimation(false);
        }

        /// <summary>
        /// Emptying seatBetDict first makes clrAction's total zero, so Clear and Double end up
        /// disabled.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            clrAction();
        }


        /// <summary>
        /// Checks gameTime once per frame until it reaches zero, so the spin never starts while
        /// betting is still open. Only a win updates balance: this.balance is the controller, and
        /// the parameter shadows it.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }

                
                
            // Without a win all the counts stay zero, so HighlightWonNumber draws plain won
            // sprites and no win overlays.
            var win = 0;
            var singleW = 0;
            var doubleW = 0;

            var tripleW = 0;


            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;

                tripleW = totalWin.tripleWin;
                UpdateWonChips(string.Empty + win);
            }


            else
            {
                winTxt.text = string.Empty;
            }


            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Blanks the win label, then shows the amount after 11 s.
        /// </summary>
        private IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11.0f);
            winTxt.text = win.ToString();
        }

        /// <summary>
        /// Validates, draws the requested number of distinct seats from one section, and sends
        /// them. Seats already staked in that section are refunded and replaced, so they count
        /// toward the budget.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            var totalChips = 0;
            var newBetsArray = new SFSArray();
            var prevRandBets = 0;
            var budget = 0;

            try
            {
                // ValidateRandBet makes its own draw, but its pass condition does not depend on
                // which seats it drew: it holds exactly when curChip is no more than balance plus
                // the section's existing stakes.
                ValidateRandBet(section, chip);

                List<string> slots = null;
                var seats = new List<string>();

                var startIndex = 0;
                var endIndex = 0;

                if (section == 1)
                {
                    startIndex = 0;
                    endIndex = section1Slots.Count;
                    slots = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    startIndex = 0;
                    endIndex = section2Slots.Count;
                    slots = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Only the current tab's 100 keys of the triple section are eligible.
                    startIndex = tripleBetTabIndex * 100;
                    endIndex = (tripleBetTabIndex + 1) * 100;
                    slots = new List<string>();
                    for (var i = startIndex; i < endIndex; i++)
                    {
                        slots.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    startIndex = 0;
                    endIndex = section4Slots.Count;
                    slots = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    startIndex = 0;
                    endIndex = section5Slots.Count;
                    slots = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    startIndex = 0;
                    endIndex = section6Slots.Count;
                    slots = new List<string>(section6Slots);
                }



                // Collects the section's existing stakes. SendRandomBetRequest refunds them and
                // clears these seats before placing the new bets.
                var prevBets = new List<string>();
                foreach (var seat in slots)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevRandBets += seatBetDict[seat];
                        prevBets.Add(seat);
                    }
                }

                // Draws without replacement, so chip must not exceed the slot count (12 in section
                // 4, 16 in section 5). Once the list is empty, Random.Range(0, 0) returns 0 and
                // the index throws, which reaches onError.
                for (var c = 0; c < chip; c++)
                {
                    var randomIndex = UnityEngine.Random.Range(0, slots.Count);
                    var seatVal = slots[randomIndex];

                    seats.Add(seatVal);
                    slots.Remove(seatVal);
                }

                // Each drawn seat adds curChip, and a seat joins the request only while the
                // running total fits. With curChip 2, chip 5, balance 6 and no earlier stakes, the
                // totals are 2, 4, 6, 8, 10: three seats fit, totalChips ends at 10 against a
                // budget of 6, and the result is PARTIAL.
                foreach (var combo in seats)
                {
                    totalChips += curChip;
                    if (totalChips <= balance + prevRandBets)
                    {
                        var bet = new SFSObject();
                        bet.PutText("seat", combo);
                        bet.PutInt("bet", curChip);
                        newBetsArray.AddSFSObject(bet);
                    }
                }

                budget = balance + prevRandBets;
                SendRandomBetRequest(section, newBetsArray, tripleBetTabIndex, prevRandBets, prevBets, totalChips, prevRandBets);

            }
            catch (Exception e)
            {
                onError.Invoke(e);
            }


            // FULL means every drawn seat fit the budget. PARTIAL means some fit. NONE means none
            // did. After onError nothing was drawn, so the result is NONE.
            if (totalChips > 0 && totalChips <= budget)
            {
                return RandomBet.FULL;
            }

            if (newBetsArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }

            return RandomBet.NONE;
        }

        /// <summary>
        /// GameObject.Find must locate an active object named seatNo. When nothing matches it
        /// returns null and GetComponent throws.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
            {
                var btnScript = GameObject.Find(seatNo).GetComponent<ButtonDC>();
                btnScript.OnUndo(chip);
            }
        }

        /// <summary>
        /// Every chip update hides the win label, and the same active-object lookup rule applies as
        /// in OnUndo.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
            {
                var btnScript = GameObject.Find(seatNo).GetComponent<ButtonDC>();

                btnScript.valueUpdates(chip, false);
            }
        }



        /// <summary>
        /// Replaces the history with keys 0, 1, 2… in the list's order, without drawing it.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int index = 0;
            foreach (var spin in dt)
            {
                spinHistoryDict.Add(index, spin);
                index++;
            }
        }

        /// <summary>
        /// For luckyNo "47", the history slot at the entry's index shows "47" and the slot six
        /// higher shows "7". Entries past index 5 are skipped.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (var pair in spinHistoryDict)
            {
                var luckyNo = pair.Value.luckyNo;
                var bonusSpin = pair.Value.bonusSpin;

                var firstSecondPart = luckyNo.Substring(0, 2);
                var firstPart = luckyNo.Substring(1, 1);

                var key = pair.Key + 6;
                if (key < 12)
                {
                    UpdateGamePlayHistory(pair.Key, firstSecondPart, bonusSpin);
                    UpdateGamePlayHistory(key, firstPart, bonusSpin);
                }
            }
        }


        /// <summary>
        /// Both outer and mid come from the first digit, so "47" gives outer 4, mid 4 and inner 7.
        /// Highlight then passes "447" to HighlightWonNumber.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.CancelTweens();

            var digit = luckyNo.Substring(0, 1);
            var outer = int.Parse(digit);

            digit = luckyNo.Substring(0, 1);
            var mid = int.Parse(digit);

            digit = luckyNo.Substring(1, 1);
            var inner = int.Parse(digit);

            // The spin sound is stopped by Highlight, or by Res 8 s in.
            GameController.Instance.wheelSpinSound.Play();
                
            this.Result.text = " ";
            spinScriptCS2.temp = mid;
            spinScriptCS3.temp = inner;

            ShowResultTxt(luckyNo, totalWon);
            spinScriptCS2.startRotation(mid.ToString(), 2);
            spinScriptCS3.startRotation(inner.ToString(), 3);

            // The centre animation is chosen from GameController's playerBonus, not from
            // powerSpinMode.
            if (Aptitude.GameController.Instance.playerBonus)
            {
                wheel.StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.StartCenterWheelRotation("centreWheelAnim");
            }

            

            StartCoroutine(Highlight(outer.ToString(), mid.ToString(), inner.ToString(), totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// The timeline runs as follows: 6 s for the wheels, then the mid highlight; 1.6 s later
        /// the inner highlight and HighlightWonNumber.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            yield return new WaitForSeconds(1.0f);
            highlight.midHighlight.SetActive(true);
            highlight.midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(1.6f);
            highlight.innerHighlight.SetActive(true);
            highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
            highlight.PlayHighlightAnim();

            GameController.Instance.wheelSpinSound.Stop();
            // HighlightWonNumber sets totalBetWinChips, so it must run before the 900 check below.
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            wheel.StopCenterWheelRotation("wheelinneranimationidle");
                
            if (totalBetWinChips >= 900)
            {
                wheel.ThrowCoins();
            }

            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
        }

        /// <summary>
        /// The number is written while hidden and revealed by Res. EnableWinLabel(false) here is
        /// undone by Highlight.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            Result.gameObject.SetActive(false);
            Result.text = number;
            EnableWinLabel(false);
            StartCoroutine(Res(number, totalWin));
        }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale. ClearBtnPressed acts only if playstatus
        /// is true, and it refunds inPlay to balance. The result pops in from scale 0 to 1 over 0.3
        /// s.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8.0f);
            ClearBtnPressed();
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
            {
                    Result.gameObject.SetActive(true);
                    LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
            });
                
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            
        }

        /// <summary>
        /// Blanks all twelve labels, and passing bonus 1 hides each bonus image.
        /// </summary>
        public void ClearHistory()
        {
            for (var i = 0; i < 12; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 1);
            }
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Resets history, bets and the stake, but not balance or inPlay.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Stops the countdown loop after its current wait. WaitForGameOver keeps waiting for
        /// gameTime to reach zero.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Only the array is null-checked. An empty array would throw at index 0.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }


        /// <summary>
        /// Keys "0" to "9", one per single-digit seat.
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }
        /// <summary>
        /// Keys "00" to "99". "D2" zero-pads, so 7 becomes "07".
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Keys "000" to "999", which GenRandomBet and ValidateRandBet slice 100 at a time by tab
        /// index.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve keys: 00–03, 10–13 and 20–23.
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
        /// Sixteen keys: the first four of rows 0, 1, 2 and 3.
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
        /// Plain string concatenation gives mixed lengths: "0" + 9 is "09" but "0" + 10 is "010".
        /// The three-character keys are therefore checked against tripleBetLimit.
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

        #region Send Request

        /// <summary>
        /// Returns lastBet to balance before the lastBet &gt; 0 check. The seat must already be in
        /// the chosen dictionary, or the indexer throws. Example: "47" at 10 with lastBet 2 becomes
        /// 8, and the slot is redrawn with 8.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            ISFSObject request = new SFSObject();

            request.PutText("seatno", seat); //Last undo seat key
            request.PutInt("lastbet", lastBet);//Last undo chip value
            request.PutUtfString("cmd", "clrsb");
            
            balance += lastBet;
            
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (lastBet > 0)
            {
                if (Group)
                {   
                    var netChip = groupBetDict[seat];
                    Debug.Log( $"{netChip} netCHip{seat} {groupBetDict[seat]}");
                    netChip = netChip - lastBet;
                    groupBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
                else
                {
                    var netChip = seatBetDict[seat];
                    netChip = netChip - lastBet;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
                
               
            }
        }

        /// <summary>
        /// Subtracts each item's bet from seatBetDict and sums the refund. Every item's seat must
        /// already be a key there. Example: items {"47":2} and {"3":5} return 7 chips to balance.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            ISFSObject request = new SFSObject();
            var bet = 0;
            request.PutSFSArray("undobets", betArray);
            request.PutUtfString("cmd", "clrmb");
            var tempTotalChip = 0;
            bet = 0;    
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject item in betArray)
                {
                    var chipValue = item.GetInt("bet");
                    var seat = item.GetText("seat");
                    tempTotalChip = tempTotalChip + chipValue;

                    bet = seatBetDict[seat];
                    bet = bet - chipValue;
                    seatBetDict[seat] = bet;
                    OnUndo(seat, bet);
                }
            }
            balance += tempTotalChip;
            inPlay -= tempTotalChip;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);


            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Refunds everything staked: balance 90 with inPlay 10 becomes 100 and 0, and Clear then
        /// empties seatBetDict and disables Clear and Double.
        /// </summary>
        public void SendClearRequest()
        {
            if (playstatus)
            {
                ISFSObject request = new SFSObject();

                request.PutUtfString("cmd", "clear");
                balance += inPlay;
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                Clear();
            }
        }

        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {           
                    ValidateDoubleBet();

                    ISFSObject request = new SFSObject();

                    request.PutUtfString("cmd", "double");

                    var chipsRequired = 0;
                    var curPlay = new List<string>();

                    // The running total only grows, so a seat is kept while the cumulative stake
                    // so far fits the balance. With balance 10 and stakes 4, 5, 3 in iteration
                    // order, the totals 4, 9, 12 keep the first two seats.
                    foreach (var bet in seatBetDict)
                    {
                        chipsRequired += bet.Value;
                        if (chipsRequired <= balance)
                        {
                            curPlay.Add(bet.Key);
                        }
                    }
                
                    foreach (var groupBet in groupBetDict)
                    {
                        chipsRequired += groupBet.Value;
                        if (chipsRequired <= balance)
                        {
                            curPlay.Add(groupBet.Key);
                        }
                    }
                
                    var oldInPlay = 0;
                    var lim = false;
                    foreach (var seat in curPlay) {
                        var chipVal = 0;
                        var limitExceeded = false;
                        // A key present in seatBetDict takes its stake from there; otherwise it
                        // must be in groupBetDict, or the indexer throws.
                        if (seatBetDict.ContainsKey(seat))
                        {
                            chipVal = seatBetDict[seat];
                        }
                        else
                        {
                            chipVal = groupBetDict[seat];
                        }

                        var newChip = chipVal * 2;
                        // The limit depends on key length alone, so a two-letter group key is
                        // checked against doubleBetLimit. Keys of other lengths are not capped.
                        switch (seat.Length)
                        {
                            case 1:
                                if (newChip > singleBetLimit)
                                {
                                    limitExceeded = true;
                                }
                                break;
                            case 2:
                                if (newChip > doubleBetLimit)
                                {
                                    limitExceeded = true;
                                }
                                break;
                            case 3:
                                if (newChip > tripleBetLimit)
                                {
                                    limitExceeded = true;
                                }
                                break;
                        }
                        if (!limitExceeded)
                        {
                            UpdateChipsOnSeat(seat, newChip);

                            // isGroupKey decides which dictionary receives the doubled stake.
                            if(this.isGroupKey(seat)){
                                groupBetDict[seat] = newChip;
                            }else{
                                seatBetDict[seat] = newChip;
                            }
                            // The extra cost of doubling equals the old stake. In the 4 and 5
                            // example, 9 chips move from balance to inPlay.
                            oldInPlay += chipVal;
                        }
                        else
                        {
                            lim = limitExceeded;
                        }
                    }

                    Debug.Log($"chipsRequired: {chipsRequired}, balance: {balance}");

                    // Warns when the whole set did not fit, even though the seats that fit have
                    // already been doubled.
                    if (chipsRequired > balance) {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);   
                    }

                    if (lim) {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance -= oldInPlay;
                    inPlay += oldInPlay;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                
                } catch (Exception e) {
                    onError.Invoke(e);
                }
            }
        }


        /// <summary>
        /// The result depends on UIManager's game type. For GameJJ1 and Game16C, the seven listed
        /// letter keys are groups. For RT1, any key other than "0" through "37" is a group. For any
        /// other type it returns false.
        /// </summary>
        private Boolean isGroupKey(string key){
            Boolean isGroup = false;
            switch(UIManager.Instance.gameType){
                case GameType.GameJJ1:
                case GameType.Game16C:
                if(key == "AK" ||
                key == "AQ" ||
                key == "AJ" ||
                key == "AH" ||
                key == "AD" ||
                key == "AC" ||
                key == "AS")
                {
                    isGroup = true;
                }else{
                    isGroup = false;
                }
                break;
                case GameType.RT1:
                if(key == "0" ||
                key == "37" ||
                key == "1" ||
                key == "2" ||
                key == "3" ||
                key == "4" ||
                key == "5" ||
                key == "6" ||
                key == "7" ||
                key == "8" ||
                key == "9" ||
                key == "10" ||
                key == "11" ||
                key == "12" ||
                key == "13" ||
                key == "14" ||
                key == "15" ||
                key == "16" ||
                key == "17" ||
                key == "18" ||
                key == "19" ||
                key == "20" ||
                key == "21" ||
                key == "22" ||
                key == "23" ||
                key == "24" ||
                key == "25" ||
                key == "26" ||
                key == "27" ||
                key == "28" ||
                key == "29" ||
                key == "30" ||
                key == "31" ||
                key == "32" ||
                key == "33" ||
                key == "34" ||
                key == "35" ||
                key == "36")
                {
                    isGroup = false;
                }else{
                    isGroup = true;
                }
                break;
            }
            return isGroup;
        }

        /// <summary>
        /// Validates before changing anything, so a rejected bet leaves balance, inPlay and the
        /// seat unchanged. Example: curChip 5 on "47" holding 10 makes the seat 15 and moves 5
        /// chips into play.
        /// </summary>
        public void SendBetRequest( string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    var bet = curChip;

                    ValidateSingleBet(bet, seat, false);
                   
                    inPlay += bet;
                    balance -= bet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    var prevBet = 0;
                   
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet = seatBetDict[seat];
                    }

                    prevBet += bet;
                    
                    seatBetDict[seat] = prevBet;
                    UpdateChipsOnSeat(seat, prevBet);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }
        }
        
        /// <summary>
        /// ValidateSingleBet adds the existing stake from seatBetDict, not groupBetDict. The
        /// running total is keyed by seat, but the chips are redrawn on the object named GroupName.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError	)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    var bet = curChip;

                    ValidateSingleBet(curChip, seat, true);
                   
                    inPlay += bet;
                    balance -= bet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    var prevBet = 0;
                    
                    if (groupBetDict.ContainsKey(seat))
                    {
                        prevBet = groupBetDict[seat];
                    }

                    prevBet += bet;
                    
                    groupBetDict[seat] = prevBet;
                    UpdateChipsOnSeat(GroupName, prevBet);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// Places curChip on ten seats in one row or column. Section 2 row "4" gives "40"–"49" and
        /// column "4" gives "04", "14"… "94". Section 3 with tab 2 and row "4" gives "240"–"249".
        /// Only sections 2 and 3 produce keys, and name must parse as an integer.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    var totalChip = 0;
                    var newBetArray = new SFSArray();
                    var chip = 0;
                    string combo = null;

                    ValidateMultiBet(section, row, tab, name);
                    
                    // ValidateMultiBet already accepted all ten seats, so the loop applies them
                    // without further checks and charges 10 × curChip in total.
                    for (var i = 0; i < 10; i++)
                    {
                        combo = null;
                        if (row)
                        {
                            if (section == 2)
                            {
                                combo = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                var rowIndex = tab == 0 ? 0 : tab * 100;
                                combo = (rowIndex + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                            }
                        }
                        else if(!row)
                        {
                            if (section == 2)
                            {
                                combo = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                var colIndex = tab == 0 ? 0 : tab * 100;
                                combo = (colIndex + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                            }
                        }

                        chip = curChip;
                        if (seatBetDict.ContainsKey(combo))
                        {
                            chip += seatBetDict[combo];
                        }

                        UpdateChipsOnSeat(combo, chip);

                        seatBetDict[combo] = chip;
                        
                        totalChip += curChip;
                    }
                    
                    balance -= totalChip;
                    inPlay += totalChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    GroupBtnDC.RefreshInfoUI();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// Sends seatBetDict as an array of seat/bet objects under the "bet" command. Group stakes
        /// are not included in this array.
        /// </summary>
        public void SendAllBetRequest()
        {
            var betArray = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            foreach (var item in seatBetDict)
            {
                ISFSObject data = new SFSObject();
                data.PutText("seat", item.Key);
                data.PutInt("bet", item.Value);
                betArray.AddSFSObject(data);
            }
            ISFSObject request = new SFSObject();
            request.PutSFSArray("bets", betArray);
            request.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("bet",request);
        }

        /// <summary>
        /// A non-empty betArray first clears the section's earlier seats. The refund of
        /// prevRandBets happens either way. Each new seat is then set to, not added onto, its bet
        /// unless its length-based limit is exceeded.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {

                if (betArray.Count > 0)
                {
                    foreach (var seatVal in prevBetSeatList)
                    {
                        seatBetDict.Remove(seatVal);
                        UpdateChipsOnSeat(seatVal, 0);
                    }
                }

                ISFSObject request = new SFSObject();
                request.PutSFSArray("bets", betArray);
                request.PutInt("section", section);
                request.PutInt("tab_index", tripleBetTabIndex);
                request.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;

                var chipsOnBettors = 0;

                var limitExceeded = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject item in betArray)
                    {
                        bool limitExceededBet = false;
                        var chipBet = item.GetInt("bet");
                        var seat = item.GetText("seat");

                        switch (seat.Length)
                        {
                            case 1:
                                if (chipBet > singleBetLimit)
                                {
                                    limitExceededBet = true;
                                }
                                break;
                            case 2:
                                if (chipBet > doubleBetLimit)
                                {
                                    limitExceededBet = true;
                                }
                                break;
                            case 3:
                                if (chipBet > tripleBetLimit)
                                {
                                    limitExceededBet = true;
                                }
                                break;
                        }

                        if (!limitExceededBet)
                        {
                            seatBetDict[seat] = chipBet;
                            UpdateChipsOnSeat(seat, chipBet);
                            chipsOnBettors += chipBet;
                        }
                        else
                        {
                            limitExceeded = limitExceededBet;
                        }
                    }
                }

                balance -= chipsOnBettors;
                inPlay += chipsOnBettors;

                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (limitExceeded)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Returns the current stakes to balance, empties seatBetDict, and places previousBet.
        /// Example: current {"3":5} with balance 95 refunds to 100, then previous {"47":10} leaves
        /// balance 90 and inPlay 10. Repeat is then disabled for the round.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();

                    var currentBet = 0;
                    var prevBet = 0;
                    var slots = new List<string>();
                    var removableKeys = new List<string>();

                    foreach (var betPair in seatBetDict)
                    {
                        currentBet += betPair.Value;
                        slots.Add(betPair.Key);
                    }

                    foreach (var seatVal in slots)
                    {
                        seatBetDict[seatVal] = 0;
                        UpdateChipsOnSeat(seatVal, 0);
                    }

                    balance += currentBet;
                    inPlay -= currentBet;


                    seatBetDict.Clear();
                    foreach (var pair in previousBet)
                    {
                        var chip = pair.Value;
                        var seat = pair.Key;

                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict[seat] = chip;

                        prevBet += chip;
                    }

                    balance -= prevBet;
                    inPlay += prevBet;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError.Invoke(e);
                }
            }
        }


    #endregion Send Request

        #region Validations
        /// <summary>
        /// First the single bet must fit balance, then the seat's new total must fit its
        /// length-based limit. With doubleBetLimit 100 and "47" holding 95, a bet of 10 totals 105
        /// and throws MaxLimitReachedException. Keys of other lengths skip the limit check.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, Boolean groupB = false)
        {
            var newBet = bet;
            if (newBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
            {
                newBet += seatBetDict[seat];
            }

            switch (seat.Length)
            {
                case 1:
                    if (newBet > singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 2:
                    if (newBet > doubleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 3:
                    if (newBet > tripleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
            }
        }

        /// <summary>
        /// Requires five stakes to fit balance, then checks each of the seats "0" through "9" on
        /// its own. For either name the ten seats are the same.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            var totalBetChips = curChip * 5;
            if (totalBetChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            var slots = new List<string>();
            slots.Clear();
            for (var i = 0; i < 10; i++)
            {
                string combo = null;
                if (name == "E")
                {
                    combo = i.ToString();
                    slots.Add(combo);
                }
                else
                {
                    combo = i.ToString();
                    slots.Add(combo);
                }
            }

            foreach (var combo in slots)
            {
                var currentBet = curChip;
                try
                {
                    ValidateSingleBet(currentBet, combo);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Requires ten stakes to fit balance, then checks each of the ten keys from
        /// SendBetArrayRequest on its own against its limit. For a section other than 2 or 3 the
        /// key stays null and ContainsKey throws.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            var totalBetChips = curChip * 10;
            string combo = null;
            if (totalBetChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            for (var i = 0; i < 10; i++)
            {

                combo = null;
                if (row)
                {
                    if (section == 2)
                    {
                        combo = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        var rowIndex = tab == 0 ? 0 : tab * 100;
                        combo = (rowIndex + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                    }
                }
                else if(!row)
                {
                    if (section == 2)
                    {
                        combo = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        var colIndex = tab == 0 ? 0 : tab * 100;
                        combo = (colIndex + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                    }
                }
                var currentBet = curChip;
                try
                {
                    ValidateSingleBet(currentBet, combo);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }


        /// <summary>
        /// Uses the same slot selection as GenRandomBet and throws NotEnoughCoinsException when not
        /// even one curChip stake fits within balance plus the section's existing stakes. A section
        /// outside 1–6 leaves slots null, and the loop throws.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> slots = null;
            var seats = new List<string>();

            var startIndex = 0;
            var endIndex = 0;
            if (section == 1)
            {
                startIndex = 0;
                endIndex = section1Slots.Count;
                slots = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = section2Slots.Count;
                slots = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                slots = new List<string>();
                for (var i = startIndex; i < endIndex; i++)
                {
                    slots.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = section4Slots.Count;
                slots = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = section5Slots.Count;
                slots = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = section6Slots.Count;
                slots = new List<string>(section6Slots);
            }


            var totalPrevBets = 0;
            foreach (var seat in slots)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    totalPrevBets += seatBetDict[seat];
                }
            }

            for (var c = 0; c < randBetChip; c++)
            {
                var randomIndex = UnityEngine.Random.Range(0, slots.Count);
                var seatVal = slots[randomIndex];

                seats.Add(seatVal);
                slots.Remove(seatVal);
            }

            var totalChips = 0;
            var betCount = 0;
            foreach (var combo in seats)
            {
                totalChips += curChip;
                if (totalChips <= balance + totalPrevBets)
                {
                    betCount++;
                }

            }

            if (betCount <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when no stake, taken in iteration order, fits the
        /// balance, which means the first stake alone already exceeds it.
        /// </summary>
        public void ValidateDoubleBet()
        {
            var chipsRequired = 0;
            var curPlay = new List<string>();

            foreach (var bet in seatBetDict)
            {
                chipsRequired += bet.Value;
                if (chipsRequired <= balance)
                {
                    curPlay.Add(bet.Key);
                }
            }

            foreach (var groupBet in groupBetDict)
            {
                chipsRequired += groupBet.Value;
                if (chipsRequired <= balance)
                {
                    curPlay.Add(groupBet.Key);
                }
            }

            if (curPlay.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws only when the previous round's seat and group stakes together exceed the balance
        /// as it stands, before the current stakes are refunded.
        /// </summary>
        public void ValidateRebet()
        {
            var totalChips = 0;
            foreach (var bet in seatBetDict)
            {
                totalChips += bet.Value;
            }

            var totalRebetChips = 0;
            foreach (var bet in previousBet)
            {
                totalRebetChips += bet.Value;
            }

            foreach (var groupBet in groupBetDict)
            {
                totalChips += groupBet.Value;
            }

            foreach (var groupBet in previousGroupBet)
            {
                totalRebetChips += groupBet.Value;
            }

            if (totalRebetChips > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }

        #endregion Validations
    }
}
