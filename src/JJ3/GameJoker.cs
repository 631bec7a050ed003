/*
 * Runs one round of a timed betting table. Response handlers such as UpdateInitResponse,
 * UpdateLuckyResponse, UpdateResetResponse and the bet acknowledgements feed server data into this
 * component. While betting is open, the player's stakes live in seatBetDict and groupBetDict, and
 * each place, double, repeat, random or clear action moves chips between balance and inPlay at
 * once. StartCountdown ticks gameTime every second and closes betting at 5 seconds; on a NORMAL
 * device the stop-betting response then sends whatever the dictionaries hold as one "bet" request.
 * When the lucky number arrives, WaitForGameOver waits for the countdown to end, spins both
 * wheels, and the Highlight coroutine reveals the result, the win and the history before
 * EnableBettingState reopens the table. Init must run first because it creates the dictionaries,
 * wires the buttons and caches the wheel scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Aptitude;
using UnityEngine.EventSystems;


namespace JJ3
{

    public class GameJoker : MonoBehaviour, GameUtils.GameCentre
    {

        /// <summary>
        /// Static, so every GameJoker shares these lists. This class only iterates them, in
        /// DisableInputFields, EnablePlay, ClrAction and DisablePlay, so a button that is not in
        /// betButtons or grpBetButtons is skipped by all of those sweeps.
        /// </summary>
        public static List<ButtonJJ> betButtons = new List<ButtonJJ>();
        public static List<GroupButtonJJ> grpBetButtons = new List<GroupButtonJJ>();
        public static List<ButtonJJ> clearbtnJJ = new List<ButtonJJ>();
        public static List<GroupButtonJJ> clearbtnCJJ = new List<GroupButtonJJ>();

        /// <summary>
        /// Maps each single seat's name to the total chips staked on it in the current round. The
        /// keys are also GameObject names, because UpdateChipsOnSeat and OnUndo look seats up with
        /// GameObject.Find. Init creates the dictionary, so any call before Init throws
        /// NullReferenceException.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }

        /// <summary>
        /// Maps each group button's name to its stake. When the bets are sent, SendAllBetRequest
        /// expands every entry into the ConnectButtons seats of the group of that name.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }

        /// <summary>
        /// Every Send*Request checks this field for COUNTDOWN, and StartCountdown keeps looping
        /// only while it is COUNTDOWN or STOP_BETTING. Setting it to STOP_COUNTDOWN, which happens
        /// at zero seconds and in StopGame, ends the loop on its next check.
        /// </summary>
        private GameUtils.GameState gameState;

        /// <summary>
        /// Init sets NORMAL, which hides the separate bet button and submits the stakes from
        /// UpdateStopBettingResponse. PRINT shows the bet button and sends the stakes under the
        /// "PRINTER_BET" command instead.
        /// </summary>
        private GameUtils.GameDeviceType deviceType;
        /// <summary>
        /// SESSION while the table is open. UpdateLuckyResponse sets SPINNING, and
        /// EnableBettingState returns it to SESSION. UpdateResetResponse applies a reset at once
        /// only in SESSION or when gameTimeR is 0; otherwise it stores the reset for
        /// WaitForGameOver.
        /// </summary>
        private GameUtils.GameSpinState gameSpinState;

        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// The chips staked this round and not yet committed or refunded. Every bet path subtracts
        /// from balance and adds here by the same amount, and every refund path reverses that, so
        /// balance + inPlay stays constant within a round until the bets are sent.
        /// </summary>
        public int inPlay { get; set; }

        /// <summary>
        /// Seconds left in the countdown. UpdateGameTimer lowers it by one per tick and never takes
        /// it below zero, and init, reset and current-time responses overwrite it.
        /// </summary>
        public int gameTime { get; set; }

        /// <summary>
        /// Reads and writes the same value as gameTime; UpdateResetResponse tests it for zero.
        /// </summary>
        public int gameTimeR
        {
            get
            {
                return gameTime;
            }

            set
            {
                gameTime = value;
            }
        }

        /// <summary>
        /// UpdateRoomID inserts this text into the middle of every room or spin id it displays.
        /// </summary>
        public string gameIDMark;
        /// <summary>
        /// Passed to Timer.updateImageTimer with each second left, as the full span the timer image
        /// is drawn against.
        /// </summary>
        public int totalGameTime;
        public string gameName;
        public string gameID;
        public GameObject betSlotInfoLayer;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button betButton;
        public Button closeBtn;
		public Button closeTabBtn;

        public Sprite BtnEnabled;

        public GameObject wheel;
        public GameObject highlight;

        private Animator infoAnimator;
        //------------------------------------------------------------

        public string gameNameR
        {
            get
            {
                return gameName;
            }
        }

        /// <summary>
        /// Not stored here: every read and write goes straight to GameController.Instance.balance,
        /// so each local debit or refund changes the shared controller value immediately.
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
        /// Both are set from each lucky-number response. When powerSpinValue is above 1 and
        /// GameController.Instance.playerBonus is set, a win opens the win dialog and the history
        /// slots show a bonus badge.
        /// </summary>
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        public Text txtInPlay;
        public Text winTxt;
        public Text winNameTxt;
        public Text txtTimer;
        public Text txtMsg;
        public Text WintxtMsg;
        public Text txtRoomID;
        public Text drawTime;       

        public Image ButtonBlocker;
        public GameObject minBetPopUp;
      
        public Transform Result;
        public GameObject scoreCadAnim;
        /// <summary>
        /// History slots, indexed by the position of each entry in spinHistoryDict. ClearHistory
        /// walks indexes 0 to 9, so at least ten slots are expected.
        /// </summary>
        public Transform[] gamePlayHis;

        /// <summary>
        /// Indexed by the digits of a two-character result: the first digit picks from CardValueI
        /// and the second from CardSuiteI. Each array therefore needs an entry for every digit that
        /// can appear in that position.
        /// </summary>
        public Sprite[] CardSuiteI;
        public Sprite[] CardValueI;

        public Sprite normalSprite;
        public Sprite betSprite;
        public Sprite winSprite;
        public Sprite betGlowSprite;

        public Sprite normalPlayWinBG;
        public Sprite wonPlayWinBG;
        public Image playWinWI;

        public Text Balance;
		public Text UserName;

        public Transform chipHighlight;
        /// <summary>
        /// The first entry supplies the default chip value in Init and in Reset.
        /// </summary>
        public HoverButton[] selectedChip;
        public Button[] secLeftRandom;
        /// <summary>
        /// Paired by index with secLeftRandom in initRandomBetUI. Each value is how many seats a
        /// random bet picks, and each picked seat gets curChip, so 8 with a 10-chip selected stakes
        /// eight seats at 10 each when the balance allows.
        /// </summary>
        private int[] randBetChips = new int[] { 4, 6, 8, 10 };
        public Sprite randSpritesDisabled;
        public GameObject chipVPrefab;
        public Transform rowButtonPanel;
        public Transform columnButtonPanel;
        public Transform betButtonContainer;

        [HideInInspector]
        public GameObject spinWheelCtrl0;
        [HideInInspector]
        public SpinWheelnew spinScriptCS0;
        [HideInInspector]
        public GameObject spinWheelCtrl1;
        [HideInInspector]
        public SpinWheelnew spinScriptCS1;

        public InfoPanel infoPanel;

        /// <summary>
        /// Seat names that random bets choose from. Init fills section 1 with 24 names and section
        /// 4 with 12; section 3 is read in blocks of 100 chosen by tripleBetTabIndex.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        public GameObject betChipPrefab;

        public Text currentDate;
        public GameObject winDialog;
        public Text gameVersion;

        /// <summary>
        /// Maps a position to a history entry. Position 0 holds the first entry of the received
        /// list, which UpdateInitResponse also uses to set the wheels when the game loads.
        /// </summary>
        private Dictionary<int, GameUtils.SpinHistory> spinHistoryDict = new Dictionary<int, GameUtils.SpinHistory>();

        public Button muteButton;
        public Sprite muteOff;
        public Sprite muteOn;
        public GameObject loadingPanel;

        /// <summary>
        /// SendRandomBetRequest picks one of these three limits by the length of a seat name: one,
        /// two or three characters.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        public Sprite rules;

        public int totalBetWinChips { get; set; }
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        /// <summary>
        /// Selects which block of 100 section3Slots entries a section-3 random bet uses: index 1
        /// covers entries 100 to 199.
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        public GameObject balanceAnim;

        /// <summary>
        /// Returns null when no Result transform is assigned or the object has been destroyed,
        /// since Unity objects in that state test false.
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

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " +  UnityEngine.Application.version;
        }

        /// <summary>
        /// Blanks the win-amount text and writes the version string into a label that stays hidden.
        /// </summary>
        void Start()
        {
            UpdateStatusWinAmount(string.Empty);

            gameVersion.gameObject.SetActive(false);
            UpdateGameVersion();

            SetUserNameTxt();
        }

        /// <summary>
        /// With keyboard input, the bet buttons' input fields are disabled on every frame unless an
        /// InputField itself is selected or holds focus. Shortcut keys are read only while
        /// something is selected and the round is in COUNTDOWN.
        /// </summary>
        void Update()
        {
            if (UIManager.Instance.inputType == InputType.Keyboard)
            {
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    if (!EventSystem.current.currentSelectedGameObject.GetComponent<InputField>())
                    {
                        DisableInputFields();
                    }

                    if (gameState == GameUtils.GameState.COUNTDOWN)
                        UpdateKeyMapping();
                }
                else
                {
                    DisableInputFields();
                }
            }

            // Redrawn on every frame from the local clock, as day-month-year followed by a 12-hour
            // time with AM/PM.
            currentDate.text = System.DateTime.Now.ToString("dd-MM-yyyy") + "       " + System.DateTime.Now.ToString("hh:mm:ss tt");

        }




        /// <summary>
        /// The D2 format pads one digit to two, so the loops add "00" to "03", "10" to "13", and so
        /// on up to "50" to "53", which makes 24 names. Each call appends to the list without
        /// clearing it first.
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section1Slots.Add(i.ToString("D2"));
            }

            for (int j = 10; j < 14; j++)
            {
                section1Slots.Add(j.ToString("D2"));
            }

            for (int k = 20; k < 24; k++)
            {
                section1Slots.Add(k.ToString("D2"));
            }

            for (int l = 30; l < 34; l++)
            {
                section1Slots.Add(l.ToString("D2"));
            }

            for (int m = 40; m < 44; m++)
            {
                section1Slots.Add(m.ToString("D2"));
            }

            for (int n = 50; n < 54; n++)
            {
                section1Slots.Add(n.ToString("D2"));
            }
        }

        /// <summary>
        /// Adds "00" to "03", "10" to "13" and "20" to "23", which makes 12 names, appended to
        /// whatever the list already holds.
        /// </summary>
        private void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }

            for (int j = 10; j < 14; j++)
            {
                section4Slots.Add(j.ToString("D2"));
            }

            for (int k = 20; k < 24; k++)
            {
                section4Slots.Add(k.ToString("D2"));
            }
        }

        /// <summary>
        /// GetKeyUp fires once per key release, and the else-if chain handles at most one key per
        /// frame. Arrow keys ask Unity's navigation for the neighbour of the selected object and
        /// call numberSelection only when that neighbour has a ButtonJJ. The code assumes the
        /// selected object carries a Selectable.
        /// </summary>
        private void UpdateKeyMapping()
        {
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                Selectable mysel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();

                if (mysel != null)
                    if (mysel.GetComponent<ButtonJJ>())
                        mysel.GetComponent<ButtonJJ>().numberSelection();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                Selectable mysel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();

                if (mysel != null)
                    if (mysel.GetComponent<ButtonJJ>())
                        mysel.GetComponent<ButtonJJ>().numberSelection();
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                Selectable mysel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();

                if (mysel != null)
                    if (mysel.GetComponent<ButtonJJ>())
                        mysel.GetComponent<ButtonJJ>().numberSelection();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                Selectable mysel = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

                if (mysel != null)
                    if (mysel.GetComponent<ButtonJJ>())
                        mysel.GetComponent<ButtonJJ>().numberSelection();
            }
            else if (Input.GetKeyUp(KeyCode.C))
            {
                ClearBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                DoubleBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.R))
            {
                RepeatBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.I))
            {
                InfoBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.Return))
            {
                BetBtnPressed();
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape first closes an open info panel; only a second press, with the panel
                // already closed, quits the game.
                if (infoPanel.gameObject.activeSelf)
                {
                    infoPanel.gameObject.SetActive(false);
                }
                else
                {
                    Quit();
                }

            }
        }

        /// <summary>
        /// Closing is delegated to the header's CloseTripleChance; nothing here stops coroutines or
        /// clears bets.
        /// </summary>
        public void Quit()
        {
            Debug.Log("Quit");
            UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
        }

        public void DisableInputFields()
        {
            foreach (ButtonJJ singBtn in GameJoker.betButtons)
            {
                singBtn.DisableInputField();
            }
        }

        /// <summary>
        /// Resets the round state and wires the UI. AddListener adds a handler rather than
        /// replacing one, so every extra call to Init makes each button fire its handler one more
        /// time.
        /// </summary>
        public void Init( string gId)
        {
            gameSpinState = GameUtils.GameSpinState.SESSION;
            this.gameID = gId;
            deviceType = GameUtils.GameDeviceType.NORMAL;

            loadingPanel.SetActive(true);
            balanceAnim.SetActive(false);

            // deviceType was set to NORMAL just above, so this switch hides the separate bet
            // button.
            switch (deviceType)
            {
                case GameUtils.GameDeviceType.PRINT:
                    betButton.gameObject.SetActive(true);

                    break;
                case GameUtils.GameDeviceType.NORMAL:
                    betButton.gameObject.SetActive(false);
                    break;
            }
            // Creating fresh dictionaries drops every stake and the Repeat snapshots from any
            // earlier session.
            this.seatBetDict = new Dictionary<string, int>();
            this.groupBetDict = new Dictionary<string, int>();

            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            minBetPopUp.SetActive(false);
            infoPanel.gameObject.SetActive(false);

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
            betButton.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                BetBtnPressed();
            });
            
                        
            closeBtn.onClick.AddListener(() =>
            {
                Quit();
            });
			
			closeTabBtn.onClick.AddListener(()=>
			{
			    Quit();
			});
            InitSec1BetSlots();
            InitSec4BetSlots();
            // Clear, Double, Repeat and Bet stay disabled until a stake exists; the bet paths and
            // ClrAction turn them back on.
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            EnablePlayButton(GameUtils.ButtonType.BET, false);


            ResetHighlight();
            highlight.SetActive(false);

            infoAnimator = infoBtn.GetComponent<Animator>();

            // Selects the first chip as the default. selectedChip must have at least one entry, or
            // this line throws.
            curChip = selectedChip[0].chips;
            selectedChip[0].SelectChip(curChip);


            // Only the section-4 random-bet buttons are wired, so each of them calls RandBet(4,
            // n).
            initRandomBetUI(this.secLeftRandom, this.randBetChips, 4);

            // Caches each chip button's sprite at the same index as selectedChip.
            chipSprite = new Sprite[selectedChip.Length];
            for (int i = 0; i < selectedChip.Length; i++)
            {
                chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
            }

            //Wheel spins
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
            // The outer-wheel script is driven with wheel index 1 and the mid-wheel script below
            // with index 2, in both startRotation and startRotationImmediate.
            spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

            //Update the Value of Each group

            for(int i=0;i<rowButtonPanel.childCount;i++)
            {
                // Adds a chip-value badge under every row, column and single bet button. Its image
                // starts disabled, its first text is empty and its second text reads "Play"; the
                // local offset differs for each panel.
                GameObject chipV = GameObject.Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
                chipV.transform.localPosition = new Vector3(28, -10);
                rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chipV;
                chipV.GetComponent<Image>().enabled = false;
                chipV.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                chipV.transform.GetChild(1).GetComponent<Text>().text = "Play";
            }

            for(int i=0;i<columnButtonPanel.childCount;i++)
            {
                GameObject chipV = GameObject.Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
                columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = chipV;
                chipV.transform.localPosition = new Vector3(25, -10);
                chipV.GetComponent<Image>().enabled = false;
                chipV.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                chipV.transform.GetChild(1).GetComponent<Text>().text = "Play";
                
            }

            for(int i=0;i<betButtonContainer.childCount;i++)
            {
                GameObject chipV = GameObject.Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
                chipV.transform.localPosition = new Vector3(-4, -24);
                betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = chipV;
                // Single bet buttons also have their input field disabled as they are set up.
                betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().DisableInputField();
                chipV.GetComponent<Image>().enabled = false;
                chipV.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                chipV.transform.GetChild(1).GetComponent<Text>().text = "Play";

            }
            // Shows the win label and the Double button rather than Repeat for the first round.
            EnableWinLabel(true);
            SwitchDoubleBtn(true);
            DisableInputFields();
        }

        public void ResetHighlight()
        {
            highlight.GetComponent<HighLightJJ>().Reset();
        }

     
        
        public void EnableMinBetPopup(bool enable)
        {
            minBetPopUp.SetActive(enable);
        }

        /// <summary>
        /// Expects two digit characters: "47" shows CardValueI[4] and CardSuiteI[7]. An empty
        /// string hides both images. A one-character string throws ArgumentOutOfRangeException, and
        /// a non-digit throws FormatException from int.Parse.
        /// </summary>
        public void UpdateResult(string number)
        {
            if(number!=string.Empty)
            {
                Result.GetChild(0).GetComponent<Image>().enabled = true;
                Result.GetChild(1).GetComponent<Image>().enabled = true;

                int crdNo = int.Parse(number.Substring(0, 1));
                int crdSt = int.Parse(number.Substring(1, 1));
                Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[crdNo];
                Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[crdSt];
            }
            else
            {
                Result.GetChild(0).GetComponent<Image>().enabled = false;
                Result.GetChild(1).GetComponent<Image>().enabled = false;

            }
            
        }


       
        /// <summary>
        /// Each button's chip count is copied into the loop-local randomChip so that each lambda
        /// captures its own value. Capturing i would give every handler the final loop value. The
        /// randButtons array must not be longer than the chip array.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];

                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip);
                });

            }
        }

        /// <summary>
        /// FindObjectsOfType returns every active GroupButtonJJ in the loaded scenes, not only
        /// those in grpBetButtons; inactive ones are not cleared.
        /// </summary>
        public void ClearGroupButtonValue()
        {
            GroupButtonJJ[] allGroupBtns = FindObjectsOfType<GroupButtonJJ>();
            foreach(GroupButtonJJ btn in allGroupBtns)
            {
                btn.ClearV();
            }
        }

        public void UpdateTotalBalanceGroup()
        {
            GroupButtonJJ[] allGroupBtns = FindObjectsOfType<GroupButtonJJ>();
            foreach (GroupButtonJJ btn in allGroupBtns)
            {
                btn.UpdateTotalAmount();
            }
        }

        public Sprite[] chipSprite { get; set; }

        /// <summary>
        /// Round-trips the text through int.Parse, so "007" shows as "7" and any non-integer text
        /// throws.
        /// </summary>
        public void UpdateBalanceTxt( string data)
        {
            Balance.text = int.Parse(data).ToString();
        }

        public void SetUserNameTxt()
        {
            UserName.text = GameController.Instance.userName;
        }

        /// <summary>
        /// Updates only the on-screen figures, here and in UIManager; the balance property itself
        /// is not changed.
        /// </summary>
        public void UpdateBalance(int bal)
        {
            UpdateBalanceTxt(bal + string.Empty);
            UIManager.Instance.UpdatePlayerBalance(bal);
        }

        /// <summary>
        /// FULL shows nothing more. PARTIAL and NONE both show the not-enough-points warning. When
        /// validation throws, GenRandomBet has already called OnError, and with reqChips still 0 it
        /// returns FULL for any non-negative balance, so only OnError's message appears.
        /// </summary>
        public void RandBet(int section, int randomChip)
        {

            AudioManager.Instance.PlayMusic(Music.BUTTON);

            GameUtils.RandomBet randBet = GenRandomBet(section, randomChip, OnError);
            bool hasData = false;
            bool isPartial = false;
            switch (randBet)
            {
                case GameUtils.RandomBet.FULL:
                    hasData = true;
                    break;
                case GameUtils.RandomBet.PARTIAL:
                    hasData = true;
                    isPartial = true;
                    break;
                case GameUtils.RandomBet.NONE:
                    hasData = false;
                    break;
            }


            if (!hasData || isPartial)
            {
                UnityEngine.Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// Only MaxLimitReachedException gets the max-limit message; every other exception, of any
        /// type, is reported as not enough points.
        /// </summary>
        public void OnError (Exception e) 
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
        /// Swaps only the sprite on each random-bet button; whether the button can be clicked does
        /// not change.
        /// </summary>
        public void OnClearLeftRandom()
        {
            foreach (Button randButton in secLeftRandom)
            {
                randButton.GetComponent<Image>().sprite = randSpritesDisabled;
            }
        }

        /// <summary>
        /// Seat names are GameObject names; GameObject.Find returns null when no active object has
        /// that name.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// The first two characters name the winning seat, so "47" finds the object "47". Its
        /// second child must carry a SpriteChangeJJ. After showing the win or "try again",
        /// EnableBettingState is called by name one second later, so renaming that method silently
        /// stops betting from reopening.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin)
        {
            Debug.Log(totalWin + " totalWin amount");
            singleBetWinChips = 0;
            totalBetWinChips = 0;

            string singleNum = number.Substring(0, 1);
            string doubleDig = number.Substring(1, 1);
            print("Single " + singleNum + " double " + doubleDig);

            GameObject seat = GameObject.Find(singleNum + doubleDig);
            seat.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();

            totalBetWinChips = totalWin;
            if (totalBetWinChips > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);

                StartCoroutine(EnableWinMsgUpdate(totalWin));
                
                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
                balanceAnim.SetActive(true);
                
                // The bonus win dialog opens only when a power multiplier above 1 applies and the
                // player has the bonus enabled.
                if (powerSpinValue > 1 && GameController.Instance.playerBonus)
                {
                    StartCoroutine(winHighLight(totalWin, number));
                }
            }
            else
            {
                UpdateStatusMsg(Constants.TRY_AGAIN);
                winTxt.text = "0.00";
            }
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

            EnablePlayButton(GameUtils.ButtonType.INFO, true);
            Invoke("EnableBettingState", 1);
        }

        /// <summary>
        /// Alternates "YOU WIN" and the amount three times, one second each, and leaves both texts
        /// empty after six seconds.
        /// </summary>
        IEnumerator EnableWinMsgUpdate(int totalWin)
        {
            UpdateStatusWinAmount(string.Empty);
            UpdateStatusMsg(Constants.YOU_WIN);
            yield return new WaitForSeconds(1);
            UpdateStatusMsg(string.Empty);
            UpdateStatusWinAmount(totalWin + string.Empty);
            yield return new WaitForSeconds(1);
            UpdateStatusWinAmount(string.Empty);
            UpdateStatusMsg(Constants.YOU_WIN);
            yield return new WaitForSeconds(1);
            UpdateStatusMsg(string.Empty);
            UpdateStatusWinAmount(totalWin + string.Empty);
            yield return new WaitForSeconds(1);
            UpdateStatusWinAmount(string.Empty);
            UpdateStatusMsg(Constants.YOU_WIN);
            yield return new WaitForSeconds(1);
            UpdateStatusMsg(string.Empty);
            UpdateStatusWinAmount(totalWin + string.Empty);
            yield return new WaitForSeconds(1);
            UpdateStatusMsg(string.Empty);
            UpdateStatusWinAmount(string.Empty);
        }

        /// <summary>
        /// On NORMAL exactly one of Double and Repeat is visible: true shows Double, false shows
        /// Repeat. On PRINT, neither button changes.
        /// </summary>
        public void SwitchDoubleBtn(bool switchs)
        {
            switch (deviceType)
            {
                case GameUtils.GameDeviceType.PRINT:

                    break;
                case GameUtils.GameDeviceType.NORMAL:

                    if (switchs)
                    {
                        doubleUpBtn.gameObject.SetActive(true);
                        rebetBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        doubleUpBtn.gameObject.SetActive(false);
                        rebetBtn.gameObject.SetActive(true);
                    }

                    break;
            }
        }

        /// <summary>
        /// True switches to the won background, shows the win text and turns both labels green.
        /// False only turns the labels black; the background sprite and the text's visibility stay
        /// as they are.
        /// </summary>
        public void SwitchSpritePlayWin(bool b)
        {
            if (b)
            {
                playWinWI.sprite = wonPlayWinBG;
                winTxt.color = Color.green;
                winTxt.gameObject.SetActive(true);
				winNameTxt.color = Color.green;
            }
            else
            {
                winTxt.color = Color.black;
				winNameTxt.color = Color.black;
            }
        }

        /// <summary>
        /// Checks powerSpinValue again after the four-second wait, so a value changed in the
        /// meantime by a newer lucky response decides whether the dialog opens.
        /// </summary>
        IEnumerator winHighLight(int totalWin, string number)
        {
            yield return new WaitForSeconds(4);
            if (powerSpinValue > 1)
            {
                ShowWinDialog();
            }
        }
        /// <summary>
        /// The dialog closes itself after three seconds through Invoke; EnableBettingState also
        /// closes it when the table reopens.
        /// </summary>
        public void ShowWinDialog()
        {
            Windialog2X windialog = winDialog.GetComponent<Windialog2X>();

            windialog.SetWinData(totalBetWinChips + "", powerSpinValue);            
            windialog.EnableDialog(true);
            Invoke("CloseWinDialog", 3f);
        }
        public void CloseWinDialog()
        {
            winDialog.GetComponent<Windialog2X>().EnableDialog(false);
        }

        /// <summary>
        /// Enabling BET also swaps in the BtnEnabled sprite; disabling it leaves whatever sprite is
        /// already there.
        /// </summary>
        public void EnablePlayButton(GameUtils.ButtonType buttonType, bool enable)
        {
            switch(buttonType)
            {
                case GameUtils.ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.DOUBLE:
                    doubleUpBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.INFO:

                    infoBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.REPEAT:
                    rebetBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.BET:
                    if (enable)
                    {
                        betButton.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    betButton.interactable = enable;
                    break;
            }

        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }
        public void EnableScoreAnim()
        {
            scoreCadAnim.SetActive(true);
        }
   
        /// <summary>
        /// Only data of exactly two characters updates a slot; anything else leaves the slot
        /// unchanged. Each slot's children are used in order: 0 value, 1 suit, 2 bonus badge, 3
        /// time text. A bonus of 2 shows powerValSprite[1]. The index must be below
        /// gamePlayHis.Length.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "")
        {
            if (data.Length == 2)
            {
                int cardNo = int.Parse(data.Substring(0, 1));
                int cardSt = int.Parse(data.Substring(1, 1));
                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = CardValueI[cardNo];
                    gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSt];                    
                    gamePlayHis[index].transform.GetChild(3).GetComponent<Text>().text = time;
                    
                    
                    if(bonus > 1 && GameController.Instance.playerBonus)
                    {
                        gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);                        
                        gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus - 1];
                    }
                    else
                    {
                        gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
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
            winTxt.text = int.Parse(chips).ToString();
        }

        /// <summary>
        /// The input fields are closed before clearing, so a half-typed amount cannot be applied
        /// after the refund.
        /// </summary>
        public void ClearBtnPressed()
        {
            DisableInputFields();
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

        public void OnHistoryPressed(bool useD)
        {
        }
        /// <summary>
        /// Sends the bets first, while the dictionaries still hold them. The clear that follows
        /// passes true, so inPlay is zeroed without being refunded, because those chips are now
        /// committed.
        /// </summary>
        public void BetBtnPressed()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void GameHistoryItemClicked(string a)
        {
        }

        /// <summary>
        /// The header toggles the mute state first, and its muteB flag is read afterwards: muteB
        /// true shows the muteOff sprite.
        /// </summary>
        void MuteButtonClicked()
        {
            UIManager.Instance.header.GetComponent<Header>().Mute();

            if (UIManager.Instance.header.GetComponent<Header>().muteB)
            {
                muteButton.GetComponent<Image>().sprite = muteOff;
            }
            else
            {
                muteButton.GetComponent<Image>().sprite = muteOn;
            }
        }


        public void UpdateNextSpinTxt(string nextSpin)
        {
            drawTime.text = nextSpin;
        }

        
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        public void ShowInstructionpanel()
        {
            Invoke("hideInstruction", 3);
            
        }

        void hideInstruction()
        {
        }
        void hideMsg()
        {
            txtMsg.text = string.Empty;
        }

        public void UpdateStatusWinAmount(string msg)
        {
            WintxtMsg.text = msg;
        }

        /// <summary>
        /// A reset that arrived while a spin was running; hasData marks it as waiting for
        /// WaitForGameOver to apply.
        /// </summary>
        private GameUtils.ResetData resetData;
        /// <summary>
        /// True from UpdateInitResponse until the first lucky-number response; while it is true, an
        /// immediate reset also calls EnableBettingState.
        /// </summary>
        private bool firstGame;
        /// <summary>
        /// Set from UpdateBetResponse when inPlay comes back above zero, and read at three seconds
        /// to choose between the "accepted" and "not accepted" messages.
        /// </summary>
        private bool betSaved;

        /// <summary>
        /// Applies a stored reset once a spin has finished. A new countdown enumerator is created
        /// first, but its loop condition is evaluated only when StartCoroutine runs it at the end,
        /// so it sees the gameTime and COUNTDOWN state set in between. The stakes are copied into
        /// previousBet only when there are some, so an empty round keeps the older Repeat snapshot.
        /// </summary>
        public void PopulateResetData()
        {
            if (countdownTimerCo != null) { StopCoroutine(this.countdownTimerCo); }
            countdownTimerCo = StartCountdown();

            GameController.Instance.spinID = resetData.gameID;

            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }


            UpdateNextSpinTxt(resetData.nextSpin);

            UpdateRoomID(resetData.gameID);

            gameTime = resetData.gameTime;

            gameState = GameUtils.GameState.COUNTDOWN;
            UpdateTimer(gameTime);

            GameController.Instance.lagProcessed = false;

            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

            UpdateTimer(gameTime);
            StopCoroutine(this.countdownTimerCo);
            StartCoroutine(this.countdownTimerCo);

            
            // Asks the server for the exact seconds left; UpdateCurrentTimeResponse then
            // overwrites the locally counted time.
            SendCurrentTimeRequest();

            if (resetData != null)
            {
                this.resetData.hasData = false;
            }
           
        }

        public void UpdateAdjustPointResponse(int data)
        {
        }

        /// <summary>
        /// Credits the transferred amount locally and reports it in rupees.
        /// </summary>
        public void UpdateTransferPointResponse(int data)
        {
            balance += data;
            UpdateBalance(balance);
            UpdateStatusMsg("Rs." + data + " has been added to your balance.");
        }

        /// <summary>
        /// Rebuilds the table from a full init message. The bet limits and time are stored, stakes
        /// and history are cleared, and the first history entry snaps both wheels to its two digits
        /// without animation. Five seconds or fewer left means betting opens locked. The balance
        /// parameter hides the property: the display is updated from the parameter first, and the
        /// property itself is only written further down.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, 
            int gameTime, string rules, 
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit,                                                 
            bool powerSpinMode, int powerSpinValue, 
            List<GameUtils.SpinHistory> spinHistory, bool gameStarted, 
            string spinID, string nextSpin,bool autoClaim
            )
            
        {
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;

            firstGame = true;

            this.gameTime = gameTime;

            int ctr = 0;

            seatBetDict.Clear();
            previousBet.Clear();
            spinHistoryDict.Clear();
            foreach (GameUtils.SpinHistory currSpin in spinHistory)
            {
                string luckyNo = currSpin.luckyNo;
                spinHistoryDict.Add(ctr,currSpin);
                if (ctr == 0)//To Push the wheel to last won 
                {
                    UnityEngine.Debug.Log(luckyNo + " lucky");
                    int outer = System.Convert.ToInt32(luckyNo.Substring(0, 1));
                    int mid = System.Convert.ToInt32(luckyNo.Substring(1, 1));

                            spinScriptCS0.temp = outer;

                            spinScriptCS1.temp = mid;

                    spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                    spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                }
                ctr++;
            }
           ShowSpinHistory();

            // With five seconds or less there is no time to bet, so the round starts in
            // STOP_BETTING and the UI is locked with a message.
            if (gameTime<=5)
            {                
                gameState = GameUtils.GameState.STOP_BETTING;
                DisableUI(true);
            }
            else
            {
                gameState = GameUtils.GameState.COUNTDOWN;
                EnableBettingState();
            }



            UpdateBalance(balance);
            UpdateRoomID(spinID);
            UpdateTimer(gameTime);
            UpdateInPlayChips(inplay);

            int halfLengh = spinID.Length / 2;
            string seg1 = spinID.Substring(0, halfLengh);
            string seg2 = spinID.Substring(halfLengh, spinID.Length - halfLengh);
            GameController.Instance.spinID = seg1 + string.Empty + seg2;
            UnityEngine.Debug.Log(spinID + " :spinID");
            UpdatePowerModeBeforeSpin(powerSpinMode, powerSpinValue);           
            this.balance = balance;
            UpdateBalance(balance);
            UpdateNextSpinTxt(nextSpin);

            // A balance of zero or less disables the header's password button.
            if (balance <=0)
                UIManager.Instance.EnablePasswordButton(false);

            // Starts the countdown for the received gameTime and stores the enumerator so later
            // resets can stop it.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);

            loadingPanel.SetActive(false);
            gameSpinState = GameUtils.GameSpinState.SESSION;
        }

        /// <summary>
        /// The server time replaces the locally counted seconds; the running countdown picks up the
        /// new value on its next tick.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
            gameTime = sec;
            UpdateTimer(sec);
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {

        }


        private IEnumerator waitForGame = null;
        /// <summary>
        /// Stores the power values and the new history, which is shown later by Highlight. Any
        /// earlier WaitForGameOver is stopped so only the latest result plays. SPINNING makes reset
        /// messages wait until the spin is over.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, 
            int winAmount, GameUtils.TotalWinAmount totalWinAmount, 
            List<GameUtils.SpinHistory> spinHistory, int bal,
            string gID, bool powerSpinM, int powerSpinV)
        {

            firstGame = false;
            powerSpinMode = powerSpinM;
            powerSpinValue = powerSpinV;
            UpdateSpinHistory(spinHistory);

            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }


            waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinAmount.singleWin, 
                totalWinAmount.doubleWin, totalWinAmount.tripleWin, hasWin, bal);
            StartCoroutine(waitForGame);

            gameSpinState = GameUtils.GameSpinState.SPINNING;
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {

        }


        /// <summary>
        /// Adopts the server's balance and in-play figures as they come, replacing the local ones.
        /// </summary>
        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {
            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }


        /// <summary>
        /// Each array element is an object whose first key is a seat name and whose int value is
        /// that seat's new stake, so {"47":200} sets seat 47 to 200. Remove followed by Add
        /// overwrites any existing entry.
        /// </summary>
        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
            {
                foreach (SFSObject seatChip in seatsChipsDoubeArr)
                {

                    string[] seatNo = seatChip.GetKeys();
                    string seat = seatNo[0];

                    int chip = seatChip.GetInt(seat);

                    UpdateChipsOnSeat(seat, chip);

                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, chip);
                }
            }

            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }

        /// <summary>
        /// ClearGame also empties the history slots and resets the chip, not just the stakes.
        /// </summary>
        public void UpdateClearResponse(int bal, int betInplay)
        {        
            UpdateInPlayChips(betInplay);

            balance = bal;
            UpdateBalance(balance);

            ClearGame();
        }

        public void UpdateStopResponse()
        {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {

        }
        /// <summary>
        /// Applies the reset now when the countdown is at zero or the table is in SESSION;
        /// otherwise the data is stored and applied by PopulateResetData once the spin ends. Unlike
        /// PopulateResetData, this path also redraws the balance.
        /// </summary>
        public void UpdateResetResponse(GameUtils.ResetData rData)
        {
            if (gameTimeR == 0 || gameSpinState == GameUtils.GameSpinState.SESSION)
            {
                
                if (firstGame)
                {
                    EnableBettingState();
                }
                
                if (countdownTimerCo != null) { StopCoroutine(this.countdownTimerCo); }
                countdownTimerCo = StartCountdown();

                if (seatBetDict.Count > 0)
                {
                    previousBet.Clear();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        previousBet.Add(entry.Key, entry.Value);
                    }
                }

                UpdateNextSpinTxt(rData.nextSpin);

                UpdateBalance(balance);

                UpdateRoomID(rData.gameID);

                gameTime = rData.gameTime;

                gameState = GameUtils.GameState.COUNTDOWN;
                UpdateTimer(gameTime);

                GameController.Instance.lagProcessed = false;

                UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

                UpdateTimer(gameTime);
                StopCoroutine(this.countdownTimerCo);
                StartCoroutine(this.countdownTimerCo);

                SendCurrentTimeRequest();

                if (resetData != null)
                {
                    this.resetData.hasData = false;
                }
                
                
            }
            else
            {                             
                resetData = rData;               
                resetData.hasData = true;
            }
        }

        public void UpdateHistoryResponse(string cmd, SFSObject obj)
        {
            HandleHistory(obj);
        }        
        public void UpdateBetSavedResponse( GameHistory ticketData, int balance, string ticketID,string nextSpinHis)
        {
        }

        public void UpdateClaimTicketResponse( string ticketID, int bal)
        {
        }
                 

        public void UpdateAutoClaimResponse(bool autoC)
        {
            if (autoC)
            {
                UpdateStatusMsg("AUTO CLAIM ENABLED");
            }
            else
            {
                UpdateStatusMsg("AUTO CLAIM DISABLED");
            }
        }
       


        public void UpdateClaimTodayTicketResponse(int bal)
        {
        }

        public  void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            

        }


        public void UpdateDeleteResponse(string tid, int balance)
        {
        }

        /// <summary>
        /// Each element carries "seat" and "bet". The seat's display and dictionary entry are
        /// replaced with the server's value.
        /// </summary>
        public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
        {
            if (seatsChipsArr != null && seatsChipsArr.Count > 0)
            {
                foreach (SFSObject seatChip in seatsChipsArr)
                {

                    string seat = seatChip.GetText("seat");
                    int chip = seatChip.GetInt("bet");

                    UpdateChipsOnSeat(seat, chip);

                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, chip);
                }
            }

            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);
        }
        /// <summary>
        /// A lastBet of zero or less removes the seat. A positive lastBet becomes the seat's stake
        /// and is redrawn through OnUndo, so 30 leaves the seat at 30.
        /// </summary>
        public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
        {
            balance = bal;
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);

            if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
            {
                seatBetDict.Remove(seatNo);
            }
            if (lastBet > 0)
            {
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, lastBet);
                OnUndo(seatNo, lastBet);
            }
        }

        /// <summary>
        /// Same shape as the rebet response: each "seat" gets its "bet" as the new stake.
        /// </summary>
        public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
        {
            if (bets != null && bets.Size() > 0)
            {
                foreach (SFSObject seatChip in bets)
                {
                    int chip = seatChip.GetInt("bet");
                    string seat = seatChip.GetText("seat");

                    UpdateChipsOnSeat(seat, chip);

                    seatBetDict.Remove(seat);
                    seatBetDict.Add(seat, chip);
                }
            }


            balance = bal;
            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);


        }

        /// <summary>
        /// A returned stake of 0 removes the seat, so when every seat ends at 0 the dictionary is
        /// empty and Clear, Double and Bet are disabled.
        /// </summary>
        public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
        {
            if (undobets != null && undobets.Size() > 0)
            {
                foreach (SFSObject seatChip in undobets)
                {
                    int chip = seatChip.GetInt("bet");
                    string seat = seatChip.GetText("seat");

                    UpdateChipsOnSeat(seat, chip);
                    seatBetDict.Remove(seat);
                    if (chip > 0)
                        seatBetDict.Add(seat, chip);


                }
            }


            balance = bal;

            Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);
            UpdateBalance(balance);
            UpdateInPlayChips(betInplay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
                EnablePlayButton(GameUtils.ButtonType.BET, false);
            }
        }

        public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
        {
            if (randomBets != null && randomBets.Size() > 0)
            {
                foreach (SFSObject seatChip in randomBets)
                {
                    int chip = seatChip.GetInt("bet");
                    string seat = seatChip.GetText("seat");
                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict.Remove(seat);
                        seatBetDict.Add(seat, chip);
                }
            }

            balance = bal;

            UpdateBalance(bal);
            UpdateInPlayChips(betInplay);
        }

        public void UpdatePaySlipResponse(string cmd, SFSObject obj)
        {
        }


        /// <summary>
        /// Only records whether the server holds any chips in play; the countdown reports this at
        /// three seconds.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay)
        {
            if (betInplay > 0)
            {
                betSaved = true;
            }
            else
            {
                betSaved = false;
            }

        }

        /// <summary>
        /// Passing false locks the buttons with the blockers instead of the status message. On
        /// NORMAL the current stakes are sent from here, and on PRINT they are not.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            DisableUI(false);

            switch (deviceType)
            {
                case GameUtils.GameDeviceType.PRINT:
                    break;
                case GameUtils.GameDeviceType.NORMAL:
                    SendAllBetRequest();

                    break;

            }
        }

        public void UpdateBetErrorResponse()
        {
        }

        /// <summary>
        /// The local clear refunds only while the round is in COUNTDOWN. UpdateBalance changes only
        /// the displayed figure to the server's bal, not the balance property.
        /// </summary>
        public void UpdateBetNotSavedResponse(int bal)
        {
            SendClearRequest();
            UpdateBalance(bal);
        }

        /// <summary>
        /// Stored so that each reset can stop the running countdown before starting another.
        /// </summary>
        private IEnumerator countdownTimerCo = null;

        /// <summary>
        /// Each pass waits one second, lowers gameTime and redraws it. The steps at 15, 5 and 3 run
        /// only on the tick that lands exactly on that value. At 0 the state becomes STOP_COUNTDOWN
        /// and the loop ends. For example, starting at 16, the first tick reaches 15 and plays the
        /// last-chance cue.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            
            while (gameTime > 0 &&
                (gameState == GameUtils.GameState.COUNTDOWN || gameState == GameUtils.GameState.STOP_BETTING))
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime == 15)
                {
                    AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                    UpdateStatusMsg(Constants.LAST_CHANCE);
                }


                // At five seconds betting ends: the seats are locked and wheel tweens cancelled.
                // On NORMAL the stakes go back to the balance (900 plus 100 in play gives 1000
                // with 0 in play) and the board is cleared with timeOver set.
                if (gameTime == 5)
                {
                    EnablePlay(false);
                    wheel.GetComponent<WheelJJ>().CancelTweens();
                    switch (deviceType)
                    {
                        case GameUtils.GameDeviceType.PRINT:
                            break;
                        case GameUtils.GameDeviceType.NORMAL:
                            balance = balance + inPlay;
                            seatBetDict.Clear();
                            inPlay = 0;
                            UpdateInPlayChips(inPlay);
                            UpdateBalance(balance);
                            Clear(true);
                            break;
                    }
                }

                if (gameTime <= 5)
                {
                    gameState = GameUtils.GameState.STOP_BETTING;
                }

                // Reports at three seconds whether UpdateBetResponse saw chips in play on the
                // server.
                if (gameTime == 3 && deviceType == GameUtils.GameDeviceType.NORMAL)
                {
                    if (betSaved)
                    {
                        UpdateStatusMsg(Constants.BET_ACCEPTED);
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
                    }
                }

                if (gameTime <= 0)
                {
                    gameState = GameUtils.GameState.STOP_COUNTDOWN;
                }

            }
        }

        /// <summary>
        /// Clamps at zero: 0 minus 1 leaves 0, so the countdown cannot go negative.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime = gameTime - seconds;

                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }

        }

        /// <summary>
        /// These wrappers forward to WheelJJ; note that UpdatePowerModeOnSpin takes the value
        /// before the mode, the reverse of the others.
        /// </summary>
        public void UpdatePowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelJJ>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);

        }

        public void UpdatePowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelJJ>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        public void UpdatePowerModeOnRest(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }



        public void UpdatePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
        {
            wheel.GetComponent<WheelJJ>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }

        private void EnablePlay(bool e)
        {
            foreach (ButtonJJ betBtn in betButtons)
            {
                betBtn.EnablePlay(e);
            }

            foreach (GroupButtonJJ betBtn in grpBetButtons)
            {
                betBtn.EnablePlay(e);
            }
        }       

        /// <summary>
        /// Clears every button's chips, then adds up what the dictionaries still hold for them.
        /// Through Clear the dictionaries are already empty, so the total is 0, every play button
        /// is disabled and Repeat is shown. Repeat is then re-enabled when a snapshot exists and
        /// time is not over.
        /// </summary>
        public void ClrAction(bool timeOver = false)
        {
            int betcount = 0;

            foreach (ButtonJJ btn in GameJoker.betButtons)
            {
                btn.Clear(timeOver);
                if (seatBetDict.ContainsKey(btn.seat))
                {
                    betcount += seatBetDict[btn.seat];
                }
            }

            foreach (GroupButtonJJ btn in GameJoker.grpBetButtons)
            {
                btn.clear(timeOver);
                if (groupBetDict.ContainsKey(btn.seat))
                {
                    betcount += groupBetDict[btn.seat];
                }
            }


            if (betcount <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
                EnablePlayButton(GameUtils.ButtonType.BET, false);
                EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                SwitchDoubleBtn(false);
            }
            // After time-over, Repeat and Info stay disabled even when a snapshot exists.
            if (timeOver)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            }
            else if (previousBet.Count > 0 || previousGroupBet.Count>0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                SwitchDoubleBtn(false);
            }
            if (timeOver)
            {
                EnablePlayButton(GameUtils.ButtonType.INFO, false);
            }
            else
            {
                EnablePlayButton(GameUtils.ButtonType.INFO, true);
            }
        }

        /// <summary>
        /// Locks the table: the state becomes STOP_BETTING and all play buttons are disabled.
        /// Passing true shows the no-more-play message, through UpdateMsg, with the first blocker;
        /// false turns on both blockers without that call. The info dialog is closed and the
        /// header's close button disabled.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            DisableInputFields();
            gameState = GameUtils.GameState.STOP_BETTING;
            if (notification)
                UpdateMsg();
            else
                EnableBlocker(true);

            infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();

            AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
            UpdateStatusMsg(Constants.NO_MORE_PLAY);
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.INFO, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            EnablePlayButton(GameUtils.ButtonType.BET, false);
            SwitchDoubleBtn(true);

            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
            DisablePlay(true);

            SwitchSpritePlayWin(false);
            EnableWinLabel(false);
        }

        public void DisablePlay(bool enable)
        {
            foreach (ButtonJJ betBtn in betButtons)
            {
                betBtn.ClearPlay(enable);
            }

            foreach (GroupButtonJJ betBtn in grpBetButtons)
            {
                betBtn.ClearPlay(enable);
            }


        }

        /// <summary>
        /// The dictionaries are emptied before ClrAction so its stake total comes out as 0 and the
        /// buttons end up disabled.
        /// </summary>
        public void Clear(bool timeOver = false)
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            ClrAction(timeOver);
        }

        /// <summary>
        /// Polls once per frame until the countdown reaches zero, so the wheel never spins while
        /// bets are still open. Only a win applies the balance parameter to the shared balance and
        /// shows the amount. After the spin starts, any reset stored during the wait is applied.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, int singleWin, int doubleWin, int tripleWin,
            bool hasWin, int balance)
        {
            Debug.Log("WaitForGameOver");

            while (gameTime > 0)
                yield return null;

            if (hasWin)
            {
                this.balance = balance;
                UpdateWonChips(winAmount + "");
            }
            HighlightReset();
            StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);


            if (resetData != null && resetData.hasData)
            {
                PopulateResetData();
            }

        }

        private void HighlightReset()
        {
            highlight.GetComponent<HighLightJJ>().Reset();
        }

        private IEnumerator UpdateWin(int win)
        {
            UpdateWonChips(string.Empty);
            yield return new WaitForSeconds(11f);
            UpdateWonChips(win+string.Empty);
           
        }
        

        /// <summary>
        /// Validates, then draws chip distinct seats from the chosen section, and stakes curChip on
        /// each for as long as the running total stays within balance plus the stakes already on
        /// that section, which get refunded. Example: curChip 10, four seats, balance 25, nothing
        /// staked: totals of 10 and 20 are accepted, 30 and 40 are not, and the result is PARTIAL.
        /// </summary>
        public GameUtils.RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int reqChips = 0;
            ISFSArray betArray = new SFSArray();
            int prevBet = 0;

            try
            {
                // ValidateRandBet makes its own random draw, but since each seat costs curChip,
                // only how many seats it can afford matters, and that count is the same for any
                // draw.
                ValidateRandBet(section, chip);

                List<string> sectionSlots = null;
                List<string> randomBetSeats = new List<string>();

                int scanFrom = 0;
                int scanTo = 0;
                if (section == 1)
                {
                    scanFrom = 0;
                    scanTo = section1Slots.Count;
                    sectionSlots = section1Slots;
                }
                else if (section == 2)
                {
                    scanFrom = 0;
                    scanTo = section2Slots.Count;
                    sectionSlots = section2Slots;
                }
                else if (section == 3)
                {
                    scanFrom = tripleBetTabIndex * 100;
                    scanTo = (tripleBetTabIndex + 1) * 100;
                    sectionSlots = new List<string>();
                    for (int i = scanFrom; i < scanTo; i++)
                    {
                        sectionSlots.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    scanFrom = 0;
                    scanTo = section4Slots.Count;
                    sectionSlots = new List<string>(section4Slots);
                }

                List<string> prevBetSeatList = new List<string>();
                foreach (string seatNo in sectionSlots)
                {
                    if (seatBetDict.ContainsKey(seatNo))
                    {
                        prevBet += seatBetDict[seatNo];
                        prevBetSeatList.Add(seatNo);
                    }
                }
                for (int i = 0; i < chip; i++)
                {
                    // Random.Range with int bounds excludes the upper bound, and each picked seat
                    // is removed, so one random bet never picks the same seat twice.
                    int rand = UnityEngine.Random.Range(0, (sectionSlots.Count));
                    string seatPosition = sectionSlots[rand];
                    randomBetSeats.Add(seatPosition);
                    sectionSlots.Remove(seatPosition);
                }

                foreach (string seat in randomBetSeats)
                {
                    // reqChips keeps growing for seats that are rejected, which is why the return
                    // value compares the full requested total and not just what was sent.
                    reqChips = reqChips + curChip;

                    if (reqChips <= balance + prevBet)
                    {
                        ISFSObject betObj = new SFSObject();
                        betObj.PutText("seat", seat);
                        betObj.PutInt("bet", curChip);
                        betArray.AddSFSObject(betObj);
                    }
                }
                
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, reqChips, prevBet);
            }

            catch (Exception e)
            {
                onError.Invoke(e);
            }
            if (reqChips <= balance + prevBet)
            {
                return GameUtils.RandomBet.FULL;
            }
            if (betArray.Size() > 0)
            {
                return GameUtils.RandomBet.PARTIAL;
            }
            return GameUtils.RandomBet.NONE;
        }

        /// <summary>
        /// Snapshots of the last submitted stakes, used by Repeat; SendAllBetRequest and the reset
        /// handlers refill them.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// The seat is found by name each time. A single ButtonJJ takes precedence over a
        /// GroupButtonJJ; if no active object has the name, Find returns null and the GetComponent
        /// call throws.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ singleB = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                singleB.OnUndo(chip);
            }
            else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ groupB = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                groupB.OnUndo(chip);
            }
         
        }

        /// <summary>
        /// Any stake change also hides the win label and resets its colours, so the previous
        /// round's win stops showing as soon as a new bet is drawn.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);

            if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
            {
                ButtonJJ singleB = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                singleB.ValueUpdates(chip, false);
            }
            else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
            {
                GroupButtonJJ groupB = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                groupB.ValueUpdates(chip, false);
            }
        }


        private void HandleHistory(ISFSObject dt)
        {

        }

        /// <summary>
        /// Stores the entries under positions 0 to n-1 in list order; nothing is drawn until
        /// ShowSpinHistory runs.
        /// </summary>
        private void UpdateSpinHistory(List<GameUtils.SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int ctr = 0;
            foreach (GameUtils.SpinHistory currGame in dt)
            {
                spinHistoryDict.Add(ctr, currGame);
                ctr++;
            }
        }

        private string gameTypeID()
        {
            return "JJ";
        }

        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, GameUtils.SpinHistory> currGame in spinHistoryDict)
            {
                string luckyNumber = currGame.Value.luckyNo;
                string drawTime = currGame.Value.drawTime;
                int bonus = currGame.Value.bonusSpin;
                UpdateGamePlayHistory(currGame.Key, luckyNumber, bonus, drawTime);
            }
        }

        /// <summary>
        /// Spins the outer wheel to the first digit reduced modulo 3 and the mid wheel to the
        /// second digit modulo 4, while temp keeps the raw digits. For "47", the outer wheel goes
        /// to 1, the mid wheel to 3, and temp holds 4 and 7. Both characters must be digits.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.GetComponent<WheelJJ>().CancelTweens();

            UnityEngine.Debug.Log(luckyNo + " : lucky number");
            string temp = luckyNo.Substring(0, 1);
            int outer = int.Parse(temp);
            temp = luckyNo.Substring(1, 1);
            int inner = int.Parse(temp);
            AudioManager.Instance.PlayEffects(Effects.WHEEL1);
            UpdateResult(string.Empty);
            
        
            switch (outer)
            {
                case 0:
                case 3:
                case 6:
                case 9:
                    outer = 0;
                    break;
                case 1:
                case 4:
                case 7:
                    outer = 1;
                    break;
                case 2:
                case 5:
                case 8:
                    outer = 2;
                    break;
            }                

            switch (inner)
            {
                case 0:
                case 4:
                case 8:
                    inner = 0;
                    break;
                case 1:
                case 5:
                case 9:
                    inner = 1;
                    break;
                case 2:
                case 6:
                    inner = 2;
                    break;
                case 3:
                case 7:
                    inner = 3;
                    break;
            }

            spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
                
            spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));

      

            spinScriptCS0.startRotation(outer.ToString(), 1);
           
           spinScriptCS1.startRotation(inner.ToString(), 2);

            // WheelJJ's idleAnim flag chooses which of the two centre animations plays during the
            // spin.
            if (wheel.GetComponent<WheelJJ>().idleAnim)
                wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnimIdle");
            else
                wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");

            StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Runs the reveal on a fixed timeline. At 5 s the highlight appears and the card reveal is
        /// scheduled for 3 s later. At 6 s the power mode scales and a win turns the labels green.
        /// At 8 s the frame and animation play, and HighlightWonNumber reopens betting one second
        /// after that. Since mid and inner are passed as empty strings, the concatenations equal
        /// the lucky number itself.
        /// </summary>
        IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
   
            yield return new WaitForSeconds(5);
            highlight.SetActive(true);
            ShowResultTxt(outer + mid, totalWon);
            yield return new WaitForSeconds(1);

            UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
            if (totalWon > 0)
            {
                SwitchSpritePlayWin(true);
            }
            yield return new WaitForSeconds(2);
            highlight.GetComponent<HighLightJJ>().frame.SetActive(true);

            highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
            if(totalWon > 0)
                highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
            Result.gameObject.SetActive(true);
            HighlightWonNumber(outer + mid + inner, totalWon);
            wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("wheelinneranimationidle");

            // Totals of 900 or more also throw coins.
            if (totalWon >= 900)
            {
                wheel.GetComponent<WheelJJ>().ThrowCoins();
            }
            if (totalWon > 0)
            {
                EnableScoreAnim();
            }

            EnableWinLabel(true);
            UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);
            
            ShowSpinHistory();
        }

        /// <summary>
        /// Delays the card reveal by three seconds so it coincides with the highlight frame.
        /// </summary>
        private void ShowResultTxt(string number, int totalWon)
        {
            StartCoroutine(resJJ(number));
        }

        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3);
            UpdateResult(number);
        }



        /// <summary>
        /// Walks ten history slots and empties the stored history.
        /// </summary>
        public void ClearHistory()
        {
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// StopAllCoroutines halts the countdown, the result wait and the reveal, but calls
        /// scheduled with Invoke, such as EnableBettingState and CloseWinDialog, are not coroutines
        /// and still fire.
        /// </summary>
        public void StopGame()
        {
            wheel.GetComponent<WheelJJ>().CancelTweens();
            StopAllCoroutines();
            AudioManager.Instance.Mute(true);

            gameState = GameUtils.GameState.STOP_COUNTDOWN;
        }

        /// <summary>
        /// Restores curChip to the first chip's value only; the chip highlight is not moved.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }

        public void ClearGame()
        {
            ClearHistory();
            Clear(false);
            Reset();
        }

        /// <summary>
        /// Inserts gameIDMark at the midpoint: "1234" becomes "12", then the mark, then "34", and
        /// "12345" splits as "12" and "345". Ids shorter than two characters get the mark appended.
        /// </summary>
        public void UpdateRoomID(string roomid)
        {

            if (roomid.Length >= 2)
            {
                int halfLengh = roomid.Length / 2;
                string seg1 = roomid.Substring(0, halfLengh);
                string seg2 = roomid.Substring(halfLengh, roomid.Length - halfLengh);
                roomid = seg1 + gameIDMark + seg2;
            }
            else
            {
                roomid = roomid + gameIDMark;
            }
            
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Colours the timer by the seconds left: above 15 green, 6 to 15 yellow, 5 or fewer red.
        /// Without a txtTimer, the image timer is not updated either.
        /// </summary>
        public void UpdateTimer(int sec)
        {
            if (txtTimer != null)
            {
                txtTimer.text = sec.ToString("D");
                Timer.Instance.updateImageTimer(sec, totalGameTime);
                if(sec<=15 && sec > 5)
                {
                    txtTimer.color = Color.yellow;
                }
                else if(sec <=5)
                {
                    txtTimer.color = Color.red;
                }
                else
                {
                    txtTimer.color = Color.green;
                }

            }
        }

        public void UpdateInPlayChips(int inp)
        {
            if (txtInPlay != null)
            {
                txtInPlay.text = inp.ToString();
            }
        }

        /// <summary>
        /// Only COUNTDOWN and STOP_BETTING change the message and the first blocker; any other
        /// state leaves both as they are.
        /// </summary>
        public void UpdateMsg()
        {
            
            switch (gameState)
            {
                case GameUtils.GameState.COUNTDOWN:
                    UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                    AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                    ButtonBlocker.gameObject.SetActive(false);
                    break;
                case GameUtils.GameState.STOP_BETTING:
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    ButtonBlocker.gameObject.SetActive(true);
                    break;
            }

        }

        /// <summary>
        /// Optional second blocker; EnableBlocker skips it when it is not assigned.
        /// </summary>
        [SerializeField]public Image ButtonBlocker2;
        

        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if(ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                if(ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(false);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Guards the decrement in UpdateGameTimer, the only place that takes it.
        /// </summary>
        private readonly object lock_ = new object();


        /// <summary>
        /// Reopens the table after a spin. ClrAction runs before seatBetDict is cleared, so any
        /// stakes still held are counted when it decides the button states. inPlay is zeroed first,
        /// so the refund in SendClearRequest adds nothing to the balance, and that request acts
        /// only when the state is already COUNTDOWN.
        /// </summary>
        private void EnableBettingState()
        {
            UpdateBalance(balance);
            EnablePlay(true);
            UpdateMsg();
            if (previousBet.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
            }

            inPlay = 0;
            ClrAction(false);
            seatBetDict.Clear();
            UpdateInPlayChips(inPlay);
            EnableBlocker(false);
            UpdatePowerModeOnRest(this.powerSpinMode, this.powerSpinValue);
 
            CloseWinDialog();
            SendClearRequest();

            gameSpinState = GameUtils.GameSpinState.SESSION;
        }

        /// <summary>
        /// Refunds the last chip laid on a seat or group and redraws the remaining stake. With 50
        /// on a seat and lastBet 20, the balance gains 20 and the seat shows 30; the entry stays
        /// even when it reaches 0. The seat must already be in the chosen dictionary, or
        /// KeyNotFoundException is thrown.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat,bool Group=false)
        {
            
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutText("seatno", seat);
            sfsObject.PutInt("lastbet", lastBet);
            sfsObject.PutUtfString("cmd","clrsb");

            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);


            if (lastBet > 0)
            {
                if (Group)
                {
                    int value = groupBetDict[seat];
                    Debug.Log(value + " netCHip"+ seat + " " + groupBetDict[seat]);
                    value -= lastBet;
                    groupBetDict[seat] = value;
                    OnUndo(seat, value);
                }
                else
                {
                    int value = seatBetDict[seat];
                    value -= lastBet;
                    seatBetDict[seat] = value;
                    OnUndo(seat, value);

                }
            }

        }

        /// <summary>
        /// Refunds several seats at once: each element's "bet" is taken off that seat's stake and
        /// the seat is redrawn, and the summed chips move from inPlay back to balance. Every seat
        /// named must already be in seatBetDict.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject sfsObject = new SFSObject();
            int value = 0;
            sfsObject.PutSFSArray("undobets", betArray);
            sfsObject.PutUtfString("cmd", "clrmb");

            int net = 0;
            if (betArray != null && betArray.Size() > 0)
            {
                foreach (SFSObject seatChip in betArray)
                {
                    int chip = seatChip.GetInt("bet");
                    string seat = seatChip.GetText("seat");
                    net += chip;

                   
                    value = seatBetDict[seat];
                    value -= chip;
                    seatBetDict[seat] = value;
                    OnUndo(seat, value);
                }
            }
            balance += net;
            inPlay -= net;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
                EnablePlayButton(GameUtils.ButtonType.BET, false);
            }
        }

        /// <summary>
        /// Doubles stakes in place during COUNTDOWN. The seats and then the groups are walked with
        /// a running total, and a stake qualifies only while the total fits the balance. With
        /// balance 100 and stakes 60, 50 and 10, only the 60 qualifies, because the total then
        /// reads 110 and 120. Each qualifying stake doubles unless the result would exceed 10000,
        /// and the balance pays the original stakes of those doubled.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {

            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {

                    ValidateDoubleBet();

                    SFSObject sfsObject = new SFSObject();
                    sfsObject.PutUtfString("cmd", "double");
                    int chipsRequired = 0;
                    List<string> seatsLeft = new List<string>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsRequired += entry.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsLeft.Add(entry.Key);
                        }
                    }
                    foreach(KeyValuePair<string, int> entry in groupBetDict)
                    {
                        chipsRequired += entry.Value;
                        if(chipsRequired <= balance)
                        {
                            seatsLeft.Add(entry.Key);
                        }
                    }

                    UnityEngine.Debug.Log("chipsRequired after: "  + chipsRequired);
                    int chipDouble = 0;

                    bool maxLimitError = false;

                    foreach (string seatNo in seatsLeft)
                    {
                        bool maxError = false;

                        int seatBalance = 0;
                        // A key found in neither dictionary would throw here; seatsLeft holds only
                        // keys taken from the two dictionaries.
                        if(seatBetDict.ContainsKey(seatNo))
                        {
                            seatBalance = seatBetDict[seatNo];
                        }
                        else
                        {
                            seatBalance = groupBetDict[seatNo];
                        }
                        int betValue = seatBalance * 2;

                        // A doubled seat above 10000 keeps its stake and is reported once the
                        // others are doubled and charged.
                        if(betValue > 10000)
                        {
                            maxError = true;
                        }
                        if(!maxError)
                        {
                            UpdateChipsOnSeat(seatNo, betValue);

                            if (isGroupKey(seatNo))
                                groupBetDict[seatNo] = betValue;
                            else
                                seatBetDict[seatNo] = betValue;

                            chipDouble += seatBalance;

                        }

                        else
                        {
                            maxLimitError = maxError;
                        }
                    }
                    
                    UnityEngine.Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    // The not-enough-points and max-limit messages are only informational: the
                    // affordable seats have already been doubled above, and the limit message
                    // overwrites the first when both apply.
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);

                    }

                    if(maxLimitError)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance = balance - chipDouble;
                    inPlay = inPlay + chipDouble;
                    UpdateBalance(balance);

                    UpdateInPlayChips(inPlay);
                    UpdateTotalBalanceGroup();

                }
                catch (Exception e)
                {
                    onError.Invoke(e);
                }
            }

        }

        /// <summary>
        /// Only these seven names count as group keys, so a doubled stake under any other name is
        /// written to seatBetDict.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool isGroup = false;
            switch (key)
            {
                case "AK":
                case "AQ":
                case "AJ":
                case "AH":
                case "AD":
                case "AC":
                case "AS":
                    isGroup = true;
                    break;
                default:
                    isGroup = false;
                    break;
            }
            return isGroup;

        }

        public void SendHistoryRequest()
        {


            HandleHistory(null);
        }

        /// <summary>
        /// The request goes out only while the round is in COUNTDOWN.
        /// </summary>
        public void SendPaySlipRequest()
        {
            
            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                SFSObject sfsObject = new SFSObject();
                sfsObject.PutUtfString("cmd", "paySlip");
                SFSConnect.Instance.SendExtensionRequest("paySlip", sfsObject);
            }
        }

        /// <summary>
        /// Replaces the current stakes with the last submitted ones during COUNTDOWN. Every current
        /// stake is refunded and blanked, then the snapshots are staked again. With balance 500, 40
        /// on the board and a previous total of 100, the balance goes to 540 and then 440. Group
        /// entries not in previousGroupBet stay in groupBetDict at 0.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {

            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {
                    int lastBet = 0;
                    List<string> seatList = new List<string>();
                    List<string> groupSeatList = new List<string>();
                    int prevBet = 0;
                    // ValidateRebet compares the snapshot total with the balance before the
                    // current stakes are refunded below.
                    ValidateRebet();

                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        lastBet += entry.Value;
                        seatList.Add(entry.Key);
                    }
                    
                    foreach (string seat in seatList)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }


                    groupSeatList = new List<string>();
                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        lastBet += entry.Value;
                        groupSeatList.Add(entry.Key);
                    }

                    foreach (string seat in groupSeatList)
                    {
                        groupBetDict[seat]= 0;
                        UpdateChipsOnSeat(seat, 0);
                    }

                    balance += lastBet;
                    inPlay -= lastBet;

                    seatBetDict.Clear();
                    foreach (KeyValuePair<string, int> seatBet in previousBet)
                    {
                        int chip = seatBet.Value;
                        string seat = seatBet.Key;
                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict[seat] = chip;
                        prevBet += chip;
                    }

                    foreach(KeyValuePair<string, int> grpBet in previousGroupBet)
                    {
                        int chip = grpBet.Value;
                        string seat = grpBet.Key;
                        UpdateChipsOnSeat(seat, chip);
                        groupBetDict[seat] = chip;
                        prevBet += chip;
                    }

                    balance -= prevBet;
                    inPlay += prevBet;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);
                }
                catch (Exception e)
                {
                    onError.Invoke(e);
                }
            }


        }

        /// <summary>
        /// Adds the selected chip to a seat. With 30 on the seat, curChip 10 and balance 100,
        /// validation checks 10 against 100 and 40 against 10000, then the balance becomes 90 and
        /// the seat 40.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {

            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {
                    int currentBet = curChip;
                    ValidateSingleBet(currentBet, seat, false);

                    inPlay = inPlay + currentBet;
                    balance = balance - currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    int prevBet = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet = seatBetDict[seat];
                    }

                    prevBet += currentBet;
                    seatBetDict[seat] = prevBet;

                    UpdateChipsOnSeat(seat, prevBet);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }
        }


        /// <summary>
        /// Sets a seat to an exact amount. Going from 30 to 50 validates 20, refunds 30 and charges
        /// 50, a net change of -20. Going down to 10 validates -20, which always passes the balance
        /// check, and returns 20.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {
                    // Only the difference to the seat's existing stake is validated, since the old
                    // stake is refunded: the 10000 check is made on the new stake alone.
                    ValidateSingleBet(currentBet - (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0), seat, false);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        inPlay = inPlay - seatBetDict[seat];
                        balance = balance + seatBetDict[seat];
                    }

                    inPlay = inPlay + currentBet;
                    balance = balance - currentBet;

                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    seatBetDict[seat] = currentBet;
                    UpdateChipsOnSeat(seat, currentBet);



                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// Called only when the state is COUNTDOWN; the button sound plays either way. The stake is
        /// stored under seat, but the chips are drawn on the object named GroupName, so the two
        /// names can differ.
        /// </summary>
        public void SendGroupBetRequest(string seat,string GroupName, Action<Exception> onError)
        {
           AudioManager.Instance.PlayMusic(Music.BUTTON);

            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {

                    
                    int currentBet = curChip;

                    ValidateSingleBet(curChip, seat, true);
                    inPlay = inPlay + currentBet;

                    balance = balance - currentBet;
                    UpdateBalance(balance);
                    UpdateInPlayChips(inPlay);

                    int prevBet = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        prevBet = groupBetDict[seat];
                            
                    }

                    prevBet += currentBet;

                    groupBetDict[seat] = prevBet;
                    UpdateChipsOnSeat(GroupName, prevBet);
                    
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("single Bet request" + e.ToString());
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// A row or column bet stakes curChip on every seat listed in the group button's
        /// ConnectButtons; the group's own name gets no entry in groupBetDict. Each seat also
        /// records the group and bumps the group's childBetValue, picked by the seat name's first
        /// digit for a row or its second for a column: seat "47" on a row bumps index 4. The
        /// balance pays curChip for each connected seat.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                try
                {
                    int reqChips = 0;
                    ISFSArray betArray = new SFSArray();
                    int currentBet = curChip;

                    ValidateMultiBet(section, row, tab, name);

                    GroupButtonJJ gB = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                    gB.GroupbetCount++;
                    gB.chipValueHistory.Add(curChip);
                    foreach (string seat in gB.ConnectButtons)
                    {


                        ButtonJJ bJJ = GameObject.Find(seat).GetComponent<ButtonJJ>();
                        bJJ.groupBetCount++;
                        bJJ.parentName.Add(name);
                        bJJ.lastbetGroup = row;
                        if(bJJ.lastbetGroup)
                        {
                            GameObject.Find(bJJ.parentName[bJJ.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(bJJ.name.Substring(0, 1))] += 1;

                        }
                        else
                        {
                            GameObject.Find(bJJ.parentName[bJJ.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(bJJ.name.Substring(1, 1))] += 1;

                        }
                       
                        currentBet = curChip;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            currentBet = currentBet + seatBetDict[seat];

                        }

                        UpdateChipsOnSeat(seat, currentBet);
                        seatBetDict[seat] = currentBet;
                        reqChips += curChip;
                    }
                    balance = balance - reqChips;
                    inPlay = inPlay + reqChips;
                    
                    UpdateBalance(balance);
                    
                    UpdateInPlayChips(inPlay);
           
                    UpdateTotalBalanceGroup();

                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    onError.Invoke(e);

                }
            }
        }

        /// <summary>
        /// The answer arrives in UpdateCurrentTimeResponse and overwrites gameTime.
        /// </summary>
        public void SendCurrentTimeRequest()
        {
            SFSObject sfsObject = new SFSObject();
            sfsObject.PutUtfString("cmd", "current_time");
            SFSConnect.Instance.SendExtensionRequest("current_time", sfsObject);
        }

        /// <summary>
        /// Each single seat becomes {group_id "GRP1", seats [seat], bet}. Each group becomes "GRP"
        /// plus its connected-seat count, so four seats gives "GRP4", along with all those seats
        /// and the group's stake. The request is sent even when there are no bets.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray bets = new SFSArray();
            foreach (KeyValuePair<string, int> seatBet in seatBetDict)
            {
                ISFSObject seatObj = new SFSObject();
                ISFSObject betObj = new SFSObject();
                ISFSArray seatPosArr = new SFSArray();
                betObj.PutText("group_id", "GRP1");

                seatObj.PutText("seat", seatBet.Key);
                seatPosArr.AddSFSObject(seatObj);
                betObj.PutSFSArray("seats",seatPosArr);
                betObj.PutInt("bet", seatBet.Value);
                
                bets.AddSFSObject(betObj);
            }

            if(groupBetDict.Count > 0)
            {
                foreach (KeyValuePair<string, int> seatBet in groupBetDict)
                {
                    GroupButtonJJ gB = GameObject.Find(seatBet.Key).GetComponent<GroupButtonJJ>();

                    ISFSObject betObj = new SFSObject();
                    ISFSArray seatPosArr = new SFSArray();
                    betObj.PutText("group_id", "GRP" + gB.ConnectButtons.Length);
                    foreach (string seatNum in gB.ConnectButtons)
                    {
                        ISFSObject seatObj = new SFSObject();
                        seatObj.PutText("seat", seatNum);
                        seatPosArr.AddSFSObject(seatObj);
                       
                    }
                    betObj.PutSFSArray("seats", seatPosArr);
                    betObj.PutInt("bet", seatBet.Value);

                    bets.AddSFSObject(betObj);
                }
            }

            SFSObject sfsObject = new SFSObject();
            sfsObject.PutSFSArray("bets", bets);
            sfsObject.PutUtfString("cmd", "bet");
            switch (deviceType)
            {
                case GameUtils.GameDeviceType.PRINT:
                    // On PRINT, only the single-seat stakes are copied into previousBet, entry by
                    // entry, and Repeat is offered at once.
                    if (seatBetDict.Count > 0)
                    {
                        EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                        SwitchDoubleBtn(false);
                        EnablePlayButton(GameUtils.ButtonType.BET, false);
                        previousBet.Clear();
                        foreach (KeyValuePair<string, int> entry in seatBetDict)
                        {
                            previousBet.Add(entry.Key, entry.Value);
                        }
                    }
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", sfsObject);
                    break;

                case GameUtils.GameDeviceType.NORMAL:
                    // The 5-second tick empties the board, so Repeat's snapshot is taken here.
                    if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
                    {
                        // New dictionaries are made as copies, so the Clear at the 5-second tick,
                        // which empties seatBetDict and groupBetDict, leaves the snapshot intact.
                        previousBet = new Dictionary<string, int>(seatBetDict);
                        previousGroupBet = new Dictionary<string, int>(groupBetDict);
                    }
                    SFSConnect.Instance.SendExtensionRequest("bet", sfsObject);
                    break;

            }

        }



        /// <summary>
        /// Acts only in COUNTDOWN. With betClr, the stakes count as submitted and inPlay is simply
        /// zeroed; otherwise they are refunded, so balance 400 with 100 in play becomes 500. Both
        /// paths then empty the board through Clear.
        /// </summary>
        public void SendClearRequest(bool betClr=false)
        {
            if (gameState == GameUtils.GameState.COUNTDOWN)
            {

                SFSObject sfsObject = new SFSObject();
                sfsObject.PutUtfString("cmd", "clear");

                if (betClr)
                {
                    inPlay = 0;
                    UpdateInPlayChips(inPlay);
                    UpdateBalance(balance);
                    ClearGroupButtonValue();
                }
                else
                {
                    balance = balance + inPlay;
                    inPlay = 0;
                    UpdateInPlayChips(inPlay);
                    UpdateBalance(balance);
                    ClearGroupButtonValue();
                }

                Clear(false);
            }
        }

        /// <summary>
        /// prevRandBets, the stakes already on the section, is refunded before the new stakes are
        /// charged. Each new stake is checked against the limit picked by its seat name's length,
        /// so a 20-chip bet on "47" must not exceed doubleBetLimit. Seats over the limit are
        /// skipped, and one message reports it after the rest are charged.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (gameState == GameUtils.GameState.COUNTDOWN)
            {
                // The section's old stakes are removed only when the new array has entries;
                // otherwise those seats keep their display and dictionary entries.
                if (betArray.Size() > 0)
                    foreach (string seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                SFSObject sfsObject = new SFSObject();
                sfsObject.PutSFSArray("bets", betArray);
                sfsObject.PutInt("section", section);
                sfsObject.PutInt("tab_index", tripleBetTabIndex);
                sfsObject.PutUtfString("cmd", "randomBet");



                balance = balance + prevRandBets;
                inPlay = inPlay - prevRandBets;
                int chipRandom = 0;
                bool maxError = false;
                if (betArray != null && betArray.Size() > 0)
                {
                    foreach (SFSObject seatChip in betArray)
                    {
                        bool hasLimitError = false;
                        int chip = seatChip.GetInt("bet");
                        string seat = seatChip.GetText("seat");

                        switch(seat.Length)
                        {
                            case 1:
                                if(chip > singleBetLimit)
                                {
                                    hasLimitError = true;
                                }
                                break;
                            case 2:
                                if (chip > doubleBetLimit)
                                {
                                    hasLimitError = true;
                                }
                                break;
                            case 3:
                                if (chip > tripleBetLimit)
                                {
                                    hasLimitError = true;
                                }
                                break;
                        }

                        if (!hasLimitError)
                        {
                            seatBetDict[seat] = chip;
                            UpdateChipsOnSeat(seat, chip);
                            chipRandom += chip;
                        }
                        else
                        {
                            maxError = hasLimitError;
                        }
                      

                    }
                }

                balance = balance - chipRandom;
                inPlay = inPlay + chipRandom;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                if(maxError)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Rules: the new chips may not exceed the balance, and the seat's (with groupB, the
        /// group's) existing stake plus the new chips may not exceed 10000. Example: 9990 already
        /// on the seat plus 20 throws MaxLimitReachedException.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat , bool groupB=false)
        {
            int totalBet = bet;
            if (totalBet > balance)
            {
                throw new NotEnoughCoinsException();
            }
            
            // groupB selects groupBetDict, so a seat and a group under the same key are capped
            // separately.
            Dictionary<string, int> betDict = groupB ? groupBetDict : seatBetDict;
            if (betDict.ContainsKey(seat))
            {
                totalBet = totalBet + betDict[seat];
            }

            if(totalBet > 10000)
            {
                throw new MaxLimitReachedException();
            }
        }

        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int needChip = curChip * 5;

            if(needChip > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> btns = new List<string>();
            btns.Clear();
            for (int i = 0; i < 10; i++)
            {
                string seat = null;
                if (name == "E")
                {
                    seat = i.ToString();
                    btns.Add(seat);
                }
                else
                {
                    seat = i.ToString();
                    btns.Add(seat);
                }
            }
            foreach (string seat in btns)
            {
                int chip = curChip;

                try
                {
                    ValidateSingleBet(chip, seat);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Checks a row or column of seats derived from tab. A row needs 3 × curChip within the
        /// balance and checks seats "0tab", "1tab" and "2tab"; tab 2 gives "02", "12" and "22". A
        /// column needs 4 × curChip and checks "tab0" to "tab3". Each seat must also stay within
        /// the 10000 cap after adding curChip.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int chipValue = curChip;
            int needChip = (curChip) * 10;

            string seatR = null;
            if (row)
            {
                for (int i = 0; i < 3; i++)
                {
                    needChip = (curChip) * 3;
                    if (needChip > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }

                    seatR = i + string.Empty + tab;

                    try
                    {
                        ValidateSingleBet(chipValue, seatR);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(e.ToString());
                        throw e;
                    }
                }

            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    needChip = (curChip) * 4;
                    if (needChip > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }

                    seatR = tab + string.Empty + i;

                    try
                    {
                        ValidateSingleBet(chipValue, seatR);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(e.ToString());
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// Throws only when not even one of the drawn seats is affordable. With curChip 10 and
        /// nothing staked in the section, balance 5 affords 0 seats and throws, while balance 15
        /// affords 1 seat and passes, which then returns PARTIAL.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sectionSlots = null;
            List<string> randomBetSeats = new List<string>();

            int scanFrom = 0;
            int scanTo = 0;
            if (section == 1)
            {
                scanFrom = 0;
                scanTo = section1Slots.Count;
                sectionSlots = section1Slots;
            }
            else if (section == 2)
            {
                scanFrom = 0;
                scanTo = section2Slots.Count;
                sectionSlots = section2Slots;
            }
            else if (section == 3)
            {
                scanFrom = tripleBetTabIndex * 100;
                scanTo = (tripleBetTabIndex + 1) * 100;
                sectionSlots = new List<string>();
                for (int i = scanFrom; i < scanTo; i++)
                {
                    sectionSlots.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                scanFrom = 0;
                scanTo = section4Slots.Count;
                sectionSlots = new List<string>(section4Slots);
            }

            int prevBetTotal = 0;
            foreach (string seatNo in sectionSlots)
            {
                if (seatBetDict.ContainsKey(seatNo))
                {
                    prevBetTotal += seatBetDict[seatNo];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int rand = UnityEngine.Random.Range(0, (sectionSlots.Count));
                string seatPosition = sectionSlots[rand];
                randomBetSeats.Add(seatPosition);
                sectionSlots.Remove(seatPosition);
            }

            //the condition that only checks if user has really enough chips
            //to bet
            int bets = 0;
            int chipBalanceCounter = 0;
            foreach (string seat in randomBetSeats)
            {
                bets = bets + curChip;

                if (bets <= balance + prevBetTotal)
                {
                    chipBalanceCounter++;
                }


            }

            if (chipBalanceCounter <= 0)
            {
                throw new NotEnoughCoinsException();
            }


        }

        /// <summary>
        /// Uses the same running total as SendDoubleRequest. With balance 20 and stakes of 30 and
        /// then 10, the total reads 30 and then 40, so nothing qualifies and it throws, even though
        /// the 10 alone would fit.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> seatsLeft = new List<string>();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                {
                    seatsLeft.Add(entry.Key);
                }
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                {
                    seatsLeft.Add(entry.Key);
                }
            }

            if (seatsLeft.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Only the snapshot total is compared with the balance as it stands: with balance 50 and a
        /// previous total of 80, it throws.
        /// </summary>
        public void ValidateRebet()
        {
            int currentChipsRequired = 0;
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                currentChipsRequired += entry.Value;
                
            }

            int previousBetChipsRequired = 0;
            foreach (KeyValuePair<string, int> seatBet in previousBet)
            {
                previousBetChipsRequired += seatBet.Value;
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                currentChipsRequired += entry.Value;

            }

            foreach (KeyValuePair<string, int> grBet in previousGroupBet)
            {
                previousBetChipsRequired += grBet.Value;
            }
            if (previousBetChipsRequired > balance)
            {
                throw new NotEnoughCoinsException();
            }
        }
    }

}
