/*
 * Runs a card-wheel betting screen in Unity. It builds 52 bet buttons, one per suit and value, and
 * keeps the player's chips per seat in seatBetDict and groupBetDict. As bets are placed, cleared,
 * doubled, repeated or picked at random, it moves chips between the balance held by
 * Aptitude.GameController and inPlay. Server callbacks from GameUtils.GameCentre drive each round:
 * UpdateInitResponse sets up the round and starts the countdown, and UpdateStopBettingResponse
 * sends the seat totals with the "bet" command. UpdateLuckyResponse waits for the countdown to
 * reach zero and then spins both wheels to the drawn card, and UpdateResetResponse saves the bets
 * for Repeat and starts the next round. The playstatus flag is cleared once five seconds or fewer
 * remain, and it gates the clear, double, repeat, single, group, array and random bet requests.
 * Card codes are strings whose first digit is the suit and whose remaining one or two digits index
 * CardValueI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

namespace FC1
{
    public class Game52C : MonoBehaviour, GameUtils.GameCentre
    {
        /// <summary>
        /// Indexed by the value part of a card code: index 0 is "A", 9 is "10" and 12 is "K". For
        /// example, code "312" reads value 12 and shows "K".
        /// </summary>
        public String[] CardValueI = {"A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K"};

        /// <summary>
        /// Parent for the win dialog that Init instantiates, so the dialog draws inside this layer.
        /// </summary>
        public GameObject betSlotInfoLayer;

        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Sprite BtnEnabled;

        public Wheel52C wheel;
		public HighLightFC highlight;
        private Animator infoAnimator;

        public Text txtInPlay;
        public Text winTxt;
        public Text winNameTxt;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        /// <summary>
        /// Covers the bet controls while betting is closed. ButtonBlocker2 is optional, and every
        /// use first tests it with Unity's object-to-bool check.
        /// </summary>
        public Image ButtonBlocker;
        public Image ButtonBlocker2;

        /// <summary>
        /// Child 0 holds the value Text and child 1 holds the suit Image. UpdateResult fills or
        /// hides both.
        /// </summary>
        public Transform Result;
        /// <summary>
        /// History slots indexed by position in the spin history. Child 0 holds value text and suit
        /// image, and child 1 is the bonus badge.
        /// </summary>
        public Transform[] gamePlayHis;

        public GameObject winDialog { get; set; }

        /// <summary>
        /// Indexed by the suit digit, the first character of a card code, so it needs four entries
        /// for suits 0 to 3.
        /// </summary>
        public Sprite[] CardSuiteI;

        public Sprite normalSprite;
        public Sprite betSprite;
        public Sprite winSprite;

        public Sprite normalPlayWinBG;
        public Sprite wonPlayWinBG;

        public Image playWinWI;

        /// <summary>
        /// Passed to the regular win dialog. HighlightWonNumber resets the single and total values
        /// before it stores the new total.
        /// </summary>
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }

        public Text Balance;

        public InstructionPanelFC instructionPanel;

        public Transform chipHighlight;
        /// <summary>
        /// Entry 0 is the default chip. Init and Reset both take curChip from it.
        /// </summary>
        public BetChipFC[] selectedChip;

        /// <summary>
        /// Paired by index with randBetChips. Button i places curChip on randBetChips[i] distinct
        /// random seats, so with four chip counts it can bind at most four buttons.
        /// </summary>
        public Button[] secLeftRandom;
        private int[] randBetChips = {5, 10, 15, 20};
        public Sprite randSpritesDisabled;

        /// <summary>
        /// Set in Start and cleared by the first reset response.
        /// </summary>
        public bool FirstGame = true;

        public GameObject chipVPrefab;
        public Transform rowButtonPanel, columnButtonPanel;
        public Transform betButtonContainer;

        /// <summary>
        /// Candidate seat names for random bets, one list per section, filled once in Start.
        /// Section 6 uses the same names as the 52 card buttons.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        public GameObject winDialogPrefab;
        public GameObject windialog2X;

        /// <summary>
        /// The outer wheel turns to the card value and the mid wheel turns to the suit. Both are
        /// located by child name in Init.
        /// </summary>
        [HideInInspector] public GameObject spinWheelCtrl0;
        [HideInInspector] public SpinWheelnew spinScriptCS0;
        [HideInInspector] public GameObject spinWheelCtrl1;
        [HideInInspector] public SpinWheelnew spinScriptCS1;

        public InfoPanel infoPanel;

        public GameObject buttonPrefab;

        // ReSharper disable once InconsistentNaming
        private readonly object lock_ = new object();

        public Text currentDateT;
        public Text gameVersion;

        public GameObject balAnimPanel;

        /// <summary>
        /// True while bets are accepted. It is cleared once the countdown reaches five seconds and
        /// set again by the reset response.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keeps StartCountdown looping. StopGame clears it to end the countdown early.
        /// </summary>
        private bool gameStarted;

        private string rules;

        /// <summary>
        /// Keyed by position in the server's history list, starting at 0. ShowSpinHistory uses each
        /// key as the gamePlayHis index.
        /// </summary>
        private Dictionary<int, GameUtils.SpinHistory> spinHistoryDict =
            new Dictionary<int, GameUtils.SpinHistory>();

        /// <summary>
        /// Chip value charged by every single, group, random and multi-bet placement.
        /// </summary>
        [HideInInspector] public int curChip { get; set; }

        /// <summary>
        /// SendRandomBetRequest picks one of these by the length of the seat name: one character
        /// uses single, two uses double, three uses triple.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        /// <summary>
        /// Chooses which block of one hundred names from section3Slots a section 3 random bet draws
        /// from. Index 2 gives "200" to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Kept so the reset response can stop the running countdown before it starts a new one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Kept so that a new lucky response stops the earlier wait, and only the latest result
        /// spins the wheels.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// Seconds left in the betting round. StartCountdown lowers it once per second, and
        /// WaitForGameOver waits until it reaches zero.
        /// </summary>
        public int gameTime { get; set; }

        /// <summary>
        /// seatBetDict maps seat name to this round's chip total, and groupBetDict does the same
        /// for group keys. previousBet and previousGroupBet are copies taken at reset, which Repeat
        /// places again.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Total chips on the table this round. Every handler that charges or refunds balance moves
        /// the same amount here in the opposite direction.
        /// </summary>
        public int inPlay { get; set; }

        public bool powerSpinMode { get; set; }

        /// <summary>
        /// A value above 1 selects the 2X win dialog and is passed to it as the multiplier.
        /// </summary>
        public int powerSpinValue { get; set; }

        /// <summary>
        /// Static, so it is shared by every instance of this class. clrAction clears each button in
        /// it.
        /// </summary>
        public static List<Button52C> clearbtn52c = new List<Button52C>();

        /// <summary>
        /// Reads and writes Aptitude.GameController.Instance.balance directly, so this class keeps
        /// no copy of its own.
        /// </summary>
        public int balance
        {
            get { return Aptitude.GameController.Instance.balance; }
            set { Aptitude.GameController.Instance.balance = value; }
        }

        /// <summary>
        /// Returns null when Result is not assigned, because Unity objects convert to false in that
        /// case.
        /// </summary>
        public Transform GetResult()
        {
            Transform result = null;
            if (Result)
                result = this.Result.transform;
            return result;
        }

        /// <summary>
        /// Fills the six slot lists first, because the random-bet code reads them and they start
        /// empty.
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
            FirstGame = true;
            instructionPanel.EnablePanel(false);
            UpdateGameVersion();
        }

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        private void Update()
        {
            // Runs every frame and writes the date as day-month-year and the time in 12-hour form
            // with AM or PM.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        public void ResetHighlight()
        {
            highlight.Reset();
	    }

        /// <summary>
        /// Must run before any bet or server callback, because it creates the four dictionaries
        /// that every bet method reads. Each call adds another listener to all four buttons.
        /// </summary>
        public void Init(string rName)
        {
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            // Hides the balance animation panel until a win shows it.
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
            playWinWI.sprite = normalPlayWinBG;
            // Clear, Double and Repeat start disabled because there are no bets yet. clrAction and
            // the bet handlers turn them on later.
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            ResetHighlight();
			highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();
            // The first chip starts selected, and the highlight is moved onto it.
            selectedChip[0].selected = true;
            chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
            curChip = selectedChip[0].chips;
            // The random buttons are bound to section 6, the 52 card seats.
            initRandomBetUI(secLeftRandom, randBetChips, 6);

            // spinScriptCS0 always receives the value and spinScriptCS1 the suit, both here and in
            // StartWheelRotation.
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS0 = (SpinWheelnew) spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew) spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

            InitBettingPanel();

            // A single win dialog is created and reused for every round. SetParent keeps world
            // scale by default, so the local scale is reset to 1 afterward.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1, 1, 1);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }

        /// <summary>
        /// Creates 52 buttons named suit digit followed by the unpadded value index, for example
        /// suit 2 with value 11 gives "211" and suit 0 with value 0 gives "00". These names match
        /// section6Slots and the result codes, so GameObject.Find(code) finds the winning button.
        /// The four loops differ only in the suit digit and sprite.
        /// </summary>
        private void InitBettingPanel()
        {
            for (int i = 0; i < 13; i++)
            {
                string seat = "0" + (i);
                GameObject o = Instantiate(buttonPrefab, betButtonContainer);
                o.name = seat;
                o.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[0];
                o.GetComponent<Button52C>().valueTxt.text = cardName(i);
                o.GetComponent<Button52C>().valueChipG.SetActive(false);
            }

            for (int i = 0; i < 13; i++)
            {
                string seat = "1" + (i);
                GameObject o = Instantiate(buttonPrefab, betButtonContainer);
                o.name = seat;
                o.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[1];
                o.GetComponent<Button52C>().valueTxt.text = cardName(i);
                o.GetComponent<Button52C>().valueChipG.SetActive(false);
            }

            for (int i = 0; i < 13; i++)
            {
                string seat = "2" + (i);
                GameObject o = Instantiate(buttonPrefab, betButtonContainer);
                o.name = seat;
                o.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[2];
                o.GetComponent<Button52C>().valueTxt.text = cardName(i);
                o.GetComponent<Button52C>().valueChipG.SetActive(false);
            }

            for (int i = 0; i < 13; i++)
            {
                string seat = "3" + (i);
                GameObject o = Instantiate(buttonPrefab, betButtonContainer);
                o.name = seat;
                o.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[3];
                o.GetComponent<Button52C>().valueTxt.text = cardName(i);
                o.GetComponent<Button52C>().valueChipG.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the same labels as CardValueI: index 0 gives "A", indexes 1 to 9 give "2" to
        /// "10", and 10 to 12 give "J", "Q" and "K". For example, i = 9 returns "10".
        /// </summary>
        string cardName(int i)
        {
            string _cname = string.Empty;
            switch (i)
            {
                case 0:
                    _cname = "A";
                    break;
                case 10:
                    _cname = "J";
                    break;
                case 11:
                    _cname = "Q";
                    break;
                case 12:
                    _cname = "K";
                    break;
                default:
                    _cname = (i + 1).ToString();
                    break;
            }

            return _cname;
        }

        /// <summary>
        /// Parses a card code. For "312", suit is 3, and the value first reads "1", then, because
        /// the length is 3, reads "12", which shows "K". For "05", suit 0 and value 5 show "6". An
        /// empty string hides both children.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                this.Result.GetChild(0).GetComponent<Text>().enabled = true;
                this.Result.GetChild(1).GetComponent<Image>().enabled = true;

                int value = int.Parse(number.Substring(1, 1));
                int suite = int.Parse(number.Substring(0, 1));
                if (number.Length == 3)
                    value = int.Parse(number.Substring(1, 2));
                this.Result.GetChild(0).GetComponent<Text>().text = CardValueI[value];
                this.Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suite];
            }
            else
            {
                this.Result.GetChild(0).GetComponent<Text>().enabled = false;
                this.Result.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }

        /// <summary>
        /// The section is fixed for each call. With section 6, every button chooses among the 52
        /// card seats.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];

                // randomChip is copied on each iteration. Otherwise every lambda would capture the
                // single shared loop variable i and read it after the loop had ended, when it
                // equals randButtons.Length. secLeftRandom must not have more buttons than
                // randBetChips has entries.
                randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip); });
            }
        }

        public void ClearGroupButtonValue()
        {
        }

        #region TopBarInterface

        public void UpdateTotalBalanceGroup()
        {
        }

        public void UpdateBalance(int data)
        {
            this.Balance.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        #endregion

        /// <summary>
        /// Only FULL ends without an alert. PARTIAL and NONE both show the not-enough-points alert.
        /// </summary>
        public void RandBet(int section, int randomChip)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            GameUtils.RandomBet eResult = GenRandomBet(section, randomChip, OnError);

            bool isBet = false, isPartial = false;
            switch (eResult)
            {
                case GameUtils.RandomBet.FULL:
                    isBet = true;
                    break;
                case GameUtils.RandomBet.PARTIAL:
                    isBet = true;
                    isPartial = true;
                    break;
                case GameUtils.RandomBet.NONE:
                    isBet = false;
                    break;
            }

            // When validation inside GenRandomBet throws, OnError has already shown an alert.
            // Nothing was counted, so 0 equals 0 times curChip, GenRandomBet reports FULL, and no
            // second alert appears here.
            if (isBet == false || isPartial)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(
                    "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Only MaxLimitReachedException gets the max-limit message. Every other exception,
        /// including NotEnoughCoinsException, is shown as not enough points.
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
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(
                    "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Only swaps each button's sprite to the disabled one and leaves the buttons interactable.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int i = 0;
            foreach (Button ele in secLeftRandom)
            {
                ele.GetComponent<Image>().sprite = randSpritesDisabled;
                i++;
            }
        }

        /// <summary>
        /// GameObject.Find searches active objects by name, so an inactive or missing seat gives
        /// null.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// The number must be the name of an active card button. If none matches, o is null and
        /// playing the animation throws.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;
            totalBetWinChips = 0;
            GameObject o = GameObject.Find(number);
            o.GetComponent<Animator>().Play("winButton");
            totalBetWinChips = totalWin;
            if (totalBetWinChips > 0)
            {
                // The balance was already set from the server in WaitForGameOver, so this only
                // refreshes the display.
                UpdateBalance(balance);
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
                StartCoroutine(winHighLight(totalWin, number));
            }

            if (ButtonBlocker2)
                ButtonBlocker2.gameObject.SetActive(false);
            // Re-enables leaving the game and the Info button after the result, which DisableUI
            // turned off when betting closed.
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(GameUtils.ButtonType.INFO, true);
        }

        /// <summary>
        /// The panel is hidden 1.25 s later by an Invoke that names DisableStartAnimPanel as a
        /// string, so renaming that method breaks the call.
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
        /// True switches to the won background and shows the win label. False restores the normal
        /// sprite and leaves the label's visibility to EnableWinLabel.
        /// </summary>
        public void SwitchSpritePlayWin(bool b)
        {
            if (b == true)
            {
                playWinWI.sprite = wonPlayWinBG;
                playWinWI.color = Color.white;
                winTxt.color = Color.white;
                winTxt.gameObject.SetActive(true);
                winNameTxt.color = Color.white;
            }
            else
            {
                playWinWI.color = Color.white;
                winTxt.color = Color.white;
                winNameTxt.color = Color.white;
                playWinWI.sprite = normalPlayWinBG;
            }
        }

        IEnumerator winHighLight(int totalWin, string number)
        {
            // Lets the highlight animation play for 4 s before the dialog covers the board.
            yield return new WaitForSeconds(4);
            ShowWinDialog();
        }

        /// <summary>
        /// A powerSpinValue above 1 shows the 2X dialog with the multiplier, otherwise the regular
        /// dialog with the single and double amounts. CloseWinDialog runs the same test after 7 s,
        /// so both calls must see the same powerSpinValue for the opened dialog to be the one
        /// closed.
        /// </summary>
        public void ShowWinDialog()
        {
            if (powerSpinValue > 1)
            {
                Windialog2X winDialog = windialog2X.GetComponent<Windialog2X>();
                winDialog.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                winDialog.EnableDialog(true);
            }
            else
            {
                DC1.WinDialogDC regWinDialog = winDialog.GetComponent<DC1.WinDialogDC>();
                regWinDialog.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(),
                    doubleBetWinChips.ToString(), string.Empty);
                regWinDialog.EnableDialog(true);
            }

            Invoke("CloseWinDialog", 7f);
        }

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
        /// Enabling also sets the BtnEnabled sprite. Disabling only clears interactable and leaves
        /// the sprite, so the disabled look comes from the button's own transition. INFO only
        /// toggles interactable.
        /// </summary>
        public void EnablePlayButton(GameUtils.ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case GameUtils.ButtonType.CLEAR:
                    if (enable)
                        clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    clearBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.DOUBLE:
                    if (enable)
                        doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.REPEAT:
                    if (enable)
                        rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    rebetBtn.interactable = enable;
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
        /// Uses the same code layout as UpdateResult. Empty or null data returns without changing
        /// the slot. Bonus 0 or 1 hides the badge, and 2 to 6 show wheel.powerValSprite[bonus - 2].
        /// Any other bonus shows the badge with its current sprite. The index must be below
        /// gamePlayHis.Length, but the code only checks that the array is non-empty.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            Debug.Log(data);
            if (data != string.Empty && !string.IsNullOrEmpty(data))
            {
                int suit = int.Parse(data.Substring(0, 1));
                int value = int.Parse(data.Substring(1, 1));
                if (data.Length == 3)
                    value = int.Parse(data.Substring(1, 2));
                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Text>().text = CardValueI[value];
                    gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suit];
                    if (bonus != 1 && bonus != 0)
                    {
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                        switch (bonus)
                        {
                            case 2:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite =
                                    wheel.powerValSprite[0];
                                break;
                            case 3:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite =
                                    wheel.powerValSprite[1];
                                break;
                            case 4:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite =
                                    wheel.powerValSprite[2];
                                break;
                            case 5:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite =
                                    wheel.powerValSprite[3];
                                break;
                            case 6:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite =
                                    wheel.powerValSprite[4];
                                break;
                        }
                    }
                    else
                    {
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

        public void ClearBtnPressed()
        {
            SendClearRequest();
        }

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
        /// The wheel methods take the value first and the mode second, so these four wrappers swap
        /// the argument order.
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
        /// Every message also pops the instruction panel, which hideInstruction closes 3 s later
        /// through a string-named Invoke.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            ShowInstructionpanel();
        }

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
        /// Inserts "FC" at the middle of the ID. "12345" has middle 2 and becomes "12FC345", "7"
        /// becomes "7FC", and an empty ID becomes "FC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {

            if (roomid.Length >= 2)
            {
                int middle = roomid.Length / 2;
                string s1 = roomid.Substring(0, middle);
                string s2 = roomid.Substring(middle, roomid.Length-middle);
                roomid = s1 + "FC" + s2;
            }
            else
            {
                roomid = roomid + "FC";
            }
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// "D2" pads to two digits, so 5 shows "05". When hide is true, neither the text nor the
        /// image timer changes.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (hide == false)
            {
                this.txtTimer.text = sec.ToString("D2");
                Timer.Instance.updateImageTimer(sec);
            }
        }

        /// <summary>
        /// True shows the place-chips prompt, plays its sound and lifts the blockers. False sets an
        /// empty status message, which still pops the panel, and raises the blockers.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : string.Empty);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2)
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

        public void EnableBlocker(bool enabled)
        {
            if (enabled == true)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(false);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called when joining or rejoining a round. It shortens the time by the delay between
        /// request and response, rebuilds the history, snaps both wheels to the first history
        /// entry, decides whether betting is still open, stores the limits and power mode, and
        /// starts the countdown.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, String roomID, int gameTime, string rules,
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,
            List<GameUtils.SpinHistory> spinHistory,
            bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;

            Aptitude.GameController.Instance.responceTime = System.DateTime.Now;
            // TimeSpan.Seconds is only the seconds part of the difference, so a delay of 2.7 s
            // subtracts 2. Only the local gameTime is reduced; it decides playstatus and the first
            // timer text.
            TimeSpan timeDiff = Aptitude.GameController.Instance.responceTime
                .Subtract(Aptitude.GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime -= timeDiff.Seconds;
            }

            Debug.Log(gameTime + " game Timer init");
            string lucky = string.Empty;
            int i = 0;
            spinHistoryDict.Clear();
            i = 0;
            foreach (GameUtils.SpinHistory sH in spinHistory)
            {
                spinHistoryDict.Add(i, sH);
                // Only the first history entry moves the wheels, and it moves them without
                // animation, so the board opens on that card. For example, "211" sets the value
                // wheel to 11 and the suit wheel to 2.
                if (i == 0)
                {
                    lucky = sH.luckyNo;
                    Debug.Log(lucky + " lucky");
                    int luckyValue = Convert.ToInt32(lucky.Substring(1, 1));
                    int luckySuit = Convert.ToInt32(lucky.Substring(0, 1));
                    if (lucky.Length == 3)
                        luckyValue = Convert.ToInt32(lucky.Substring(1, 2));
                    print(luckyValue + " " + luckySuit);
                    spinScriptCS0.temp = luckyValue;
                    spinScriptCS1.temp = luckySuit;
                    spinScriptCS0.startRotationImmediate(luckyValue.ToString(), 1);
                    spinScriptCS1.startRotationImmediate(luckySuit.ToString(), 2);
                }

                i++;
            }

            ShowSpinHistory();

            // With five seconds or fewer left, the round is treated as closed, matching the cutoff
            // used in StartCountdown.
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
            // When power mode is off, the wheel is shown with a value of 1.
            if (powerSpinMode)
                this.powerSpinValue = powerSpinValue;
            else
                powerSpinValue = 1;
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            // Writes the server's balance into GameController before the display is refreshed.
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

        /// <summary>
        /// powerSpinMode is derived from powerSpinV above 1, and powerSpinM is not read. The new
        /// history is stored now but drawn only at the end of Highlight, so the board does not
        /// reveal the result before the wheels stop.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount,
            GameUtils.TotalWinAmount TWA, List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM,
            int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
                powerSpinMode = true;
            else
                powerSpinMode = false;
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
                StopCoroutine(waitForGame);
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
        /// Starts the next round. The order matters: the old countdown is stopped first, the
        /// round's bets are copied for Repeat before seatBetDict is cleared, and gameStarted and
        /// gameTime are set before the new countdown starts, because StartCountdown exits at once
        /// if either one fails its test.
        /// </summary>
        public void UpdateResetResponse(GameUtils.ResetData rData)
        {
            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            // inPlay is zeroed before SendClearRequest runs below, so that call adds nothing back
            // to balance and only empties the dictionaries and resets the buttons.
            inPlay = 0;

            previousBet.Clear();
            previousGroupBet.Clear();
            if (FirstGame == true)
            {
                FirstGame = false;
            }


            // Repeat becomes available as soon as either dictionary has an entry from the round
            // that just ended.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }

            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    previousGroupBet.Add(entry.Key, entry.Value);
                }
            }

            playstatus = true;

            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            // Runs while seatBetDict still holds the last round's totals, so the Clear and Double
            // buttons are not turned off here when such chips exist.
            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
            Aptitude.GameController.Instance.lagProcessed = false;
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            SendClearRequest();
            // countdownTimerCo has not been started yet, so stopping it has no effect. Starting it
            // here makes exactly one countdown run.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, String ticketID, String nextSpinHis)
        {
        }

        public void UpdateClaimTicketResponse(String ticketID, int bal)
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
        /// Only logs. The local balance and inPlay are not replaced by these values.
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
        /// Locks the controls without a status message, then sends the seat totals.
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
        /// Ticks once per second. Example from 7: 6, then 5 with the no-more-bets sound and
        /// message, then 4 down to 0, when gameStarted is cleared and the loop ends. From 5 down,
        /// playstatus stays false, so bet handlers ignore clicks.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1);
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
        /// Clamps at zero so WaitForGameOver's greater-than-zero test ends even when more seconds
        /// are taken than remain.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                    gameTime = 0;
            }
        }

        /// <summary>
        /// Clears every registered button and sums the chips that seatBetDict holds for them.
        /// Repeat follows whether a previous bet exists. Clear and Double are only turned off here,
        /// when no seat chips remain, and never turned on. Group bets are not included in the sum.
        /// </summary>
        public void clrAction()
        {
            int netBet = 0;
            foreach (Button52C entry in clearbtn52c)
            {
                entry.clear();
                if (seatBetDict.ContainsKey(entry.seat))
                {
                    netBet += seatBetDict[entry.seat];
                }
            }

            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
            }
            else
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            }

            if (netBet <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }

            EnablePlayButton(GameUtils.ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the colour over 0.3 s. A null image is ignored.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        /// <summary>
        /// Closes betting. With notification, UpdateMsg(false) shows an empty message and raises
        /// the blockers; without it, only the blockers go up. All four play buttons, leaving the
        /// game and the win label are then disabled.
        /// </summary>
        private void DisableUI(bool notification = true)
		{
			playstatus = false;
            if (notification) {
                UpdateMsg (playstatus);
            }else{
                EnableBlocker (true);
            }
            
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.INFO, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }

        /// <summary>
        /// Empties both dictionaries and resets the buttons without refunding, so callers return
        /// chips to balance first, as SendClearRequest does.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Polls once per frame until the countdown reaches zero, so the wheels never spin while
        /// bets can still be placed. On a win, the server's balance is written now, and
        /// HighlightWonNumber refreshes the display later.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, GameUtils.TotalWinAmount totalWin,
            bool hasWin, int balance)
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
        /// Blanks the win text, then shows the amount after 11 s.
        /// </summary>
        private IEnumerator UpdateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11);
            winTxt.text = win.ToString();
        }

        /// <summary>
        /// Validates first, then builds the candidates for the section. Section 3 uses only the
        /// current tab's hundred names. Chips already on those seats are counted as prevBet because
        /// they will be replaced and refunded. It then picks `chip` distinct seats. Example:
        /// balance 30, prevBet 10, curChip 10, chip 5 gives running costs 10, 20, 30, 40 and 50
        /// against 40, so four picks are sent and the result is PARTIAL.
        /// </summary>
        public GameUtils.RandomBet GenRandomBet(int section, int chip, System.Action<Exception> onError)
        {
            int reqChips = 0;
            ISFSArray betArray = new SFSArray();
            int prevBet = 0;
            try
            {
                ValidateRandBet(section, chip);
                List<string> slotsLeft = null;
                List<string> randSlots = new List<string>();
                int r_Start = 0;
                int r_End = 0;
                if (section == 1)
                {
                    r_Start = 0;
                    r_End = section1Slots.Count;
                    slotsLeft = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    r_Start = 0;
                    r_End = section2Slots.Count;
                    slotsLeft = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Tab 1 gives the range 100 to 200, so the names "100" to "199" are
                    // candidates.
                    r_Start = tripleBetTabIndex * 100;
                    r_End = (tripleBetTabIndex + 1) * 100;
                    slotsLeft = new List<string>();
                    for (int i = r_Start; i < r_End; i++)
                    {
                        slotsLeft.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    r_Start = 0;
                    r_End = section4Slots.Count;
                    slotsLeft = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    r_Start = 0;
                    r_End = section5Slots.Count;
                    slotsLeft = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    r_Start = 0;
                    r_End = section6Slots.Count;
                    slotsLeft = new List<string>(section6Slots);
                }

                List<string> prevBetSeatList = new List<string>();
                foreach (string key in slotsLeft)
                {
                    if (seatBetDict.ContainsKey(key))
                    {
                        prevBet = prevBet + seatBetDict[key];
                        prevBetSeatList.Add(key);
                    }
                }


                for (int i = 0; i < chip; i++)
                {
                    int rand = UnityEngine.Random.Range(0, slotsLeft.Count);
                    string seat = slotsLeft[rand];
                    randSlots.Add(seat);
                    // Each pick is removed from the candidates, so no seat is chosen twice in one
                    // random bet.
                    slotsLeft.Remove(seat);
                }

                foreach (string seat in randSlots)
                {
                    reqChips += curChip;
                    if (reqChips <= balance + prevBet)
                    {
                        ISFSObject obj = new SFSObject();
                        obj.PutText("seat", seat);
                        obj.PutInt("bet", curChip);
                        betArray.AddSFSObject(obj);
                    }
                }

                // prevBet is passed both as the refund amount and as its own argument.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, reqChips, prevBet);
            }
            catch (Exception e)
            {
                onError(e);
            }

            // FULL only when the cost of every pick fits. PARTIAL when some picks were sent, NONE
            // when none fit. The picks sent are counted, as balance has already paid for them.
            if (reqChips == betArray.Count * curChip)
            {
                return GameUtils.RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return GameUtils.RandomBet.PARTIAL;
            }
            else
            {
                return GameUtils.RandomBet.NONE;
            }
        }

        /// <summary>
        /// Passes the seat's remaining total, not the amount removed.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            Button52C b = GameObject.Find(seatNo).GetComponent<Button52C>();
            b.OnUndo(chip);
        }

        /// <summary>
        /// Any chip change hides the previous win label and background. The button shows the seat's
        /// new total, not the increment.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
            EnableWinLabel(false);
            Button52C b = GameObject.Find(seatNo).GetComponent<Button52C>();
            b.valueUpdates(chip, false);
        }

        /// <summary>
        /// Replaces the stored history and keys it by list position for ShowSpinHistory.
        /// </summary>
        private void UpdateSpinHistory(List<GameUtils.SpinHistory> dt)
        {
            spinHistoryDict.Clear();

            int i = 0;
            foreach (GameUtils.SpinHistory sH in dt)
            {
                spinHistoryDict.Add(i, sH);
                i++;
            }
        }

        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, GameUtils.SpinHistory> entry in spinHistoryDict)
            {
                string luckyNumber = entry.Value.luckyNo;
                int bonusSpin = entry.Value.bonusSpin;
                UpdateGamePlayHistory(entry.Key, luckyNumber, bonusSpin);
            }
        }

        /// <summary>
        /// Hides the old result, then parses the code as UpdateResult does and spins the value and
        /// suit wheels. The centre wheel plays "2xAnim" when GameController reports a player bonus,
        /// and "idle" otherwise. Highlight then runs the reveal sequence.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            CancelTweens();
            Debug.Log(luckyNo + " : lucky number");
			Aptitude.GameController.Instance.wheelSpinSound.Play ();
            UpdateResult(string.Empty);
            string lucky2 = luckyNo.Substring(1, 1);
            int luckyValue = int.Parse(lucky2);
            if (luckyNo.Length == 3)
            {
                lucky2 = luckyNo.Substring(1, 2);
                luckyValue = int.Parse(lucky2);
            }

            lucky2 = luckyNo.Substring(0, 1);
            int luckySuit = int.Parse(lucky2);
            spinScriptCS0.temp = luckyValue;
            spinScriptCS1.temp = luckySuit;
            spinScriptCS0.startRotation(luckyValue.ToString(), 1);
            spinScriptCS1.startRotation(luckySuit.ToString(), 2);
            if (Aptitude.GameController.Instance.playerBonus)
                wheel.StartCenterWheelRotation("2xAnim");
            else
                wheel.StartCenterWheelRotation("idle");

            StartCoroutine(
                Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Timeline from the spin: at 5 s the result text is scheduled and the centre wheel stops;
        /// resJJ then shows the text 3 s later. At 6 s the power mode scales. At 8 s the result
        /// shows, the sound stops, the winning button is highlighted, wins of 900 or more also
        /// throw coins, and the history is redrawn. mid and inner are empty here, so the joined
        /// string is the lucky code.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW,
            int triple)
        {
            yield return new WaitForSeconds(5);
            ShowResultTxt(outer + mid, totalWon);
            wheel.StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1f);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            if (totalWon > 0)
            {
                SwitchSpritePlayWin(true);
            }

            yield return new WaitForSeconds(2f);
            Result.gameObject.SetActive(true);
			Aptitude.GameController.Instance.wheelSpinSound.Stop ();
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            if (totalWon >= 900)
                wheel.ThrowCoins();
            if (totalWon > 0)
                EnableScoreAnim();
            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
        }

        private void ShowResultTxt(string number, int totalWin)
        {
			StartCoroutine (resJJ (number));
        }

		/// <summary>
		/// Delays the text by 3 s so it appears as the wheels settle.
		/// </summary>
		private IEnumerator resJJ(string number){
		
			yield return new WaitForSeconds (3f);
			UpdateResult (number);
		}

        /// <summary>
        /// Waits 8 real-time seconds, which ignore Time.timeScale, and then clears the bets. The
        /// result is scaled to zero at once and grown back to full size over 0.3 s.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8);
            ClearBtnPressed();
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
			Aptitude.GameController.Instance.wheelSpinSound.Stop ();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), 0.3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }


        /// <summary>
        /// Calls UpdateGamePlayHistory for the first ten slots with empty data, then empties the
        /// stored history, so ShowSpinHistory draws nothing until new history arrives.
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
        /// Clears history and bets without a refund, then sets the chip back to the default.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Clearing gameStarted ends StartCountdown at its next one-second check.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour's Reset in the editor when the component is added or
        /// reset. selectedChip is checked for null because of that.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                this.curChip = selectedChip[0].chips;
            }
        }

        /// <summary>
        /// "0" to "9", ten names.
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// "00" to "99", one hundred names padded to two digits.
        /// </summary>
        void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// "000" to "999". Random bets use one block of one hundred at a time, selected by
        /// tripleBetTabIndex.
        /// </summary>
        void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve names: "00" to "03", "10" to "13" and "20" to "23".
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
        /// Sixteen names: the twelve of section 4 plus "30" to "33".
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
        /// The 52 card names, unpadded as in InitBettingPanel. "0" plus 9 gives "09", two
        /// characters, and "0" plus 10 gives "010", three. SendRandomBetRequest therefore checks
        /// values 0 to 9 against doubleBetLimit and 10 to 12 against tripleBetLimit.
        /// </summary>
        void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("0" + (i));
            }

            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("1" + (i));
            }

            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("2" + (i));
            }

            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("3" + (i));
            }
        }

        /// <summary>
        /// Refunds lastBet to balance and takes it out of inPlay before the positive check, so zero
        /// changes nothing. With Group, the seat must already be a key in groupBetDict, otherwise
        /// in seatBetDict; a missing key makes the indexer throw. The button is redrawn with the
        /// remaining total.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            ISFSObject objOut = new SFSObject();
            objOut.PutText("seatno", seat);
            objOut.PutInt("lastbet", lastBet);
            objOut.PutUtfString("cmd", "clrsb");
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
        /// Each entry carries "seat" and "bet". The seat must already be in seatBetDict, and its
        /// total is reduced by the bet. Undone seats stay as keys with their reduced totals, so
        /// Clear and Double are turned off only when the dictionary has no keys at all.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            ISFSObject obj = new SFSObject();
            int netChip = 0;
            obj.PutSFSArray("undobets", betArray);
            obj.PutUtfString("cmd", "clrmb");
            int totalChips = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject o in betArray)
                {
                    int bet = o.GetInt("bet");
                    string seat = o.GetText("seat");
                    totalChips += bet;
                    netChip = seatBetDict[seat];
                    netChip = netChip - bet;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }

            balance = balance + totalChips;
            inPlay = inPlay - totalChips;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UpdateTotalBalanceGroup();
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }
        }

        //Clear
        public void SendClearRequest()
        {
            if (playstatus == true)
            {
                ISFSObject objOut = new SFSObject();
                objOut.PutUtfString("cmd", "clear");
                balance = balance + inPlay;
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                ClearGroupButtonValue();
                Clear();
            }
        }

        //DOUBLE
        public void SendDoubleRequest(System.Action<Exception> onError)
        {
            if (playstatus == true)
            {
                try
                {
                    ValidateDoubleBet();

                    ISFSObject objOut = new SFSObject();
                    objOut.PutUtfString("cmd", "double");
                    int reqChips = 0;
                    List<string> seats = new List<string>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        reqChips += entry.Value;
                        if (reqChips <= balance)
                        {
                            seats.Add(entry.Key);
                        }
                    }

                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        reqChips += entry.Value;
                        if (reqChips <= balance)
                        {
                            seats.Add(entry.Key);
                        }
                    }

                    int prevChips = 0;
                    bool singleMaxLimitR = false;
                    foreach (string seat in seats)
                    {
                        bool otherMaxLimitD = false;
                        int bet = 0;
                        if (seatBetDict.ContainsKey(seat))
                            bet = seatBetDict[seat];
                        else
                            bet = groupBetDict[seat];
                        int doubleBet = bet * 2;
                        // The per-seat cap of 10000 matches ValidateSingleBet. A seat over it is
                        // left as it is and reported; the others are still doubled and charged.
                        if (doubleBet > 10000)
                        {
                            otherMaxLimitD = true;
                        }

                        if (otherMaxLimitD == false)
                        {
                            UpdateChipsOnSeat(seat, doubleBet);
                            // isGroupKey decides which dictionary gets the doubled value. For game
                            // types other than the three it checks, it returns false, so the value
                            // goes to seatBetDict.
                            if (isGroupKey(seat))
                                groupBetDict[seat] = doubleBet;
                            else
                                seatBetDict[seat] = doubleBet;
                            prevChips = prevChips + bet;
                        }
                        else
                        {
                            singleMaxLimitR = otherMaxLimitD;
                        }
                    }

                    Debug.Log("chipsRequired: " + reqChips + ", balance: " + balance);
                    if (reqChips > balance)
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    if (singleMaxLimitR == true)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance = balance - prevChips;
                    inPlay = inPlay + prevChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// For GameJJ1 and Game16C, only the seven listed letter keys are groups. For RT1, anything
        /// other than "0" to "37" is a group. Every other game type returns false.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool isGroup = false;
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:
                case GameUtils.GameType.Game16C:
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" ||
                        key == "AS")
                    {
                        isGroup = true;
                    }
                    else
                    {
                        isGroup = false;
                    }

                    break;
                case GameUtils.GameType.RT1:
                    if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" ||
                        key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" ||
                        key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" ||
                        key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" ||
                        key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" ||
                        key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" ||
                        key == "35" || key == "36")
                    {
                        isGroup = false;
                    }
                    else
                    {
                        isGroup = true;
                    }

                    break;
            }

            return isGroup;
        }

        //Send Bet Request
        public void SendBetRequest(string seat, System.Action<Exception> onError)
        {
            if (playstatus == true)
            {
                try
                {
                    int currentChip = curChip;
                    ValidateSingleBet(currentChip, seat);
                    inPlay += currentChip;
                    balance -= currentChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int seatNetChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        seatNetChip = seatBetDict[seat];
                    }

                    seatNetChip += currentChip;
                    seatBetDict[seat] = seatNetChip;
                    UpdateChipsOnSeat(seat, seatNetChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// The sound plays even when betting is closed. The total is stored under seat in
        /// groupBetDict, but the button named GroupName is the one redrawn.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus == true)
            {
                try
                {
                    int currentChip = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += currentChip;
                    balance -= currentChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int seatNetChip = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        seatNetChip = groupBetDict[seat];
                    }

                    seatNetChip += currentChip;
                    groupBetDict[seat] = seatNetChip;
                    UpdateChipsOnSeat(GroupName, seatNetChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// ValidateMultiBet throws before any change when the ten chips do not fit or a seat would
        /// pass its cap.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<Exception> onError)
        {
            if (playstatus == true)
            {
                try
                {
                    int sumNetChip = 0;
                    ValidateMultiBet(section, row, tab, name);
                    balance -= sumNetChip;
                    inPlay += sumNetChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Only seatBetDict is sent. Each seat becomes its own object with group_id "FC_GRP1", a
        /// one-element "seats" array holding the seat name, and the seat's total as "bet". Seats
        /// left at zero are sent too.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray betArray = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                ISFSObject betObj = new SFSObject();
                ISFSObject groupObj = new SFSObject();
                ISFSArray seatObj = new SFSArray();

                groupObj.PutText("group_id", "FC_GRP1");
                betObj.PutText("seat", entry.Key);
                seatObj.AddSFSObject(betObj);
                groupObj.PutSFSArray("seats", seatObj);
                groupObj.PutInt("bet", entry.Value);
                betArray.AddSFSObject(groupObj);
            }

            SFSObject objOut = new SFSObject();
            objOut.PutSFSArray("bets", betArray);
            objOut.PutUtfString("cmd", "bet");
            Aptitude.SFSConnect.Instance.SendExtensionRequest("bet", objOut);
        }

        /// <summary>
        /// When at least one pick fits, chips already on this section's seats are removed and their
        /// buttons zeroed. Those chips are refunded, and each pick is charged and stored as the
        /// seat's whole total. A pick over the limit for its name length is skipped and reported.
        /// Example: in section 6, "09" is checked against doubleBetLimit and "010" against
        /// tripleBetLimit.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets,
            List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus == true)
            {
                if (betArray.Count > 0)
                {
                    foreach (string s in prevBetSeatList)
                    {
                        seatBetDict.Remove(s);
                        UpdateChipsOnSeat(s, 0);
                    }
                }

                ISFSObject objOut = new SFSObject();
                objOut.PutSFSArray("bets", betArray);
                objOut.PutInt("section", section);
                objOut.PutInt("tab_index", tripleBetTabIndex);
                objOut.PutUtfString("cmd", "randomBet");

                //reset previous bet
                balance = balance + prevRandBets;
                inPlay = inPlay - prevRandBets;
                //update balance according to rand seat bet
                int reqChips1 = 0;
                bool singleMaxLimit = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        bool otherMaxLimit = false;
                        int bet = obj.GetInt("bet");
                        string seat = obj.GetText("seat");

                        switch (seat.Length)
                        {
                            case 1:
                                if (bet > singleBetLimit)
                                {
                                    otherMaxLimit = true;
                                }

                                break;
                            case 2:
                                if (bet > doubleBetLimit)
                                {
                                    otherMaxLimit = true;
                                }

                                break;
                            case 3:
                                if (bet > tripleBetLimit)
                                {
                                    otherMaxLimit = true;
                                }

                                break;
                        }

                        if (otherMaxLimit == false)
                        {
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            reqChips1 += bet;
                        }
                        else
                        {
                            singleMaxLimit = otherMaxLimit;
                        }
                    }
                }

                balance = balance - reqChips1;
                inPlay = inPlay + reqChips1;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (singleMaxLimit == true)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        //REPEAT
        public void SendRebetRequest(System.Action<Exception> onError)
        {
            if (playstatus == true)
            {
                try
                {
                    //check if previous bet available
                    ValidateRebet();
                    int prevBet = 0;
                    int availBet = 0;
                    List<string> keys = new List<string>();
                    ValidateRebet();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        prevBet += entry.Value;
                        keys.Add(entry.Key);
                    }

                    foreach (string key in keys)
                    {
                        seatBetDict[key] = 0;
                        UpdateChipsOnSeat(key, 0);
                    }

					keys = new List<string>();
                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        prevBet += entry.Value;
                        keys.Add(entry.Key);
                    }

                    foreach (string key in keys)
                    {
                        groupBetDict[key] = 0;
                        UpdateChipsOnSeat(key, 0);
                    }

                    //clear available bet
                    balance += prevBet;
                    inPlay -= prevBet;
                    seatBetDict.Clear();
                    //resend bet
                    foreach (KeyValuePair<string, int> entry in previousBet)
                    {
                        int value = entry.Value;
                        string key = entry.Key;
                        UpdateChipsOnSeat(key, value);
                        seatBetDict[key] = value;
                        availBet += value;
                    }

                    foreach (KeyValuePair<string, int> entry in previousGroupBet)
                    {
                        int value = entry.Value;
                        string key = entry.Key;
                        UpdateChipsOnSeat(key, value);
                        groupBetDict[key] = value;
                        availBet += value;
                    }
                    //update balance
                    balance -= availBet;
                    inPlay += availBet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when the chip alone exceeds the balance. It throws
        /// MaxLimitReachedException when the seat's total after the chip would pass 10000; for
        /// example, 9995 plus 10 gives 10005 and is rejected. Only seatBetDict is read.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int prevChips = bet;
            if (prevChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
            {
                prevChips += seatBetDict[seat];
            }

            if (prevChips > 10000)
                throw new MaxLimitReachedException();
        }

        /// <summary>
        /// First checks that five chips fit the balance, then validates one chip on each of "0" to
        /// "9" with ValidateSingleBet and rethrows the first failure.
        /// </summary>
        void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int reqChips = curChip * 5;
            if (reqChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> keys = new List<string>();
            keys.Clear();
            for (int i = 0; i < 10; i++)
            {
                string key = null;
                if (name == "E")
                {
                    key = i.ToString();
                    keys.Add(key);
                }
                else
                {
                    key = i.ToString();
                    keys.Add(key);
                }
            }

            foreach (string key in keys)
            {
                int bet = curChip;
                try
                {
                    ValidateSingleBet(bet, key);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Needs ten chips in balance, then checks each target seat against the cap. name must
        /// parse as an integer. In section 2, a row named "3" covers "30" to "39", and a column
        /// named "3" covers "03", "13" and so on to "93". In section 3 with tab 2, a row named "4"
        /// gives "240" to "249", and a column gives "204" to "294".
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int reqChips = curChip * 10;
            string key = null;
            if (reqChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            for (int i = 0; i < 10; i++)
            {
                int bet = curChip;
                key = null;
                if (row)
                {
                    if (section == 2)
                    {
                        key = (i + Convert.ToInt32(name) * 10).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int index = tab == 0 ? 0 : tab * 100;
                        key = (index + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {
                        key = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int index = tab == 0 ? 0 : tab * 100;
                        key = (index + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                    }
                }

                try
                {
                    ValidateSingleBet(bet, key);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Repeats GenRandomBet's candidate list and picks. Each pick costs the same curChip, so
        /// only the count matters, and it throws only when not even one chip fits the balance plus
        /// the chips already on the section. Example: balance 0, no chips in the section and
        /// curChip 5 give count 0, so it throws.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> slotsLeft = null;
            List<string> randSlots = new List<string>();
            int r_Start = 0;
            int r_End = 0;
            if (section == 1)
            {
                r_Start = 0;
                r_End = section1Slots.Count;
                slotsLeft = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                r_Start = 0;
                r_End = section2Slots.Count;
                slotsLeft = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                r_Start = tripleBetTabIndex * 100;
                r_End = (tripleBetTabIndex + 1) * 100;
                slotsLeft = new List<string>();
                for (int i = r_Start; i < r_End; i++)
                {
                    slotsLeft.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                r_Start = 0;
                r_End = section4Slots.Count;
                slotsLeft = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                r_Start = 0;
                r_End = section5Slots.Count;
                slotsLeft = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                r_Start = 0;
                r_End = section6Slots.Count;
                slotsLeft = new List<string>(section6Slots);
            }

            int prevBet = 0;
            foreach (string key in slotsLeft)
            {
                if (seatBetDict.ContainsKey(key))
                {
                    prevBet = prevBet + seatBetDict[key];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int rand = UnityEngine.Random.Range(0, slotsLeft.Count);
                string seat = slotsLeft[rand];
                randSlots.Add(seat);
                slotsLeft.Remove(seat);
            }

            int reqChips = 0;
            int count = 0;

            foreach (string seat in randSlots)
            {
                reqChips += curChip;
                if (reqChips <= balance + prevBet)
                {
                    count++;
                }

                else
                {
                    break;
                }
            }

            if (count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Uses the same running sum as SendDoubleRequest. It throws when not even the first seat
        /// fits or when there are no bets at all, and OnError shows that as not enough points.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int prevChips = 0;
            List<string> seats = new List<string>();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                prevChips = prevChips + entry.Value;
                if (prevChips <= balance)
                {
                    seats.Add(entry.Key);
                }
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                prevChips = prevChips + entry.Value;
                if (prevChips <= balance)
                {
                    seats.Add(entry.Key);
                }
            }

            if (seats.Count <= 0)
                throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Passes when the previous totals fit the balance. With no previous bet, the total is 0
        /// and it always passes.
        /// </summary>
        public void ValidateRebet()
        {
            int prevBet = 0;
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                prevBet += entry.Value;
            }

            int availBet = 0;
            foreach (KeyValuePair<string, int> entry in previousBet)
            {
                availBet += entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                prevBet += entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in previousGroupBet)
            {
                availBet += entry.Value;
            }

            if (availBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }
    }
}
