/*
 * Runs the client side of a timed roulette round: it takes server responses for init, result and
 * reset, keeps the player's stakes locally in seatBetDict (single numbers) and groupBetDict (group
 * buttons), and moves the shared balance and in-play totals on each tap before anything reaches
 * the server. StartCountdown lowers gameTime once a second and closes betting at 10 seconds and
 * again at 5. UpdateStopBettingResponse then locks the UI and sends every stake in one "bet"
 * request. A lucky-number response waits in WaitForGameOver until gameTime reaches 0;
 * StartWheelRotation, Highlight and Res then play the spin, reveal the number, place the win
 * marker and refresh history on fixed delays. On reset the current stakes are copied into
 * previousBet and previousGroupBet for the repeat button, the table is cleared and a new countdown
 * starts. Init must run before any response or bet call, because it creates the four dictionaries.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using static Aptitude.Utils;
using GameUtils;
using Aptitude;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

namespace RT1
{
    public class GameR : MonoBehaviour, GameCentre
    {
        #region SerializedClasses
        /// <summary>
        /// Picked in Res by powerSpinValue minus one, with a value of 0 also taking the first
        /// sprite, so it needs as many entries as the largest power value the server sends.
        /// </summary>
        public Sprite[] powerSpinImages;
        public Image powerspinImage;

        /// <summary>
        /// Indexed in ShowResultTxt by the parsed result, where "00" has already become "37", so
        /// entries 0 to 37 are read and the array needs at least 38 sprites.
        /// </summary>
        public Sprite[] winImages;

        public Sprite[] selectChipsSprites;
        public Image winNumberI;
        
        public Text version;
        /// <summary>
        /// Indexed in Res by the result number (0 to 37, with 37 standing for "00") to place the
        /// win marker, and walked by Clear to wipe each button's chips, so element order must
        /// follow the numbers.
        /// </summary>
        public Button[] BetButtons;
        /// <summary>
        /// Init selects element 0 and Reset copies element 0's chip value into curChip, so the
        /// first entry is the default chip.
        /// </summary>
        public BetChipRT[] selectedChip;
        public GameObject betChipPrefab;
        public Text txtRoomID;
        public Text TimerTxt;
        public Text txtMsg;
        public Text txtInPlay;
        public Text Result;
        public Text balanceTxt;
        public Text splitIndicator;
        [Header("Bet Button Container")]
        public Transform buttonContainer;
        public Transform leftButtonContainer;
        public Transform midButtonContainer;
        public Transform rightButtonContainer;
        [Space]
        public Button clearBtn;
        public Button repeatBtn;
        public Button betButton;
        public Button doubleBtn;
        public Button infoBtn;
        public Button refreshBtn;
        public Button exitBtn;
        public Button muteBtn;
        public Button takeBtn;
        public Sprite muteEnabled;
        public Sprite muteDisabled;
        /// <summary>
        /// Moved by SetChipHighLightPos under the parent of whichever chip is picked.
        /// </summary>
        public Transform chipHightLight;
        public bool MuteB;
        /// <summary>
        /// One text per history slot; UpdateGamePlayHistory drops any history index at or past this
        /// length, so the array size caps how many past results are shown.
        /// </summary>
        public Text[] gamePlayHis;
        public Image TimerImage;
        public Image TimerAnimImage;
        public WheelR1 wheel;
        public InfoPanel infoPanel;
        /// <summary>
        /// Hidden at init, on reset and whenever the round clears; Res parks it over the winning
        /// bet button once the win tray has slid in.
        /// </summary>
        public GameObject winMarker;
        public GameObject instructionPanel;
        /// <summary>
        /// Covers the betting buttons while betting is closed; UpdateMsg and EnableBlocker are the
        /// only switches for it.
        /// </summary>
        public Image ButtonBlocker;
        public Text winNameText;
        public Text winText;

        public float GameTimer = 0f;

        public GameObject spinWheelCtrl;
        [HideInInspector]
        public  SpinWheelnew spinScriptCS;


        public WindialogR winDialog;
        public GameObject balAnimPanel;
        #endregion
        #region GameOptions
        /// <summary>
        /// Gate for every local bet action: SendBetRequest, SendGroupBetRequest, SendClearRequest,
        /// SendDoubleRequest, SendRebetRequest and SendRandomBetRequest do nothing while it is
        /// false. It turns true on init with more than 5 seconds left and on reset, and false at 10
        /// and at 5 seconds in the countdown and in DisableUI.
        /// </summary>
        bool playstatus = false;
        /// <summary>
        /// StartCountdown loops only while this is true; StopGame and the countdown reaching 0 set
        /// it false, and a reset response sets it true again.
        /// </summary>
        bool gameStarted = false;
        /// <summary>
        /// Used with blackButtonID to pick the colour of history entries and the result text, and
        /// the sound in Res; a number found in neither list is only coloured when it is "0" or
        /// "00".
        /// </summary>
        public string[] redButtonID = { "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" };
        public string[] blackButtonID = { "2", "4", "6", "8", "10", "11", "13", "15", "17", "20", "22", "24", "26", "28", "29", "31", "33", "35" };
        public string[] greenButtonID = { "0", "00" };
        #endregion
        #region History
        /// <summary>
        /// Keyed by the position in the server's history list, and that key is also the gamePlayHis
        /// slot UpdateGamePlayHistory writes, so entry 0 fills the first text.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        #endregion

        #region Utility
        private string rules;
        /// <summary>
        /// Read only in SendRandomBetRequest, where the seat string's length (1, 2 or 3 characters)
        /// decides which limit a random stake is checked against.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;
        /// <summary>
        /// Held so a reset response can stop the countdown still running before it starts a new
        /// one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        public float SpinTime = 15;
        public string websiteUrl = "http://prizes.example";
        /// <summary>
        /// Returns null when no Result text is assigned rather than throwing.
        /// </summary>
        public Transform GetResult() {
            Transform retTransform = null;
            if (Result)
            {
                retTransform = Result.transform;
            }
            return retTransform;
        }
        public bool startG {
            get;
            set;
        }

        #endregion

        #region Buttons
        /// <summary>
        /// Seat names for the six random-bet sections, filled once in Start; GenRandomBet and
        /// ValidateRandBet copy from them and draw seats at random.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        #endregion

        #region MonoUnityMethods
        /// <summary>
        /// Unity calls Start before the first frame, so the slot lists are full before any random
        /// bet can be drawn; each Init method appends, so a second call would double the lists.
        /// </summary>
        void Start() {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
        }
        #endregion
        #region MonoHandlerMenthods
        /// <summary>
        /// Creates the four bet dictionaries that every response handler and bet request reads,
        /// then hooks the action buttons and puts the panels, ball and win dialog into their idle
        /// state.
        /// </summary>
        public void Init(string rName) {
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            DisableStartAnimPanel();

            inPlay = 0;

            seatBetDict.Clear();
            groupBetDict.Clear();
            winMarker.SetActive(false);
            version.text = "V " + Application.version;
            clearBtn.onClick.AddListener(ClearBtnPressed);
            repeatBtn.onClick.AddListener(RepeatBtnpressed);
            doubleBtn.onClick.AddListener(DoubleBtnPressed);
            infoBtn.onClick.AddListener(InfoBtnPressed);
            refreshBtn.onClick.AddListener(RefreshBtnPressed);
            muteBtn.onClick.AddListener(MutebtnPressed);
            // Selects the first chip so a chip is active before the player chooses one.
            selectedChip[0].SelectChip(selectedChip[0].chips);
            // Repeat, double and clear stay disabled until there is something to repeat, double or
            // clear.
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REPEAT, false);

            // Alpha 0 makes the power-spin image invisible; Res gives it full alpha only when
            // power mode is on.
            powerspinImage.color = new Color(255, 255, 255, 0);
            MuteB = true;
            spinScriptCS = spinWheelCtrl.GetComponent<SpinWheelnew>();
            EnableWinLabel(false);
            infoPanel.EnablePanel(false);
            // The ball stays hidden until the wheel spin shows it.
            wheel.GetComponent<WheelR1>().ball.gameObject.SetActive(false);
            winDialog.gameObject.SetActive(false);
        }

        public void OpenUrl() {
            Application.OpenURL(websiteUrl);
        }


        /// <summary>
        /// Refunds the whole in-play amount through SendClearRequest, which acts only while betting
        /// is open, then disables the clear button.
        /// </summary>
        public void ClearBtnPressed() {
            SendClearRequest();
            EnablePlayButton(ButtonType.CLEAR, false);

        }

        public void RefreshBtnPressed() {
        }

        public void SplitIndicatorTxtUpdate(string data) {
            splitIndicator.text = data;
        }


        public void InfoBtnPressed() {

            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed();
        }

        /// <summary>
        /// Invoke calls by method name, so DisableTimerBlink must keep that exact name; UpdateTimer
        /// triggers the blink when the count hits 25, and the image hides again 25 seconds later.
        /// </summary>
        public void EnableTimerBlink() {
            TimerAnimImage.gameObject.SetActive(true);
            Invoke("DisableTimerBlink", 25f);
        }

        public void DisableTimerBlink() {
            TimerAnimImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// OnError maps any validation failure to the not-enough-points message.
        /// </summary>
        public void RepeatBtnpressed() {

            SendRebetRequest(OnError);

        }

        public void DoubleBtnPressed() {
            SendDoubleRequest(OnError);
        }

        /// <summary>
        /// MuteB starts true in Init, so the first press shows the disabled sprite and "Sound Off"
        /// while the header toggles the sound; the label is the button's first child Text.
        /// </summary>
        public void MutebtnPressed() {
            UIManager.Instance.header.GetComponent<Header>().Mute();
            MuteB = !MuteB;

            if (MuteB) {
                muteBtn.GetComponent<Image>().sprite = muteEnabled;
                muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound On";
            } else {
                muteBtn.GetComponent<Image>().sprite = muteDisabled;
                muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound Off";
            }

        }
        public void UpdateResult(string data) {
            Result.text = data;
        }
        /// <summary>
        /// Any ButtonType other than the four handled cases leaves every button as it is.
        /// </summary>
        public void EnablePlayButton(GameUtils.ButtonType buttonType, bool enable) {
            switch (buttonType) {
                case ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    repeatBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
            }
        }

        /// <summary>
        /// The exception is not inspected, so a max-limit failure passed here also shows the
        /// not-enough-points message.
        /// </summary>
        private void OnError(System.Exception obj) {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }

        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int tripleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }

        /// <summary>
        /// Looks the winning number up as a scene object by name, stores totalWin and writes it to
        /// winText; a total of 0 or less blanks the text.
        /// </summary>
        public void HighLightWonNumber(string number, int totalWin, int s, int d, int t) {
            totalBetWinChips = 0;
            GameObject numberChild = GameObject.Find(number).gameObject;

            totalBetWinChips = totalWin;

            if (totalBetWinChips > 0) {
                winText.text = totalBetWinChips.ToString();
            } else {
                winText.text = string.Empty;
            }
        }

        /// <summary>
        /// Plays the balance animation and hides the panel 1.25 seconds later through a by-name
        /// Invoke.
        /// </summary>
        private void ShowStartAnimPanel() {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }

        /// <summary>
        /// The Unity object check skips the call when the panel is unassigned or destroyed, since
        /// Init calls this before the scene may be complete.
        /// </summary>
        private void DisableStartAnimPanel() {
            if (balAnimPanel) {
                balAnimPanel.SetActive(false);
            }
        }


        /// <summary>
        /// Maps how many numbers a bet covers to its payout multiple: 1 number pays 35, a 2-number
        /// split 17, 3 numbers 11, 4 numbers 8, 5 numbers 6, 6 numbers 5, 12 numbers 2 and 18
        /// numbers 1. Any other count returns 0.
        /// </summary>
        private int winPrizes(int length) {
            int win = 0;

            switch (length) {
                case 1:
                    win = 35;
                    break;
                case 2:
                    win = 17;
                    break;
                case 3:
                    win = 11;
                    break;
                case 4:
                    win = 8;
                    break;
                case 5:
                    win = 6;
                    break;
                case 6:
                    win = 5;
                    break;
                case 12:
                    win = 2;
                    break;
                case 18:
                    win = 1;
                    break;
                default:
                    break;
            }

            return win;
        }

        /// <summary>
        /// Server results use "37" for "00", so the value is converted before the colour lookup.
        /// Black numbers get yellow left-aligned text, red ones red right-aligned, "0" and "00"
        /// green centred; for example "5" is red and right-aligned. Anything in none of the lists
        /// keeps the slot's earlier colour.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, string time = "") {
            if (data == "37")
                data = "00";

            // Drops history past the number of slots rather than indexing out of range.
            if (index >= gamePlayHis.Length)
                return;

            for (int i = 0; i < blackButtonID.Length; i++) {
                if (data == blackButtonID[i]) {
                    gamePlayHis[index].color = Color.yellow;
                    gamePlayHis[index].alignment = TextAnchor.MiddleLeft;
                }
            }
            for (int i = 0; i < redButtonID.Length; i++) {
                if (data == redButtonID[i]) {
                    gamePlayHis[index].color = Color.red;
                    gamePlayHis[index].alignment = TextAnchor.MiddleRight;
                }
            }
            if (data == "0" || data == "00") {
                gamePlayHis[index].color = Color.green;
                gamePlayHis[index].alignment = TextAnchor.MiddleCenter;
            }

            if (index < gamePlayHis.Length) {
                gamePlayHis[index].text = data;
            }
        }

        /// <summary>
        /// GetKeyDown is true only on the frame Escape is pressed, so Quit runs once per press.
        /// </summary>
        private void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Quit();
            }
        }
        #endregion
        #region GameHandlers
        /// <summary>
        /// Only refreshes the balance text and the UIManager copy; the balance value itself lives
        /// in GameController and is set through the balance property.
        /// </summary>
        public void UpdateBalance(int data) {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        public void EnableWinLabel(bool enable) {
            winText.enabled = enable;
            winNameText.enabled = enable;
        }

        /// <summary>
        /// Fills the timer image by (60 - progress) / 60, so 15 seconds left gives 0.75 and 0
        /// seconds gives a full ring; counts above 60 give a negative amount, which the Image
        /// clamps to empty.
        /// </summary>
        public void TimerProgress(int progress) {
            float raiseTimer = 60f - progress;
            TimerImage.fillAmount = (raiseTimer / 60f);
        }

        public void CloseWinDialog() {
        }

        public void CancelTweens()
        {
        }

        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            
        }

        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            
        }

        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            
        }

        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            
        }

        /// <summary>
        /// Each message reopens the instruction panel, which closes itself 3 seconds after the
        /// latest message.
        /// </summary>
        public void UpdateStatusMsg(string data) {
            txtMsg.text = data;
            ShowInstructionPanel();

        }

        /// <summary>
        /// Each call cancels the pending hide and queues its own, so every message stays 3 seconds.
        /// </summary>
        private void ShowInstructionPanel() {
            instructionPanel.SetActive(true);
            CancelInvoke("hideIns");
            Invoke("hideIns", 3f);
        }

        private void hideIns() {
            instructionPanel.SetActive(false);
        }
        /// <summary>
        /// Closing goes through the header, which handles leaving the game.
        /// </summary>
        private void Quit() {

            UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
        }
        /// <summary>
        /// Shows the win dialog with the amount and hides it 3 seconds later by a named Invoke.
        /// </summary>
        public void ShowWindialog(string win) {
            winDialog.gameObject.SetActive(true);
            winDialog.SetWinAmount(win);
            Invoke("DisableWinD", 3f);
        }

        private void DisableWinD() {
            winDialog.gameObject.SetActive(false);
        }

        public void UpdateWonChips(string chips) {
            winText.text = chips;
        }

        /// <summary>
        /// Parenting the highlight to the chip's parent lets it copy the chip's local position
        /// directly, placed 4.3 units below the chip.
        /// </summary>
        public void SetChipHighLightPos(Transform chip) {
            chipHightLight.SetParent(chip.parent);
            chipHightLight.localPosition = new Vector3(chip.localPosition.x, chip.localPosition.y - 4.3f, 0);
        }


        public void UpdatePlayForChips(int chips) {
            txtInPlay.text = chips.ToString();
        }

        /// <summary>
        /// Splits the ID at its midpoint and joins the halves with an empty string, so "AB12"
        /// becomes "AB" + "" + "12", the same text; IDs shorter than 2 characters are shown as they
        /// are.
        /// </summary>
        public void UpdateRoomID(string roomid) {

            if (roomid.Length >= 2) {
                int mid = roomid.Length / 2;
                string left = roomid.Substring(0, mid);
                string right = roomid.Substring(mid, roomid.Length - mid);
                roomid = left + string.Empty + right;
            } else {
                roomid = roomid + string.Empty;
            }

            txtRoomID.text = roomid;
        }

        /// <summary>
        /// With hide set nothing changes. Otherwise it starts the blink at exactly 25 seconds and
        /// updates the text and the fill ring; "D" prints the plain integer.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false) {
            if (!hide) {
                if (sec == 25) {
                    EnableTimerBlink();
                }

                TimerTxt.text = sec.ToString("D");
                TimerProgress(sec);
            }
        }

        /// <summary>
        /// True opens betting: status message, place-bets sound and the blocker hidden. False shows
        /// the no-more-plays message and raises the blocker so no bet buttons can be pressed.
        /// </summary>
        public void UpdateMsg(bool flag) {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg((flag == true) ? Constants.PLACE_YOUR_PLAYS : Constants.NO_MORE_PLAYS);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
            }
            else
            {
                ButtonBlocker.gameObject.SetActive(false);
            }
        }
        #endregion
        /// <summary>
        /// Reads and writes GameController's balance, so every local deduction or refund here
        /// changes the shared value that other screens see.
        /// </summary>
        public int balance {
            get {
                return GameController.Instance.balance;
            }

            set {
                GameController.Instance.balance = value;
            }

        }
        public int gameTime {
            get;
            set;
        }
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Chooses which block of 100 seats in section 3 random and row or column bets use: tab 2
        /// covers "200" to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Stakes on single numbers keyed by seat name; each value is the seat's total stake, not
        /// the last chip.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// Stakes on group buttons keyed by the group button's name, which SendAllBetRequest uses
        /// to find its ButtonConnecter.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }

        /// <summary>
        /// Copy of last round's single stakes taken at reset, replayed by SendRebetRequest.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }

        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// Chips committed this round; every bet path changes it together with balance in the
        /// opposite direction.
        /// </summary>
        public int inPlay { get; set; }
        /// <summary>
        /// Set from the lucky response when the power value is above 1, and read by Res to show the
        /// power-spin image.
        /// </summary>
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        #region InitRelatedResponses

        /// <summary>
        /// Applies the server's init state. gameTime is reduced by the request latency before the
        /// countdown starts from it. TimeSpan.Seconds is the seconds component (0–59), so a
        /// 65-second gap subtracts 5.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules,
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,
            List<GameUtils.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {

            this.gameStarted = gameStarted;

            this.gameTime = gameTime;

            // Timestamps the response so the time spent since the request was sent can be taken
            // off the server's countdown.
            GameController.Instance.responceTime = System.DateTime.Now;
            TimeSpan timeDiff = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            // A round that has already ended (0 or less) is left as sent, so the latency
            // subtraction cannot push the timer below 0 from here.
            if (gameTime > 0) {
                gameTime -= timeDiff.Seconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");
            string newestHist = string.Empty;
            int newestIndx = 0;
            seatBetDict.Clear();
            groupBetDict.Clear();
            // The whole local state is rebuilt from the server, so stakes and history from a
            // previous session are dropped first.
            spinHistoryDict.Clear();
            previousBet.Clear();
            previousGroupBet.Clear();
            int i = 0;
            newestIndx = 0;
            // Positions become dictionary keys 0, 1, 2… in list order, matching the gamePlayHis
            // slots.
            foreach (GameUtils.SpinHistory spinHis in spinHistory)
            {
                if (i == 0)
                {
                    newestHist = spinHis.luckyNo;
                }
                spinHistoryDict.Add(i, spinHis);
                i++;
            }
            ShowSpinHistory();
            // With 5 seconds or less left the player joins too late to bet: DisableUI sets
            // playstatus false, shows the no-more-plays message and raises the blocker.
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
            UpdateTimer(gameTime, false);
            UpdatePlayForChips(inplay);
            // Sends playstatus to the message panel, which also shows or hides the blocker to
            // match.
            UpdateMsg(playstatus);
            
            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;

            this.powerSpinMode = powerSpinMode;
            // Outside power mode the multiplier is forced to 1, so later code that reads
            // powerSpinValue sees no boost.
            if (powerSpinMode)
            {
                this.powerSpinValue = powerSpinValue;
            }
            else
            {
                // The chained assignment also sets the parameter, so the log and
                // ShowPowerModeBeforeSpin below receive 1 as well.
                this.powerSpinValue = powerSpinValue = 1;
            }
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            // Stores the server balance in GameController before the display refresh, so the text
            // and the shared value agree.
            this.balance = balance;
            UpdateBalance(balance);

            // The countdown runs from the adjusted gameTime; it stops at once if gameStarted came
            // in false.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        

        public void UpdateCurrentTimeResponse(int sec) {
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) {
        }

        /// <summary>
        /// Takes the round result, sets power mode from the value (above 1 means on), stores the
        /// new history and queues the result animation to play once the local countdown ends.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin,
      int betAmount, int winAmount, GameUtils.TotalWinAmount TWA, List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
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
            // Stops a result still waiting from an earlier call so only the latest result
            // animates.
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine(waitForGame);
        }
        /// <summary>
        /// Handle of the pending WaitForGameOver coroutine, kept so a newer result can cancel it.
        /// </summary>
        IEnumerator waitForGame;
        public void UpdateCheckNetworkResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {
        }

        public void UpdateStopResponse() {
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue) {
        }

        /// <summary>
        /// Starts a new round. The current stakes are copied into the previous-bet dictionaries
        /// before Clear wipes them, so the repeat button can replay them; then the table is
        /// cleared, the new game ID and time are shown and a fresh countdown begins.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            // Stops the old countdown before a new one replaces the handle, or two loops would
            // both lower gameTime.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);

            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);

            inPlay = 0;
            // Cleared first because Dictionary.Add throws on a key that is already present;
            // without this the copy would fail for any seat bet in two rounds.
            previousBet.Clear();
            previousGroupBet.Clear();
            winMarker.SetActive(false);

            // Repeat is enabled only when the ending round had stakes, since there is nothing to
            // replay otherwise.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> bet in seatBetDict)
                {
                    previousBet.Add(bet.Key, bet.Value);
                }
            }
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> gbet in groupBetDict)
                {
                    previousGroupBet.Add(gbet.Key, gbet.Value);
                }
            }
            playstatus = true;
            startG = true;
            // Clear wipes seatBetDict and groupBetDict, which is why the snapshot above must come
            // first.
            Clear();
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            clrAction();

            winMarker.SetActive(false);
            UpdateRoomID(rData.gameID);
            // StartCountdown only loops while gameStarted is true and gameTime is positive, so
            // both are set before the coroutine starts.
            gameStarted = true;

            gameTime = rData.gameTime;

            // Resets GameController's lag flag for the new round.
            GameController.Instance.lagProcessed = false;
            UIManager.Instance.header.EnableCloseGameBtn(true);
            seatBetDict.Clear();
            groupBetDict.Clear();

            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            UpdateTimer(gameTime, false);

            // playstatus is already true and inPlay already 0, so this adds nothing to the balance
            // and repeats the table clear.
            SendClearRequest();
            // The enumerator made above has not run yet; stopping it is harmless and it then
            // starts with the new gameTime.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        #endregion
        #region NULL Response
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis) {
        }

        public void UpdateClaimTicketResponse(string ticketID, int bal) {
        }

        public void UpdateAutoClaimResponse(bool autoC) {
        }
        public void UpdateClaimTodayTicketResponse(int bal) {
        }

        public void UpdateNotClaimedResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {
        }

        public void UpdateDeleteResponse(string tid, int balance) {
        }
        /// <summary>
        /// Only logs the server's balance and in-play figures; the local values are not replaced.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay) {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse() { }
        #endregion
        /// <summary>
        /// Locks the UI with the blocker but no message (DisableUI with false), which also sets
        /// playstatus false, then sends every stake in one request; playstatus turns false first so
        /// no tap can add a stake that misses the send.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            DisableUI(false);
            SendAllBetRequest();
        }
        #region BetRelatedResponses

        public void UpdateBetNotSavedResponse(int bal) {
        }

        public void UpdateClearResponse(int bal, int betInplay) {
        }

        public void UpdateBettingResponse(Sfs2X.Entities.Data.ISFSObject dt, int bal, int betInplay) {
        }

        public void UpdateDoubleResponse(int bal, int betInplay, Sfs2X.Entities.Data.ISFSArray seatsChipsDoubeArr) {
        }
        #endregion
        #region TransferAdjustResponses
        public void UpdateTransferPointResponse(int tPoint) {
        }

        public void UpdateAdjustPointResponse(int aPoint) {
        }
        #endregion

        /// <summary>
        /// Waits one second, lowers gameTime by 1 and redraws the timer on each pass. At exactly 10
        /// it closes betting, stops the idle wheel spin, plays the no-more-bets sound and shows the
        /// message; from 5 down playstatus stays false; at 0 the loop ends. Starting at 12, the
        /// close happens after 2 seconds and the loop ends after 12.
        /// </summary>
        public IEnumerator StartCountdown() {
            while (gameTime > 0 && gameStarted == true) {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1);
                UpdateTimer(gameTime, false);
                // Only the exact value 10 passes this test, so the close runs once per countdown
                // and not at all when the round starts below 10 seconds.
                if (gameTime <= 10 && gameTime == 10)
                {

                    playstatus = false;
                    wheel.GetComponent<WheelR1>().StopWheelSpin();
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }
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
        /// Subtracts under a lock and clamps at 0, so 1 second left minus 3 gives 0, not -2, and
        /// WaitForGameOver's test for 0 still ends.
        /// </summary>
        public void UpdateGameTimer(int seconds) {
            lock (lock_) {
                gameTime -= seconds;
                if (gameTime < 0) {
                    gameTime = 0;
                }
            }
        }
        #region SupportMethods
        private readonly object lock_ = new object();
        /// <summary>
        /// Re-enables the info button after a round clears.
        /// </summary>
        public void clrAction() {
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image's colour over 0.3 seconds; a null image is ignored.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color) {
            if (text != null)
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }

        /// <summary>
        /// Closes betting. With notification the message panel shows no-more-plays and the blocker;
        /// without it only the blocker goes up. It then hides the result panel and blanks its text,
        /// slides the win tray down to -250, resets the wheel, hides the win label, closes the info
        /// dialog and disables clear, double and repeat.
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

            LeanTween.moveLocalY(GetWinImageTray, -250f, 1f);
            Result.transform.parent.gameObject.SetActive(false);
            Result.text = string.Empty;

            powerspinImage.color = new Color(255, 255, 255, 0);
            wheel.ResetWheel();
            EnableWinLabel(false);

            infoPanel.OnCloseInfoDialog();

            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// The win number image's parent; Res tweens it up to -35 to show a result and DisableUI
        /// tweens it down to -250 to hide it.
        /// </summary>
        public GameObject GetWinImageTray {
            get {
                return winNumberI.transform.parent.gameObject;
            }
        }

        /// <summary>
        /// Wipes chips from every bet button and group button and empties both stake dictionaries;
        /// it does not touch balance or inPlay, so callers that refund do so before calling it.
        /// </summary>
        public void Clear() {

            clrAction();
            for (int i = 0; i < BetButtons.Length; i++) {
                BetButtons[i].GetComponent<BetButton>().clear();
            }
            // FindObjectsOfType returns only active objects, so group buttons that are inactive at
            // that moment keep their chip display.
            ButtonConnecter[] cbuts = FindObjectsOfType<ButtonConnecter>();
            for (int i = 0; i < cbuts.Length; i++) {
                cbuts[i].clear();
            }
            seatBetDict.Clear();
            groupBetDict.Clear();
        }





        /// <summary>
        /// Polls once per frame until the local countdown reaches 0, so a result that arrives early
        /// is held until the timer ends. The server balance is applied only when the round was won;
        /// a loss keeps the balance already reduced by the stakes.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {


            while (gameTime > 0)
            {
                yield return null;
            }
            int win = 0, singleW = 0, doubleW = 0, tripleW = 0;
            if (hasWin) {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                winText.text = win.ToString();
            } else {
                winText.text = string.Empty;
            }
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }


        /// <summary>
        /// Draws chip different random seats from the section and stakes curChip on each, in draw
        /// order, while the running total fits in balance plus the stakes already on that section,
        /// which are refunded. With curChip 10, chip 5, balance 30 and nothing staked, three seats
        /// fit (10, 20, 30), 40 and 50 are skipped, and the result is PARTIAL. The return is FULL
        /// when every seat fit, PARTIAL when some did, NONE when none did.
        /// </summary>
        public GameUtils.RandomBet GenRandomBet(int section, int chip, System.Action<System.Exception> onError)
        {
            int chipsRequired = 0;
            var betArray = new Sfs2X.Entities.Data.SFSArray();
            int prevRandBets = 0;
            // balance + prevRandBets before the request charges it; stays -1 when the bet fails.
            int funds = -1;

            try
            {
                // Throws NotEnoughCoinsException when not even one chip fits, sending the caller
                // to onError before any seat is touched; its own random draw is separate from the
                // one below.
                ValidateRandBet(section, chip);
                List<string> modList = null;
                List<string> Indexes = new List<string>();
                int startIndex;
                int endIndex;
                if (section == 1)
                {
                    startIndex = 0;
                    endIndex = section1Slots.Count;
                    modList = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    startIndex = 0;
                    endIndex = section2Slots.Count;
                    modList = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 holds 1000 seats in pages of 100; tab 1 takes "100" to "199", so
                    // the tab index must be 0 to 9.
                    startIndex = (tripleBetTabIndex) * 100;
                    endIndex = (tripleBetTabIndex + 1) * 100;
                    modList = new List<string>();
                    for (int i = startIndex; i < endIndex; i++)
                    {
                        modList.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    startIndex = 0;
                    endIndex = section4Slots.Count;
                    modList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    startIndex = 0;
                    endIndex = section5Slots.Count;
                    modList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    startIndex = 0;
                    endIndex = section6Slots.Count;
                    modList = new List<string>(section6Slots);
                }

                // Seats in this section that already hold stakes; their total is counted as
                // refundable and SendRandomBetRequest removes them when the new draw is not empty.
                List<string> deleteSeats = new List<string>();
                foreach (string seat in modList)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevRandBets += seatBetDict[seat];
                        deleteSeats.Add(seat);
                    }
                }
                // Each picked seat is removed from the pool, so no seat is drawn twice; asking for
                // more seats than the section holds ends in an index error that the catch passes
                // to onError.
                for (int i = 0; i < chip; i++)
                {
                    int num = UnityEngine.Random.Range(0, modList.Count);
                    string outer = modList[num];
                    Indexes.Add(outer);
                    modList.Remove(outer);
                }
                foreach (string Index in Indexes)
                {

                    chipsRequired += curChip;

                    // chipsRequired keeps growing for seats that do not fit, so it ends as the
                    // cost of the full draw, which the FULL test below compares with funds.
                    if (chipsRequired <= balance + prevRandBets)
                    {
                        var chipObject = new Sfs2X.Entities.Data.SFSObject();
                        chipObject.PutText("seat", Index);
                        chipObject.PutInt("bet", curChip);
                        betArray.AddSFSObject(chipObject);

                    }
                }

                funds = balance + prevRandBets;
                // The refundable amount is passed twice, as prevRandBets and as prevBet, and
                // chipsRequired is the full draw cost, not just the part that fit.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevRandBets, deleteSeats, chipsRequired, prevRandBets);

            }
            catch (System.Exception ex)
            {
                onError(ex);
            }

            if (chipsRequired <= funds)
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
        /// Decides by component whether the name belongs to a single bet button or a group button
        /// and passes it the seat's new total stake.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<BetButton>())
            {
                BetButton betButton = GameObject.Find(seatNo).GetComponent<BetButton>();
                Debug.Log(betButton.name + " undoButton");
                betButton.OnUndo(chip);

            }
            else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
            {
                ButtonConnecter groupButton = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                Debug.Log(groupButton.seat + " undoButton group " + chip);
                groupButton.OnUndo(chip);
            }
        }
        /// <summary>
        /// chip is the seat's total stake to display, not an increment; callers pass the running
        /// total. Any stake change hides the win label from the last round.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            if (GameObject.Find(seatNo).GetComponent<BetButton>())
            {
                BetButton betButton = GameObject.Find(seatNo).GetComponent<BetButton>();

                betButton.valueUpdates(chip, false, false);

            }
            else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
            {
                ButtonConnecter groupButton = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                groupButton.valueUpdates(chip, false, false);
            }
        }
        /// <summary>
        /// Replaces the stored history, keyed 0, 1, 2… in list order, without redrawing; the
        /// history texts are only refreshed when Highlight calls ShowSpinHistory at the end of the
        /// spin.
        /// </summary>
        private void UpdateSpinHistory(
                List<SpinHistory> dt) {
            spinHistoryDict.Clear();
            var spinHistory = new Sfs2X.Entities.Data.SFSArray();
            int i = 0;
            spinHistoryDict.Clear();
            foreach (SpinHistory spinHis in dt)
            {
                spinHistoryDict.Add(i, spinHis);
                i++;
            }

        }

        /// <summary>
        /// Writes each stored result into the history slot of the same index.
        /// </summary>
        public void ShowSpinHistory() {
            foreach (KeyValuePair<int, SpinHistory> entryDict in spinHistoryDict) {
                var luckyNo = entryDict.Value.luckyNo;
                var bonusSpin = entryDict.Value.bonusSpin;
                UpdateGamePlayHistory(entryDict.Key, luckyNo, string.Empty);
            }
        }
        /// <summary>
        /// The integer index needs "00" as 37, while the wheel sequence still gets the original
        /// string. Starts the wheel and its sound, the spin script, the hidden result text and the
        /// highlight coroutine.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple) {
            string result = luckyNo;
            if (result == "00")
            {
                result = "37";
            }
            int outerResult = int.Parse(result);
            wheel.SpinWheelSeq1(luckyNo, totalWon);

            GameController.Instance.wheelSpinSound.Play();
            Debug.Log("wheelSpinning");
            spinScriptCS.temp = outerResult;

            spinScriptCS.startRotationImmediate(outerResult.ToString(), 1);
            Result.text = " ";
            ShowResultTxt(result, totalWon);
            StartCoroutine(Highlight(outerResult.ToString(), string.Empty, string.Empty, totalWon, single, doubleW, triple));

        }
        /// <summary>
        /// Runs on two fixed delays: power-mode scaling 3 seconds after the spin starts, then 6
        /// seconds later the win total, win label and history.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple) {
            yield return new WaitForSeconds(3);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(6);
            HighLightWonNumber(outer, totalWon, single, doubleW, triple);
            if (totalWon > 0) {
                winText.text = totalWon.ToString();
                EnableWinLabel(true);
            }
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
        }
        #region Helpers
        /// <summary>
        /// Expects "0" to "37", with "00" already turned into "37" for the sprite index, then turns
        /// 37 back into "00" so the colour lookup and the text show the player's number. The text
        /// is filled but stays hidden until Res reveals it.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin) {
            winNumberI.sprite = winImages[int.Parse(number)];
            if (number == "37")
            {
                Debug.Log("37");
                number = "00";
            }
            for (int i = 0; i < blackButtonID.Length; i++)
            {
                if (number == blackButtonID[i])
                {
                    Result.color = Color.yellow;
                }
            }
            for (int i = 0; i < redButtonID.Length; i++)
            {
                if (number == redButtonID[i])
                {
                    Result.color = Color.red;
                }
            }
            if (number == "0" || number == "00" || number == "37")
            {
                Result.color = Color.green;
            }
            Result.gameObject.SetActive(false);
            Result.text = number;

            EnableWinLabel(false);
            StartCoroutine(Res(number, totalWin));

        }

        private IEnumerator resJJ(string number) {
            yield return new WaitForSeconds(3);
            UpdateResult(number);
        }
        /// <summary>
        /// Waits 8 seconds unaffected by time scale plus 1 scaled second, so the reveal matches the
        /// wheel. A round with no win clears the bets here (only while betting is open). It then
        /// plays the number sound, slides the win tray in, places the marker, plays the colour
        /// sound, sets the power-spin image and pops in the result text.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8);
            yield return new WaitForSeconds(1);
            if (totalWin <= 0) {
                ClearBtnPressed();
            }
            // "00" becomes 37 again because the number sound and BetButtons both use integer
            // indexes.
            if (number == "00")
                number = "37";

                AudioManager.Instance.PlayNumberSounds(int.Parse(number));
                powerspinImage.color = new Color(255, 255, 255, 0);
            LeanTween.moveLocalY(GetWinImageTray, -35f, 1f).setOnComplete( ()=> 
            {
                winMarker.SetActive(true);
                Result.transform.parent.gameObject.SetActive(true);
                if (number == "00")
                    number = "37";
                // Placing the marker under the winning button at local zero puts it over that
                // button; assigning a new parent keeps the world position, so it stays there once
                // it moves to the container's parent.
                winMarker.transform.parent = BetButtons[int.Parse(number)].transform;
                winMarker.transform.localPosition = new Vector3(0f, 0f, 0f);
                winMarker.transform.parent = buttonContainer.parent;
            } );
            GameController.Instance.wheelSpinSound.Stop();
            yield return new WaitForSeconds(1f);
            #region sound
            for (int i = 0; i < blackButtonID.Length; i++)
            {
                if (number == blackButtonID[i])
                {
                    AudioManager.Instance.PlayEffects(Effects.BLACK);
                }
            }
            for (int i = 0; i < redButtonID.Length; i++)
            {
                if (number == redButtonID[i])
                {
                    AudioManager.Instance.PlayEffects(Effects.RED);
                }
            }
            // number is already "37" here, so "0" and "37" both play the green sound.
            if (number == "0" || number == "37")
            {
                AudioManager.Instance.PlayEffects(Effects.GREEN);
            }
            #endregion
            if (!powerSpinMode)
            {
                powerSpinValue = 1;
                powerspinImage.color = new Color(255, 255, 255, 0);
            }
            else
            {
                // A power value of 3 shows sprite 2; 0 is mapped to sprite 0 so it never indexes
                // -1.
                powerspinImage.sprite = powerSpinImages[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
                powerspinImage.color = new Color(255, 255, 255, 255);
            }
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            // Scaling to zero at once and then to one over 0.3 seconds makes the result text pop
            // in each time.
            LeanTween.scale(Result.gameObject, Vector3.zero, 0).setOnComplete(() => {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, Vector3.one, 0.3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }
        #endregion
        public void ClearHistory() {
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Drops history and stakes without any refund, then puts the first chip back as the
        /// current chip.
        /// </summary>
        public void ClearGame() {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// The countdown loop tests gameStarted on each pass, so the timer stops after its next
        /// tick.
        /// </summary>
        public void StopGame() {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        public void Reset() {
            if (selectedChip != null)
                curChip = selectedChip[0].chips;
        }
        #endregion
        #region SeatInitialization
        /// <summary>
        /// Section 1 seats are "0" to "9".
        /// </summary>
        private void InitSec1BetSlots() {
            for (int i = 0; i < 10; i++) {
                section1Slots.Add(i.ToString());
            }
        }
        /// <summary>
        /// Section 2 seats are "00" to "99", zero-padded so each name has 2 characters.
        /// </summary>
        private void InitSec2BetSlots() {
            for (int i = 0; i < 100; i++) {
                section2Slots.Add(i.ToString("D2"));
            }
        }
        /// <summary>
        /// Section 3 seats are "000" to "999", read in pages of 100 by tripleBetTabIndex.
        /// </summary>
        private void InitSec3BetSlots() {
            for (int i = 0; i < 1000; i++) {
                section3Slots.Add(i.ToString("D3"));
            }
        }
        /// <summary>
        /// Section 4 has 12 seats: "00" to "03", "10" to "13" and "20" to "23".
        /// </summary>
        private void InitSec4BetSlots() {
            for (int i = 0; i < 4; i++) {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++) {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++) {
                section4Slots.Add(i.ToString("D2"));
            }
        }
        /// <summary>
        /// Section 5 has 16 seats, four per tens row from "00" to "33".
        /// </summary>
        private void InitSec5BetSlots() {
            for (int i = 0; i < 4; i++) {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++) {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++) {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 30; i < 34; i++) {
                section5Slots.Add(i.ToString("D2"));
            }
        }
        /// <summary>
        /// Section 6 has 52 seats built by joining a digit and i without padding, so i from 0 to 9
        /// gives 2-character names such as "05" and 10 to 12 gives 3-character ones such as "012";
        /// SendRandomBetRequest checks "05" against the double limit and "012" against the triple
        /// limit.
        /// </summary>
        private void InitSec6BetSlots() {
            for (int i = 0; i < 13; i++) {
                section6Slots.Add("0" + i);
            }
            for (int i = 0; i < 13; i++) {
                section6Slots.Add("1" + i);
            }
            for (int i = 0; i < 13; i++) {
                section6Slots.Add("2" + i);
            }
            for (int i = 0; i < 13; i++) {
                section6Slots.Add("3" + i);
            }
        }
        #endregion
        /// <summary>
        /// Refunds lastBet to balance and in-play straight away, then, for a positive lastBet,
        /// takes it off the seat's stake in seatBetDict, or in groupBetDict when Group is set, and
        /// shows the new total. A stake of 30 with lastBet 10 leaves 20. A seat with no stake
        /// throws KeyNotFoundException.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false) {
            var ChipObject = new Sfs2X.Entities.Data.SFSObject();
            ChipObject.PutText("seatno", seat);
            ChipObject.PutInt("lastbet", lastBet);
            ChipObject.PutUtfString("cmd", "clrsb");
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (lastBet > 0) {
                if (Group) {
                    int chip = groupBetDict[seat];
                    Debug.Log(chip + " netCHip" + seat + " " + groupBetDict[seat]);
                    chip = chip - lastBet;
                    groupBetDict[seat] = chip;
                    OnUndo(seat, chip);
                } else {
                    int chip = seatBetDict[seat];
                    chip = chip - lastBet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
            }
        }

        public void SendUndoGroupBetRequest(Sfs2X.Entities.Data.ISFSArray betArray) {
            Sfs2X.Entities.Data.SFSObject ChipObject = new Sfs2X.Entities.Data.SFSObject();
        }
        /// <summary>
        /// Refunds the whole in-play amount to balance and clears the table, only while betting is
        /// open.
        /// </summary>
        public void SendClearRequest() {
            if (playstatus) {
                var ChipObject = new Sfs2X.Entities.Data.SFSObject();
                ChipObject.PutUtfString("cmd", "clear");
                balance += inPlay;
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);

                Clear();
            }
        }

        /// <summary>
        /// Walks seat stakes and then group stakes with a running total; a seat qualifies while
        /// that total is within balance, and doubling costs its current stake. With balance 50 and
        /// three stakes of 20, the totals run 20, 40, 60, so two seats double, 40 is charged and
        /// the not-enough-points message still shows.
        /// </summary>
        public void SendDoubleRequest(System.Action<System.Exception> onError)
        {

            if (playstatus)
            {



                try
                {
                    ValidateDoubleBet();

                    Sfs2X.Entities.Data.SFSObject ChipObject = new Sfs2X.Entities.Data.SFSObject();
                    ChipObject.PutUtfString("cmd", "double");
                    int chipsToDouble = 0;
                    List<string> SeatsD = new List<string>();
                    foreach (KeyValuePair<string, int> seat in seatBetDict)
                    {
                        chipsToDouble += seat.Value;
                        if (chipsToDouble <= balance)
                        {
                            SeatsD.Add(seat.Key);
                        }
                    }
                    foreach (KeyValuePair<string, int> seat in groupBetDict)
                    {
                        chipsToDouble += seat.Value;
                        if (chipsToDouble <= balance)
                        {
                            SeatsD.Add(seat.Key);
                        }
                    }
                    int chipsReq = 0;
                    bool maxLimit = false;
                    foreach (string seat in SeatsD)
                    {
                        bool maxLimbet = false;
                        int prevBet = 0;
                        // Reads the stake from seatBetDict when the key is there, else from
                        // groupBetDict, and writes the doubled stake back to the same one.
                        if (seatBetDict.ContainsKey(seat))
                        {
                            prevBet = seatBetDict[seat];
                        }
                        else
                        {
                            prevBet = groupBetDict[seat];
                        }
                        int netBet = prevBet * 2;
                        // A doubled stake above 5000 is left unchanged, charged nothing, and
                        // raises the max-limit message.
                        if (netBet > 5000)
                        {
                            maxLimbet = true;
                        }
                        if (!maxLimbet)
                        {
                            UpdateChipsOnSeat(seat, netBet);
                            if (!seatBetDict.ContainsKey(seat))
                            {
                                groupBetDict[seat] = netBet;
                            }
                            else
                            {
                                seatBetDict[seat] = netBet;
                            }
                            chipsReq += prevBet;
                        }
                        else
                        {
                            maxLimit = maxLimbet;
                        }
                    }

                    Debug.Log("chipsRequired: " + chipsToDouble + ", balance: " + balance);
                    // chipsToDouble is the total of all stakes, so this message shows whenever
                    // some seat could not be doubled, even after others were.
                    if (chipsToDouble > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }

                    if (maxLimit)
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    balance -= chipsReq;
                    inPlay += chipsReq;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }

                catch (System.Exception ex)
                {
                    onError(ex);

                }
            }
        }

        /// <summary>
        /// Returns false for "0", "37" and "1" to "36", the single numbers; every other key, "00"
        /// included, counts as a group key.
        /// </summary>
        private bool isGroupKey(string key)
        {
            bool grpBool = false;

            if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4"
                || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" ||
                key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17"
                || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" ||
                key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" ||
                key == "33" || key == "34" || key == "35" || key == "36" )
            {
                grpBool = false;
            }
            else
            {
                grpBool = true;
            }

            return grpBool;
        }

        /// <summary>
        /// Validation runs before anything changes, so a refused bet leaves balance, inPlay and the
        /// seat as they were. Otherwise curChip moves from balance to inPlay and is added to the
        /// seat's total, which is then shown on the seat.
        /// </summary>
        public void SendBetRequest(string seat, System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    var chips = curChip;
                    ValidateSingleBet(curChip, seat);
                    inPlay += chips;
                    balance -= chips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int prevchips = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevchips = seatBetDict[seat];
                    }
                    prevchips += chips;
                    seatBetDict[seat] = prevchips;


                    UpdateChipsOnSeat(seat, prevchips);

                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);
                }
            }

        }

        /// <summary>
        /// The click sound plays even when betting is closed. The stake is kept under seat in
        /// groupBetDict while the chips are drawn on the object named GroupName, and
        /// SendAllBetRequest later finds the group button by the dictionary key.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, System.Action<System.Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    var chips = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += chips;
                    balance -= chips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int prevchips = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        prevchips = groupBetDict[seat];
                    }
                    prevchips += chips;
                    groupBetDict[seat] = prevchips;
                    UpdateChipsOnSeat(GroupName, prevchips);

                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);
                }
            }
        }

        public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    Sfs2X.Entities.Data.ISFSArray betArray = new Sfs2X.Entities.Data.SFSArray();
                    var chip = curChip;
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);

                }
            }
        }

        /// <summary>
        /// Builds one "bet" request from both dictionaries. Each single stake becomes an entry with
        /// group id "R_GRP1" and a one-seat list. Each group stake finds its ButtonConnecter by key
        /// and lists all its connected seats; the id comes from the seat count and type. Nothing is
        /// sent when both dictionaries are empty.
        /// </summary>
        public void SendAllBetRequest() {
            Sfs2X.Entities.Data.ISFSArray betsArr = new Sfs2X.Entities.Data.SFSArray();
            Debug.Log(groupBetDict.Count+" g s "+seatBetDict.Count);
            if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
            {

                foreach (KeyValuePair<string, int> seats in seatBetDict)
                {
                    Sfs2X.Entities.Data.ISFSObject sbetGroup = new Sfs2X.Entities.Data.SFSObject();
                    Sfs2X.Entities.Data.ISFSObject singleBet = new Sfs2X.Entities.Data.SFSObject();
                    Sfs2X.Entities.Data.ISFSArray singleGroupBet = new Sfs2X.Entities.Data.SFSArray();
                    singleBet.PutText("group_id", "R_GRP1");
                    sbetGroup.PutText("seat", seats.Key);
                    singleGroupBet.AddSFSObject(sbetGroup);
                    singleBet.PutSFSArray("seats", singleGroupBet);
                    singleBet.PutInt("bet", seats.Value);
                    betsArr.AddSFSObject(singleBet);
                }

                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> groups in groupBetDict)
                    {
                        ButtonConnecter ctrl = GameObject.Find(groups.Key).GetComponent<ButtonConnecter>();
                        Sfs2X.Entities.Data.ISFSObject groupBet = new Sfs2X.Entities.Data.SFSObject();
                        Sfs2X.Entities.Data.ISFSArray seatsBet = new Sfs2X.Entities.Data.SFSArray();

                        // Groups of 12 are told apart by type: C1 to C3 send "R_GRPC12", R1 to R3
                        // "R_GRPR12".
                        if (ctrl.ConnectButtons.Length == 12)
                        {
                            if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.C1 || ctrl._groupBetTypes == ButtonConnecter.GroupBetType.C2
                              || ctrl._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                            {
                                groupBet.PutText("group_id", "R_GRPC12");
                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.R1 || ctrl._groupBetTypes == ButtonConnecter.GroupBetType.R2
          || ctrl._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                            {
                                groupBet.PutText("group_id", "R_GRPR12");
                            }
                        }
                        else if (ctrl.ConnectButtons.Length == 18)
                        {

                            if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                            {
                                groupBet.PutText("group_id", "R_GRP1-18");
                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                            {
                                groupBet.PutText("group_id", "R_GRP19-36");

                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                            {
                                groupBet.PutText("group_id", "R_GRPR");
                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                            {
                                groupBet.PutText("group_id", "R_GRPB");
                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                            {
                                groupBet.PutText("group_id", "R_GRPO");
                            }
                            else if (ctrl._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                            {
                                groupBet.PutText("group_id", "R_GRPE");
                            }
                        }
                        else
                        {
                            // Any other size uses its seat count, so a 2-seat split sends "R_GRP2"
                            // and a 4-seat corner "R_GRP4".
                            groupBet.PutText("group_id", "R_GRP" + ctrl.ConnectButtons.Length);
                        }

                        foreach (string str in ctrl.ConnectButtons)
                        {
                            Sfs2X.Entities.Data.ISFSObject gbet = new Sfs2X.Entities.Data.SFSObject();
                            gbet.PutText("seat", str);
                            seatsBet.AddSFSObject(gbet);
                        }
                        groupBet.PutSFSArray("seats", seatsBet);
                        groupBet.PutInt("bet", groups.Value);
                        betsArr.AddSFSObject(groupBet);
                    }
                }

                Sfs2X.Entities.Data.SFSObject ChipObject = new Sfs2X.Entities.Data.SFSObject();
                ChipObject.PutSFSArray("bets", betsArr);
                ChipObject.PutUtfString("cmd", "bet");

                Aptitude.SFSConnect.Instance.SendExtensionRequest("bet", ChipObject);
                Debug.Log("bet sent"); 
            }
            else
            {
                Debug.Log("No Bets Found");
            }
        }

        #region RandomBets
        /// <summary>
        /// When the new draw has any bets, the old stakes on this section's seats are removed and
        /// their chips cleared; their total goes back to balance. Each drawn stake is then checked
        /// against the limit for its seat's length (1 single, 2 double, 3 triple); with a double
        /// limit of 50, 100 on "07" is skipped and the max-limit message shows. Only accepted
        /// stakes are charged.
        /// </summary>
        public void SendRandomBetRequest(int section, Sfs2X.Entities.Data.ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet) {
            if (playstatus) {
                if (betArray.Count > 0) {
                    foreach (string seat in prevBetSeatList) {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }
                var ChipObject = new Sfs2X.Entities.Data.SFSObject();
                ChipObject.PutSFSArray("bets", betArray);
                ChipObject.PutInt("section", section);
                ChipObject.PutInt("tab_index", tripleBetTabIndex);
                ChipObject.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;

                int chipsRequired = 0;
                bool maxLimit = false;
                if (betArray != null && betArray.Count > 0) {
                    foreach (Sfs2X.Entities.Data.SFSObject bet in betArray) {
                        bool maxLimbet = false;
                        var chips = bet.GetInt("bet");
                        var seat = bet.GetText("seat");
                        switch (seat.Length) {
                            case 1:
                                if (chips > singleBetLimit) {
                                    maxLimbet = true;
                                }
                                break;
                            case 2:
                                if (chips > doubleBetLimit) {
                                    maxLimbet = true;
                                }
                                break;
                            case 3:
                                if (chips > tripleBetLimit) {
                                    maxLimbet = true;
                                }
                                break;

                        }

                        if (!maxLimbet) {
                            seatBetDict[seat] = chips;
                            UpdateChipsOnSeat(seat, chips);
                            chipsRequired += chips;
                        } else {
                            maxLimit = maxLimbet;
                        }
                    }
                }
                balance -= chipsRequired;
                inPlay += chipsRequired;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                if (maxLimit)
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
        #endregion

        #region Rebet and Double
        /// <summary>
        /// Checks that last round's stakes fit, refunds and clears the current table, then places
        /// every previous stake on seats and groups, charges the total and disables repeat until
        /// the next reset enables it.
        /// </summary>
        public void SendRebetRequest(System.Action<System.Exception> onError)
        {
            if (playstatus) {
                try {
                    ValidateRebet();
                    int chipsRequired = 0;
                    List<string> singleBetSeatList = new List<string>();
                    List<string> groupBetStatList = new List<string>();

                    ValidateRebet();
                    // The clear must come before the replay, because Clear empties both
                    // dictionaries and would wipe the stakes written below.
                    SendClearRequest();
                    foreach (KeyValuePair<string, int> bets in previousBet) {
                        int chips = bets.Value;
                        string SeatNo = bets.Key;
                        UpdateChipsOnSeat(SeatNo, chips);
                        seatBetDict[SeatNo] = chips;
                        chipsRequired += chips;

                    }

                    foreach (KeyValuePair<string, int> Gbets in previousGroupBet) {
                        int Gchips = Gbets.Value;
                        string GroupSeatNo = Gbets.Key;
                        UpdateChipsOnSeat(GroupSeatNo, Gchips);
                        groupBetDict[GroupSeatNo] = Gchips;
                        chipsRequired += Gchips;
                    }
                    balance -= chipsRequired;
                    inPlay += chipsRequired;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                } catch (System.Exception ex) {
                    onError(ex);

                }
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Two rules. The chip alone must not exceed balance, and the seat's total after adding it
        /// must not pass 5000. Example: 4800 already on a seat plus a 500 chip makes 5300 and
        /// throws MaxLimitReachedException. The stake is looked up in groupBetDict when groupB is
        /// set, else in seatBetDict.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false) {
            int chips = bet;
            var stakes = groupB ? groupBetDict : seatBetDict;

            if (chips > balance) {
                throw new NotEnoughCoinsException();
            }
            if (stakes.ContainsKey(seat)) {
                chips += stakes[seat];
            }
            if (chips > 5000) {
                throw new MaxLimitReachedException();
            }
        }

        private void ValidateOEBet(int section, bool row, int tab, string name) {
            int chips = curChip * 5;

            if (chips > balance) {
                throw new NotEnoughCoinsException();
            }

            List<string> Indexes = new List<string>();
            Indexes.Clear();

            for (int i = 0; i < 10; i++) {
                string outer = null;
                if (name == "E") {
                    outer = i.ToString();
                    Indexes.Add(outer);
                   
                } else {
                    outer = i.ToString();
                    Indexes.Add(outer);
                   
                }


            }

            foreach (string Index in Indexes) {
                int chip = curChip;

                try {
                    ValidateSingleBet(chip, Index);
                } catch (System.Exception ex) {
                    Debug.Log(ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Needs balance for ten chips, then builds the ten seats of a row or column and checks
        /// each with ValidateSingleBet. Section 2 row "3" covers "30" to "39"; column "3" covers
        /// "03", "13" to "93". Section 3 adds tab times 100, so tab 2 row "3" is "230" to "239".
        /// Any other section leaves the seat null, and the dictionary lookup then throws.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name) {
            int chips = curChip * 10;
            string outer = null;
            if (chips > balance) {
                throw new NotEnoughCoinsException();
            }

            for (int i = 0; i < 10; i++) {
                int chip = curChip;
                outer = null;
                if (row) {
                    if (section == 2) {
                        outer = (i + (System.Convert.ToInt32(name) * 10)).ToString("D2");
                    } else if (section == 3) {
                        int offset = tab == 0 ? 0 : tab * 100;
                        outer = (offset + (i + (System.Convert.ToInt32(name) * 10))).ToString("D3");
                    }
                } else {
                    if (section == 2) {
                        outer = ((i * 10) + System.Convert.ToInt32(name)).ToString("D2");
                    } else if (section == 3) {
                        int offset = tab == 0 ? 0 : tab * 100;
                        outer = (offset + ((i * 10) + System.Convert.ToInt32(name))).ToString("D3");
                    }
                }

                try {
                    ValidateSingleBet(chip, outer);
                } catch (System.Exception ex) {
                    Debug.Log(ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Uses the same seat pools as GenRandomBet and throws NotEnoughCoinsException when none of
        /// the randomly drawn seats fits. The running total only grows, so this holds exactly when
        /// curChip is more than balance plus the stakes already in the section, or when no seats
        /// are asked for: curChip 100 against balance 50 with nothing staked throws.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip) {
            List<string> modList = null;
            List<string> Indexes = new List<string>();
            int startIndex;
            int endIndex;
            if (section == 1) {
                startIndex = 0;
                endIndex = section1Slots.Count;
                modList = new List<string>(section1Slots);
            } else if (section == 2) {
                startIndex = 0;
                endIndex = section2Slots.Count;
                modList = new List<string>(section2Slots);
            } else if (section == 3) {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                modList = new List<string>();
                for (int i = startIndex; i < endIndex; i++) {
                    modList.Add(section3Slots[i]);
                }
            } else if (section == 4) {
                startIndex = 0;
                endIndex = section4Slots.Count;
                modList = new List<string>(section4Slots);
            } else if (section == 5) {
                startIndex = 0;
                endIndex = section5Slots.Count;
                modList = new List<string>(section5Slots);
            } else if (section == 6) {
                startIndex = 0;
                endIndex = section6Slots.Count;
                modList = new List<string>(section6Slots);
            }
            int prevRandBets = 0;
            foreach (string seat in modList) {

                if (seatBetDict.ContainsKey(seat)) {
                    prevRandBets += seatBetDict[seat];

                }
            }

            for (int i = 0; i < randBetChip; i++) {
                int num = UnityEngine.Random.Range(0, modList.Count);
                string outer = modList[num];
                Indexes.Add(outer);
                modList.Remove(outer);
            }
            int chipsRequired = 0;
            int valid = 0;
            Sfs2X.Entities.Data.ISFSArray betArray = new Sfs2X.Entities.Data.SFSArray();
            foreach (string Index in Indexes) {
                chipsRequired += curChip;

                if (chipsRequired <= balance + prevRandBets) {
                    valid++;
                }
            }
            if (valid <= 0) {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when no stake can be doubled. With stakes of 0 or more
        /// the running total only grows, so that happens when the first stake in enumeration order
        /// is above balance, or when nothing is staked at all.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> DoubleSeats = new List<string>();
            foreach (KeyValuePair<string, int> seat in seatBetDict)
            {
                chipsRequired += seat.Value;

                if (chipsRequired <= balance)
                    DoubleSeats.Add(seat.Key);
            }
            foreach (KeyValuePair<string, int> seat in groupBetDict)
            {
                chipsRequired += seat.Value;

                if (chipsRequired <= balance)
                    DoubleSeats.Add(seat.Key);
            }
            if (DoubleSeats.Count<=0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Compares the total of last round's bets with the current balance plus the stakes now on
        /// the table (chipsRequired), which the rebet refunds first.
        /// </summary>
        public void ValidateRebet()
        {
            int chipsRequired = 0;
            foreach (KeyValuePair<string, int> bets in seatBetDict)
            {
                chipsRequired += bets.Value;
            }

            int prevbet = 0;
            foreach (KeyValuePair<string, int> bets in previousBet)
            {
                prevbet += bets.Value;
            }
            foreach (KeyValuePair<string, int> bets in groupBetDict)
            {
                chipsRequired += bets.Value;
            }
            foreach (KeyValuePair<string, int> bets in previousGroupBet)
            {
                prevbet += bets.Value;
            }
            // Last round's 300 against a balance of 100 with 150 on the table gives 300 > 250,
            // which throws; with 200 on the table the rebet goes through.
            if (prevbet > balance + chipsRequired)
            {
                throw new NotEnoughCoinsException();
            }
        }
        #endregion
        #region BetStorage
       
        public static List<BetButton> clearBtnR = new List<BetButton>();
        public static List<ButtonConnecter> clearBtnCR = new List<ButtonConnecter>();
        #endregion
    }
}
