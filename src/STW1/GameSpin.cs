/*
 * Runs the client side of a spin-the-wheel betting round. Per-seat stakes are kept in seatBetDict
 * and groupBetDict, and chips move between the shared balance and inPlay as bets are placed,
 * doubled, repeated, randomized or cleared, with the labels and buttons refreshed after each
 * change. Server callbacks drive the round. UpdateInitResponse loads history and limits and starts
 * the countdown. UpdateStopBettingResponse locks the UI and sends every seat bet at once.
 * UpdateLuckyResponse waits for the timer to reach zero, then spins and highlights.
 * UpdateResetResponse saves the stakes for rebet and opens a new round. Init must run before any
 * bet handler, because it creates the dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
namespace STW1
{
    /// <summary>
    /// Implements the GameUtils.GameCentre callbacks. Callbacks whose bodies are empty leave this
    /// class's state untouched when their events arrive.
    /// </summary>
    public class GameSpin : MonoBehaviour, GameUtils.GameCentre
    {
        #region play history
        /// <summary>
        /// Static, so it is shared by every GameSpin instance. clrAction calls clear on each entry
        /// and sums the stakes held for their seats in seatBetDict.
        /// </summary>
        public static List<ButtonSTW> clearbtnSTW = new List<ButtonSTW> ();

        public GameObject singleBetSlotPrefab;
        public GameObject betSlotInfoLayer;
        public GameObject singleBetContainer;

        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;

        public Button oddsBtn;
        public Button evensBtn;

        public Sprite clearBtnEnabled;
        public Sprite rebetBtnEnabled;
        public Sprite doubleUpBtnEnabled;
        public Sprite oddsBtnEnabled;
        public Sprite evensBtnEnabled;

        public WheelSTW wheel;

        public Text winTxt;

        public HighlightSTW highlight;

        // INFORMATION=========================================
        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public InstructionPanel instructionPanel;
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Text Result;
        public Sprite redSprite;
        public Sprite whiteSprite;
        public Sprite yellowSprite;
        public Sprite blackSprite;
        public Sprite redHisSprite;
        public Sprite whiteHisSprite;
        public Sprite yellowHisSprite;
        public Sprite blackHisSprite;
        /// <summary>
        /// History slots indexed by position in spinHistoryDict. UpdateGamePlayHistory writes the
        /// number into child 0 and shows or hides a bonus badge on child 1. ClearHistory touches
        /// indices 0 to 9, so a non-empty array needs at least ten slots.
        /// </summary>
        public GameObject[] gamePlayHis;

        /// <summary>
        /// Init marks entry 0 as selected and takes its chips value as curChip, and Reset returns
        /// curChip to that same value.
        /// </summary>
        public BetChipSTW[] selectedChip;
        /// <summary>
        /// Filled in Init in parallel with selectedChip, one sprite per chip button at the same
        /// index.
        /// </summary>
        public Sprite[] chipSprite { get; set; }

        public GameObject chipHighLight;
        public Sprite randSpritesDisabled;
        /// <summary>
        /// Paired by index with randBetChips in initRandomBetUI. That array has four entries, so a
        /// fifth button would index past its end.
        /// </summary>
        public Button[] secLeftRandom;

        [HideInInspector] public GameObject spinWheelCtrl3;
        /// <summary>
        /// Found in Init as the "innerWheel" child of wheel. It positions the wheel on the starting
        /// number and spins it to each lucky number.
        /// </summary>
        [HideInInspector] public SpinWheelnew spinScriptCS3;

        /// <summary>
        /// Gate for every Send* method. It is true only while betting is open and becomes false
        /// once the countdown reaches five seconds or DisableUI runs.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Loop condition of StartCountdown. Clearing it, as StopGame does, ends the countdown at
        /// its next tick.
        /// </summary>
        private bool gameStarted;
        private string rules;
        /// <summary>
        /// Serializes the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        public InfoPanel infoPanel;

        public GameObject winDialogPrefab;
        /// <summary>
        /// Init assigns the prefab reference itself rather than a new instance, reparents it under
        /// betSlotInfoLayer, and OnDestroy destroys it.
        /// </summary>
        public GameObject winDialog { get; set; }

        public Text balanceTxt;

        public Image loadingBar;

        public Text currentDateT;
        public Text gameVersion;
        /// <summary>
        /// Set from the single-bet win passed to HighlightWonNumber. Highlight throws coins when it
        /// is 900 or more, and ShowWinDialog displays it.
        /// </summary>
        public int singleBetWinChips { get; set; }
        public GameObject balAnimPanel;
        /// <summary>
        /// Digit seats per colour. InitSingleBetContainer and UpdateGamePlayHistory compare these
        /// strings with the seat or history text to choose a sprite, and seat 0 alone is black.
        /// </summary>
        public string[] redButtons = new string[]{ "2", "4", "5" };
        public string[] whiteButtons = new string[]{ "1", "3", "9" };
        public string[] yellowButtons = new string[]{ "6", "7", "8" };
        public string[] blackButtons = new string[]{ "0" };

        #region game data
        /// <summary>
        /// Per-seat stake caps. Validation picks one by the seat string's length (1, 2 or 3
        /// characters) in the default game-type branch, and UpdateInitResponse sets them from the
        /// server.
        /// </summary>
        public int singleBetLimit = 0;
        public int doubleBetLimit = 0;
        public int tripleBetLimit = 0;
        /// <summary>
        /// Key is the entry's position in the server's history list. Entry 0 also sets the wheel's
        /// starting number in UpdateInitResponse.
        /// </summary>
        private Dictionary<int, GameUtils.SpinHistory> spinHistoryDict = new Dictionary<int, GameUtils.SpinHistory> ();

        /// <summary>
        /// Seat pools filled once in Start and drawn from by GenRandomBet and ValidateRandBet.
        /// Section 1 holds "0" to "9", section 2 holds "00" to "99", and section 3 holds "000" to
        /// "999".
        /// </summary>
        public List<string> section1Slots = new List<string> ();
        public List<string> section2Slots = new List<string> ();
        public List<string> section3Slots = new List<string> ();
        public List<string> section4Slots = new List<string> ();
        public List<string> section5Slots = new List<string> ();
        public List<string> section6Slots = new List<string> ();

        /// <summary>
        /// Seconds left for betting. StartCountdown lowers it by one each second, and
        /// WaitForGameOver waits for it to reach zero before spinning.
        /// </summary>
        public int gameTime { get; set; }
        [HideInInspector] public int curChip { get; set; }
        /// <summary>
        /// Chooses the 100-seat page of section3Slots. Tab k covers "k00" to "k99", so values above
        /// 9 index past the 1000 entries.
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        /// <summary>
        /// Seat name to total chips staked this round. SendAllBetRequest packs it for the server
        /// when betting stops.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Snapshot of seatBetDict taken at each reset. SendRebetRequest restores it and
        /// ValidateRebet prices it.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// Number of distinct seats each random button bets on. Each seat is staked with curChip,
        /// so button two on a 10-chip stake places 4 seats for 40 chips.
        /// </summary>
        private int[] randBetChips = new int[]{ 2, 4, 6, 8 };

        /// <summary>
        /// Kept so UpdateResetResponse can stop the running countdown before starting the next one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Kept so a newer lucky-number response replaces a still-waiting WaitForGameOver instead
        /// of spinning twice.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// Chips on the table this round. Every stake taken from balance is added here, and every
        /// refund is subtracted here.
        /// </summary>
        public int inPlay { get; set; }
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        #endregion game data
        #endregion play history
        #region Callback Functions
        /// <summary>
        /// Unity's overloaded bool test treats an unassigned or destroyed Text as false, so the
        /// method returns null in that case.
        /// </summary>
        public Transform GetResult ()
        {
            Transform resultTransform = null;
            if (this.Result) {
                resultTransform = this.Result.transform;
            }
            return resultTransform;
        }

        private void UpdateGameVersion ()
        {
            gameVersion.text = "V " + Application.version;
        }

        // Use this for initialization
        void Start ()
        {
            // The pools are appended to and never cleared, so they are built once here at
            // component start.
            InitSec1BetSlots ();
            InitSec2BetSlots ();
            InitSec3BetSlots ();
            InitSec4BetSlots ();
            InitSec5BetSlots ();
            InitSec6BetSlots ();
            // The label gets its text right after being hidden, so it is ready if something shows
            // it later.
            gameVersion.gameObject.SetActive (false);
            UpdateGameVersion ();
            instructionPanel.gameObject.SetActive (false);
        }

        private void Update ()
        {
            // Runs every frame. The "hh" and "tt" parts give 12-hour time with an AM/PM marker.
            currentDateT.text = DateTime.Now.ToString ("dd-MM-yyyy") + " " + DateTime.Now.ToString ("hh:mm:ss tt");   

        }

        /// <summary>
        /// Creates the four bet dictionaries and wires every button, so it must run before any bet
        /// or rebet handler. Each call adds another set of listeners, and a second call would fire
        /// each handler twice per click.
        /// </summary>
        public void Init (string rName)
        {
            seatBetDict = new Dictionary<string, int> ();
            groupBetDict = new Dictionary<string, int> ();
            previousBet = new Dictionary<string, int> ();
            previousGroupBet = new Dictionary<string, int> ();
            DisableStartAnimPanel ();
            InitSingleBetContainer ();
            infoPanel.EnablePanel (false);

            clearBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.UNDO);
                ClearBtnPressed ();
            });
            rebetBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                RepeatBtnPressed ();
            });
            doubleUpBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                DoubleBtnPressed ();
            });
            infoBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                InfoBtnPressed ();
            });
            oddsBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                OddsPressed ();
            });
            evensBtn.onClick.AddListener (() => {
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                EvensPressed ();
            });
            // Clear, rebet and double stay off until there is something to clear, repeat or
            // double.
            clearBtn.interactable = false;
            rebetBtn.interactable = false;
            doubleUpBtn.interactable = false;
            ResetHighlight ();
            highlight.EnablePanel (false);

            selectedChip [0].selected = true;
            initRandomBetUI (secLeftRandom, randBetChips, 1);
            chipSprite = new Sprite[selectedChip.Length];
            for (int i = 0; i < selectedChip.Length; i++) {
                chipSprite [i] = selectedChip [i].GetComponent<Image> ().sprite;
            }
            curChip = selectedChip [0].chips;
            // Transform.Find searches only the direct children of wheel. If "innerWheel" is
            // absent, the .gameObject access throws.
            spinWheelCtrl3 = wheel.transform.Find ("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent (typeof(SpinWheelnew));
            winDialog = winDialogPrefab;
            winDialog.GetComponent<WindialogSTW> ().EnableDialog (false);
            winDialog.transform.SetParent (betSlotInfoLayer.transform);
        }

        public void ResetHighlight ()
        {
            highlight.Reset ();
        }

        /// <summary>
        /// Assumes a 60-second round. For example, time 45 gives (60 − 45) / 60 = 0.25 and time 0
        /// gives a full bar. Image.fillAmount clamps values outside 0 to 1.
        /// </summary>
        public void UpdateTimerBar (float time)
        {
            float progress = 60f - time;
            loadingBar.fillAmount = progress / 60f; 
        }

        #region Upadte chasers score on bet chat panel
        /// <summary>
        /// Only displays the value. The shared balance itself is changed through the balance
        /// property.
        /// </summary>
        public void UpdateBalance (int data)
        {

            balanceTxt.text = data.ToString ();
            UIManager.Instance.UpdatePlayerBalance (data);
        }
        #endregion
        #region random bets
        /// <summary>
        /// Copies the loop values into locals so each listener captures its own chip count and
        /// button. Init always passes section 1.
        /// </summary>
        private void initRandomBetUI (Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++) {
                int randomChip = secRandBetChips [i];
                Button randButton = randButtons [i];
                randButtons [i].onClick.AddListener (() => {
                    RandBet (section, randomChip, randButton);
                });
            }

        }

        /// <summary>
        /// Maps the GenRandomBet verdict to a warning. NONE makes randWarning false, and PARTIAL
        /// sets partialRandWarning, so both show the not-enough-points alert. Only FULL passes
        /// silently.
        /// </summary>
        public void RandBet (int section, int randomChip, Button button)
        {
            Debug.Log ("section: " + section + ", chip: " + randomChip);
            AudioManager.Instance.PlayMusic (Music.BUTTON);
            GameUtils.RandomBet randResult = GenRandomBet (section, randomChip, OnError);
            bool randWarning = false;
            bool partialRandWarning = false;
            switch (randResult) {
            case GameUtils.RandomBet.FULL:
                randWarning = true;
                break;
            case GameUtils.RandomBet.PARTIAL:
                randWarning = true;
                partialRandWarning = true;
                break;
            case GameUtils.RandomBet.NONE:
                randWarning = false;
                break;
            }

            if (!randWarning || partialRandWarning) {
                Debug.Log ("show warning " + randResult);
                UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive (true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }   
        }

        public void Quit ()
        {
            
        }
        /// <summary>
        /// A MaxLimitReachedException shows the max-limit message. Every other exception type,
        /// including NotEnoughCoinsException, shows the not-enough-points alert.
        /// </summary>
        public void OnError (Exception e)
        {
            if (e is MaxLimitReachedException) {
                UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive (true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText (Constants.MAX_LIMIT_REACHED);

                
            } else {
                UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive (true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");

                
            }
        }

        /// <summary>
        /// Resets every random-bet button to the disabled sprite. It runs as part of clrAction.
        /// </summary>
        public void OnClearLeftRandom ()
        {
            int index = 0;
            foreach (Button secRandButton in secLeftRandom) {
                secRandButton.GetComponent<Image> ().sprite = randSpritesDisabled;
                index++;
            }
        }
        #endregion random bets
        #region SinglebetSlots
        /// <summary>
        /// Rebuilds the nine digit slots followed by slot 0. Each slot object is named after its
        /// digit so HighlightWonNumber can find it by name. Destroy takes effect only at the end of
        /// the frame, so old and new slots share names until then.
        /// </summary>
        public void InitSingleBetContainer ()
        {
            foreach (Transform child in singleBetContainer.transform) {
                Destroy (child.gameObject);
            }

            string prevClr = string.Empty;
            for (int index = 1; index < 10; index++) {
                if (index % 2 == 0) {
                    prevClr = prevClr == string.Empty ? "red" : string.Empty;
                }

                GameObject betSlotObject = Instantiate (singleBetSlotPrefab);
                GridLayoutGroup gridLayoutGroup = singleBetContainer.GetComponent<GridLayoutGroup> ();
                // SetParent keeps world scale by default, which can leave an odd local scale under
                // a scaled canvas. Hence the reset to 1 just below.
                betSlotObject.transform.SetParent (singleBetContainer.transform);

                betSlotObject.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
                // Red, then yellow, then white are checked. A digit in none of the arrays keeps
                // the prefab's sprite, but all of 1 to 9 are listed.
                foreach (string button in redButtons) {
                    if (button == index.ToString ()) {
                        betSlotObject.transform.GetChild (0).GetComponent<Image> ().sprite = redSprite;
                    }
                }
                foreach (string button in yellowButtons) {
                    if (button == index.ToString ()) {
                        betSlotObject.transform.GetChild (0).GetComponent<Image> ().sprite = yellowSprite;
                    }
                }
                foreach (string button in whiteButtons) {
                    if (button == index.ToString ()) {
                        betSlotObject.transform.GetChild (0).GetComponent<Image> ().sprite = whiteSprite;
                    }
                }
                betSlotObject.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = index.ToString ();
                betSlotObject.name = index.ToString ();
            }
            GameObject black = Instantiate (singleBetSlotPrefab);
            GridLayoutGroup gridLayoutGroup1 = singleBetContainer.GetComponent<GridLayoutGroup> ();
            black.transform.SetParent (singleBetContainer.transform);

            black.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
            black.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = 0.ToString ();
            black.transform.GetChild (0).GetComponent<Image> ().sprite = blackSprite;
            black.name = 0.ToString ();
        }
               
        /// <summary>
        /// GameObject.Find searches the whole scene by name and returns the first match, or null
        /// when none exists.
        /// </summary>
        public GameObject GetSeatBySeatNo (string seatNo)
        {
            return GameObject.Find (seatNo);
        }
        #endregion SinglebetSlots

        /// <summary>
        /// The number must have at least three characters. Highlight builds it by repeating the
        /// lucky number three times, so lucky "7" becomes "777", giving mid "77" and inner "7" and
        /// finding slot "7". If inner names no child, Find returns null and .gameObject throws.
        /// </summary>
        public void HighlightWonNumber (string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;
            string outer = number;
            string mid = number.Substring (1, 2);
            string inner = number.Substring (2, 1);
            GameObject panelTab = singleBetContainer.transform.Find (inner).gameObject;
            GameController gameController = GameController.Instance;
            singleBetWinChips = s;

            // Only a positive total starts the balance animation, the win message and the delayed
            // win effects. The blocker, close button and info button are released either way.
            if (totalWin > 0) {
                ShowStartAnimPanel ();
                UpdateStatusMsg (Constants.YOU_WIN);
                StartCoroutine (winHighLight (1, singleBetWinChips));
            }
            ButtonBlocker2.gameObject.SetActive (false);

            UIManager.Instance.header.GetComponent<Header> ().EnableCloseGameBtn (true);
            EnablePlayButton (GameUtils.ButtonType.INFO, true);
        }

        /// <summary>
        /// Hidden again after 1.25 seconds through Invoke, which calls DisableStartAnimPanel by its
        /// name string.
        /// </summary>
        private void ShowStartAnimPanel ()
        {
            balAnimPanel.SetActive (true);
            balAnimPanel.transform.GetChild (0).GetComponent<Animator> ().Play ("BalanceAnim");
            Invoke ("DisableStartAnimPanel", 1.25f);

        }

        private void DisableStartAnimPanel ()
        {
            balAnimPanel.SetActive (false);
        }

        /// <summary>
        /// Waits three seconds, then plays the win sound. The win dialog appears only when the
        /// power-spin multiplier is above 1.
        /// </summary>
        IEnumerator winHighLight (int seat, int bet)
        {
            yield return new WaitForSeconds (3f);
            AudioManager.Instance.PlayEffects (Effects.WIN);
            if (powerSpinValue > 1) {
                ShowWinDialog ();
            }
        }
        /// <summary>
        /// Fills the dialog with singleBetWinChips and the multiplier, plays the open animation,
        /// and schedules CloseWinDialog 5.5 seconds later by name.
        /// </summary>
        public void ShowWinDialog ()
        {
            winDialog.SetActive (false);                                         
            WindialogSTW WD = winDialog.GetComponent<WindialogSTW> ();
            WD.SetWinData (singleBetWinChips.ToString (), powerSpinValue);
            WD.EnableDialog (true);
            winDialog.GetComponent<Animator> ().Play ("WindialogOpen");
            Invoke ("CloseWinDialog", 5.5f);
        }

        IEnumerator test (GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds (0.5f);

            GameObject seatObj = panelTab.transform.Find ("InnerFrame").Find (number).gameObject;

            GameController gameController = GameController.Instance;
        }

        public void CloseWinDialog ()
        {
            winDialog.GetComponent<Animator> ().Play ("WindialogClose");
        }

        /// <summary>
        /// Enabling swaps in the type's enabled sprite before turning interactable on. Disabling
        /// only turns interactable off and keeps the current sprite. INFO never changes sprite, and
        /// types without a case here, such as REMOVE, are ignored.
        /// </summary>
        public void EnablePlayButton (GameUtils.ButtonType buttonType, bool enable)
        {
            switch (buttonType) {
            case GameUtils.ButtonType.CLEAR:
                if (enable) {
                    clearBtn.GetComponent<Image> ().sprite = clearBtnEnabled;
                }
                clearBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.DOUBLE:
                if (enable) {
                    doubleUpBtn.GetComponent<Image> ().sprite = doubleUpBtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.REPEAT:
                if (enable) {
                    rebetBtn.GetComponent<Image> ().sprite = rebetBtnEnabled;
                }
                rebetBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.ODDS:
                if (enable) {
                    oddsBtn.GetComponent<Image> ().sprite = oddsBtnEnabled;
                }
                oddsBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.EVENS:
                if (enable) {
                    evensBtn.GetComponent<Image> ().sprite = evensBtnEnabled;
                }
                evensBtn.interactable = enable;
                break;
            }
        }

        public void EnableWinLabel (bool enable)
        {
            winTxt.gameObject.SetActive (enable);
        }
        
        /// <summary>
        /// The guard only skips an empty array. Any index must still be below gamePlayHis.Length.
        /// Text matching no colour array, such as the empty text from ClearHistory, leaves the
        /// slot's sprite unchanged.
        /// </summary>
        public void UpdateGamePlayHistory (int index, string data, int bonus)
        {
            if (gamePlayHis.Length > 0) {
                gamePlayHis [index].transform.GetChild (0).GetComponent<Text> ().text = data;
                int no;
                int.TryParse (data, out no);
                foreach (string button in redButtons) {
                    if (button == data) {
                        gamePlayHis [index].GetComponent<Image> ().sprite = redHisSprite;
                    }
                }
                foreach (string button in blackButtons) {
                    if (button == data) {
                        gamePlayHis [index].GetComponent<Image> ().sprite = blackHisSprite;
                    }
                }
                foreach (string button in yellowButtons) {
                    if (button == data) {
                        gamePlayHis [index].GetComponent<Image> ().sprite = yellowHisSprite;
                        
                    }
                }
                foreach (string button in whiteButtons) {
                    if (button == data) {
                        gamePlayHis [index].GetComponent<Image> ().sprite = whiteHisSprite;
                        
                    }
                }
                GameController gc = GameController.Instance;
                // A bonus above 1 shows the badge with powerValSprite[bonus − 1], so bonus 3 uses
                // sprite 2. A bonus of 1 or less hides the badge.
                if (bonus > 1) {
                    gamePlayHis [index].transform.GetChild (1).gameObject.SetActive (true);
                    gamePlayHis [index].transform.GetChild (1).GetComponent<Image> ().sprite = wheel.GetComponent<WheelSTW> ().powerValSprite [bonus == 0 ? 0 : bonus - 1];
                } else {
                    gamePlayHis [index].transform.GetChild (1).gameObject.SetActive (false);
                }

            }
        }

        /// <summary>
        /// Only writes the text of history slot index. Sprites and badge are left as they are.
        /// </summary>
        public void UpdatePowerImage (int index, string data)
        {
            if (gamePlayHis.Length > 0) {
                gamePlayHis [index].transform.GetChild (0).GetComponent<Text> ().text = data;
                int no;
                int.TryParse (data, out no);
            }
        }

        public void UpdatePlayForChips (int chips)
        {
            this.txtInPlay.text = chips.ToString ();
        }

        public void UpdateWonChips (string chips)
        {
            winTxt.text = chips;
        }

        // active bet buttons
        public void ClearBtnPressed ()
        {
            SendClearRequest ();
            if (previousBet.Count > 0) {
                EnablePlayButton (GameUtils.ButtonType.REPEAT, true);
            }
        }

        /// <summary>
        /// Rebet is switched off first, so it stays off even when SendRebetRequest fails validation
        /// and reports through OnError.
        /// </summary>
        public void RepeatBtnPressed ()
        {
            EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
            SendRebetRequest (OnError);
        }

        public void InfoBtnPressed ()
        {
            infoPanel.OnInfoPressed ();
        }

        public void DoubleBtnPressed ()
        {
            SendDoubleRequest (OnError);
        }

        /// <summary>
        /// Only the name is used to pick seats. "E" means even digits, and any other name, here
        /// "O", means odd digits 1, 3, 5, 7 and 9.
        /// </summary>
        public void OddsPressed ()
        {
            SendBetArrayRequest (1, true, 1, "O", OnError);
            EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
        }

        public void EvensPressed ()
        {
            SendBetArrayRequest (1, true, 1, "E", OnError);
            EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
        }

        // active misc buttons
        public void UpdateStatusMsg (string msg)
        {
            txtMsg.text = msg;
        }

        public void UpdateResult (string data)
        {
            this.Result.text = data;
        }

        public void CancelTweens ()
        {
            wheel.GetComponent<WheelSTW> ().CancelTweens ();
        }

        public void ShowPowerModeAfterSpin (bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeOnReset (bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeBeforeSpin (bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW> ().ShowPowerModeBeforeSpin (powerSpinValue, powerSpinMode);
        }

        public void ScalePowerModeOnSpin (bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW> ().ScalePowerModeOnSpin (powerSpinValue, powerSpinMode);
        }

        public void ShowInstructionpanel ()
        {
            instructionPanel.gameObject.SetActive (true);
            Invoke ("hideInstruction", 3.0f);
        }

        private void hideInstruction ()
        {
            instructionPanel.gameObject.SetActive (false);
        }

        void OnDestroy ()
        {
            Destroy (winDialog);
        }

        /// <summary>
        /// Inserts "SW" at the midpoint. For example, "1234" (mid 2) gives "12SW34" and "12345"
        /// (mid 2) gives "12SW345", while a one-character id such as "7" gets "SW" appended, giving
        /// "7SW".
        /// </summary>
        public void UpdateRoomID (string roomid)
        {
            if (roomid.Length >= 2) {
                int mid = roomid.Length / 2;
                string fs = roomid.Substring (0, mid);
                string ss = roomid.Substring (mid, roomid.Length - mid);
                roomid = fs + "SW" + ss;
            } else {
                roomid += "SW";
            }

            
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// "D2" pads to two digits, so 5 shows as "05". With hide set, neither the text nor the bar
        /// changes.
        /// </summary>
        public void UpdateTimer (int sec, bool hide = false)
        {
            if (!hide) {
                this.txtTimer.text = sec.ToString ("D2");
                UpdateTimerBar (sec);
            }
        }

        /// <summary>
        /// True means betting is open: it shows the place-chips message, plays the place-bets sound
        /// and lowers both blockers. False shows no-more-play and raises both blockers over the
        /// controls.
        /// </summary>
        public void UpdateMsg (bool flag)
        {
            Debug.Log ("UpdateMsg: " + flag);
            UpdateStatusMsg (flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);

            if (!flag) {
                    ButtonBlocker.gameObject.SetActive (true);
                    ButtonBlocker2.gameObject.SetActive (true);
            } else {
                AudioManager.Instance.PlayEffects (Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive (false);
                ButtonBlocker2.gameObject.SetActive (false);
            }
        }

        /// <summary>
        /// Only ButtonBlocker2 is checked for presence. ButtonBlocker must be assigned.
        /// </summary>
        public void EnableBlocker (bool enabled)
        {
            if (enabled) {
                ButtonBlocker.gameObject.SetActive (true);
                if(ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive (true);
            } else {
                if(ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive (false);
                ButtonBlocker.gameObject.SetActive (false);
            }
        }

        #endregion Callback Functions

        #region Updated Callbacks
        /// <summary>
        /// Backed by GameController.Instance, so every += and -= in this class reads and writes
        /// that shared value.
        /// </summary>
        public int balance { 
            get {
                return GameController.Instance.balance;
            }
            set {
                GameController.Instance.balance = value;
            }

        }

        /// <summary>
        /// Sets up a round from the init response: timer, history, limits and power mode, then the
        /// countdown. Inside this method, balance and gameTime name the parameters, which hide the
        /// property and field of the same names.
        /// </summary>
        public void UpdateInitResponse (int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtils.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            GameController.Instance.responceTime = DateTime.Now;

            // Subtracts the request round-trip from the server's timer. TimeSpan.Seconds is only
            // the seconds component, so a 2.3-second delay turns 40 into 38.
            TimeSpan span = GameController.Instance.responceTime.Subtract (GameController.Instance.requesTime);
            if (gameTime > 0) {
                gameTime -= span.Seconds;
                this.gameTime = gameTime;
            }
            Debug.Log (gameTime + " game Timer init");

            string luckyNumber = string.Empty;
            int index = 0;
            // Both game types run the same steps. The first history entry places the wheel at its
            // number immediately, and Convert.ToInt32 throws if that number is not numeric. Other
            // game types load no history here.
            switch (UIManager.Instance.gameType) {
            case GameUtils.GameType.GameS2W:
                spinHistoryDict.Clear ();

                index = 0;
                foreach (GameUtils.SpinHistory item in spinHistory) {
                    spinHistoryDict.Add (index, item);


                    if (index == 0) {
                        luckyNumber = item.luckyNo;
                        spinScriptCS3.temp = Convert.ToInt32 (luckyNumber);
                        spinScriptCS3.startRotationImmediate (luckyNumber, 3);
                    }
                    index++;
                }
                ShowSpinHistory ();
                break;
            case GameUtils.GameType.GameS2W2:
                spinHistoryDict.Clear ();

                index = 0;
                foreach (GameUtils.SpinHistory item in spinHistory) {
                    spinHistoryDict.Add (index, item);


                    if (index == 0) {
                        luckyNumber = item.luckyNo;
                        spinScriptCS3.temp = Convert.ToInt32 (luckyNumber);
                        spinScriptCS3.startRotationImmediate (luckyNumber, 3);
                    }
                    index++;
                }
                ShowSpinHistory ();
                break;
            }

            // With five seconds or less left, betting is closed at once. DisableUI(true) shows
            // no-more-play and disables the buttons.
            if (gameTime <= 5) {
                playstatus = false;
                DisableUI (true);
            } else {
                playstatus = true;
            }

            // This displays the balance parameter. The shared balance property is only written
            // further down.
            UpdateBalance (balance);
            UpdateRoomID (roomID);
            UpdateTimer (gameTime, false);
            UpdatePlayForChips (inplay);
            UpdateMsg (playstatus);

            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;

            if (powerSpinMode) {
                this.powerSpinValue = powerSpinValue;
            } else {
                powerSpinValue = 1;
            }
            Debug.Log ("powerSpinMode: " + powerSpinMode);
            Debug.Log ("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin (powerSpinMode, powerSpinValue);

            this.balance = balance;

            UpdateBalance (balance);
            // The enumerator is stored so UpdateResetResponse can stop this countdown before the
            // next round starts one.
            countdownTimerCo = StartCountdown ();
            StartCoroutine (countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse (int sec)
        {
        }

        public void UpdateRoundTwoResponse (int sec, Dictionary<string, int> seatBet)
        {

        }

        /// <summary>
        /// Power mode is derived from the value alone: a multiplier above 1 means power mode.
        /// History is stored now but only displayed when Highlight reaches ShowSpinHistory.
        /// </summary>
        public void UpdateLuckyResponse (string luckyNumber, bool hasWin, int betAmount, int winAmount, GameUtils.TotalWinAmount TWA, List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log (powerSpinValue + " psv");
            if (powerSpinValue > 1) {
                powerSpinMode = true;
            } else {
                powerSpinMode = false;
            }

            UpdateSpinHistory (spinHistory);

            // Stopping the previous wait means only the latest result spins the wheel.
            if (waitForGame != null) {
                StopCoroutine (waitForGame);
            }
            waitForGame = WaitForGameOver (luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine (waitForGame);
        }

        public void UpdateCheckNetworkResponse (string cmd, Sfs2X.Entities.Data.SFSObject obj)
        {
        }

        public void UpdateStopResponse ()
        {
        }

        public void UpdateBonusResponse (bool powerMode, int powerValue)
        {

        }

        /// <summary>
        /// Opens the next round. Order matters: the old countdown is stopped first, and the stakes
        /// are copied into previousBet before seatBetDict is cleared, otherwise rebet would find
        /// nothing. The new countdown starts last, after gameTime and gameStarted hold the new
        /// round's values, so its loop does not exit at once.
        /// </summary>
        public void UpdateResetResponse (GameUtils.ResetData rData)
        {
            if (countdownTimerCo != null) {
                StopCoroutine (countdownTimerCo);
            }

            countdownTimerCo = StartCountdown ();

            UpdateBalance (balance);
            UIManager.Instance.header.EnableCloseGameBtn (true);
            UpdateMsg (playstatus);
            // inPlay is zeroed here, so the SendClearRequest at the end refunds nothing and only
            // runs Clear. That second clrAction sees an empty seatBetDict and disables clear and
            // double.
            inPlay = 0;

            EnablePlayButton (GameUtils.ButtonType.EVENS, true);
            EnablePlayButton (GameUtils.ButtonType.ODDS, true);

            if (seatBetDict.Count > 0) {
                EnablePlayButton (GameUtils.ButtonType.REPEAT, true);
                previousBet.Clear ();
                foreach (var item in seatBetDict) {
                    previousBet.Add (item.Key, item.Value);
                }
            } else {
                previousBet.Clear (); 
                EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
            }
            playstatus = true;
            UpdateMsg (playstatus);
            ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
            clrAction ();
            UpdateRoomID (rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer (gameTime, false);
            GameController.Instance.lagProcessed = false;
            highlight.StopHighlightAnim ();
            seatBetDict.Clear ();
            CloseWinDialog ();
            UpdatePlayForChips (inPlay);
            SendClearRequest ();
            StopCoroutine (countdownTimerCo);
            StartCoroutine (countdownTimerCo);
        }

        public void UpdateBetSavedResponse (GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {

        }

        public void UpdateClaimTicketResponse (string ticketID, int bal)
        {

        }

        public void UpdateAutoClaimResponse (bool autoC)
        {
        
        }

        public void UpdateClaimTodayTicketResponse (int bal)
        {
        
        }

        public void UpdateNotClaimedResponse (string cmd, Sfs2X.Entities.Data.SFSObject obj)
        {
        
        }

        public void UpdateDeleteResponse (string tid, int balance)
        {
        
        }

        /// <summary>
        /// Only logs. Local balance and inPlay were already moved when each bet was placed.
        /// </summary>
        public void UpdateBetResponse (int bal, int betInplay)
        {
            Debug.Log ("balkance: " + bal);
            Debug.Log ("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse ()
        {
        }

        /// <summary>
        /// Locks the controls without changing the message, then sends the whole round's seat
        /// stakes. SendAllBetRequest is the only request this class hands to the network
        /// connection.
        /// </summary>
        public void UpdateStopBettingResponse ()
        {
            DisableUI (false);
            SendAllBetRequest ();
        }

        public void UpdateBetNotSavedResponse (int bal)
        {
        }

        public void UpdateClearResponse (int bal, int betInplay)
        {
        }

        public void UpdateBettingResponse (Sfs2X.Entities.Data.ISFSObject dt, int bal, int betInplay)
        {
        }

        public void UpdateDoubleResponse (int bal, int betInplay, Sfs2X.Entities.Data.ISFSArray seatsChipsDoubeArr)
        {
        }

        public void UpdateTransferPointResponse (int tPoint)
        {
        }

        public void UpdateAdjustPointResponse (int aPoint)
        {
        }

        #endregion updated Callbacks

        #region new Callbacks
        /// <summary>
        /// Ticks once per scaled second. At five seconds left it closes betting, and the sound and
        /// message play only on a tick that lands exactly on 5. At zero it clears gameStarted,
        /// which ends the loop and releases WaitForGameOver.
        /// </summary>
        public IEnumerator StartCountdown ()
        {
            while (gameTime > 0 && gameStarted) {
                yield return new WaitForSeconds (1.0f);
                UpdateGameTimer (1);
                UpdateTimer (gameTime);

                if (gameTime <= 5) {
                    playstatus = false;
                    if (gameTime == 5) {
                        AudioManager.Instance.PlayEffects (Effects.NO_MORE_BET);
                        UpdateStatusMsg (Constants.NO_MORE_PLAY);
                    }
                }

                if (gameTime <= 0) {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Clamped at zero because the countdown and WaitForGameOver both loop on gameTime being
        /// above zero.
        /// </summary>
        public void UpdateGameTimer (int seconds)
        {
            lock (lock_) {
                gameTime -= seconds;
                if (gameTime < 0)
                    gameTime = 0;
            }
        }

        /// <summary>
        /// Clears the chip display on every registered button and sums the stakes still recorded
        /// for their seats. Clear and double are disabled only when that sum is zero, while info is
        /// always re-enabled.
        /// </summary>
        public void clrAction ()
        {
            int netChip = 0;
            foreach (ButtonSTW btn in clearbtnSTW) {
                btn.clear ();
                if (seatBetDict.ContainsKey (btn.seat)) {
                    netChip += seatBetDict [btn.seat];
                }
            }
            OnClearLeftRandom ();
            if (netChip <= 0) {
                EnablePlayButton (GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton (GameUtils.ButtonType.DOUBLE, false);
            }
            EnablePlayButton (GameUtils.ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image's colour to the target over 0.3 seconds. A null image is skipped.
        /// </summary>
        public void UpdateTxtColor (Image text, Color32 color)
        {
            if (text != null) {
                LeanTween.color (text.GetComponent<RectTransform> (), color, 0.3f);
            }
        }

        /// <summary>
        /// With notification, UpdateMsg(false) shows no-more-play and raises both blockers. Without
        /// it, only the blockers are raised and the message is kept. All six play buttons and the
        /// close-game button are disabled either way.
        /// </summary>
        private void DisableUI (bool notification = true)
        {
            playstatus = false;
            if (notification) {
                UpdateMsg (playstatus); 
            }else{
                EnableBlocker (true);
            }

            UIManager.Instance.header.EnableCloseGameBtn (false);
            infoPanel.OnCloseInfoDialog ();

            EnablePlayButton (GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton (GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton (GameUtils.ButtonType.INFO, false);

            EnablePlayButton (GameUtils.ButtonType.REPEAT, false);

            EnablePlayButton (GameUtils.ButtonType.ODDS, false);
            EnablePlayButton (GameUtils.ButtonType.EVENS, false);
        }

        /// <summary>
        /// Drops seat stakes and refreshes the buttons. Balance and inPlay are left to the caller,
        /// as SendClearRequest moves them before calling this.
        /// </summary>
        public void Clear ()
        {
            seatBetDict.Clear ();
            clrAction ();
        }

        /// <summary>
        /// Polls every frame until the countdown reaches zero, so the spin never starts while
        /// betting is open. If gameTime is already zero, it continues immediately.
        /// </summary>
        IEnumerator WaitForGameOver (string lucky, int winAmount, GameUtils.TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0) {
                yield return null;
            }

            int win = 0;
            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;
            // Only a win applies the server's balance and schedules the win amount. A loss blanks
            // the win text.
            if (hasWin) {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                StartCoroutine (updateWin (win));
            } else {
                winTxt.text = string.Empty;
            }
            ResetHighlight ();
            StartWheelRotation (lucky, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Highlight reveals the number ten seconds after the spin starts (5 + 1 + 4). The
        /// eleven-second wait therefore shows the win amount about a second after that reveal.
        /// </summary>
        IEnumerator updateWin (int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds (11f);
            winTxt.text = win.ToString ();
        }

        /// <summary>
        /// Bets curChip on chip distinct random seats from the section's pool, replacing the stakes
        /// already on that pool. Stakes already on the pool count as funds, since
        /// SendRandomBetRequest refunds them first. Sections outside 1 to 6 leave the pool null, so
        /// the first loop over it throws into onError.
        /// </summary>
        public GameUtils.RandomBet GenRandomBet (int section, int chip, Action<Exception> onError)
        {
            int random_bet_total = 0;
            Sfs2X.Entities.Data.ISFSArray betArray = new Sfs2X.Entities.Data.SFSArray ();
            int prevRandChip = 0;
            int funds = 0;
            try {
                // Draws its own random seats. Every pick costs the same curChip, so its
                // affordability result depends only on the count, not on which seats are drawn.
                ValidateRandBet (section, chip);
                List<string> sectionSlots = null;
                List<string> randomBetSlots = new List<string> ();
                int start_index = 0;
                int end_index = 0;
                if (section == 1) {
                    start_index = 0;
                    end_index = section1Slots.Count;
                    sectionSlots = new List<string> (section1Slots);
                } else if (section == 2) {
                    start_index = 0;
                    end_index = section2Slots.Count;
                    sectionSlots = new List<string> (section2Slots);
                } else if (section == 3) {
                    // Tab k copies entries k×100 to k×100 + 99, so tab 2 gives "200" to "299".
                    start_index = (tripleBetTabIndex * 100);
                    end_index = (tripleBetTabIndex + 1) * 100;
                    sectionSlots = new List<string> ();
                    for (int i = start_index; i < end_index; i++) {
                        sectionSlots.Add (section3Slots [i]);
                    }
                } else if (section == 4) {
                    start_index = 0;
                    end_index = section4Slots.Count;
                    sectionSlots = new List<string> (section4Slots);
                } else if (section == 5) {
                    start_index = 0;
                    end_index = section5Slots.Count;
                    sectionSlots = new List<string> (section5Slots);
                } else if (section == 6) {
                    start_index = 0;
                    end_index = section6Slots.Count;
                    sectionSlots = new List<string> (section6Slots);
                }

                List<string> prevBetSeatList = new List<string> ();
                foreach (string seat in sectionSlots) {
                    if (seatBetDict.ContainsKey (seat)) {
                        prevRandChip += seatBetDict [seat];
                        prevBetSeatList.Add (seat);
                    }
                }
                // Picks without replacement by removing each chosen seat from the copied pool. If
                // chip exceeds the pool size, indexing the emptied list throws and the error goes
                // to onError.
                for (int i = 0; i < chip; i++) {
                    int randomIndex = UnityEngine.Random.Range (0, sectionSlots.Count);
                    string randomSeat = sectionSlots [randomIndex];
                    randomBetSlots.Add (randomSeat);
                    sectionSlots.Remove (randomSeat);
                }
                // The total counts every pick, but only picks whose running total fits are added.
                // With balance 25, prior stake 10 and curChip 10, totals 10, 20 and 30 fit, but 40
                // does not. That gives three bets against a total of 40.
                foreach (string seat in randomBetSlots) {
                    random_bet_total += curChip;
                    if (random_bet_total <= (balance + prevRandChip)) {
                        Sfs2X.Entities.Data.ISFSObject dt = new Sfs2X.Entities.Data.SFSObject ();
                        dt.PutText ("seat", seat);
                        dt.PutInt ("bet", curChip);
                        betArray.AddSFSObject (dt);
                    }
                }
                // betArray has seat bets 
                // The verdict below is taken against the funds before SendRandomBetRequest takes the stakes.
                funds = balance + prevRandChip;
                SendRandomBetRequest (section, betArray, tripleBetTabIndex, prevRandChip, prevBetSeatList, random_bet_total, prevRandChip);
            } catch (Exception e) {
                onError (e);
            }
            // Continuing that example, 40 > 35 with three bets gives PARTIAL. If validation threw,
            // both totals stay zero and the verdict is FULL, so only OnError's alert shows.
            if (random_bet_total <= funds) {
                return GameUtils.RandomBet.FULL;
            } else if (betArray.Count > 0) {
                return GameUtils.RandomBet.PARTIAL;
            } else {
                return GameUtils.RandomBet.NONE;
            }
        }

        /// <summary>
        /// "BetContainer/" + seatNo is resolved as a hierarchy path. The object must exist, because
        /// a null result throws before the component test.
        /// </summary>
        private void OnUndo (string seatNo, int chip)
        {
            
            if (GameObject.Find ("BetContainer/" + seatNo).GetComponent<ButtonSTW> ()) {
                ButtonSTW seatBtn = GameObject.Find ("BetContainer/" + seatNo).GetComponent<ButtonSTW> ();
                seatBtn.OnUndo (chip);
            }
        }

        /// <summary>
        /// Hides the win label each time a seat's chips change. As in OnUndo, the path must resolve
        /// to an object.
        /// </summary>
        private void UpdateChipsOnSeat (string seatNo, int chip)
        {
            EnableWinLabel (false);
            ButtonSTW seatBtn = GameObject.Find ("BetContainer/" + seatNo).GetComponent<ButtonSTW> ();
            if (seatBtn) {
                seatBtn.valueUpdates (chip);
            }
        }

        /// <summary>
        /// Rebuilds the history keyed by list position but does not redraw it. ShowSpinHistory does
        /// that later.
        /// </summary>
        private void UpdateSpinHistory (List<GameUtils.SpinHistory> dt)
        {
            spinHistoryDict.Clear ();
            Sfs2X.Entities.Data.ISFSArray data = new Sfs2X.Entities.Data.SFSArray ();

            int index = 0;
            foreach (GameUtils.SpinHistory item in dt) {

                spinHistoryDict.Add (index, item);
                index++;
            } 
        }

        /// <summary>
        /// Each key is used as a slot index, so more entries than gamePlayHis slots would index
        /// past the array.
        /// </summary>
        public void ShowSpinHistory ()
        {
            foreach (var item in spinHistoryDict) {
                string value = item.Value.luckyNo;
                int bonus = item.Value.bonusSpin;
                UpdateGamePlayHistory (item.Key, value, bonus);
            }
        }

        /// <summary>
        /// All three parts come from the same parsed number. luckyNo must be an integer string, or
        /// int.Parse throws. The result text is set but kept hidden until Res reveals it eight
        /// seconds later.
        /// </summary>
        public void StartWheelRotation (string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.GetComponent<WheelSTW> ().CancelTweens ();
            int outer = int.Parse (luckyNo);
            int mid = int.Parse (luckyNo);
            int inner = int.Parse (luckyNo);
            GameController.Instance.wheelSpinSound.Play ();
            this.Result.text = " ";
            spinScriptCS3.temp = inner;
            ShowResultTxt (luckyNo, totalWon);
            spinScriptCS3.startRotation (inner.ToString (), 3);

            // The centre wheel plays "2xAnim" when GameController reports a player bonus, and
            // "Idle" otherwise.
            if (GameController.Instance.playerBonus) {
                wheel.GetComponent<WheelSTW> ().StartCenterWheelRotation ("2xAnim");
            } else {
                wheel.GetComponent<WheelSTW> ().StartCenterWheelRotation ("Idle");
            }

            StartCoroutine (Highlight (outer.ToString (), mid.ToString (), inner.ToString (), totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Timeline from the spin: after six seconds the power badge scales, and after ten the
        /// frame, number highlight, history, win effects and after-spin sound appear. The highlight
        /// background is removed six seconds after that.
        /// </summary>
        IEnumerator Highlight (string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds (5f);
            yield return new WaitForSeconds (1f);

            ScalePowerModeOnSpin (powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds (4f);

            highlight.frame.SetActive (true);
            highlight.PlayHighlightAnim ();
            highlight.HighLightBG.SetActive (true);
            GameController.Instance.wheelSpinSound.Stop ();
            HighlightWonNumber (outer + mid + inner, totalWon, single, doubleW, triple);
            // Coins are thrown only for single-bet wins of at least 900 chips.
            if (singleBetWinChips >= 900) {
                wheel.GetComponent<WheelSTW> ().ThrowCoins ();
            }
            EnableWinLabel (true);
            ShowPowerModeAfterSpin (powerSpinMode, powerSpinValue);
            ShowSpinHistory ();
            AudioManager.Instance.PlayEffects (Effects.AFTER_SPIN_STW);
            yield return new WaitForSeconds (6f);
            highlight.HighLightBG.SetActive (false);
            highlight.StopHighlightAnim ();
        }

        /// <summary>
        /// Hides the result label and power image during the spin. The text is written now and the
        /// label is shown later by Res.
        /// </summary>
        private void ShowResultTxt (string number, int totalWin)
        {
            this.Result.gameObject.SetActive (false);
            this.wheel.GetComponent<WheelSTW> ().powerSpinImg.gameObject.SetActive (false);
            this.Result.text = number;
            StartCoroutine (Res (number, totalWin));
        }

        /// <summary>
        /// Uses real time, so unlike the other waits it ignores Time.timeScale. ClearBtnPressed may
        /// turn rebet on, so it is forced off right after.
        /// </summary>
        IEnumerator Res (string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime (8);
            ClearBtnPressed ();
            EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
            GameController.Instance.wheelSpinSound.Stop ();
            LeanTween.cancel (Result.gameObject);
            // Snaps the label to zero scale, shows it, then tweens it back to full size over 0.3
            // seconds.
            LeanTween.scale (Result.gameObject, new Vector3 (0f, 0f, 0f), 0).setOnComplete (() => {
                Result.gameObject.SetActive (true);
                LeanTween.scale (Result.gameObject, new Vector3 (1f, 1f, 1f), 0.3f);
            });

            UpdateBalance (balance);
            UpdatePlayForChips (inPlay);
        }

        /// <summary>
        /// Passes bonus 1 to hide each of the ten badges. Empty text clears the numbers but keeps
        /// the slots' current colour sprites.
        /// </summary>
        public void ClearHistory ()
        {
            for (int index = 0; index < 10; index++) {
                UpdateGamePlayHistory (index, string.Empty, 1);
            }
            spinHistoryDict.Clear ();
        }

        /// <summary>
        /// Empties history, then stakes, then returns the selected chip to the first chip's value.
        /// </summary>
        public void ClearGame ()
        {
            ClearHistory ();
            Clear ();
            Reset ();
        }

        /// <summary>
        /// Mutes audio and clears gameStarted, which ends StartCountdown at its next tick.
        /// </summary>
        public void StopGame ()
        {
            AudioManager.Instance.Mute (true);
            gameStarted = false;
        }

        /// <summary>
        /// Restores only curChip. The chips' selected flags are left as they are.
        /// </summary>
        public void Reset ()
        {
            if (selectedChip != null) {
                curChip = selectedChip [0].chips;
            }
        }

        private void InitSec1BetSlots ()
        {
            for (int num = 0; num < 10; num++) {
                section1Slots.Add (num.ToString ());
            }
        }

        private void InitSec2BetSlots ()
        {
            for (int num = 0; num < 100; num++) {
                section2Slots.Add (num.ToString ("D2"));
            }
        }

        private void InitSec3BetSlots ()
        {
            for (int num = 0; num < 1000; num++) {
                section3Slots.Add (num.ToString ("D3"));
            }
        }

        /// <summary>
        /// Twelve two-digit seats: "00" to "03", "10" to "13" and "20" to "23".
        /// </summary>
        private void InitSec4BetSlots ()
        {
            for (int num = 0; num < 4; num++) {
                section4Slots.Add (num.ToString ("D2"));
            }
            for (int num = 10; num < 14; num++) {
                section4Slots.Add (num.ToString ("D2"));
            }
            for (int num = 20; num < 24; num++) {
                section4Slots.Add (num.ToString ("D2"));
            }
        }

        /// <summary>
        /// Sixteen seats in the same pattern, extended with "30" to "33".
        /// </summary>
        private void InitSec5BetSlots ()
        {
            for (int num = 0; num < 4; num++) {
                section5Slots.Add (num.ToString ("D2"));
            }
            for (int num = 10; num < 14; num++) {
                section5Slots.Add (num.ToString ("D2"));
            }
            for (int num = 20; num < 24; num++) {
                section5Slots.Add (num.ToString ("D2"));
            }
            for (int num = 30; num < 34; num++) {
                section5Slots.Add (num.ToString ("D2"));
            }
        }

        /// <summary>
        /// num is not padded, so each prefix yields "00" to "09" followed by three-character "010",
        /// "011" and "012". That makes 52 strings in all, and the length-based limits treat the
        /// last three of each group as triple seats.
        /// </summary>
        private void InitSec6BetSlots ()
        {
            for (int num = 0; num < 13; num++) {
                section6Slots.Add ("0" + num);
            }
            for (int num = 0; num < 13; num++) {
                section6Slots.Add ("1" + num);
            }
            for (int num = 0; num < 13; num++) {
                section6Slots.Add ("2" + num);
            }
            for (int num = 0; num < 13; num++) {
                section6Slots.Add ("3" + num);
            }
        }

        /// <summary>
        /// Refunds lastBet to balance and takes it off inPlay even when it is zero. A positive bet
        /// is then subtracted from the seat's entry in the group or seat dictionary, whose key must
        /// already exist. An entry can fall to 0 and remain in the dictionary.
        /// </summary>
        public void SendClearSingleBetRequest (int lastBet, string seat, bool Group = false)
        {

            Sfs2X.Entities.Data.SFSObject obj = new Sfs2X.Entities.Data.SFSObject ();
            obj.PutText ("seatno", seat);
            obj.PutInt ("lastbet", lastBet);
            obj.PutUtfString ("cmd", "clrsb");
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance (balance);
            UpdatePlayForChips (inPlay);
            if (lastBet > 0) {
                if (Group) {
                    int netChip = groupBetDict [seat];
                    Debug.Log (netChip + " netCHip" + seat + " " + groupBetDict [seat]);
                    netChip -= lastBet;
                    groupBetDict [seat] = netChip;
                    OnUndo (seat, netChip);
                } else {
                    int netChip = seatBetDict [seat];
                    netChip -= lastBet;
                    seatBetDict [seat] = netChip;
                    OnUndo (seat, netChip);
                }
            }
        }

        /// <summary>
        /// Each undo entry's bet is subtracted from its seat in seatBetDict, whose key must exist,
        /// and all the bets are refunded together afterwards.
        /// </summary>
        public void SendUndoGroupBetRequest (Sfs2X.Entities.Data.ISFSArray betArray)
        {
            Sfs2X.Entities.Data.SFSObject obj = new Sfs2X.Entities.Data.SFSObject ();
            int seatBet = 0;
            obj.PutSFSArray ("undobets", betArray);
            obj.PutUtfString ("cmd", "clrmb");
            int netBetChips = 0;
            if (betArray != null && betArray.Count > 0) {
                foreach (Sfs2X.Entities.Data.SFSObject item in betArray) {
                    int bet = item.GetInt ("bet");
                    string seat = item.GetText ("seat");
                    netBetChips += bet;
                    seatBet = seatBetDict [seat];
                    seatBet -= bet;
                    seatBetDict [seat] = seatBet;
                    OnUndo (seat, seatBet);
                }
            }
            balance += netBetChips;
            inPlay -= netBetChips;
            UpdateBalance (balance);
            UpdatePlayForChips (inPlay);
            if (seatBetDict.Count <= 0) {
                EnablePlayButton (GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton (GameUtils.ButtonType.DOUBLE, false);
                EnablePlayButton (GameUtils.ButtonType.REMOVE, false);
            }
            Debug.Log (seatBetDict.Count + " seatbet");
        }

        /// <summary>
        /// Only while betting is open: refunds every chip in play to balance, then drops the seat
        /// stakes and refreshes the buttons.
        /// </summary>
        public void SendClearRequest ()
        {

            if (playstatus) {
                Sfs2X.Entities.Data.ISFSObject obj = new Sfs2X.Entities.Data.SFSObject ();
                obj.PutUtfString ("cmd", "clear");
                balance += inPlay;
                inPlay = 0;
                UpdatePlayForChips (inPlay);
                UpdateBalance (balance);
                Clear ();
            }
        }

        /// <summary>
        /// Doubles stakes seat by seat. Each seat costs its current stake again, and seats are
        /// taken in dictionary order while the running total of stakes stays within balance. With
        /// balance 50 and three seats of 20, the totals are 20, 40 and 60, so two seats double for
        /// 40 chips. With non-negative stakes, once the total passes the balance no later seat
        /// qualifies.
        /// </summary>
        public void SendDoubleRequest (Action<Exception> onError)
        {
            if (playstatus) {
                try {
                    ValidateDoubleBet ();
                    Sfs2X.Entities.Data.SFSObject obj = new Sfs2X.Entities.Data.SFSObject ();
                    obj.PutUtfString ("cmd", "double");

                    int chipsRequired = 0;
                    List<string> seatData = new List<string> ();
                    foreach (KeyValuePair<string, int> item in seatBetDict) {
                        chipsRequired += item.Value;
                        if (chipsRequired <= balance) {
                            seatData.Add (item.Key);
                        }
                    }
                    foreach (KeyValuePair<string, int> item in groupBetDict) {
                        chipsRequired += item.Value;
                        if (chipsRequired <= balance) {
                            seatData.Add (item.Key);
                        }
                    }
                    int netChip = 0;
                    bool maxLimitReached = false;
                    foreach (string seat in seatData) {
                        bool selSeatMaxLimitReached = false;
                        int bet = 0;
                        if (seatBetDict.ContainsKey (seat)) {
                            bet = seatBetDict [seat];
                        } else {
                            bet = groupBetDict [seat];
                        }
                        // JJ1 and 16C abort the doubling on a new stake above 10,000. RT1 skips
                        // seats above 5,000. Other games skip seats over the limit for their seat
                        // length.
                        int nBet = bet * 2;
                        switch (UIManager.Instance.gameType) {
						case GameUtils.GameType.GameJJ1:
							if (nBet > 10000) {
                                    throw new MaxLimitReachedException ();
                                }
                            break;
						case GameUtils.GameType.Game16C:
                            if (nBet > 10000) {
                                    throw new MaxLimitReachedException ();
                                }
                            break;
						case GameUtils.GameType.RT1:
                            if (nBet > 5000) {
                                    selSeatMaxLimitReached = true;
                                }
                            break;
                        default: 
                            switch (seat.Length) {
                            case 1:
                                if (nBet > singleBetLimit) {
                                        selSeatMaxLimitReached = true;
                                    }
                                break;
                            case 2:
                                if (nBet > doubleBetLimit) {
                                        selSeatMaxLimitReached = true;
                                    }
                                break;
                            case 3:
                                if (nBet > tripleBetLimit) {
                                        selSeatMaxLimitReached = true;
                                    }
                                break;
                            }
                            break;
                        }
                        if (!selSeatMaxLimitReached) {
                            UpdateChipsOnSeat (seat, nBet);
                            if (!isGroupKey (seat))
                                seatBetDict [seat] = nBet;
                            else 
                                groupBetDict [seat] = nBet;
                            // netChip adds the old stake, which is the extra chips doubling takes
                            // from balance.
                            netChip += bet;
                        } else {
                            maxLimitReached = selSeatMaxLimitReached;
                        }
                    }
                    Debug.Log ("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance) {
                        UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
                    }
                    if (maxLimitReached) {
                        UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= netChip;
                    inPlay += netChip;
                    UpdateBalance (balance);
                    UpdatePlayForChips (inPlay);
                } catch (Exception e) {
                    onError (e);
                }
            }
        }

        /// <summary>
        /// For JJ1 and 16C, only the seven listed keys are group bets. For RT1, "0" to "37" are
        /// single seats and everything else is a group. In any other game type, no key counts as a
        /// group.
        /// </summary>
        bool isGroupKey (string key)
        {
            bool isGroup = false;
            switch (UIManager.Instance.gameType) {
            case GameUtils.GameType.GameJJ1:
                if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC"|| key == "AS") {
                        isGroup = true;
                    } else {
                    isGroup = false;
                }

                break;
            case GameUtils.GameType.Game16C:
                if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS") {
                        isGroup = true;
                    } else {
                    isGroup = false;
                }

                break;
            case GameUtils.GameType.RT1:
                if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36") {
                        isGroup = false;
                    } else {
                    isGroup = true;
                }

                break;
            }
            return isGroup;
        }

        /// <summary>
        /// Validation runs before any change, so a rejected bet leaves balance, inPlay and the seat
        /// untouched. An accepted chip is added to the seat's existing total.
        /// </summary>
        public void SendBetRequest (string seat, Action<Exception> onError)
        {
            if (playstatus) {
                try {
                    int bet = curChip;
                    ValidateSingleBet (bet, seat, false);

                    inPlay += bet;
                    balance -= bet;

                    UpdateBalance (balance);
                    UpdatePlayForChips (inPlay);
                    int netBet = 0;
                    if (seatBetDict.ContainsKey (seat)) {
                        netBet = seatBetDict [seat];
                    }
                    netBet += bet;
                    seatBetDict [seat] = netBet;
                    UpdateChipsOnSeat (seat, netBet);

                } catch (Exception e) {
                    Debug.Log (e.ToString ());
                    onError (e);
                }
            }
        }

        /// <summary>
        /// The stake is stored under seat in groupBetDict, but the chips are drawn on the object
        /// named GroupName. The button sound plays even when betting is closed.
        /// </summary>
        public void SendGroupBetRequest (string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic (Music.BUTTON);
            if (playstatus) {
                try {
                    int bet = curChip;
                    ValidateSingleBet (curChip, seat, true);

                    inPlay += bet;
                    balance -= bet;
                    UpdateBalance (balance);
                    UpdatePlayForChips (inPlay);
                    int netBet = 0;
                    if (groupBetDict.ContainsKey (seat)) {
                        netBet = groupBetDict [seat];
                    }
                    netBet += bet;
                    groupBetDict [seat] = netBet;
                    UpdateChipsOnSeat (GroupName, netBet);

                } catch (Exception e) {
                    Debug.Log (e.ToString ());
                    onError (e);
                }
            }
        }

        /// <summary>
        /// ValidateOEBet checks all five seats first, so either every seat gets curChip or none
        /// does. With curChip 10, "E" adds 10 to each of seats 0, 2, 4, 6 and 8 and takes 50 from
        /// balance.
        /// </summary>
        public void SendBetArrayRequest (int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus) {
                try {
                    int totalChips = 0;
                    Sfs2X.Entities.Data.ISFSArray betData = new Sfs2X.Entities.Data.SFSArray ();
                    int curChip = this.curChip;
                    string newSeat = null;
                    ValidateOEBet (section, row, tab, name);
                    for (int i = 0; i < 10; i++) {
                        newSeat = null;

                        if (name == "E") {
                            if (i % 2 == 0) {
                                newSeat = i.ToString ();
                                curChip = this.curChip;
                                if (seatBetDict.ContainsKey (newSeat)) {
                                    curChip += seatBetDict [newSeat];
                                }
                                UpdateChipsOnSeat (newSeat, curChip);
                                seatBetDict [newSeat] = curChip;
                                totalChips += this.curChip;
                            }
                        } else {
                            if (i % 2 != 0) {
                                newSeat = i.ToString ();
                                curChip = this.curChip;
                                if (seatBetDict.ContainsKey (newSeat)) {
                                    curChip += seatBetDict [newSeat];
                                }
                                UpdateChipsOnSeat (newSeat, curChip);
                                seatBetDict [newSeat] = curChip;
                                totalChips += this.curChip;
                            }
                        }
                    }
                    balance -= totalChips;
                    inPlay += totalChips;
                    UpdateBalance (balance);
                    UpdatePlayForChips (inPlay);
                } catch (Exception e) {
                    Debug.Log (e.ToString ());
                    onError (e);
                }
            }
        }

        /// <summary>
        /// Packs every seatBetDict entry, including any left at zero, as a seat and bet pair in one
        /// "bet" extension request.
        /// </summary>
        public void SendAllBetRequest ()
        {
            Sfs2X.Entities.Data.ISFSArray betData = new Sfs2X.Entities.Data.SFSArray ();
            Debug.Log (groupBetDict.Count + " g s " + seatBetDict.Count);

            foreach (KeyValuePair<string, int> item in seatBetDict) {
                Sfs2X.Entities.Data.ISFSObject dt = new Sfs2X.Entities.Data.SFSObject ();
                dt.PutText ("seat", item.Key);
                dt.PutInt ("bet", item.Value);
                betData.AddSFSObject (dt);
            }

            Sfs2X.Entities.Data.ISFSObject objT = new Sfs2X.Entities.Data.SFSObject ();
            objT.PutSFSArray ("bets", betData);
            objT.PutUtfString ("cmd", "bet");

            Aptitude.SFSConnect.Instance.SendExtensionRequest ("bet", objT);
        }

        /// <summary>
        /// Only while betting is open, and when there is at least one new bet: the pool's earlier
        /// stakes are removed and zeroed on screen. The earlier stakes are then refunded and each
        /// new bet is placed.
        /// </summary>
        public void SendRandomBetRequest (int section, Sfs2X.Entities.Data.ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus) {
                if (betArray.Count > 0) {
                    foreach (string seat in prevBetSeatList) {
                        seatBetDict.Remove (seat);
                        UpdateChipsOnSeat (seat, 0);
                    }
                }
                Sfs2X.Entities.Data.ISFSObject obj = new Sfs2X.Entities.Data.SFSObject ();
                obj.PutSFSArray ("bets", betArray);
                obj.PutInt ("section", section);
                obj.PutInt ("tab_index", tripleBetTabIndex);
                obj.PutUtfString ("cmd", "randomBet");
                balance += prevRandBets;
                inPlay -= prevRandBets;
                int netBet = 0;
                bool showMaxLimitMsg = false;
                if (betArray != null && betArray.Count > 0) {
                    foreach (Sfs2X.Entities.Data.SFSObject item in betArray) {
                        bool seatBetLimitReached = false;
                        int bet = item.GetInt ("bet");
                        string seat = item.GetText ("seat");
                        // Seats over the limit for their length are skipped and raise the
                        // max-limit message. Lengths other than 1 to 3 have no cap.
                        switch (seat.Length) {
                        case 1:
                            if (bet > singleBetLimit) {
                                    seatBetLimitReached = true;
                                }
                            break;
                        case 2:
                            if (bet > doubleBetLimit) {
                                    seatBetLimitReached = true;
                                }
                            break;
                        case 3:
                            if (bet > tripleBetLimit) {
                                    seatBetLimitReached = true;
                                }
                            break;
                        }
                        if (!seatBetLimitReached) {
                            seatBetDict [seat] = bet;
                            UpdateChipsOnSeat (seat, bet);
                            netBet += bet;
                        } else {
                            showMaxLimitMsg = seatBetLimitReached;
                        }
                    }
                }
                balance -= netBet;
                inPlay += netBet;
                UpdateBalance (balance);
                UpdatePlayForChips (inPlay);
                if (showMaxLimitMsg) {
                    UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Refunds and zeroes every current seat stake, then places previousBet's stakes seat by
        /// seat and charges their total.
        /// </summary>
        public void SendRebetRequest (Action<Exception> onError)
        {
            if (playstatus) {
                try { 
                    ValidateRebet ();
                    int tempBalance = 0;
                    int chips = 0;
                    List<string> seatTemp = new List<string> ();
                    List<string> seats = new List<string> ();
                    ValidateRebet ();

                    foreach (KeyValuePair<string, int> item in seatBetDict) {
                        tempBalance += item.Value;
                        seatTemp.Add (item.Key);
                    }
                    foreach (string seat in seatTemp) {
                        seatBetDict [seat] = 0;
                        UpdateChipsOnSeat (seat, 0);
                    }

                    balance += tempBalance;
                    inPlay -= tempBalance;
                    seatBetDict.Clear ();

                    foreach (KeyValuePair<string, int> item in previousBet) {
                        int value = item.Value;
                        string key = item.Key;
                        UpdateChipsOnSeat (key, value);
                        seatBetDict [key] = value;
                        chips += value;
                    }
                    balance -= chips;
                    inPlay += chips;
                    UpdateBalance (balance);
                    UpdatePlayForChips (inPlay);
                    EnablePlayButton (GameUtils.ButtonType.REPEAT, false);
                } catch (Exception e) {
                    onError (e);
                }

            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when the new chip alone exceeds balance. Otherwise it
        /// adds the seat's existing stake and checks the game's cap. For example, with
        /// singleBetLimit 500, seat "7" holding 450 and a bet of 100, the total is 550, which
        /// throws MaxLimitReachedException.
        /// </summary>
        public void ValidateSingleBet (int bet, string seat, bool groupB = false)
        {
            int nBet = bet;
            if (nBet > balance) {
                throw new NotEnoughCoinsException ();
            } else {
                if (seatBetDict.ContainsKey (seat)) {
                    nBet += seatBetDict [seat];
                }

                switch (UIManager.Instance.gameType) {
				case GameUtils.GameType.GameJJ1:
					if (nBet > 10000) {
                            throw new MaxLimitReachedException ();
                        }
                    break;
				case GameUtils.GameType.Game16C:
				case GameUtils.GameType.Game52C:
                    if (nBet > 10000) {
                            throw new MaxLimitReachedException ();
                        }
                    break;
				case GameUtils.GameType.RT1:
					if (nBet > 5000) {
                            throw new MaxLimitReachedException ();
                        }
                    break;
                // Seat strings of other lengths, such as the two-character group names, pass
                // without a cap in this branch.
                default: 
                    switch (seat.Length) {
                    case 1:
                        if (nBet > singleBetLimit) {
                                throw new MaxLimitReachedException ();
                            }
                        break;
                    case 2:
                        if (nBet > doubleBetLimit) {
                                throw new MaxLimitReachedException ();
                            }
                        break;
                    case 3:
                        if (nBet > tripleBetLimit) {
                                throw new MaxLimitReachedException ();
                            }
                        break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Prices all five seats at once. With curChip 20 and balance 90, 100 &gt; 90 throws before
        /// any seat is checked.
        /// </summary>
        private void ValidateOEBet (int section, bool row, int tab, string name)
        {
            int nBet = curChip * 5;
            if (nBet > balance) {
                throw new NotEnoughCoinsException ();
            } else {
                List<string> tempList = new List<string> ();
                tempList.Clear ();
                // "E" adds the even digits and any other name the odd ones, so the per-seat limit
                // check covers only the five seats that are bet.
                for (int i = 0; i < 10; i++) {
                    string newSeat = null;
                    if (name == "E") {
                        if (i % 2 == 0) {
                            newSeat = i.ToString ();
                            tempList.Add (newSeat);
                        }
                    } else if (i % 2 != 0) {
                        newSeat = i.ToString ();
                        tempList.Add (newSeat);
                    }
                }
                foreach (string tseat in tempList) {
                    try {
                        ValidateSingleBet (curChip, tseat, false);
                    } catch (Exception e) {
                        Debug.Log (e.ToString ());
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// C# matches switch cases by value, so default only applies to game types other than JJ1
        /// and 16C despite being listed first. There, a row bet covers ten seats: section 2 with
        /// name "3" gives "30" to "39". A column bet with the same name gives "03", "13" and so on
        /// up to "93". name must parse as an integer.
        /// </summary>
        public void ValidateMultiBet (int section, bool row, int tab, string name)
        {        
            int totalChips = curChip * 10;
            string bet = null;
            switch (UIManager.Instance.gameType) {
            default: 
                if (totalChips > balance) {
                    throw new NotEnoughCoinsException ();
                } else {
                    for (int i = 0; i < 10; i++) {
                        bet = null;
                        if (row) {
                            if (section == 2) {
                                bet = (i + (Convert.ToInt32 (name) * 10)).ToString ("D2");
                            } else if (section == 3) {
                                // Tab 2, row and name "3" give "230" to "239".
                                int tabOffset = tab == 0 ? 0 : tab * 100;
                                bet = (tabOffset + (i + (Convert.ToInt32 (name) * 10))).ToString ("D3");
                            }
                        } else {
                            if (section == 2) {
                                bet = ((i * 10) + Convert.ToInt32 (name)).ToString ("D2");
                            } else if (section == 3) {
                                int tabOffset = tab == 0 ? 0 : tab * 100;
                                bet = (tabOffset + ((i * 10) + Convert.ToInt32 (name))).ToString ("D3");
                            }
                        }
                        try {
                            
                            ValidateSingleBet (curChip, bet, false);
                        } catch (Exception e) {
                            Debug.Log (e.ToString ());
                            throw e;
                        }

                    }
                }
                break;
			case GameUtils.GameType.GameJJ1:
                // For these games a row checks three seats, each formed as the index followed by
                // tab. A column checks four seats, each formed as tab followed by the index.
                if (row) {
                    for (int i = 0; i < 3; i++) {
                        totalChips = curChip * 3;
                        if (totalChips > balance) {
                            throw new NotEnoughCoinsException ();
                        } else {
                            bet = i + string.Empty + (tab);
                            try {
                                ValidateSingleBet (curChip, bet, false);
                            } catch (Exception e) {
                                Debug.Log (e.ToString ());
                                throw e;
                            }
                        }
                    }
                } else {
                    for (int i = 0; i < 4; i++) {
                        totalChips = curChip * 4;
                        if (totalChips > balance) {
                            throw new NotEnoughCoinsException ();
                        } else {
                            bet = tab + string.Empty + i;
                            try {
                                ValidateSingleBet (curChip, bet, false);
                            } catch (Exception e) {
                                Debug.Log (e.ToString ());
                                throw e;
                            }
                        }
                    
                    }
                }
                break;
			case GameUtils.GameType.Game16C:
                if (row) {
                    for (int i = 0; i < 3; i++) {
                        totalChips = curChip * 3;
                        if (totalChips > balance) {
                            throw new NotEnoughCoinsException ();
                        } else {
                            bet = i + string.Empty + (tab);
                            try {
                                ValidateSingleBet (curChip, bet, false);
                            } catch (Exception e) {
                                Debug.Log (e.ToString ());
                                throw e;
                            }
                        }
                    }
                } else {
                    for (int i = 0; i < 4; i++) {
                        totalChips = curChip * 4;
                        if (totalChips > balance) {
                            throw new NotEnoughCoinsException ();
                        } else {
                            bet = tab + string.Empty + i;
                            try {
                                ValidateSingleBet (curChip, bet, false);
                            } catch (Exception e) {
                                Debug.Log (e.ToString ());
                                throw e;
                            }
                        }
                    
                    }
                }
                break;
                
                    
            }
        }

        /// <summary>
        /// Builds the same pool as GenRandomBet and counts how many picks fit within balance plus
        /// the pool's current stakes. The first pick costs curChip, so it throws exactly when
        /// curChip exceeds those funds, or when zero seats are requested.
        /// </summary>
        public void ValidateRandBet (int section, int randBetChip)
        {
            List<string> sectionSlots = null;
            List<string> randomBetSlots = new List<string> ();
            int start_index = 0;
            int end_index = 0;
            if (section == 1) {
                start_index = 0;
                end_index = section1Slots.Count;
                sectionSlots = new List<string> (section1Slots);
            } else if (section == 2) {
                start_index = 0;
                end_index = section2Slots.Count;
                sectionSlots = new List<string> (section2Slots);
            } else if (section == 3) {
                start_index = (tripleBetTabIndex * 100);
                end_index = (tripleBetTabIndex + 1) * 100;
                sectionSlots = new List<string> ();
                for (int i = start_index; i < end_index; i++) {
                    sectionSlots.Add (section3Slots [i]);
                }
            } else if (section == 4) {
                start_index = 0;
                end_index = section4Slots.Count;
                sectionSlots = new List<string> (section4Slots);
            } else if (section == 5) {
                start_index = 0;
                end_index = section5Slots.Count;
                sectionSlots = new List<string> (section5Slots);
            } else if (section == 6) {
                start_index = 0;
                end_index = section6Slots.Count;
                sectionSlots = new List<string> (section6Slots);
            }
            int prevBetChip = 0;
            foreach (string seat in sectionSlots) {
                if (seatBetDict.ContainsKey (seat)) {
                    prevBetChip += seatBetDict [seat];
                }
            }
            for (int i = 0; i < randBetChip; i++) {
                int randomIndex = UnityEngine.Random.Range (0, sectionSlots.Count);
                string randomSeat = sectionSlots [randomIndex];
                randomBetSlots.Add (randomSeat);
                sectionSlots.Remove (randomSeat);
            }
            int random_bet_total = 0;
            int availBets = 0;
            Sfs2X.Entities.Data.ISFSArray betArray = new Sfs2X.Entities.Data.SFSArray ();
            foreach (string seat in randomBetSlots) {
                random_bet_total += curChip;
                if (random_bet_total <= (balance + prevBetChip)) {
                    availBets++;
                }
            }
            if (availBets <= 0) {
                throw new NotEnoughCoinsException ();
            }
        }

        /// <summary>
        /// Throws when not even the first stake in dictionary order fits in balance, or when there
        /// are no stakes at all. OnError then shows not-enough-points.
        /// </summary>
        public void ValidateDoubleBet ()
        {
            int chipsRequired = 0;
            List<string> seats = new List<string> ();
            foreach (KeyValuePair<string, int> item in seatBetDict) {
                chipsRequired += item.Value;
                if (chipsRequired <= balance) {
                    seats.Add (item.Key);
                }
            }
            foreach (KeyValuePair<string, int> item in groupBetDict) {
                chipsRequired += item.Value;
                if (chipsRequired <= balance) {
                    seats.Add (item.Key);
                }
            }

            if (seats.Count <= 0) {
                throw new NotEnoughCoinsException ();
            }
        }

        /// <summary>
        /// Compares only last round's total, seat and group stakes together, with the current
        /// balance. An empty history totals zero and passes.
        /// </summary>
        public void ValidateRebet ()
        {
            int chipsRequired = 0;

            foreach (KeyValuePair<string, int> item in seatBetDict) {
                chipsRequired += item.Value;

            }
            int prevChipsRequired = 0;
            foreach (KeyValuePair<string, int> item in previousBet) {
                prevChipsRequired += item.Value;
            }

            foreach (KeyValuePair<string, int> item in groupBetDict) {
                chipsRequired += item.Value;
            }
            foreach (KeyValuePair<string, int> item in previousGroupBet) {
                prevChipsRequired += item.Value;
            }

            if (prevChipsRequired > balance) {
                throw new NotEnoughCoinsException ();
            } 
        }
        #endregion new Callbacks
    }
}
