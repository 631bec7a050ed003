using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtils;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace STW2
{
    /// <summary>
    /// Screen controller for one wheel round. GameCentre is an interface here because MonoBehaviour
    /// already takes the single base-class slot. Handlers that this screen does not use are left
    /// empty. Bets are tallied locally: placing a bet moves chips from balance to inPlay, and
    /// SendAllBetRequest submits seatBetDict and groupBetDict when betting stops.
    /// </summary>
    public class GameSpin : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// True while sound is muted. Mute copies the old value into every AudioSource.enabled
        /// before flipping it, so a false value turns the sources off and then becomes true.
        /// </summary>
        public bool muteB;
        public Sprite muteOn, muteOff;

        public GameObject singleBetSlotPrefab;
        public GameObject betSlotInfoLayer;
        public GameObject singleBetContainer;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button oddsBtn;
        public Button evensBtn;
        public Button muteBtn;
        public Sprite clearBtnEnabled;
        public Sprite rebetBtnEnabled;
        public Sprite doubleUpBtnEnabled;
        public Sprite oddsBtnEnabled;
        public Sprite evensBtnEnabled;
        public GameObject wheel;
        public Text winTxt;
        public GameObject highlight;

        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public InstructionPanel instructionPanel;
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Text Result;

        /// <summary>
        /// Gate for every bet-placing method. It is true only while more than five seconds remain:
        /// UpdateInitResponse and UpdateResetResponse set it, and DisableUI and StartCountdown
        /// clear it.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keeps the StartCountdown loop alive; the loop clears it when gameTime reaches zero, and
        /// StopGame clears it to end the loop at its next tick.
        /// </summary>
        private bool gameStarted;
        private string rules;
        /// <summary>
        /// Per-seat caps used only when the game type has no fixed cap: keys of length 1, 2 and 3
        /// are checked against the single, double and triple limit in turn. UpdateInitResponse
        /// overwrites all three.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        /// <summary>
        /// Kept so UpdateResetResponse can stop the running countdown before starting a fresh one;
        /// two live countdowns would each take a second off gameTime per tick.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Kept so a second lucky response stops the earlier wait instead of running two spins.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// History cells; child 0 holds the number text and child 1 the power badge. Keys of
        /// spinHistoryDict and the ClearHistory loop index straight into this array.
        /// </summary>
        public GameObject[] gamePlayHis;
        /// <summary>
        /// Indexed by the parsed history number, so it needs an entry for every number that can
        /// appear; text that does not parse uses entry 0.
        /// </summary>
        public Color[] scoreCardColors;
        /// <summary>
        /// Chip buttons; element 0 is the default chip that Init and Reset select and copy into
        /// curChip.
        /// </summary>
        public BetChipSTW[] selectedChip;
        public GameObject chipHighLight;

        public Sprite randSpritesDisabled;
        /// <summary>
        /// Random-bet buttons; button x is paired with randBetChips[x] by initRandomBetUI, so this
        /// array must not be longer than randBetChips.
        /// </summary>
        public UnityEngine.UI.Button[] secLeftRandom;

        /// <summary>
        /// How many distinct slots each random button draws; each drawn slot is staked with
        /// curChip, so the button with 4 costs 4 × curChip.
        /// </summary>
        private int[] randBetChips = new int[] { 2, 4, 6, 8 };

        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;

        /// <summary>
        /// Filled in Init with each chip button's current sprite, in the same order as
        /// selectedChip.
        /// </summary>
        public Sprite[] chipSprite { get; set; }
        public InfoPanel infoPanel;

        public GameObject winDialogPrefab;
        public GameObject winDialog { get; set; }
        /// <summary>
        /// Single-digit win shown in the win dialog; HighlightWonNumber sets it, and Highlight
        /// throws coins when it is 900 or more.
        /// </summary>
        public int singleBetWinChips { get; set; }

        /// <summary>
        /// Position in the server's history list mapped to the entry. Entry 0 sets the wheel's
        /// starting number in UpdateInitResponse, and each key is also the gamePlayHis cell it
        /// fills.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        public Text balanceTxt, usernameTxt;
        public Image loadingBar;
        public Text currentDateT, gameVersion;

        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();
        /// <summary>
        /// Section slot keys, filled in Start. They use the same string format as seatBetDict keys,
        /// so GenRandomBet can find the stakes already placed in a section by plain key lookup.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Returns null when Result is unassigned; the check uses Unity's object truth test, which
        /// is also false for a destroyed component.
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
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Start runs before the first frame, so the six slot lists are ready before any random
        /// bet. The version text is written but its object stays hidden.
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
            UpdateGameVersion();
        }

        private void Update()
        {
            // "hh" with "tt" gives a 12-hour clock with an AM/PM marker. The label is rebuilt on
            // every frame.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Creates the four bet dictionaries that every bet, undo and reset method reads, so it
        /// must run before them. AddListener adds a listener on each call, so a second Init would
        /// make each button run its handler twice.
        /// </summary>
        public void Init(string rName)
        {
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            UpdateUserName(GameController.Instance.userName);
            InitSingleBetContainer();
            infoPanel.EnablePanel(false);

            clearBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                ClearBtnPressed();
            });
            rebetBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                DoubleBtnPressed();
            });
            infoBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                InfoBtnPressed();
            });
            oddsBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                OddsPressed();
            });

            evensBtn.onClick.AddListener(delegate
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                EvensPressed();
            });

            muteBtn.onClick.AddListener(delegate
            {
                Mute();
            });

            // A new round opens with only odds and evens usable; clear, double and repeat wait
            // until there is something to clear, double or repeat.
            EnablePlayButton(ButtonType.EVENS, true);
            EnablePlayButton(ButtonType.ODDS, true);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            ResetHighlight();
            highlight.SetActive(false);

            // Marks chip 0 as selected to match curChip, which is set from the same chip below.
            selectedChip[0].selected = true;

            // Every random button targets section 1, the single digits "0" to "9".
            initRandomBetUI(secLeftRandom, randBetChips, 1);

            // Cached so the chip images can be looked up by chip index without reading the buttons
            // again.
            chipSprite = new Sprite[selectedChip.Length];
            for (int i = 0; i < selectedChip.Length; ++i)
            {
                chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
            }

            curChip = selectedChip[0].chips;
            // Transform.Find without a slash searches direct children only, so the wheel must have
            // a direct child named "innerWheel"; otherwise Find returns null and the call that
            // follows throws.
            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

            // winDialog is the same object as winDialogPrefab; no copy is made, and OnDestroy
            // destroys this object.
            winDialog = winDialogPrefab;
            winDialog.SetActive(false);
        }

        public void ResetHighlight()
        {
            highlight.GetComponent<HighlightSTW>().Reset();
        }

        /// <summary>
        /// The AudioSources are switched before muteB flips. Trace from false: every source is
        /// disabled, muteB becomes true, the button shows muteOn, and AudioManager gets
        /// Mute(false). The next press re-enables them.
        /// </summary>
        public void Mute()
        {
            AudioSource[] sound = FindObjectsOfType<AudioSource>();
            foreach (AudioSource snd in sound) { snd.enabled = muteB; }
            muteB = !muteB;
            if (muteB)
            {
                muteBtn.GetComponent<Image>().sprite = muteOn;
            }
            else
            {
                muteBtn.GetComponent<Image>().sprite = muteOff;
            }
            AudioManager.Instance.Mute(!muteB);
        }


        /// <summary>
        /// Fill grows as time runs down over a 60-second scale: time 45 gives (60 − 45) / 60 = 0.25
        /// and time 0 gives 1. Image.fillAmount is clamped to 0–1, so a time above 60 shows an
        /// empty bar.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            float timeInc = 60 - time;
            loadingBar.fillAmount = timeInc / 60;
        }

        void UpdateUserName(string data)
        {
            usernameTxt.text = "Welcome, " + data;
        }

        /// <summary>
        /// Display only: it writes the text and tells UIManager, but does not change the balance
        /// property, so callers set balance first.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// randomChip and randButton are copied into locals each pass so every lambda captures its
        /// own values; capturing x would give each listener the value x has after the loop.
        /// secRandBetChips must have at least randButtons.Length entries.
        /// </summary>
        private void initRandomBetUI(UnityEngine.UI.Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int x = 0; x < randButtons.Length; x++)
            {
                int randomChip = secRandBetChips[x];
                UnityEngine.UI.Button randButton = randButtons[x];
                randButtons[x].onClick.AddListener(() => { RandBet(section, randomChip, randButton); });
            }
        }
        /// <summary>
        /// FULL shows nothing, while PARTIAL and NONE both show the not-enough-points alert. When
        /// validation throws, GenRandomBet has already called OnError and returns FULL because both
        /// totals are still zero, so only one alert appears.
        /// </summary>
        public void RandBet(int section, int randomChip, UnityEngine.UI.Button button)
        {
            Debug.Log("section: " + section + ", chip: " + randomChip);
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            var retVal = GenRandomBet(section, randomChip, OnError);

            bool show = false;
            bool partial = false;
            switch (retVal)
            {
                case RandomBet.FULL:
                    show = true;
                    break;
                case RandomBet.PARTIAL:
                    show = true;
                    partial = true;
                    break;
                case RandomBet.NONE:
                    show = false;
                    break;
            }
            if (!show || partial)
            {
                Debug.Log("show warning " + retVal);
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }
        public void Quit()
        {
        }

        /// <summary>
        /// Only MaxLimitReachedException gets the limit message; every other exception type,
        /// whatever its cause, shows the not-enough-points text and alert.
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
        /// Sets every random button back to the disabled sprite; clrAction calls it whenever the
        /// slots are cleared.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int counter = 0;
            foreach (UnityEngine.UI.Button slot in secLeftRandom)
            {
                slot.GetComponent<Image>().sprite = randSpritesDisabled;
                counter++;
            }
        }

        /// <summary>
        /// Rebuilds the digit grid: slots 1 to 9 are created first and 0 last, so 0 sits at the end
        /// of the grid. Each slot's name is its digit, which lets HighlightWonNumber find it with
        /// transform.Find. Destroy takes effect at the end of the frame, so the old children are
        /// still present during this call.
        /// </summary>
        public void InitSingleBetContainer()
        {
            foreach (Transform obj in singleBetContainer.transform)
            {
                Destroy(obj.gameObject);
            }

            string prevClr = string.Empty;
            for (int i = 1; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    if (prevClr == string.Empty)
                    {
                        prevClr = "red";
                    }
                    else
                    {
                        prevClr = string.Empty;
                    }
                }
                GameObject newInstance = Instantiate(singleBetSlotPrefab);
                // Animator and Outline start off so the new slots stay static until a win
                // highlights them.
                newInstance.GetComponent<Animator>().enabled = false;
                newInstance.GetComponent<Outline>().enabled = false;
                GridLayoutGroup grid = singleBetContainer.GetComponent<GridLayoutGroup>();

                // SetParent keeps the world position by default, which can change the scale under
                // a scaled canvas, so local scale is set back to 1 after parenting.
                newInstance.transform.SetParent(singleBetContainer.transform);
                newInstance.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                newInstance.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                newInstance.transform.GetChild(0).GetComponent<Outline>().enabled = false;

                newInstance.name = i.ToString();
            }

            // The 0 slot is built apart from the loop above, so any change to slot setup must be
            // made in both places.
            GameObject newInstanceZero = Instantiate(singleBetSlotPrefab);
            GridLayoutGroup gridZero = singleBetContainer.GetComponent<GridLayoutGroup>();

            newInstanceZero.transform.SetParent(singleBetContainer.transform);
            newInstanceZero.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            newInstanceZero.GetComponent<Animator>().enabled = false;
            newInstanceZero.GetComponent<Outline>().enabled = false;

            newInstanceZero.transform.GetChild(0).GetComponent<Text>().text = 0.ToString();
            newInstanceZero.transform.GetChild(0).GetComponent<Outline>().enabled = false;

            newInstanceZero.name = 0.ToString();

        }

        /// <summary>
        /// GameObject.Find searches active objects in the whole scene by name and returns the first
        /// match, or null.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Expects a number of at least three characters; shorter text makes Substring throw. Only
        /// the last character chooses the grid slot: Highlight passes the lucky number three times
        /// over, so lucky 5 gives "555" and the slot named "5". Only the single win s is shown. The
        /// close button, info button and ButtonBlocker2 are released whether or not anything was
        /// won.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;

            string fullNumber = number;
            string lastTwoDigits = number.Substring(1, 2);
            string lastDigit = number.Substring(2, 1);

            GameObject panelTab = singleBetContainer.transform.Find(lastDigit).gameObject;

            GameController gc = GameController.Instance;

            singleBetWinChips = s;

            // A win of zero shows no message and no dialog.
            if (singleBetWinChips > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);
                StartCoroutine(winHighLight(1, singleBetWinChips));
            }

            ButtonBlocker2.gameObject.SetActive(false);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Waits three seconds after the highlight starts, then plays the win sound and opens the
        /// dialog.
        /// </summary>
        private IEnumerator winHighLight(int seat, int bet)
        {
            yield return new WaitForSeconds(3.0f);
            AudioManager.Instance.PlayEffects(Effects.WIN);
            ShowWinDialog();
        }

        /// <summary>
        /// Sets the dialog inactive first, then active again, so the open animation starts afresh.
        /// It starts at 0.1 scale and LeanTween grows it to full size over 0.75 s. Invoke finds
        /// CloseWinDialog by name through reflection, so renaming that method silently stops the
        /// dialog from closing.
        /// </summary>
        public void ShowWinDialog()
        {
            winDialog.SetActive(false);


            WindialogSTW dialog = winDialog.GetComponent<WindialogSTW>();
            dialog.SetWinData(singleBetWinChips.ToString(), powerSpinValue);
            dialog.EnableDialog(true);

            winDialog.GetComponent<Animator>().Play("WindialogOpen");

            winDialog.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            winDialog.SetActive(true);
            LeanTween.scale(winDialog, new Vector3(1f, 1f, 1f), 0.75f);

            Invoke("CloseWinDialog", 5.5f);
        }

        /// <summary>
        /// Plays only the close animation and leaves the object active; UpdateResetResponse also
        /// calls it to close a dialog still showing.
        /// </summary>
        public void CloseWinDialog()
        {
            winDialog.GetComponent<Animator>().Play("WindialogClose");
        }

        /// <summary>
        /// After half a second, looks for a child named by number under panelTab's InnerFrame; Find
        /// returns null if it is missing, and reading gameObject then throws.
        /// </summary>
        private IEnumerator test(GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds(0.5f);

            GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;

            GameController gc = GameController.Instance;
        }

        /// <summary>
        /// Enabling swaps in the enabled sprite. Disabling only turns off interactable and keeps
        /// whatever sprite is showing. INFO has no sprite. Any button type without a case here,
        /// such as REMOVE, changes nothing.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                        clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                        doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                        rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.ODDS:
                    if (enable)
                        oddsBtn.GetComponent<Image>().sprite = oddsBtnEnabled;
                    oddsBtn.interactable = enable;
                    break;
                case ButtonType.EVENS:
                    if (enable)
                        evensBtn.GetComponent<Image>().sprite = evensBtnEnabled;
                    evensBtn.interactable = enable;
                    break;
                default:
                    break;
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }
        /// <summary>
        /// Reads and writes GameController.Instance.balance, so every chip movement here changes
        /// the shared player balance at once.
        /// </summary>
        public int balance { get { return GameController.Instance.balance; } set { GameController.Instance.balance = value; } }
        /// <summary>
        /// Seconds left in the betting phase. UpdateGameTimer lowers it and never below zero;
        /// WaitForGameOver waits for it to reach zero.
        /// </summary>
        public int gameTime { get; set; }
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Chooses a block of 100 in section3Slots: tab 2 covers indices 200 to 299, the keys "200"
        /// to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Seat key to total chips on that seat this round; each value is a running total, not a
        /// single chip.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// Group key to total chips; SendAllBetRequest sends these alongside the seats, and double
        /// and undo update them.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }

        /// <summary>
        /// Copy of seatBetDict taken in UpdateResetResponse; SendRebetRequest replays it exactly.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        /// <summary>
        /// Created empty in Init; ValidateRebet adds its values to the rebet total.
        /// </summary>
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Chips taken out of balance this round. SendClearRequest returns all of it, and
        /// UpdateResetResponse sets it to zero without a refund.
        /// </summary>
        public int inPlay { get; set; }

        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        /// <summary>
        /// The index must be within gamePlayHis. Text that does not parse leaves gamehis at 0, so
        /// an empty entry takes colour 0. A bonus above 1 shows the badge with sprite bonus − 1, so
        /// bonus 3 uses powerValSprite[2]. A bonus of 1 or less hides the badge and puts nSprite in
        /// it.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int gamehis;
                int.TryParse(data, out gamehis);
                gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[gamehis];
                if (bonus > 1)
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<WheelSTW>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = nSprite;
                }
            }
        }        
        /// <summary>
        /// Placeholder sprite put into a hidden history badge.
        /// </summary>
        public Sprite nSprite;
        /// <summary>
        /// Raises the number text by setting the bottom offset to 20, then sets the text and the
        /// colour in the same way as UpdateGamePlayHistory. The badge is left as it is.
        /// </summary>
        public void UpdatePowerImage(int index, string data)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0, 20);
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int gamehis;
                int.TryParse(data, out gamehis);

                gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[gamehis];
            }
        }

        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        /// <summary>
        /// Inserts "SW" at the midpoint; on odd lengths the second half is longer: "12345" has half
        /// 2 and becomes "12SW345". A one-character id gets "SW" appended, so "7" becomes "7SW".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int half = roomid.Length / 2;
                string part1 = roomid.Substring(0, half);
                string part2 = roomid.Substring(half, roomid.Length - half);
                roomid = part1 + "SW" + part2;
            }
            else
            {
                roomid = roomid + "SW";
            }
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// sec / 60 is integer division before Mathf.Floor, so 125 gives "02:05". With hide set,
        /// neither the text nor the bar changes.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                string textTime = string.Empty;

                // get minutes
                string minutes = Mathf.Floor(sec / 60).ToString("00");

                // get seconds
                string seconds = Mathf.Floor(sec % 60).ToString("00");
                textTime = minutes + ":" + seconds;

                txtTimer.text = textTime;
                UpdateTimerBar(sec);
            }
        }

        public void UpdateInPlayChips(int inp)
        {
            txtInPlay.text = Convert.ToString(inp);
        }

        /// <summary>
        /// true opens betting: "place chips" message, place-bets sound, blockers removed. false
        /// shows "no more play" and raises the blockers. Both paths show the instruction panel
        /// through UpdateStatusMsg.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);

            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                EnableBlocker(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                EnableBlocker(false);
            }
        }

        /// <summary>
        /// ButtonBlocker is required; ButtonBlocker2 is optional and is checked with Unity's null
        /// test before use.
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

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        /// <summary>
        /// SendClearRequest refunds only while betting is open, but REPEAT is still enabled when a
        /// previous round's bet exists. Res also calls this after every spin.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
            if (previousBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
        }

        /// <summary>
        /// REPEAT is disabled before the request, so it stays off even when the rebet is refused.
        /// </summary>
        public void RepeatBtnPressed()
        {
            EnablePlayButton(ButtonType.REPEAT, false);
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

        /// <summary>
        /// Odds stakes curChip on 1, 3, 5, 7 and 9. The section, row and tab arguments do not
        /// change which seats are used. REPEAT is turned off after the attempt, whether or not it
        /// succeeded.
        /// </summary>
        public void OddsPressed()
        {
            SendBetArrayRequest(1, true, 1, "O", OnError);
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// Evens stakes curChip on 0, 2, 4, 6 and 8, five seats, the same count as odds.
        /// </summary>
        public void EvensPressed()
        {
            SendBetArrayRequest(1, true, 1, "E", OnError);
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// An empty message leaves both the text and the panel as they are.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (msg != string.Empty)
            {
                txtMsg.text = msg;
                ShowInstructionpanel();
            }
        }

        public void UpdateResult(string data)
        {
        }

        /// <summary>
        /// Stops any running wheel tweens; StartWheelRotation does the same before each spin.
        /// </summary>
        public void CancelTweens()
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();
        }

        /// <summary>
        /// The four power-mode forwarders swap the argument order: WheelSTW takes the value first
        /// and the mode second.
        /// </summary>
        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }


        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        }

        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }

        /// <summary>
        /// Each call schedules another hide three seconds later, and earlier Invokes are not
        /// cancelled. Calls at 0 s and 2 s hide the panel at 3 s, and it is hidden again at 5 s.
        /// </summary>
        public void ShowInstructionpanel()
        {
            instructionPanel.gameObject.SetActive(true);
            Invoke("hideInstruction", 3.0f);
        }

        private void hideInstruction()
        {
            instructionPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the dialog object with the screen, because winDialog is the scene object
        /// itself, not a copy.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(winDialog);
        }

        /// <summary>
        /// Applies the join state. gameTime is lowered by the request's round trip, using
        /// TimeSpan.Seconds, the whole-seconds part: 40 with a 1.8 s round trip gives 39. The first
        /// history entry puts the wheel on its last number at once. With five seconds or fewer
        /// left, the UI opens locked. The countdown starts at the end.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            GameController.Instance.responceTime = DateTime.Now;
            TimeSpan timeSpan = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            // A zero time is left at zero, so a finished round does not go negative here before
            // the countdown clamps.
            if (gameTime > 0)
            {
                gameTime -= timeSpan.Seconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");
            string lucky = string.Empty;

            int counter = 0;
            spinHistoryDict.Clear();
            counter = 0;
            foreach (SpinHistory sp in spinHistory)
            {
                spinHistoryDict.Add(counter, sp);
                // Only entry 0 moves the wheel, so the server's list must put the most recent spin
                // first.
                if (counter == 0)
                {
                    lucky = sp.luckyNo;
                    spinScriptCS3.temp = Convert.ToInt32(lucky);
                    spinScriptCS3.startRotationImmediate(lucky, 3);
                }
                counter++;
            }
            ShowSpinHistory();
            // The same five-second cutoff that StartCountdown uses to close betting.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI();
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
            // When power mode is off, the parameter becomes 1 for the wheel call below; the field
            // keeps its earlier value.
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
            // StartCountdown does nothing unless gameTime is above zero and gameStarted is true.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }
        public void UpdateCurrentTimeResponse(int sec) { }
        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) { }
        /// <summary>
        /// Power mode is taken from the value alone: any value above 1 turns it on. The history is
        /// stored now but shown only after the spin, in Highlight. A second response stops the
        /// earlier wait.
        /// </summary>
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
        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj) { }
        public void UpdateStopResponse()
        {
        }
        public void UpdateBonusResponse(bool powerMode, int powerValue) { }
        /// <summary>
        /// Opens a new round. The order matters: seatBetDict is copied into previousBet before it
        /// is cleared, and inPlay is zeroed before SendClearRequest so the finished round's stakes
        /// are not refunded. playstatus is set true before SendClearRequest so that call actually
        /// runs. Group bets are not kept for rebet.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            // The old countdown is stopped and a new iterator is made, because a finished
            // IEnumerator cannot be restarted.
            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);

            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            inPlay = 0;
            EnablePlayButton(ButtonType.EVENS, true);
            EnablePlayButton(ButtonType.ODDS, true);
            // Repeat becomes usable only when last round had seat bets; the copy replaces the old
            // snapshot.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                previousBet.Clear();
                foreach (KeyValuePair<string, int> kvp in seatBetDict)
                {
                    previousBet.Add(kvp.Key, kvp.Value);
                }
            }
            else
            {
                previousBet.Clear();
                EnablePlayButton(ButtonType.REPEAT, false);
            }

            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);

            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
            GameController.Instance.lagProcessed = false;
            highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
            seatBetDict.Clear();
            CloseWinDialog();

            UpdatePlayForChips(inPlay);
            SendClearRequest();
            // Stopping an iterator that has not started has no effect; it then starts fresh with
            // the new gameTime.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis) { }

        public void UpdateClaimTicketResponse(string ticketID, int bal) { }
        public void UpdateAutoClaimResponse(bool autoC) { }
        public void UpdateClaimTodayTicketResponse(int bal) { }
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj) { }
        public void UpdateDeleteResponse(string tid, int balance) {  }
        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }
        public void UpdateBetErrorResponse()
        {
        }
        /// <summary>
        /// Blocks the controls without the "no more play" message, then submits every tallied seat
        /// and group bet in one request.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
            DisableUI(false);
            SendAllBetRequest();
        }

        public void UpdateBetNotSavedResponse(int bal) { }
        public void UpdateClearResponse(int bal, int betInplay) { }
        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay) { }
        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr) { }
        public void UpdateTransferPointResponse(int tPoint) { }
        public void UpdateAdjustPointResponse(int aPoint) { }

        /// <summary>
        /// Ticks once per second while time remains and the round is live. At 5 or fewer seconds
        /// betting closes, and the sound and message fire only at exactly 5. At 0 the loop ends.
        /// From 7: after 2 ticks the time is 5, and after 7 ticks it stops.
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
        /// Clamped at zero so WaitForGameOver's gameTime &gt; 0 check always ends.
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
        /// Resets every ButtonSTW in the static list and adds up the stakes those seats hold. The
        /// sum only decides whether clear and double are disabled. Clear calls this after emptying
        /// the dictionaries, so there the sum is always 0 and both buttons go off.
        /// </summary>
        public void clrAction()
        {
            int sTotal = 0;
            foreach (ButtonSTW btn in clearbtnSTW)
            {
                btn.clear();
                if (seatBetDict.ContainsKey(btn.seat))
                {
                    sTotal += seatBetDict[btn.seat];
                }
            }
            OnClearLeftRandom();
            if (sTotal <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }


        /// <summary>
        /// Tweens the image's colour over 0.3 s; a null image is ignored.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        /// <summary>
        /// With notification, UpdateMsg(false) shows the message and raises the blockers; without
        /// it, only the blockers go up. It also disables the close-game button, closes the info
        /// dialog and turns off all six play buttons.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            playstatus = false;

            if (notification)
                UpdateMsg(playstatus);
            else
            {
                EnableBlocker(true);
            }

            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.ODDS, false);
            EnablePlayButton(ButtonType.EVENS, false);
        }

        /// <summary>
        /// Empties both tallies but leaves balance and inPlay alone, so callers must settle the
        /// chips first, as SendClearRequest does.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Polls every frame until the countdown reaches zero, then spins. The server balance is
        /// applied only on a win; with no win the balance argument is not used here. The win total
        /// appears later through updateWin.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }
            int win = 0;
            int singleW = 0, doubleW = 0, tripleW = 0;
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                StartCoroutine(updateWin(win));
            }
            else
            {
                winTxt.text = string.Empty;
            }

            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Blanks the label, then shows the win 11 seconds later, after the spin and highlight have
        /// begun.
        /// </summary>
        private IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }


        /// <summary>
        /// Draws chip distinct slots from the section and stakes curChip on each. Existing stakes
        /// in the section count as funds because SendRandomBetRequest refunds and replaces them.
        /// Section 3 draws only from the current tab's block of 100. ValidateRandBet makes its own
        /// draw; since each slot costs the same, only the count matters there.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, System.Action<Exception> onError)
        {
            int totalRandBetVal = 0;
            ISFSArray array = new SFSArray();

            int randPrevbetTotal = 0;
            int funds = 0;
            try
            {
                ValidateRandBet(section, chip);

                List<string> sectionSlots = null;
                List<string> randomBetSlots = new List<string>();
                int startIndex = 0;
                int endIndex = 0;

                if (section == 1)
                {
                    startIndex = 0;
                    endIndex = section1Slots.Count;
                    sectionSlots = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    startIndex = 0;
                    endIndex = section2Slots.Count;
                    sectionSlots = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    startIndex = tripleBetTabIndex * 100;
                    endIndex = (tripleBetTabIndex + 1) * 100;

                    sectionSlots = new List<string>();
                    for (int i = startIndex; i < endIndex; i++)
                    {
                        sectionSlots.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    startIndex = 0;
                    endIndex = section4Slots.Count;
                    sectionSlots = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    startIndex = 0;
                    endIndex = section5Slots.Count;
                    sectionSlots = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    startIndex = 0;
                    endIndex = section6Slots.Count;
                    sectionSlots = new List<string>(section6Slots);
                }
                List<string> prevBetSeatList = new List<string>();
                foreach (string s in sectionSlots)
                {
                    if (seatBetDict.ContainsKey(s))
                    {
                        randPrevbetTotal += seatBetDict[s];
                        prevBetSeatList.Add(s);
                    }
                }

                // Draws `chip` distinct slots without replacement; each drawn slot is removed from
                // sectionSlots. Random.Range with int bounds excludes the maximum, so the index is
                // always valid while sectionSlots is non-empty. `chip` must not exceed the slot count.
                // Otherwise the draw indexes an empty list, and the resulting exception reaches onError.
                for (int i = 0; i < chip; i++)
                {
                    var randomIndex = Random.Range(0, sectionSlots.Count);
                    var randomSeat = sectionSlots[randomIndex];
                    randomBetSlots.Add(randomSeat);
                    sectionSlots.Remove(randomSeat);
                }

                foreach (var s in randomBetSlots)
                {
                    totalRandBetVal += curChip;
                    // A running total decides which slots fit. With curChip 10, chip 4, balance 25
                    // and 10 already in the section, funds are 35; the totals 10, 20, 30 fit and
                    // 40 does not, so three entries are sent and the result is PARTIAL.
                    if (totalRandBetVal <= (balance + randPrevbetTotal))
                    {
                        ISFSObject o = new SFSObject();
                        o.PutText("seat", s);
                        o.PutInt("bet", curChip);
                        array.AddSFSObject(o);
                    }
                }

                // The verdict below is taken against the funds before SendRandomBetRequest takes the stakes.
                funds = balance + randPrevbetTotal;
                SendRandomBetRequest(section, array, tripleBetTabIndex, randPrevbetTotal, prevBetSeatList, totalRandBetVal, randPrevbetTotal);
            }
            catch (Exception ex)
            {
                onError(ex);
            }
            // totalRandBetVal counts every drawn slot, including those left out of the array, so
            // FULL means all of them fit. If validation threw, both values are still 0 and the
            // result is FULL.
            if (totalRandBetVal <= funds)
            {
                return RandomBet.FULL;
            }
            if (array.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            return RandomBet.NONE;
        }

        /// <summary>
        /// The path form of GameObject.Find needs a direct child named seatNo under an object named
        /// BetContainer; Find returns null when the path is missing.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>())
            {
                ButtonSTW b = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();
                b.OnUndo(chip);
            }
        }

        /// <summary>
        /// chip is the seat's new total, not an increment, so valueUpdates shows the full stake.
        /// Every stake change hides the win label.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            ButtonSTW b = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();
            if (b)
            {
                b.valueUpdates(chip);
            }
        }

        /// <summary>
        /// Replaces the stored history. The cells are refreshed later by ShowSpinHistory in
        /// Highlight, so the old history stays on screen while the wheel spins.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            ISFSArray spinHis = new SFSArray();

            int counter = 0;
            foreach (SpinHistory sp in dt)
            {
                spinHistoryDict.Add(counter, sp);
                counter++;
            }
        }

        /// <summary>
        /// Each key is used as a gamePlayHis index, so the history must not have more entries than
        /// there are cells.
        /// </summary>
        public void ShowSpinHistory()
        {
            string luckyNo = string.Empty;
            foreach (KeyValuePair<int, SpinHistory> kvp in spinHistoryDict)
            {
                luckyNo = kvp.Value.luckyNo;
                int powerValue = kvp.Value.bonusSpin;
                UpdateGamePlayHistory(kvp.Key, luckyNo, powerValue);
            }
        }

        /// <summary>
        /// luckyNo must be numeric, or int.Parse throws. Parsing drops leading zeros: "07" becomes
        /// 7, so the highlight is built from "777". The centre wheel plays the 2x animation when
        /// GameController reports a player bonus. The result text reveal in Res and the Highlight
        /// timeline run side by side.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();

            int outer = int.Parse(luckyNo);
            int mid = int.Parse(luckyNo);
            int inner = int.Parse(luckyNo);

            GameController.Instance.wheelSpinSound.Play();
            Result.text = " ";
            spinScriptCS3.temp = inner;
            ShowResultTxt(luckyNo, totalWon);
            spinScriptCS3.startRotation(inner.ToString(), 3);
            if (GameController.Instance.playerBonus)
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("Idle");
            }
            StartCoroutine(Highlight(outer.ToString(), mid.ToString(), inner.ToString(), totalWon, single, doubleW, triple));
        }

        /// <summary>
        /// Timeline from the start of the spin: the power badge scales at 6 s, and at 10 s the
        /// highlight starts, the winning slot is marked, coins fall for a single win of 900 or more
        /// and the history is refreshed. The background hides at 16 s. The win dialog from
        /// HighlightWonNumber opens 3 s after the highlight.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);

            yield return new WaitForSeconds(1);

            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);

            yield return new WaitForSeconds(4);

            highlight.GetComponent<HighlightSTW>().frame.SetActive(true);
            highlight.GetComponent<HighlightSTW>().PlayHighlightAnim();
            highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(true);

            GameController.Instance.wheelSpinSound.Stop();

            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);

            if (singleBetWinChips >= 900)
            {
                wheel.GetComponent<WheelSTW>().ThrowCoins();
            }
            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
            AudioManager.Instance.PlayEffects(Effects.AFTER_SPIN_STW);

            yield return new WaitForSeconds(6);
            highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(false);
            highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
        }

        /// <summary>
        /// Hides the result and the power image now; Res brings the result back after 8 s.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            Result.gameObject.SetActive(false);
            wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(false);
            Result.text = number;
            StartCoroutine(Res(number, totalWin));
        }

        private IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3.0f);
            UpdateResult(number);
        }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale. ClearBtnPressed may enable REPEAT, and
        /// the next line turns it off again. The zero-duration scale shrinks the result at once;
        /// its completion callback shows it and grows it over 0.3 s. Balance and inPlay are then
        /// redrawn.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();
            EnablePlayButton(ButtonType.REPEAT, false);
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.30f);
            });

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Blanks the first ten cells: empty text parses to 0 and a bonus of 1 hides the badge.
        /// gamePlayHis therefore needs at least ten cells unless it is empty.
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
        /// Order: history cells, then bet tallies and slots, then the chip selection.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// The countdown stops at its next tick because its loop checks gameStarted.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Guarded so it can run before the chip buttons are assigned.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }

        /// <summary>
        /// "0" to "9" without padding, the same form SendBetArrayRequest uses for its keys.
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// "00" to "99"; two characters, so the double limit applies under the default game type.
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// "000" to "999", 1000 entries; section 3 uses one block of 100 at a time.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve keys: "00"–"03", "10"–"13" and "20"–"23".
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
        /// Sixteen keys: the first four units of the tens 0 to 3, such as "30"–"33".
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
        /// Plain concatenation, not padding: i = 10 gives "010". The 52 keys mix two and three
        /// characters, so "09" is checked against the double limit and "010" against the triple
        /// limit.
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

        /// <summary>
        /// The refund happens before the lastBet &gt; 0 check, so a zero lastBet changes nothing.
        /// The key must already exist in the chosen dictionary, or the indexer throws. Example:
        /// seat "5" holds 30 and lastBet is 10; the seat drops to 20, balance rises by 10, and the
        /// slot shows 20.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            ISFSObject o = new SFSObject();
            o.PutText("seatno", seat);
            o.PutInt("lastbet", lastBet);
            o.PutUtfString("cmd", "clrsb");

            balance += lastBet;
            inPlay -= lastBet;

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
        /// Each entry lowers that seat's total in seatBetDict, so every seat named must already be
        /// there. Seats brought down to zero stay as keys, and Count counts them. The summed amount
        /// goes back to balance in one step.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            ISFSObject o = new SFSObject();
            int seatBet = 0;
            o.PutSFSArray("undobets", betArray);
            o.PutUtfString("cmd", "clrmb");
            int netBetChips = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (ISFSObject obj in betArray)
                {
                    int nBet = obj.GetInt("bet");
                    string seat = obj.GetText("seat");
                    netBetChips += nBet;
                    seatBet = seatBetDict[seat];
                    seatBet -= nBet;
                    seatBetDict[seat] = seatBet;
                    OnUndo(seat, seatBet);
                }
            }
            balance += netBetChips;
            inPlay -= netBetChips;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.REMOVE, false);
            }
            Debug.Log(seatBetDict.Count + " seatbet");
        }

        /// <summary>
        /// Also runs after every spin through Res, and in UpdateResetResponse after inPlay has been
        /// zeroed.
        /// </summary>
        public void SendClearRequest()
        {
            if (playstatus)
            {
                ISFSObject o = new SFSObject();
                o.PutUtfString("cmd", "clear");

                balance += inPlay;
                // The whole inPlay amount returns to balance. Clear then empties seatBetDict and
                // groupBetDict and resets the slots. Nothing happens once betting has closed.
                inPlay = 0;

                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                Clear();
            }
        }

        /// <summary>
        /// Doubling a seat costs its current stake again, so seats are kept only while the running
        /// total of stakes stays within balance, in the dictionaries' enumeration order. With
        /// balance 50 and seats of 20, 20 and 20, the first two are doubled for 40, the third is
        /// skipped, and the not-enough message shows because 60 &gt; 50. Since the total only
        /// grows, every seat after the first one that does not fit is also skipped.
        /// </summary>
        public void SendDoubleRequest(System.Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();

                    ISFSObject o = new SFSObject();
                    o.PutUtfString("cmd", "double");

                    int totalBetValue = 0;
                    List<string> seatList = new List<string>();

                    foreach (KeyValuePair<string, int> p in seatBetDict)
                    {
                        totalBetValue += p.Value;
                        if (totalBetValue <= balance)
                        {
                            seatList.Add(p.Key);
                        }
                    }

                    foreach (KeyValuePair<string, int> kvp in groupBetDict)
                    {
                        totalBetValue += kvp.Value;
                        if (totalBetValue <= balance)
                        {
                            seatList.Add(kvp.Key);
                        }
                    }

                    int netBetDeducted = 0;
                    bool doubleBtMaxLimitReached = false;
                    foreach (string seat in seatList)
                    {
                        bool MaxLimitReached = false;
                        int prevBetChip = 0;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            prevBetChip = seatBetDict[seat];
                        }
                        else
                        {
                            prevBetChip = groupBetDict[seat];
                        }
                        int nextBetChip = prevBetChip * 2;
                        // GameJJ1 and Game16C throw above 10000, which goes to onError. RT1 above
                        // 5000 and the per-length limits only skip that seat and show the limit
                        // message. Under the default branch, keys longer than three characters
                        // have no cap.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.GameJJ1:
                                if (nextBetChip > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.Game16C:
                                if (nextBetChip > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.RT1:
                                if (nextBetChip > 5000)
                                {
                                    MaxLimitReached = true;
                                }
                                break;
                            default:
                                switch (seat.Length)
                                {
                                    case 1:
                                        if (nextBetChip > singleBetLimit)
                                        {
                                            MaxLimitReached = true;
                                        }
                                        break;
                                    case 2:
                                        if (nextBetChip > doubleBetLimit)
                                        {
                                            MaxLimitReached = true;
                                        }
                                        break;
                                    case 3:
                                        if (nextBetChip > tripleBetLimit)
                                        {
                                            MaxLimitReached = true;
                                        }
                                        break;
                                }
                                break;
                        }

                        if (!MaxLimitReached)
                        {
                            UpdateChipsOnSeat(seat, nextBetChip);
                            // Keys found in seatBetDict stay there; any other key is taken as a
                            // group key.
                            if (!seatBetDict.ContainsKey(seat))
                            {
                                groupBetDict[seat] = nextBetChip;
                            }
                            else
                            {
                                seatBetDict[seat] = nextBetChip;
                            }
                            // The stake before doubling is what is charged, since doubling adds
                            // exactly that amount.
                            netBetDeducted += prevBetChip;
                        }
                        else
                        {
                            doubleBtMaxLimitReached = MaxLimitReached;
                        }
                    }

                    Debug.Log("chipsRequired: " + totalBetValue + ", balance: " + balance);
                    if (totalBetValue > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (doubleBtMaxLimitReached)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= netBetDeducted;
                    inPlay += netBetDeducted;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
            }
        }

        /// <summary>
        /// Tells whether a key is a group key under the game types listed. It returns false for
        /// every game type not listed.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool retVal = false;
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                    {
                        // Under GameJJ1 and Game16C the seven listed keys are groups; any other
                        // key is not.
                        if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                        {
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                        }
                        break;
                    }
                case GameType.Game16C:
                    {
                        if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                        {
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                        }
                        break;
                    }
                case GameType.RT1:
                    {
                        // Under RT1 the keys "0" to "37" are plain seats and any other key is a
                        // group key, the reverse of the test above.
                        if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4"
                            || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10"
                            || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16"
                            || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22"
                            || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28"
                            || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34"
                            || key == "35" || key == "36")
                        {
                            retVal = false;
                        }
                        else
                        {
                            retVal = true;
                        }
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Validation comes first, so a refused bet changes nothing. Example: seat "4" holds 20 and
        /// curChip is 10; the seat becomes 30, balance drops by 10, inPlay rises by 10, and the
        /// slot shows 30.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int requestedChips = curChip;
                    ValidateSingleBet(requestedChips, seat);
                    inPlay += requestedChips;
                    balance -= requestedChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int totalChips = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        totalChips = seatBetDict[seat];
                    }
                    totalChips += requestedChips;
                    seatBetDict[seat] = totalChips;
                    UpdateChipsOnSeat(seat, totalChips);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);
                }
            }
        }

        /// <summary>
        /// The total is stored in groupBetDict under seat, but the slot drawn is the one named
        /// GroupName. The click sound plays even when betting is closed.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    int requestedChips = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += requestedChips;
                    balance -= requestedChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int totalChips = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        totalChips = groupBetDict[seat];
                    }
                    totalChips += requestedChips;
                    groupBetDict[seat] = totalChips;
                    UpdateChipsOnSeat(GroupName, totalChips);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);
                }

            }
        }

        /// <summary>
        /// Adds curChip to each of five seats, keeping any stake already there. With curChip 10 on
        /// odds, seats 1, 3, 5, 7 and 9 each gain 10, and 50 leaves balance in one step after the
        /// loop. ValidateOEBet has already checked the funds and each seat's limit.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int totalDeductionVal = 0;
                    ISFSArray array = new SFSArray();
                    int curBet = curChip;
                    string newSeat = null;
                    ValidateOEBet(section, row, tab, name);
                    for (int i = 0; i < 10; i++)
                    {
                        newSeat = null;
                        if (name == "E")
                        {
                            if (i % 2 == 0)
                            {
                                newSeat = i.ToString();
                                curBet = curChip;
                                if (seatBetDict.ContainsKey(newSeat))
                                {
                                    curBet += seatBetDict[newSeat];
                                }
                                UpdateChipsOnSeat(newSeat, curBet);
                                seatBetDict[newSeat] = curBet;
                                totalDeductionVal += curChip;
                            }
                        }
                        else
                        {
                            if (i % 2 != 0)
                            {
                                newSeat = i.ToString();
                                curBet = curChip;
                                if (seatBetDict.ContainsKey(newSeat))
                                {
                                    curBet += seatBetDict[newSeat];
                                }
                                UpdateChipsOnSeat(newSeat, curBet);
                                seatBetDict[newSeat] = curBet;
                                totalDeductionVal += curChip;
                            }
                        }
                    }

                    balance -= totalDeductionVal;
                    inPlay += totalDeductionVal;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                    onError(ex);
                }
            }
        }

        /// <summary>
        /// Runs without the playstatus check, because it is called after betting has stopped. Seats
        /// whose total was undone to zero are still sent, with a bet of 0.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray array = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            // Sends one entry per seat carrying that seat's accumulated total, then one per group
            // key from groupBetDict, whose chips were taken from the balance as well.
            foreach (KeyValuePair<string, int> kvp in seatBetDict.Concat(groupBetDict))
            {
                ISFSObject o = new SFSObject();
                o.PutText("seat", kvp.Key);
                o.PutInt("bet", kvp.Value);
                array.AddSFSObject(o);
            }

            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", array);
            obj.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("bet", obj);
        }

        /// <summary>
        /// Replaces the section's stakes rather than adding to them. When there are new entries,
        /// the seats that held earlier stakes are emptied and prevRandBets is refunded; each drawn
        /// seat is then set to its new chips. Example: balance 100 with 30 in the section and three
        /// new stakes of 10: 100 becomes 130, then 100, and inPlay ends at 30.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                if (betArray.Count > 0)
                {
                    foreach (string s in prevBetSeatList)
                    {
                        seatBetDict.Remove(s);
                        UpdateChipsOnSeat(s, 0);
                    }
                }
                ISFSObject o = new SFSObject();
                o.PutSFSArray("bets", betArray);
                o.PutInt("section", section);
                o.PutInt("tab_index", tripleBetTabIndex);
                o.PutUtfString("cmd", "randomBet");

                balance += prevRandBets;
                inPlay -= prevRandBets;
                int netBet = 0;
                bool MaxLimitReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        bool seatBetLimitReached = false;
                        int chips = obj.GetInt("bet");
                        string seat = obj.GetText("seat");
                        // The per-length limits apply here whatever the game type; a seat over its
                        // limit is left out and its chips are not charged.
                        switch (seat.Length)
                        {
                            case 1:
                                {
                                    if (chips > singleBetLimit)
                                    {
                                        seatBetLimitReached = true;
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    if (chips > doubleBetLimit)
                                    {
                                        seatBetLimitReached = true;
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    if (chips > tripleBetLimit)
                                    {
                                        seatBetLimitReached = true;
                                    }
                                    break;
                                }
                        }
                        if (!seatBetLimitReached)
                        {
                            seatBetDict[seat] = chips;
                            UpdateChipsOnSeat(seat, chips);
                            netBet += chips;
                        }
                        else
                        {
                            MaxLimitReached = seatBetLimitReached;
                        }
                    }
                }
                balance -= netBet;
                inPlay += netBet;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (MaxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Refunds every current seat stake, then replays previousBet exactly, seat by seat.
        /// Example: balance 70 with 30 on the table and a previous total of 50 gives 100, then 50,
        /// and inPlay 50. ValidateRebet runs before any change. Group bets and per-seat limits are
        /// not touched.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();
                    int totalBetVal = 0;
                    int rebetVal = 0;
                    List<string> clrSeat = new List<string>();
                    List<string> rebetSeat = new List<string>();
                    ValidateRebet();
                    foreach (KeyValuePair<string, int> kvp in seatBetDict)
                    {
                        totalBetVal += kvp.Value;
                        clrSeat.Add(kvp.Key);
                    }

                    foreach (string s in clrSeat)
                    {
                        seatBetDict[s] = 0;
                        UpdateChipsOnSeat(s, 0);
                    }
                    balance += totalBetVal;
                    inPlay -= totalBetVal;

                    seatBetDict.Clear();
                    foreach (KeyValuePair<string, int> kvp in previousBet)
                    {
                        int ch = kvp.Value;
                        string s = kvp.Key;
                        UpdateChipsOnSeat(s, ch);
                        seatBetDict[s] = ch;
                        rebetVal += ch;
                    }
                    balance -= rebetVal;
                    inPlay += rebetVal;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
            }
        }

        /// <summary>
        /// The funds check covers only the new chip, because the seat's existing stake is already
        /// out of balance; the limit check covers the new total on the seat. Example under the
        /// default type with doubleBetLimit 100: seat "42" holds 95 and bet is 10, so 105 &gt; 100
        /// throws MaxLimitReachedException. Keys longer than three characters have no cap there.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int totalBetSize = bet;
            if (totalBetSize > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
            {
                totalBetSize += seatBetDict[seat];
            }

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                    {
                        if (totalBetSize > 10000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                case GameType.Game16C:
                case GameType.Game52C:
                    {
                        if (totalBetSize > 10000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                case GameType.RT1:
                    {
                        if (totalBetSize > 5000)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    }
                default:
                    {
                        switch (seat.Length)
                        {
                            case 1:
                                {
                                    if (totalBetSize > singleBetLimit)
                                    {
                                        throw new MaxLimitReachedException();
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    if (totalBetSize > doubleBetLimit)
                                    {
                                        throw new MaxLimitReachedException();
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    if (totalBetSize > tripleBetLimit)
                                    {
                                        throw new MaxLimitReachedException();
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Five seats share one funds check, curChip × 5; each seat's own limit is then checked
        /// with ValidateSingleBet, and the first refusal is logged and thrown again.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int totalBetSize = curChip * 5;
            if (totalBetSize > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> seatlist = new List<string>();

            seatlist.Clear();
            for (int i = 0; i < 10; i++)
            {
                string no = null;
                if (name == "E")
                {
                    no = i.ToString();
                    if (i % 2 == 0)
                    {
                        seatlist.Add(no);
                    }
                }
                else
                {
                    if (i % 2 != 0)
                    {
                        no = i.ToString();

                        seatlist.Add(no);
                    }
                }
            }

            foreach (string seat in seatlist)
            {
                try
                {
                    ValidateSingleBet(curChip, seat);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.ToString());
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds the ten seats of a row or column and checks each one. In section 2, row "4" gives
        /// "40" to "49" and column "4" gives "04", "14" up to "94". Section 3 adds the tab's
        /// offset, so tab 2, row 4 gives "240" to "249". Any other section leaves seat null, and
        /// ContainsKey(null) throws ArgumentNullException.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int totalBetSize = curChip * 10;
            string seat = null;
            // default is written first, but C# matches case labels regardless of their order, so
            // GameJJ1 and Game16C still take their own branches.
            switch (UIManager.Instance.gameType)
            {
                default:
                    {
                        if (totalBetSize > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }

                        for (int i = 0; i < 10; i++)
                        {
                            seat = null;
                            if (row)
                            {
                                if (section == 2)
                                {
                                    seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int tabOffset = tab == 0 ? 0 : tab * 100;
                                    seat = (tabOffset + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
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
                                    int tabOffset = tab == 0 ? 0 : tab * 100;
                                    seat = (tabOffset + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                                }
                            }

                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (Exception ex)
                            {
                                Debug.Log(ex.ToString());
                                throw ex;
                            }
                        }
                        break;
                    }
                case GameType.GameJJ1:
                    {
                        // A row is three seats "0"+tab, "1"+tab, "2"+tab; with tab 2 that is "02",
                        // "12", "22". A column is four seats, tab followed by 0 to 3, so "20" to
                        // "23". The funds check is 3 or 4 × curChip.
                        if (row)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                totalBetSize = curChip * 3;
                                {
                                    if (totalBetSize > balance)
                                    {
                                        throw new NotEnoughCoinsException();
                                    }
                                    seat = i + "" + tab;
                                    try
                                    {
                                        ValidateSingleBet(curChip, seat);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.Log(ex.ToString());
                                        throw ex;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                totalBetSize = curChip * 4;
                                {
                                    if (totalBetSize > balance)
                                    {
                                        throw new NotEnoughCoinsException();
                                    }
                                    seat = tab + "" + i;
                                    try
                                    {
                                        ValidateSingleBet(curChip, seat);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.Log(ex.ToString());
                                        throw ex;
                                    }
                                }
                            }
                        }

                        break;
                    }
                case GameType.Game16C:
                    {
                        if (row)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                totalBetSize = curChip * 3;
                                {
                                    if (totalBetSize > balance)
                                    {
                                        throw new NotEnoughCoinsException();
                                    }
                                    seat = i + "" + tab;
                                    try
                                    {
                                        ValidateSingleBet(curChip, seat);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.Log(ex.ToString());
                                        throw ex;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                totalBetSize = curChip * 4;
                                {
                                    if (totalBetSize > balance)
                                    {
                                        throw new NotEnoughCoinsException();
                                    }
                                    seat = tab + "" + i;
                                    try
                                    {
                                        ValidateSingleBet(curChip, seat);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.Log(ex.ToString());
                                        throw ex;
                                    }
                                }
                            }
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// Repeats GenRandomBet's selection only to count how many stakes of curChip fit within
        /// balance plus the section's existing stakes. It throws only when none fit: curChip 50
        /// with 40 available throws, while 60 available passes with one stake.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sectionSlots = null;
            List<string> randomBetSlots = new List<string>();
            int startIndex = 0;
            int endIndex = 0;

            if (section == 1)
            {
                startIndex = 0;
                endIndex = section1Slots.Count;
                sectionSlots = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = section2Slots.Count;
                sectionSlots = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;

                sectionSlots = new List<string>();
                for (int i = startIndex; i < endIndex; i++)
                {
                    sectionSlots.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = section4Slots.Count;
                sectionSlots = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = section5Slots.Count;
                sectionSlots = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = section6Slots.Count;
                sectionSlots = new List<string>(section6Slots);
            }
            int randPrevbetTotal = 0;
            foreach (string s in sectionSlots)
            {
                if (seatBetDict.ContainsKey(s))
                {
                    randPrevbetTotal += seatBetDict[s];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                var randomIndex = Random.Range(0, sectionSlots.Count);
                var randomSeat = sectionSlots[randomIndex];
                randomBetSlots.Add(randomSeat);
                sectionSlots.Remove(randomSeat);
            }

            int totalRandBetVal = 0;
            int howManyValidBet = 0;
            ISFSArray array = new SFSArray();
            foreach (var s in randomBetSlots)
            {
                totalRandBetVal += curChip;
                if (totalRandBetVal <= (balance + randPrevbetTotal))
                {
                    howManyValidBet++;
                }
            }

            if (howManyValidBet <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// The same running-total selection as SendDoubleRequest. It throws only when no seat fits,
        /// including when there are no bets. Example: balance 15 with a first seat of 20 gives
        /// totals 20 and 25 over two seats, both above 15, so it throws.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int totalBetValue = 0;
            List<string> seatList = new List<string>();

            foreach (KeyValuePair<string, int> p in seatBetDict)
            {
                totalBetValue += p.Value;
                if (totalBetValue <= balance)
                {
                    seatList.Add(p.Key);
                }
            }

            foreach (KeyValuePair<string, int> kvp in groupBetDict)
            {
                totalBetValue += kvp.Value;
                if (totalBetValue <= balance)
                {
                    seatList.Add(kvp.Key);
                }
            }

            if (seatList.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        public void ValidateRebet()
        {
            int totalBetValue = 0;
            foreach (KeyValuePair<string, int> kvp in seatBetDict)
            {
                totalBetValue += kvp.Value;
            }
            int refunded = totalBetValue;
            int totalRebetValue = 0;
            foreach (KeyValuePair<string, int> kvp in previousBet)
            {
                totalRebetValue += kvp.Value;
            }

            // Group stakes are added to totalBetValue, and previousGroupBet values are added to
            // the rebet total.
            foreach (KeyValuePair<string, int> kvp in groupBetDict)
            {
                totalBetValue += kvp.Value;
            }
            foreach (KeyValuePair<string, int> kvp in previousGroupBet)
            {
                totalRebetValue += kvp.Value;
            }

            // Compares the previous total with the balance plus the current seat bets, which
            // SendRebetRequest refunds. Example: balance 100 with 30 on the table accepts a
            // previous total of 120.
            if (totalRebetValue > balance + refunded)
            {
                throw new NotEnoughCoinsException();
            }
        }


        /// <summary>
        /// Static, so it is shared by every GameSpin and outlives any one screen; clrAction resets
        /// each button in it and reads its seat.
        /// </summary>
        public static List<ButtonSTW> clearbtnSTW = new List<ButtonSTW>();
    }

}
