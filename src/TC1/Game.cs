/*
 * Drives a three-wheel number betting table in Unity: it builds the bet grids for one-, two- and
 * three-digit seats, keeps the player's stakes locally, runs the round countdown and plays the
 * spin and win display. Taps go through the Validate methods and then the Send methods, which
 * change seatBetDict or groupBetDict, the shared GameController balance, inPlay and the seat
 * labels. The stakes reach the server in one request from SendAllBetRequest, which runs when
 * UpdateStopBettingResponse arrives. Server callbacks set the pace: UpdateInitResponse and
 * UpdateResetResponse start StartCountdown, which lowers gameTime and closes betting at 5 s.
 * UpdateLuckyResponse starts WaitForGameOver, which waits for gameTime to reach 0 before spinning
 * the wheels and, through the Highlight coroutine, marking the won seats. Init must run before any
 * bet or callback, because it creates the dictionaries, grids, overlays and wheel references they
 * all use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Sfs2X.Entities.Data;
using GameUtils;
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TC1
{
	/// <summary>
	/// Implements GameUtils.GameCentre, so the Update*Response methods below are the callbacks the
	/// network side invokes on this table.
	/// </summary>
	public class Game : MonoBehaviour, GameUtils.GameCentre
	{
		/// <summary>
		/// Seat sprites: red and green alternate over the grids; wonImg marks the drawn seat when
		/// the player won nothing in that section, myNumberWonImg when they did.
		/// </summary>
		public Sprite redImg;
		public Sprite greenImg;
		public Sprite redSelectedImg;
		public Sprite greenSelectedImg;
		public Sprite wonImg;
		public Sprite myNumberWonImg;

		/// <summary>
		/// Prefabs cloned by Init: one slot object per seat for the three grids, plus the overlays
		/// made in InitSlotInfo.
		/// </summary>
		public GameObject singleBetSlotPrefab;
		public GameObject doubleBetSlotPrefab;
		public GameObject tripleBetSlotPrefab;
		public GameObject betSlotInfoPrefab;
		public GameObject totalPlayInfoPrefab;
		public GameObject betSlotInfoRPrefab;
		public GameObject totalPlayInfoRPrefab;

		/// <summary>
		/// Shared overlay instances, made once in InitSlotInfo under betSlotInfoLayer and destroyed
		/// in OnDestroy; the three win overlays are shown by HighlightWonNumber and hidden again in
		/// UpdateResetResponse.
		/// </summary>
		public GameObject betSlotInfoUI { get; private set; }
		public GameObject totalPlayInfoUI { get; private set; }

		public GameObject betSlotInfoRUI { get; private set; }
		public GameObject totalPlayInfoRUI { get; private set; }

		public GameObject winSingleBetSlotInfoUI { get; private set; }
		public GameObject winDoubleBetSlotInfoUI { get; private set; }
		public GameObject winTripleBetSlotInfoRUI { get; private set; }

		public GameObject rowSelectRightPrefab;
		public GameObject rowSelectLeftPrefab;
		public GameObject colSelectUpPrefab;
		public GameObject rightPanel;
		public GameObject betSlotInfoLayer;

		public GameObject singleBetContainer;
		public GameObject doubleBetContainer;
		public GameObject tripleBetContainer;
		/// <summary>
		/// Indexed by random-button sprite slot: indices 0 to 6 match seat counts 5 to 75 and index
		/// 7 matches 100, so both arrays need at least eight sprites.
		/// </summary>
		public Sprite[] randSpritesDisabled;
		public Sprite[] randSpritesEnabled;

		public Button clearBtn;
		public Sprite clearBtnEnabled;
		public Button rebetBtn;
		public Sprite rebetBtnEnabled;
		public Button infoBtn;
		public Sprite infoBtnEnabled;
		public Button doubleUpBtn;
		public Sprite doubleUpBtnEnabled;

		/// <summary>
		/// Random-bet buttons: the left ones act on section 2 with counts from randBetChips, the
		/// right ones on section 3 with counts from sec3RandBetChips, paired by index, so each
		/// array may hold at most seven buttons.
		/// </summary>
		public Button[] secLeftRandom;
		public Button[] secRightRandom;

		public GameObject insuffBalanceBox;
		public GameObject insuffBalanceBoxR;
		public Wheel wheel;
		public Text winTxt;
		public Highlight highlight;
		private Animator infoAnimator;

		public Text txtInPlay;
		public Text txtTimer;
		public Text txtMsg;
		public Text txtRoomID;
		/// <summary>
		/// Overlays that block input while betting is closed; UpdateMsg and EnableBlocker toggle
		/// both, and HighlightWonNumber lifts ButtonBlocker2 alone after a spin.
		/// </summary>
		public Image ButtonBlocker;
		public Image ButtonBlocker2;
		public Text Result;
		public Text balanceTxt;
		/// <summary>
		/// History labels in three column groups spaced 6 apart, as ShowSpinHistory writes them;
		/// hisBonusImg only covers indices below its own length.
		/// </summary>
		public Text[] gamePlayHis;
		public Image[] hisBonusImg;
		/// <summary>
		/// Chip choices; Init and Reset take curChip from the first one.
		/// </summary>
		public HoverButton[] selectedChip;

		/// <summary>
		/// Set in Init from the wheel children outerWheel, midWheel and innerWheel; each wheel
		/// shows one digit of the drawn number.
		/// </summary>
		[HideInInspector]
		public GameObject spinWheelCtrl;
		[HideInInspector]
		public SpinWheelnew spinScriptCS;
		[HideInInspector]
		public GameObject spinWheelCtrl2;
		[HideInInspector]
		public SpinWheelnew spinScriptCS2;
		[HideInInspector]
		public GameObject spinWheelCtrl3;
		[HideInInspector]
		public SpinWheelnew spinScriptCS3;
		public Animator blinkAnimator;
		public Animator frameSparkle;
		public Animator highSparkle;
		public InfoPanel infoPanel;

		public GameObject winDialogPrefab;
		public GameObject windialog2X;

		public Image leftTxt;
		public Text currentDate;
		public Text currentTime;
		public Text gameVersion;

		public GameObject balAnimPanel;

		/// <summary>
		/// True while bets are accepted; SendBetRequest, SendGroupBetRequest, SendBetArrayRequest,
		/// SendRandomBetRequest, SendDoubleRequest, SendRebetRequest and SendClearRequest all check
		/// it first. StartCountdown and DisableUI clear it, and UpdateResetResponse sets it.
		/// </summary>
		private bool playstatus;
		[HideInInspector]
		public int curChip { get; set; }

		/// <summary>
		/// Index of the visible three-digit panel, 0 to 9; random bets in section 3 use seats
		/// tabIndex*100 to tabIndex*100+99 from section3Slots.
		/// </summary>
		public int tripleBetTabIndex { get; set; }

		/// <summary>
		/// Stake per seat key for this round, such as "7", "07" or "407"; the key length selects
		/// the per-seat limit. An entry can stay with value 0 after an undo.
		/// </summary>
		public Dictionary<string, int> seatBetDict { get; set; }
		/// <summary>
		/// Stakes keyed by group seat id, kept apart from single seats; SendAllBetRequest sends
		/// both dictionaries.
		/// </summary>
		public Dictionary<string, int> groupBetDict { get; set; }
		/// <summary>
		/// Filled from seatBetDict in UpdateResetResponse and replayed by SendRebetRequest.
		/// </summary>
		public Dictionary<string, int> previousBet { get; set; } //For repeat
		public Dictionary<string, int> previousGroupBet { get; set; } //For repeat
		/// <summary>
		/// Total staked this round, shown in the play-for label; each stake change moves the same
		/// amount between inPlay and balance.
		/// </summary>
		public int inPlay { get; set; }
		/// <summary>
		/// Multiplier state from the server; a powerSpinValue above 1 picks the 2X dialog in
		/// ShowWinDialog and CloseWinDialog.
		/// </summary>
		public bool powerSpinMode { get; set; }
		public int powerSpinValue { get; set; }
		/// <summary>
		/// Per-seat maximum stake for one-, two- and three-character seat keys, set by
		/// UpdateInitResponse; keys of any other length get no limit check.
		/// </summary>
		public int singleBetLimit;
		public int doubleBetLimit;
		public int tripleBetLimit;
		/// <summary>
		/// Win amounts for the current spin, zeroed and then copied from the server values in
		/// HighlightWonNumber; a totalBetWinChips of 900 or more skips the WIN sound and throws
		/// coins in Highlight.
		/// </summary>
		public int singleBetWinChips { get; set; }
		public int doubleBetWinChips { get; set; }
		public int tripleBetWinChips { get; set; }
		public int totalBetWinChips { get; set; }

		/// <summary>
		/// Kept so a new round can stop the running countdown before starting another, and so a
		/// repeated lucky-number response replaces the pending wait.
		/// </summary>
		IEnumerator countdownTimerCo;
		IEnumerator waitForGame;

		/// <summary>
		/// History by position 0, 1, 2 … in server order, rebuilt whole by UpdateInitResponse and
		/// UpdateSpinHistory.
		/// </summary>
		private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
		private readonly object lock_ = new object();
		/// <summary>
		/// StartCountdown keeps ticking only while this is true; the init and reset responses set
		/// it, and it is cleared at 0 s and by StopGame.
		/// </summary>
		private bool gameStarted = false;

		private string rules;

		/// <summary>
		/// Number of seats a random bet covers, one entry per left button, with each seat getting
		/// curChip; the right list ends in 100, which fills a whole three-digit panel.
		/// </summary>
		int[] randBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
		int[] sec3RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 100 };

		/// <summary>
		/// Seat keys per section, filled in Start; GenRandomBet and ValidateRandBet draw from
		/// copies, so these lists stay whole.
		/// </summary>
		public List<string> section1Slots = new List<string>();
		public List<string> section2Slots = new List<string>();
		public List<string> section3Slots = new List<string>();
		public List<string> section4Slots = new List<string>();
		public List<string> section5Slots = new List<string>();
		public List<string> section6Slots = new List<string>();
		/// <summary>
		/// Seat components registered elsewhere; clrAction clears each one and sums their stakes.
		/// The list is static, so every Game instance shares it.
		/// </summary>
		public static List<UISetup> clearbtn = new List<UISetup>();

		public GameObject winDialog { get; set; }

		/// <summary>
		/// Fills the six section key lists and hides the version and win labels; the version text
		/// is still written even though its object stays hidden here.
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
			EnableWinLabel(false);

			UpdateGameVersion();
		}

		void UpdateGameVersion()
		{
			gameVersion.text = "V " + Application.version;
		}

		void Update()
		{
			// Refreshes the clock each frame; "hh" with "tt" gives a 12-hour time with AM or PM.
			currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
			currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
		}

		/// <summary>
		/// Returns null when Result is unassigned or destroyed, since Unity's object test treats a
		/// destroyed object as false.
		/// </summary>
		public Transform GetResult()
		{
			Transform tran = null;
			if (Result)
			{
				tran = Result.transform;
			}
			return tran;
		}

		/// <summary>
		/// Prepares a new table: creates the four stake dictionaries, rebuilds the grids, wires the
		/// four play buttons and the random buttons, and finds the wheel parts. AddListener adds
		/// rather than replaces, so each further call adds another handler to every button.
		/// </summary>
		public void Init(string rName)
		{
			seatBetDict = new Dictionary<string, int>();
			groupBetDict = new Dictionary<string, int>();
			previousBet = new Dictionary<string, int>();
			previousGroupBet = new Dictionary<string, int>();

			DisableStartAnimPanel();
			InitSingleBetContainer();
			InitDoubleBetContainer();
			InitTripleBetContainer();
			ResetHighlight();
			infoPanel.EnablePanel(false);
			clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); ClearBtnPressed();});
			rebetBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); RepeatBtnPressed();});
			doubleUpBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); DoubleBtnPressed();});
			infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); InfoBtnPressed(); });
			// Clear, Repeat and Double start disabled and stay off until EnablePlayButton turns
			// them on.
			clearBtn.interactable = false;
			rebetBtn.interactable = false;
			doubleUpBtn.interactable = false;

			highlight.EnablePanel(false);

			infoAnimator = infoBtn.GetComponent<Animator>();

			InitSlotInfo();

			initRandomBetUI(secLeftRandom, randBetChips, 2);
			initRandomBetUI(secRightRandom, sec3RandBetChips, 3);
			// The first chip starts selected: it is scaled up, flagged and used as curChip.
			selectedChip[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			selectedChip[0].selected = true;
			curChip = selectedChip[0].chips;
			frameSparkle.Play("IdleFrameSparkle");
			highSparkle.Play("HighSparkleIdle");
			// transform.Find returns null for an absent child, and reading gameObject from that
			// throws, so the wheel needs all three of these children.
			spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
			spinScriptCS = (SpinWheelnew)spinWheelCtrl.GetComponent(typeof(SpinWheelnew));
			spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
			spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));
			spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
			spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

			// The single-win dialog is cloned and parented under betSlotInfoLayer, while
			// windialog2X is a scene object used directly.
			winDialog = Instantiate(winDialogPrefab);
			winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(false);
			winDialog.transform.SetParent(betSlotInfoLayer.transform);
			windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
		}

		/// <summary>
		/// Creates seven hidden overlay objects, each reset to scale 1 after reparenting; the
		/// triple-win overlay uses the right-hand prefab, which matches the negative x offset in
		/// HighlightWonTripleSeat.
		/// </summary>
		public void InitSlotInfo()
		{
			betSlotInfoUI = Instantiate(betSlotInfoPrefab);
			betSlotInfoUI.SetActive(false);
			betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
			betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
			winSingleBetSlotInfoUI.SetActive(false);
			winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
			winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
			winDoubleBetSlotInfoUI.SetActive(false);
			winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
			winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			winTripleBetSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
			winTripleBetSlotInfoRUI.SetActive(false);
			winTripleBetSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
			winTripleBetSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
			totalPlayInfoUI.SetActive(false);
			totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
			totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
			betSlotInfoRUI.SetActive(false);
			betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
			betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

			totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
			totalPlayInfoRUI.SetActive(false);
			totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
			totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		}

		public void Quit()
		{
			UIManager.Instance.header.CloseTripleChance();
		}

		/// <summary>
		/// Ties button i to seat count secRandBetChips[i]; the per-iteration locals give each
		/// lambda its own count and button, because a captured loop variable i would only be read
		/// on click, after the loop had ended.
		/// </summary>
		void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
		{

			for (int i = 0; i < randButtons.Length; i++)
			{
				int randomChip = secRandBetChips[i];
				Button randButton = randButtons[i];
				randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip, randButton); });
			}

		}

		/// <summary>
		/// Places curChip on randomChip randomly drawn seats of the section and marks the tapped
		/// button. On FULL or PARTIAL the section's buttons are reset and the tapped one shows the
		/// enabled sprite for its count (75 at index 6, 100 at index 7). On PARTIAL or NONE the
		/// not-enough-points status and blink are shown as well, replacing any message OnError has
		/// just set.
		/// </summary>
		public void RandBet(int section, int randomChip, Button button)
		{
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			var randValue = GenRandomBet(section, randomChip, OnError);

			bool fulfill = false;
			bool giveWarning = false;
			switch (randValue)
			{
				case RandomBet.FULL:
					fulfill = true;
					break;
				case RandomBet.PARTIAL:
					fulfill = true;
					giveWarning = true;
					break;
				case RandomBet.NONE:
					fulfill = false;
					break;
			}

			if (fulfill)
			{
				// Section 2 belongs to the left buttons, and any other section is treated as the
				// right set.
				if (section == 2)
				{
					OnClearLeftRandom();
				}
				else
				{
					OnClearRightRandom();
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
				}
			}

			if (!fulfill || giveWarning)
			{
				Debug.Log("show warning");
				UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
				Blink ();
			}

		}

		/// <summary>
		/// Turns a validation failure into a status line and alert: MaxLimitReachedException gets
		/// the limit text, and every other exception, including ones the validators do not raise,
		/// gets the not-enough-points text.
		/// </summary>
		public void OnError(Exception e)
		{
			if (e is MaxLimitReachedException)
			{
				UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
				UIManager.Instance.alertDialog.SetActive(true);
				UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
				Blink();
			}
			else
			{
				UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
				UIManager.Instance.alertDialog.SetActive(true);
				UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
				Blink();
			}
		}

		public void OnClearLeftRandom()
		{
			int i = 0;
			foreach (Button b in secLeftRandom)
			{
				b.GetComponent<Image>().sprite = randSpritesDisabled[i];
				i++;
			}
		}

		/// <summary>
		/// Button i gets disabled sprite i, except button 6, which gets sprite 7 to match its count
		/// of 100, as RandBet does for the enabled sprite.
		/// </summary>
		public void OnClearRightRandom()
		{
			int i = 0;
			foreach (Button b in secRightRandom)
			{
				b.GetComponent<Image>().sprite = randSpritesDisabled[i];
				if (i == 6)
				{
					b.GetComponent<Image>().sprite = randSpritesDisabled[7];
				}
				i++;
			}
		}

		/// <summary>
		/// Rebuilds ten seats named "0" to "9", red on even digits and green on odd ones, with
		/// redBtn set only on the red ones. Destroy takes effect at the end of the frame, so the
		/// old children remain until then.
		/// </summary>
		public void InitSingleBetContainer()
		{
			foreach (Transform child in singleBetContainer.transform)
			{
				Destroy(child.gameObject);
			}

			for (int i = 0; i < 10; i++)
			{
				// SetParent keeps world scale by default, so each slot is set back to scale 1 to
				// keep its layout size under the container.
				GameObject prefab = Instantiate(singleBetSlotPrefab);
				prefab.transform.SetParent(singleBetContainer.transform);
				prefab.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

				if (i % 2 == 0)
				{
					prefab.GetComponent<UISetup>().redBtn = true;
					prefab.GetComponent<Image>().sprite = redImg;
				}
				else
				{
					prefab.GetComponent<Image>().sprite = greenImg;
				}
				prefab.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
				prefab.transform.GetChild(0).GetComponent<Outline>().enabled = false;
				prefab.name = i.ToString();
			}
		}

		/// <summary>
		/// Builds seats "00" to "99" in a checkerboard. lastColor flips at each multiple of ten and
		/// starts as "red" for 0 to 9, where even numbers are green and odd ones red; for 10 to 19
		/// the pattern inverts, so 10 is red and 11 green. Labels show i unpadded ("7") while names
		/// use two digits ("07").
		/// </summary>
		public void InitDoubleBetContainer()
		{
			foreach (Transform child in doubleBetContainer.transform)
			{
				Destroy(child.gameObject);
			}
			string lastColor = string.Empty;

			for (int i = 0; i < 100; i++)
			{
				if (i % 10 == 0)
				{
					lastColor = lastColor == string.Empty ? "red" : string.Empty;
				}
				GameObject prefab = Instantiate(doubleBetSlotPrefab);
				prefab.transform.SetParent(doubleBetContainer.transform);
				prefab.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

				if (lastColor == string.Empty)
				{
					if (i % 2 == 0)
					{
						prefab.GetComponent<UISetup>().redBtn = true;
						prefab.GetComponent<Image>().sprite = redImg;
					}
					else
					{
						prefab.GetComponent<Image>().sprite = greenImg;
					}
				}
				else
				{
					if (i % 2 == 0)
					{
						prefab.GetComponent<Image>().sprite = greenImg;
					}
					else
					{
						prefab.GetComponent<UISetup>().redBtn = true;
						prefab.GetComponent<Image>().sprite = redImg;
					}
				}
				prefab.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
				prefab.transform.GetChild(0).GetComponent<Outline>().enabled = false;
				prefab.name = i.ToString("D2");
			}
		}

		/// <summary>
		/// Fills ten panels found as "000Pan", "100Pan" … "900Pan", each with an InnerFrame holding
		/// 100 seats in the same checkerboard as the two-digit grid. Seats are named with three
		/// digits (panel 3, i = 5 gives "305") but labelled with i only.
		/// </summary>
		public void InitTripleBetContainer()
		{

			for (int j = 0; j < 10; j++)
			{
				// Panel 0 needs the literal "000" because (0 * 100).ToString() gives "0".
				string parent = j == 0 ? "000" : (j * 100).ToString();
				GameObject container = tripleBetContainer.transform.Find(parent + "Pan/InnerFrame").gameObject;

				string lastColor = string.Empty;
				foreach (Transform child in container.transform)
				{
					Destroy(child.gameObject);
				}

				for (int i = 0; i < 100; i++)
				{
					if (i % 10 == 0)
					{
						lastColor = lastColor == string.Empty ? "red" : string.Empty;
					}
					GameObject prefab = Instantiate(tripleBetSlotPrefab);
					prefab.transform.SetParent(container.transform);
					prefab.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

					if (lastColor == string.Empty)
					{
						if (i % 2 == 0)
						{
							prefab.GetComponent<UISetup>().redBtn = true;
							prefab.GetComponent<Image>().sprite = redImg;
						}
						else
						{
							prefab.GetComponent<Image>().sprite = greenImg;
						}
					}
					else
					{
						if (i % 2 == 0)
						{
							prefab.GetComponent<Image>().sprite = greenImg;
						}
						else
						{
							prefab.GetComponent<UISetup>().redBtn = true;
							prefab.GetComponent<Image>().sprite = redImg;
						}
					}
					prefab.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
					prefab.transform.GetChild(0).GetComponent<Outline>().enabled = false;
					prefab.name = (j * 100 + i).ToString("D3");
				}
			}
		}

		/// <summary>
		/// Three-character keys are found in the panel picked by their first digit, through the tab
		/// switch on tripleBetContainer's parent. Shorter keys go through GameObject.Find, which
		/// searches the whole scene by name and returns only active objects.
		/// </summary>
		public GameObject GetSeatBySeatNo(string seatNo)
		{
			if (seatNo.Length == 3)
			{
				string hundredsString = Convert.ToString(Math.Floor((double)(Convert.ToInt32(seatNo) / 100f)) * 100d);
				int panelId = Convert.ToInt32(seatNo.Substring(0, 1));
				tripleNumberPanelSwitch tabSwitch = tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch>();

				GameObject panelTab = tabSwitch.GetTabById(panelId);
				GameObject seatObj = panelTab.transform.Find("InnerFrame/" + seatNo).gameObject;

				return seatObj;
			}
			else
			{
				return GameObject.Find(seatNo);
			}
		}

		#region Update UI Fields

		/// <summary>
		/// Shows bal and passes it to UIManager; it does not change the stored balance.
		/// </summary>
		public void UpdateBalance(int bal)
		{
			balanceTxt.text = bal.ToString();
			UIManager.Instance.UpdatePlayerBalance(bal);
		}

		/// <summary>
		/// Marks the drawn seat in each grid from a three-digit number: for "472" the single seat
		/// is "2", the double seat "72" and the triple seat "472" on panel 4. A section with win
		/// chips gets myNumberWonImg, a particle effect and, when betPriceMap has its key length,
		/// the stake/win overlay; otherwise the seat gets wonImg. seatBetDict must hold the seat
		/// whenever the server reports a win there, or the lookup throws.
		/// </summary>
		public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
		{
			// pSpinValue stays 1 unless power mode is on, and a value above 1 picks the 2X dialog
			// below.
			int pSpinValue = 1;
			if (powerSpinMode)
			{
				pSpinValue = powerSpinValue;
			}
			singleBetWinChips = 0;
			doubleBetWinChips = 0;
			tripleBetWinChips = 0;
			totalBetWinChips = 0;

			string numThree = number;
			string numTwo = number.Substring(1, 2);
			string numOne = number.Substring(2, 1);

			// transform.Find looks only at direct children, named with the keys the container
			// builders give them.
			GameObject doubleBetSlot = doubleBetContainer.transform.Find(numTwo).gameObject;
			GameObject singleBetSlot = singleBetContainer.transform.Find(numOne).gameObject;

			GameController gCont = GameController.Instance;
			singleBetWinChips = s;
			doubleBetWinChips = d;
			tripleBetWinChips = t;
			totalBetWinChips = totalWin;

			// Overlays sit 0.5 right and 0.7 up from the seat in world units.
			Vector3 offsetPos = new Vector3(0.5f, 0.7f, 0f);

			if (singleBetWinChips > 0)
			{
				string seatNo = singleBetSlot.GetComponent<UISetup>().seat;
				int chips = seatBetDict[seatNo];
				singleBetSlot.GetComponent<Image>().sprite = myNumberWonImg;
				if (gCont.betPriceMap.ContainsKey(seatNo.Length))
				{
					winSingleBetSlotInfoUI.SetActive(true);
					winSingleBetSlotInfoUI.transform.position = singleBetSlot.transform.position + offsetPos;
					winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seatNo;
					winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
					winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
				}
				UIManager.Instance.PlayWinPS(singleBetSlot.transform, 1);
			}
			else
			{
				singleBetSlot.GetComponent<Image>().sprite = wonImg;
			}

			if (doubleBetWinChips > 0)
			{
				string seatNo = doubleBetSlot.GetComponent<UISetup>().seat;
				int chips = seatBetDict[seatNo];
				doubleBetSlot.GetComponent<Image>().sprite = myNumberWonImg;
				if (gCont.betPriceMap.ContainsKey(seatNo.Length))
				{
					winDoubleBetSlotInfoUI.SetActive(true);
					winDoubleBetSlotInfoUI.transform.position = doubleBetSlot.transform.position + offsetPos;

					winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seatNo;
					winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
					winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
				}
				UIManager.Instance.PlayWinPS(doubleBetSlot.transform, 2);
			}
			else
			{
				doubleBetSlot.GetComponent<Image>().sprite = wonImg;
			}

			string hundredsString = Convert.ToString(Math.Floor((double)(Convert.ToInt32(numThree) / 100f)) * 100d);
			int panelId = Convert.ToInt32(numThree.Substring(0, 1));
			tripleNumberPanelSwitch tabSwitch = tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch>();
			Debug.Log("panel index " + panelId);
			// The panel holding the number is brought to the front before HighlightWonTripleSeat
			// marks its seat 0.5 s later.
			tabSwitch.Switch(panelId);
			GameObject panelTab = tabSwitch.GetTabById(panelId);

			StartCoroutine(HighlightWonTripleSeat(panelTab, numThree, tripleBetWinChips > 0));

			// Any win shows the message, the balance animation, the blink and a dialog; the WIN
			// sound plays only below 900, and larger wins get coins in Highlight instead.
			if (totalBetWinChips > 0)
			{
				UpdateStatusMsg(Constants.YOU_WIN);
				ShowStartAnimPanel();
				if (totalBetWinChips < 900)
				{
					AudioManager.Instance.PlayEffects(Effects.WIN);
				}
				//Show Win Dialog
				Blink();
				ShowWinDialog();
				if (pSpinValue > 1)
				{
					Windialog2X dialog = windialog2X.GetComponent<Windialog2X>();
					dialog.SetWinData(totalBetWinChips.ToString(), pSpinValue);

				}
				else
				{
					DC1.WinDialogDC dialog = winDialog.GetComponent<DC1.WinDialogDC>();
					dialog.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), tripleBetWinChips.ToString());
				}
			}
			// Whatever the result, the second blocker, the close button and the info button are
			// released here, at the end of the spin display.
			ButtonBlocker2.gameObject.SetActive(false);
			UIManager.Instance.header.EnableCloseGameBtn(true);
			EnablePlayButton(ButtonType.INFO, true);
		}

		/// <summary>
		/// Plays the balance animation and hides the panel 1.25 s later through
		/// DisableStartAnimPanel, which is called by name.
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
		/// Runs 0.5 s after HighlightWonNumber; its overlay goes to the left, opposite the single
		/// and double overlays, because it uses the right-hand prefab.
		/// </summary>
		private IEnumerator HighlightWonTripleSeat(GameObject panelTab, string number, bool tripleBetWon)
		{
			yield return new WaitForSeconds(.5f);
			GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
			GameController gCont = GameController.Instance;
			if (tripleBetWon)
			{
				string seatNo = seatObj.GetComponent<UISetup>().seat;

				int chips = seatBetDict[seatNo];
				seatObj.GetComponent<Image>().sprite = myNumberWonImg;
				if (gCont.betPriceMap.ContainsKey(seatNo.Length))
				{
					winTripleBetSlotInfoRUI.SetActive(true);
					winTripleBetSlotInfoRUI.transform.position = seatObj.transform.position + new Vector3(-0.5f, 0.7f, 0f);

					winTripleBetSlotInfoRUI.transform.Find("NumberTxt").GetComponent<Text>().text = seatNo;
					winTripleBetSlotInfoRUI.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
					winTripleBetSlotInfoRUI.transform.Find("WinTxt").GetComponent<Text>().text = tripleBetWinChips.ToString();
				}
				UIManager.Instance.PlayWinPS(seatObj.transform, 3);
			}
			else
			{
				seatObj.GetComponent<Image>().sprite = wonImg;
			}
		}

		/// <summary>
		/// Opens the 2X dialog when powerSpinValue exceeds 1, otherwise the normal one, and closes
		/// it after 4 s. CloseWinDialog checks powerSpinValue again, so a change within those 4 s
		/// closes the other dialog.
		/// </summary>
		public void ShowWinDialog()
		{
			if (powerSpinValue > 1)
			{
				windialog2X.GetComponent<Windialog2X>().EnableDialog(true);
				Invoke("CloseWinDialog", 4.0f);
			}
			else
			{
				winDialog.GetComponent<DC1.WinDialogDC>().EnableDialog(true);
				Invoke("CloseWinDialog", 4.0f);
			}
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

		public void UpdateResult(string data)
		{
			Result.text = data;
		}

		/// <summary>
		/// Enabling swaps in the button's enabled sprite; disabling only clears interactable and
		/// leaves the sprite as it was.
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
					}
					break;
				case ButtonType.DOUBLE:
					{
						if (enable)
						{
							doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
						}
						doubleUpBtn.interactable = enable;
					}
					break;
				case ButtonType.INFO:
					{
						if (enable)
						{
							infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
						}
						infoBtn.interactable = enable;
					}
					break;
				case ButtonType.REPEAT:
					{
						if (enable)
						{
							rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
						}
						rebetBtn.interactable = enable;
					}
					break;
			}
		}

		/// <summary>
		/// CrossFade with a 0 s duration switches the info button animation at once.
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
		/// Writes one history label. Where a bonus image exists at that index, a bonus above 1
		/// shows powerValSprite[bonus - 1] (bonus 3 uses sprite 2), and a bonus of 1 or less hides
		/// it. index must lie within gamePlayHis.
		/// </summary>
		public void UpdateGamePlayHistory(int index, string data, int bonus)
		{
			gamePlayHis[index].text = data;
			if (index < hisBonusImg.Length)
			{
				if (bonus > 1)
				{
					hisBonusImg[index].gameObject.SetActive(true);
					hisBonusImg[index].sprite = wheel.powerValSprite[bonus == 0 ? 0 : bonus - 1];
				}
				else
				{
					hisBonusImg[index].gameObject.SetActive(false);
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
		/// The button handlers route to Send methods that check playstatus, so taps while betting
		/// is closed do nothing.
		/// </summary>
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
		/// These forward to Wheel with the arguments reordered into value-then-mode order.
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
		/// Each call cancels the pending hideMsg and schedules its own after 3 s.
		/// </summary>
		public void UpdateStatusMsg(string msg)
		{
			txtMsg.text = msg;
			CancelInvoke("hideMsg");
			Invoke("hideMsg", 3f);
			Blink();
		}

		/// <summary>
		/// Called by name through Invoke, so renaming it breaks the timer in UpdateStatusMsg.
		/// </summary>
		void hideMsg()
		{
			txtMsg.text = string.Empty;
		}
		/// <summary>
		/// Destroys the cloned dialog and the seven overlays, which were parented under
		/// betSlotInfoLayer rather than under this object.
		/// </summary>
		void OnDestroy()
		{
			Destroy(winDialog);
			Destroy(betSlotInfoUI);
			Destroy(winSingleBetSlotInfoUI);
			Destroy(winDoubleBetSlotInfoUI);
			Destroy(winTripleBetSlotInfoRUI);
			Destroy(totalPlayInfoUI);
			Destroy(betSlotInfoRUI);
			Destroy(totalPlayInfoRUI);
		}
		/// <summary>
		/// Inserts "TC" in the middle of the id: "12345" has midPoint 2 and becomes "12TC345". A
		/// one-character or empty id gets "TC" appended.
		/// </summary>
		public void UpdateRoomID(string roomid)
		{
			if (roomid.Length >= 2)
			{
				int midPoint = roomid.Length / 2;
				string a = roomid.Substring(0, midPoint);
				string b = roomid.Substring(midPoint, roomid.Length - midPoint);
				roomid = a + "TC" + b;
			}
			else
			{
				roomid += "TC";
			}
			txtRoomID.text = roomid;
		}

		/// <summary>
		/// Shows two-digit seconds and colours them: red at 5 or less, yellow from 6 to 90, and
		/// above 90 the earlier colour stays. With hide true nothing changes.
		/// </summary>
		public void UpdateTimer(int sec, bool hide = false)
		{
			if (!hide)
			{
				txtTimer.text = sec.ToString("D2");
				if (sec <= 15 && sec > 5)
				{
					txtTimer.color = new Color32(244, 208, 16, 255); // RGB or HEX:F4D010FF;
				}
				else if (sec <= 5)
				{
					txtTimer.color = new Color32(255, 0, 0, 255);
				}
				else if (sec <= 90)
				{
					txtTimer.color = new Color32(244, 208, 16, 255);
				}
			}
		}

		/// <summary>
		/// true opens betting with the place-bets sound, a yellow timer and both blockers off;
		/// false shows the no-more-play message, a red timer and both blockers. It does not change
		/// playstatus itself.
		/// </summary>
		public void UpdateMsg(bool flag)
		{
			UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
			if (!flag)
			{
				txtTimer.color = Color.red;
				ButtonBlocker.gameObject.SetActive(true);
				ButtonBlocker2.gameObject.SetActive(true);
			}
			else
			{
				AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
				txtTimer.color = new Color32(244, 208, 16, 255);
				ButtonBlocker.gameObject.SetActive(false);
				ButtonBlocker2.gameObject.SetActive(false);
			}
		}

		public void Blink()
		{
			blinkAnimator.gameObject.SetActive(true);
			blinkAnimator.Play("blinkanim");
		}

		/// <summary>
		/// ButtonBlocker2 goes through Unity's null test, so an unassigned or destroyed second
		/// blocker is skipped, while the first one is always toggled.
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

		#region Get and Set Game Properties
		/// <summary>
		/// Reads and writes GameController.Instance.balance, so each local stake change updates the
		/// shared player balance at once.
		/// </summary>
		public int balance
		{
			get { return GameController.Instance.balance; }
			set { GameController.Instance.balance = value; }
		}

		public int gameTime { get; set; }
		#endregion

		#region Game Callbacks

		/// <summary>
		/// Sets up the table from the join response: it trims the time by the request delay,
		/// restores history and wheel positions, shows balance, room, timer and stake, stores
		/// limits and power mode, and starts the countdown. With 5 s or less left, betting starts
		/// closed.
		/// </summary>
		public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
		{
			this.gameStarted = gameStarted;
			rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
			this.gameTime = gameTime;

			GameController.Instance.responceTime = DateTime.Now;
			// Elapsed time since GameController.requesTime; TimeSpan.Seconds is only the seconds
			// part of that difference, 0 to 59.
			TimeSpan timediff = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);

			// The time is reduced by the request round trip, both the parameter and this.gameTime,
			// which the countdown decrements. The reduced value drives the shown timer and the
			// betting-closed test.
			if (gameTime > 0)
			{
				this.gameTime = gameTime = gameTime - timediff.Seconds;
			}
			UnityEngine.Debug.Log(gameTime + " game Timer init");
			string _luckyNo = string.Empty;
			int index = 0;
			spinHistoryDict.Clear();
			// The first history entry positions the wheels at once without a spin: "472" sets
			// outer 4, mid 7 and inner 2. Each luckyNo needs at least three characters, or
			// Substring throws.
			foreach (SpinHistory sp in spinHistory)
			{
				spinHistoryDict.Add(index, sp);
				_luckyNo = sp.luckyNo;
				if (index == 0)
				{
					int outer = Convert.ToInt32(_luckyNo.Substring(0, 1));
					int mid = Convert.ToInt32(_luckyNo.Substring(1, 1));
					int inner = Convert.ToInt32(_luckyNo.Substring(2, 1));
					spinScriptCS.temp = outer;
					spinScriptCS2.temp = mid;
					spinScriptCS3.temp = inner;
					spinScriptCS.startRotationImmediate(_luckyNo.Substring(0, 1), 1);
					spinScriptCS2.startRotationImmediate(_luckyNo.Substring(1, 1), 2);
					spinScriptCS3.startRotationImmediate(_luckyNo.Substring(2, 1), 3);
				}

				index++;
			}

			ShowSpinHistory();

			// The 5 s cut-off matches StartCountdown; DisableUI(true) closes betting with the
			// message.
			if (gameTime <= 5)
			{
				playstatus = false;

				DisableUI(true);
			}
			else
			{
				EnableInfoAnimation(true);
				playstatus = true;
			}
			UpdateBalance(balance);
			UpdateRoomID(roomID);
			UpdateTimer(gameTime, false);
			UpdatePlayForChips(inplay);
			UpdateMsg(playstatus);

			this.rules = rules;
			//Set bet Range
			this.singleBetLimit = singleBetLimit;
			this.doubleBetLimit = doubleBetLimit;
			this.tripleBetLimit = tripleBetLimit;

			this.powerSpinMode = powerSpinMode;

			// When power mode is off, only the local argument becomes 1 for the display call; the
			// powerSpinValue property keeps its earlier value.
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

			// Writes the server balance into GameController before showing it again.
			this.balance = balance;
			UpdateBalance(balance);

			// A fresh enumerator runs the countdown, and it stops by itself when gameTime reaches
			// 0 or gameStarted turns false.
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
		/// Receives the draw: power mode follows powerSpinV &gt; 1, the history is replaced, and a
		/// new WaitForGameOver replaces any pending one, so only the newest result plays once the
		/// countdown ends.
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
		/// Starts the next round: it stores this round's seats as the repeat bet, clears the table
		/// and win overlays, takes the game id and time from rData, and restarts the countdown.
		/// </summary>
		public void UpdateResetResponse(ResetData rData)
		{
			if (countdownTimerCo != null)
			{
				StopCoroutine(countdownTimerCo);
			}
			// The old countdown is stopped and a new enumerator made here, but it is started only
			// at the end, after gameTime and gameStarted are set.
			countdownTimerCo = StartCountdown();
			UpdateBalance(balance);
			UIManager.Instance.header.EnableCloseGameBtn(true);
			UpdateMsg(playstatus);
			// Stakes were taken from balance when placed, so zeroing inPlay settles them with no
			// refund.
			inPlay = 0;
			// Only a round with stakes replaces previousBet; a round without stakes keeps the
			// older repeat bet.
			if (seatBetDict.Count > 0)
			{
				EnablePlayButton(ButtonType.REPEAT, true);
				previousBet.Clear();
				foreach (KeyValuePair<string, int> skeyVal in seatBetDict)
				{
					previousBet.Add(skeyVal.Key, skeyVal.Value);
				}
			}
			playstatus = true;
			UpdateMsg(playstatus);
			ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
			frameSparkle.Play("IdleFrameSparkle");
			highSparkle.Play("HighSparkleIdle");
			// clrAction runs while seatBetDict still holds last round's stakes, so when there were
			// any it leaves the Clear and Double buttons as they are.
			clrAction();
			winSingleBetSlotInfoUI.SetActive(false);
			winDoubleBetSlotInfoUI.SetActive(false);
			winTripleBetSlotInfoRUI.SetActive(false);
			rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
			UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
			UpdateRoomID(rData.gameID);
			gameStarted = true;
			gameTime = rData.gameTime;
			UpdateTimer(gameTime, false);
			GameController gCont = GameController.Instance;
			gCont.lagProcessed = false;
			EnableInfoAnimation(true);
			highlight.StopHighlightAnim();
			seatBetDict.Clear();
			groupBetDict.Clear();
			CloseWinDialog();
			UpdatePlayForChips(inPlay);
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
		/// Betting closes without the status message, and the whole local stake book goes to the
		/// server in one request.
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
		#endregion

		#region Game Methods
		/// <summary>
		/// Ticks once per second: it lowers gameTime, redraws the timer, closes betting at 5 s or
		/// less and plays the no-more-bets cue exactly at 5. The loop tests its condition only
		/// before each wait, so StopGame during a wait still lets one more tick run.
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
		/// Subtracts and clamps at 0: with 1 s left and seconds = 3, gameTime becomes 0.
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
		/// Clears each registered seat display and resets both random button sets; Clear and Double
		/// are turned off only when those seats hold no stake in seatBetDict, while Info is always
		/// turned on.
		/// </summary>
		public void clrAction()
		{
			int allLastBetTotal = 0;
			foreach (UISetup setup in clearbtn)
			{
				setup.clear();
				if (seatBetDict.ContainsKey(setup.seat))
				{
					allLastBetTotal += seatBetDict[setup.seat];
				}
			}
			OnClearLeftRandom();
			OnClearRightRandom();
			if (allLastBetTotal <= 0)
			{
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);


			}
			EnablePlayButton(ButtonType.INFO, true);

		}

		/// <summary>
		/// Tweens the image colour over 0.3 s, and skips a null image.
		/// </summary>
		public void UpdateTxtColor(Image text, Color32 color)
		{
			if (text != null)
			{
				LeanTween.color(text.GetComponent<RectTransform>(), color, .3f);
			}
		}

		/// <summary>
		/// Closes betting: playstatus becomes false, then either the no-more-play message with
		/// blockers (notification true) or the blockers alone are shown. After that the close
		/// button, info dialog and all four play buttons go off and the left label turns red.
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
		/// Empties both stake dictionaries before clrAction, so clrAction finds no stake and turns
		/// Clear and Double off; the triple panel returns to tab 0. balance and inPlay are left
		/// untouched.
		/// </summary>
		public void Clear()
		{
			seatBetDict.Clear();
			groupBetDict.Clear();
			rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
			rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
			clrAction();
		}

		/// <summary>
		/// Polls every frame until the countdown has brought gameTime to 0, then applies the server
		/// balance on a win, sets the win label and starts the spin. It relies on StartCountdown
		/// running, because nothing else here lowers gameTime.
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
				winTxt.text = string.Empty + win;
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
			winTxt.text = win.ToString();
		}

		#region Random Bet

		/// <summary>
		/// Replaces the player's stakes in a section with curChip on chip randomly drawn seats, as
		/// far as balance plus the section's current stakes allows. Seats are drawn without repeats
		/// from a copy of the section list, so chip must not exceed the section's seat count.
		/// Returns FULL when every drawn seat fits and PARTIAL when only some do; any exception
		/// goes to onError and gives NONE.
		/// </summary>
		public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
		{
			int totalChip = 0;
			var betArray = new SFSArray();
			int allLastBetTotal = 0;
			int budget = 0;
			try
			{
				// ValidateRandBet throws when not even one seat fits, so past this line betArray
				// ends up with at least one seat.
				ValidateRandBet(section, chip);


				List<string> availableSlots = null;

				List<string> selectedSection = new List<string>();
				if (section == 1)
				{
					availableSlots = new List<string>(section1Slots);
				}
				else if (section == 2)
				{
					availableSlots = new List<string>(section2Slots);
				}
				else if (section == 3)
				{
					availableSlots = new List<string>();
					// Section 3 uses only the visible panel: tab 4 gives seats "400" to "499".
					for (int i = (tripleBetTabIndex * 100); i < ((tripleBetTabIndex + 1) * 100); i++)
					{
						availableSlots.Add(section3Slots[i]);
					}
				}
				else if (section == 4)
				{
					availableSlots = new List<string>(section4Slots);
				}
				else if (section == 5)
				{
					availableSlots = new List<string>(section5Slots);
				}
				else if (section == 6)
				{
					availableSlots = new List<string>(section6Slots);
				}

				// Stakes already on this section's seats count as available money, because
				// SendRandomBetRequest removes and refunds them before placing the new ones.
				List<string> prevBetSeatList = new List<string>();
				foreach (string key in availableSlots)
				{
					if (seatBetDict.ContainsKey(key))
					{
						allLastBetTotal += seatBetDict[key];
						prevBetSeatList.Add(key);
					}
				}
				for (int i = 0; i < chip; i++)
				{
					// Random.Range with ints excludes the maximum, so rand is a valid index while
					// the list has entries, and removing the seat stops it from being drawn twice.
					int rand = UnityEngine.Random.Range(0, availableSlots.Count);
					string seatNo = availableSlots[rand];
					selectedSection.Add(seatNo);
					availableSlots.Remove(seatNo);
				}

				// totalChip keeps growing past the budget, so every seat after the first one that
				// overflows is dropped too. Example: with a budget of 30, curChip 10 and five
				// seats, three are sent. The budget is taken before SendRandomBetRequest charges it.
				budget = balance + allLastBetTotal;
				foreach (string key in selectedSection)
				{
					totalChip += curChip;
					if (totalChip <= budget)
					{
						var seatRandObj = new SFSObject();

						seatRandObj.PutText("seat", key);
						seatRandObj.PutInt("bet", curChip);
						betArray.AddSFSObject(seatRandObj);
					}
				}
				// The request refunds allLastBetTotal and places betArray; the result returned
				// below is then decided from totalChip.
				SendRandomBetRequest(section, betArray, tripleBetTabIndex, allLastBetTotal, prevBetSeatList, totalChip, allLastBetTotal);
			}
			catch (Exception e)
			{
				onError(e);
				return RandomBet.NONE;
			}

			if (totalChip <= budget)
			{
				return RandomBet.FULL;
			}


			if (betArray.Count > 0)
			{
				return RandomBet.PARTIAL;
			}


			return RandomBet.NONE;
		}
		#endregion

		/// <summary>
		/// Finds the seat display as GetSeatBySeatNo does, but gets the panel switch from the scene
		/// object named "RightPanel", and sets the seat to its remaining stake chip. Shorter keys
		/// go through GameObject.Find, so the seat must be active to be found.
		/// </summary>
		private void OnUndo(string seatNo, int chip)
		{
			int length = seatNo.Length;
			if (length == 3)
			{
				string hundredsString = Convert.ToString(Math.Floor((double)(Convert.ToInt32(seatNo) / 100f)) * 100d);
				int panelId = Convert.ToInt32(seatNo.Substring(0, 1));
				tripleNumberPanelSwitch tabSwitch = UnityEngine.GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();

				GameObject panelTab = tabSwitch.GetTabById(panelId);
				UISetup setup = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
				setup.OnUndo(chip);
			}
			else
			{
				if (UnityEngine.GameObject.Find(seatNo).GetComponent<UISetup>())
				{
					UISetup setup = UnityEngine.GameObject.Find(seatNo).GetComponent<UISetup>();
					setup.OnUndo(chip);
				}
			}

		}

		/// <summary>
		/// Shows chip as the seat's total stake, not an increment, using the same lookup as OnUndo,
		/// and hides the win label because a stake has changed.
		/// </summary>
		private void UpdateChipsOnSeat(string seatNo, int chip)
		{
			EnableWinLabel(false);

			UISetup setup = new UISetup();
			int length = seatNo.Length;
			if (length == 3)
			{
				string hundredsString = Convert.ToString(Math.Floor((double)(Convert.ToInt32(seatNo) / 100f)) * 100d);
				int panelId = Convert.ToInt32(seatNo.Substring(0, 1));
				tripleNumberPanelSwitch tabSwitch = UnityEngine.GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();

				GameObject panelTab = tabSwitch.GetTabById(panelId);
				UISetup tSetup = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
				tSetup.valueUpdates(chip, false);
			}
			else
			{
				if (UnityEngine.GameObject.Find(seatNo).GetComponent<UISetup>())
				{
					setup = UnityEngine.GameObject.Find(seatNo).GetComponent<UISetup>();
					setup.valueUpdates(chip, false);
				}
			}
		}

		/// <summary>
		/// Rebuilds spinHistoryDict in server order; the labels change only when ShowSpinHistory
		/// runs at the end of Highlight.
		/// </summary>
		private void UpdateSpinHistory(List<SpinHistory> dt)
		{
			spinHistoryDict.Clear();
			var wonNumArr = new SFSArray();
			int index = 0;
			foreach (SpinHistory sp in dt)
			{
				spinHistoryDict.Add(index, sp);
				index++;
			}
		}

		/// <summary>
		/// Writes entry k in three columns: the full number at k, its last two digits at k+6 and
		/// its last digit at k+12, so "472" gives "472", "72" and "2". The columns stay apart while
		/// there are at most six entries.
		/// </summary>
		public void ShowSpinHistory()
		{
			foreach (KeyValuePair<int, SpinHistory> sp in spinHistoryDict)
			{
				string _luckyNo = sp.Value.luckyNo;
				int bonusVal = sp.Value.bonusSpin;
				string mid = _luckyNo.Substring(1, 2);
				string inner = _luckyNo.Substring(2, 1);
				UpdateGamePlayHistory(sp.Key, _luckyNo, bonusVal);
				UpdateGamePlayHistory(sp.Key + 6, mid, bonusVal);
				UpdateGamePlayHistory(sp.Key + 12, inner, bonusVal);

			}
		}

		/// <summary>
		/// Spins each wheel to one digit of luckyNo (outer, mid, inner), starts the 8 s result
		/// timer and the Highlight sequence, and runs the centre animation only for a player bonus.
		/// </summary>
		public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
		{
			wheel.CancelTweens();
			string luck = luckyNo.Substring(0, 1);
			int outer = int.Parse(luck);
			luck = luckyNo.Substring(1, 1);
			int mid = int.Parse(luck);
			luck = luckyNo.Substring(2, 1);
			int inner = int.Parse(luck);
			GameController.Instance.wheelSpinSound.Play();
			this.Result.text = string.Empty;
			spinScriptCS.temp = outer;
			spinScriptCS2.temp = mid;
			spinScriptCS3.temp = inner;
			ShowResultTxt(luckyNo, totalWon);
			spinScriptCS.startRotation(outer.ToString(), 1);
			spinScriptCS2.startRotation(mid.ToString(), 2);
			spinScriptCS3.startRotation(inner.ToString(), 3);
			if (GameController.Instance.playerBonus)
			{
				wheel.StartCenterWheelRotation("twoxthreexanim_g2");
			}
			else
			{
				wheel.StopCenterWheelRotation("wheelinneranimationidle");
			}

			StartCoroutine(Highlight(outer.ToString(), mid.ToString(), inner.ToString(), totalWon, single, doubleW, triple));
		}

		public void ResetHighlight()
		{
			highlight.GetComponent<Highlight>().Reset();
		}

		/// <summary>
		/// Reveals the digits one at a time: outer at 5 s, mid at 6 s, inner at 7.6 s. It then
		/// marks the won seats, throws coins for wins of 900 or more, plays the win sparkles and
		/// refreshes the history. For game type TC2 it also shows the panel and plays a sound for
		/// each digit.
		/// </summary>
		IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
		{
			yield return new WaitForSeconds(5.0f);
			if (UIManager.Instance.gameType == GameType.TC2)
			{
				highlight.EnablePanel(true);
				AudioManager.Instance.PlayEffects(Effects.WHEEL2);
			}
			highlight.outerHighlight.SetActive(true);
			highlight.outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
			yield return new WaitForSeconds(1f);
			highlight.midHighlight.SetActive(true);
			if (UIManager.Instance.gameType == GameType.TC2)
			{
				AudioManager.Instance.PlayEffects(Effects.WHEEL2);
			}
			highlight.midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
			ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
			yield return new WaitForSeconds(1.6f);
			highlight.innerHighlight.SetActive(true);
			if (UIManager.Instance.gameType == GameType.TC2)
			{
				AudioManager.Instance.PlayEffects(Effects.WHEEL2);
			}
			highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
			highlight.frame.SetActive(true);
			GameController.Instance.wheelSpinSound.Stop();
			//Show Green Light on the Winning Wheel number
			HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
			wheel.StopCenterWheelRotation("wheelinneranimationidle");
			if (totalBetWinChips >= 900) { wheel.ThrowCoins(); }
			EnableWinLabel(true);
			ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
			frameSparkle.Play("FrameWin");
			highSparkle.Play("HighSparkle");
			ShowSpinHistory();
		}

		private void ShowResultTxt(string number, int totalWin)
		{
			Result.gameObject.SetActive(false);
			Result.text = number;
			EnableWinLabel(false);
			StartCoroutine(Res(number, totalWin));
		}
		/// <summary>
		/// 8 s after the spin starts, in real time so timeScale has no effect, it calls
		/// ClearBtnPressed, which acts only while playstatus is true. It then pops the result text
		/// from scale 0 to 1 over 0.3 s and refreshes the balance and stake labels.
		/// </summary>
		private IEnumerator Res(string number, int totalWin)
		{
			yield return new WaitForSecondsRealtime(8f);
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
		#endregion

		#region Others

		/// <summary>
		/// Blanks each history label and hides each bonus image, since a bonus of 1 is not above 1.
		/// </summary>
		public void ClearHistory()
		{
			for (int i = 0; i < gamePlayHis.Length; i++)
			{
				UpdateGamePlayHistory(i, string.Empty, 1);
			}
			spinHistoryDict.Clear();
		}
		/// <summary>
		/// Wipes the history, the stakes and the chip choice; balance and inPlay keep their values.
		/// </summary>
		public void ClearGame()
		{
			ClearHistory();
			Clear();
			Reset();

		}

		/// <summary>
		/// Mutes audio and ends the countdown after its current tick.
		/// </summary>
		public void StopGame()
		{
			AudioManager.Instance.Mute(true);
			gameStarted = false;
		}

		/// <summary>
		/// Sets curChip back to the first chip's value; the chip buttons' scale and selected flags
		/// are not changed here.
		/// </summary>
		public void Reset()
		{

			if (selectedChip != null)
			{
				curChip = selectedChip[0].chips;
			}
		}
		#endregion

		#region Container Implementation
		/// <summary>
		/// Section 1: "0" to "9", the single-digit seat keys.
		/// </summary>
		private void InitSec1BetSlots()
		{
			for (int i = 0; i < 10; i++)
			{
				section1Slots.Add(i.ToString());
			}
		}

		/// <summary>
		/// Section 2: "00" to "99", matching the two-digit grid names.
		/// </summary>
		private void InitSec2BetSlots()
		{
			for (int i = 0; i < 100; i++)
			{
				section2Slots.Add(i.ToString("D2"));
			}
		}

		/// <summary>
		/// Section 3: "000" to "999"; panel t occupies indices t*100 to t*100+99.
		/// </summary>
		private void InitSec3BetSlots()
		{
			for (int i = 0; i < 1000; i++)
			{
				section3Slots.Add(i.ToString("D3"));
			}
		}

		/// <summary>
		/// Section 4: twelve keys, 00 to 03, 10 to 13 and 20 to 23.
		/// </summary>
		private void InitSec4BetSlots()
		{
			for (int i = 00; i < 4; i++)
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
		/// Section 5: sixteen keys, those of section 4 plus 30 to 33.
		/// </summary>
		private void InitSec5BetSlots()
		{
			for (int i = 00; i < 4; i++)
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
		/// Section 6: a prefix digit 0 to 3 followed by i with no padding, 52 keys in all. Values
		/// of i from 10 to 12 give three-character keys such as "010", which the per-seat limits
		/// treat as triple seats.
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

		#region Send Request
		/// <summary>
		/// Takes lastBet off one seat, or off a group when Group is true: it refunds the amount to
		/// balance, takes it from inPlay, lowers the stored stake and shows the remainder. The
		/// entry stays in its dictionary even at 0, and the key must already exist.
		/// </summary>
		public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
		{
			var clrObj = new SFSObject();
			clrObj.PutText("seatno", seat);
			clrObj.PutInt("lastbet", lastBet);
			clrObj.PutUtfString("cmd", "clrsb");
			balance += lastBet;
			inPlay -= lastBet;
			UpdateBalance(balance);
			UpdatePlayForChips(inPlay);
			if (lastBet > 0)
			{
				if (Group)
				{
					int netChip = groupBetDict[seat];
					UnityEngine.Debug.Log(netChip + " netCHip" + seat + " " + groupBetDict[seat]);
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
		/// Takes back each seat and bet pair in betArray from seatBetDict and refunds their sum, so
		/// each listed seat must hold a stake. Clear and Double go off only when seatBetDict has no
		/// keys at all.
		/// </summary>
		public void SendUndoGroupBetRequest(ISFSArray betArray)
		{
			var undoB = new SFSObject();
			int nChips = 0;
			undoB.PutSFSArray("undobets", betArray);
			undoB.PutUtfString("cmd", "clrmb");
			int _totalChips = 0;
			if (betArray != null && betArray.Count > 0)
			{
				foreach (SFSObject entry in betArray)
				{
					int chip = entry.GetInt("bet");
					string seat = entry.GetText("seat");
					_totalChips += chip;
					nChips = seatBetDict[seat];
					nChips -= chip;
					seatBetDict[seat] = nChips;
					OnUndo(seat, nChips);

				}
			}
			balance += _totalChips;
			inPlay -= _totalChips;
			UpdateBalance(balance);
			UpdatePlayForChips(inPlay);

			GroupBtnScript.RefreshInfoUI();
			//Disblae Clear and Double Up button if the Seat Bet Dict is empty
			if (seatBetDict.Count <= 0)
			{
				EnablePlayButton(ButtonType.CLEAR, false);
				EnablePlayButton(ButtonType.DOUBLE, false);

			}
		}

		/// <summary>
		/// Returns the whole stake to balance and empties the table, but only while betting is
		/// open.
		/// </summary>
		public void SendClearRequest()
		{
			if (playstatus)
			{
				var clrObj = new SFSObject();
				clrObj.PutUtfString("cmd", "clear");
				balance += inPlay;
				inPlay = 0;
				UpdatePlayForChips(inPlay);
				UpdateBalance(balance);
				Clear();
			}

		}

		/// <summary>
		/// Doubles as many stakes as the balance covers, in the order the dictionaries enumerate,
		/// single seats first and then groups. The running total only grows, so once one seat
		/// overflows every later one is skipped. For example, with balance 50 and stakes 20, 30 and
		/// 10, the totals are 20, 50 and 60, so the first two double for 50 more.
		/// </summary>
		public void SendDoubleRequest(Action<Exception> onError)
		{
			if (playstatus)
			{

				try
				{
					ValidateDoubleBet();


					var Dob = new SFSObject();
					Dob.PutUtfString("cmd", "double");
					//This is total chip that is required if user double all the bets they have made so far.
					int chipsRequired = 0;
					List<string> doubleBetSeatList = new List<string>();
					foreach (KeyValuePair<string, int> entry in seatBetDict)
					{
						chipsRequired += entry.Value;
						//If chipsReq are less or equal to players balance then add this seat to the list and since we are adding more chips to seat they double up in this case.
						if (chipsRequired <= balance)
						{
							doubleBetSeatList.Add(entry.Key);
						}
					}
					foreach (KeyValuePair<string, int> entry in groupBetDict)
					{
						chipsRequired += entry.Value;
						//If chipsReq are less or equal to players balance then add this seat to the list and since we are adding more chips to seat they double up in this case.
						if (chipsRequired <= balance)
						{
							doubleBetSeatList.Add(entry.Key);
						}
					}


					int betCount = 0;
					bool maxLimitReached = false;
					foreach (string seat in doubleBetSeatList)
					{
						bool limitReached = false;
						int bet = 0;
						if (seatBetDict.ContainsKey(seat))
						{
							bet = seatBetDict[seat];
						}
						else
						{
							bet = groupBetDict[seat];
						}
						// Limits apply to the doubled total: seat "5" holding 60 with
						// singleBetLimit 100 reaches 120, so it keeps its stake and raises the
						// max-limit message.
						int totalSeatBet = bet * 2;
						switch (seat.Length)
						{
							case 1:
								if (totalSeatBet > singleBetLimit)
								{
									limitReached = true;
								}
								break;
							case 2:
								if (totalSeatBet > doubleBetLimit)
								{
									limitReached = true;
								}
								break;
							case 3:
								if (totalSeatBet > tripleBetLimit)
								{
									limitReached = true;
								}
								break;
						}

						if (!limitReached)
						{
							UpdateChipsOnSeat(seat, totalSeatBet);
							if (isGroupKey(seat))
							{
								groupBetDict[seat] = totalSeatBet;
							}
							else
							{
								seatBetDict[seat] = totalSeatBet;
							}
							// Doubling costs the original stake once more, so bet is charged, not
							// totalSeatBet.
							betCount += bet;
						}
						else
						{
							maxLimitReached = limitReached;
						}

					}
					Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
					// The not-enough message appears whenever full doubling would exceed the
					// balance, even if some seats were doubled.
					if (chipsRequired > balance)
					{
						UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
					}

					if (maxLimitReached)
					{
						UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
					}

					balance -= betCount;
					inPlay += betCount;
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
		/// For GameJJ1 and Game16C, only the seven listed letter keys are groups; for RT1 every key
		/// except "0" to "37" is a group; for any other game type no key is.
		/// </summary>
		private bool isGroupKey(string key)
		{
			bool isGroup = false;
			switch (UIManager.Instance.gameType)
			{
				case GameType.GameJJ1: //other uses TC1 structure but same prefab for these game types
				case GameType.Game16C: //other uses TC1 structure but same prefab for these game types
					if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
					{
						isGroup = true;
					}
					else
					{
						isGroup = false;
					}

					break;
				case GameType.RT1:
					if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36")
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
		/// <summary>
		/// Adds curChip to one seat after ValidateSingleBet. The chip value is read once, so the
		/// check and the charge use the same amount, and a failed check leaves balance and stakes
		/// unchanged.
		/// </summary>
		public void SendBetRequest(string seat, Action<Exception> onError)
		{
			if (playstatus)
			{
				try
				{
					int _curChip = curChip;
					ValidateSingleBet(_curChip, seat);
					inPlay += _curChip;
					balance -= _curChip;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);


					int chips = 0;
					if (seatBetDict.ContainsKey(seat))
					{
						chips = seatBetDict[seat];
					}
					chips += _curChip;

					seatBetDict[seat] = chips;
					UpdateChipsOnSeat(seat, chips);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					onError(e);
				}
			}

		}

		/// <summary>
		/// The stake is kept under seat in groupBetDict, while the display updated is the one named
		/// GroupName.
		/// </summary>
		public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
		{
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			if (playstatus)
			{
				try
				{

					int _curChip = curChip;
					ValidateSingleBet(curChip, seat, true);
					inPlay += _curChip;
					balance -= _curChip;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					int chips = 0;
					if (groupBetDict.ContainsKey(seat))
					{
						chips = groupBetDict[seat];
					}
					chips += _curChip;

					groupBetDict[seat] = chips;
					UpdateChipsOnSeat(GroupName, chips);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					onError(e);
				}
			}
		}

		/// <summary>
		/// Adds curChip to each of ten seats in a row or column of the two- or three-digit grid.
		/// Row "7" gives seats 70 to 79 and column "7" gives 07, 17 … 97; in section 3 the panel
		/// adds tab*100, so tab 4 row 7 is 470 to 479. ValidateMultiBet checks all ten first, so
		/// either all are placed or none.
		/// </summary>
		public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
		{
			if (playstatus)
			{
				try
				{
					int localCount = 0;

					var betArray = new SFSArray();
					int curChip = this.curChip;
					string value = null;
					ValidateMultiBet(section, row, tab, name);
					for (int i = 0; i < 10; i++)
					{
						value = null;
						if (row)
						{

							if (section == 2)
							{
								value = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
							}
							else if (section == 3)
							{
								int x = tab == 0 ? 0 : tab * 100;
								value = (x + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
							}
						}
						else
						{
							if (section == 2)
							{
								value = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
							}
							else if (section == 3)
							{
								int x = tab == 0 ? 0 : tab * 100;
								value = (x + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
							}
						}

						// The local curChip hides the property and is reused as each seat's new
						// total.
						curChip = this.curChip;
						if (seatBetDict.ContainsKey(value))
						{
							curChip += seatBetDict[value];
						}

						UpdateChipsOnSeat(value, curChip);
						seatBetDict[value] = curChip;
						localCount += this.curChip;
					}

					balance -= localCount;
					inPlay += localCount;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					GroupBtnScript.RefreshInfoUI();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					onError(e);
				}
			}
		}

		/// <summary>
		/// Sends every seat in seatBetDict and every group in groupBetDict with its full stake as
		/// one "bet" request.
		/// </summary>
		public void SendAllBetRequest()
		{
			var betArray = new SFSArray();
			Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
			// Concat keeps both entries when a key is in both dictionaries.
			foreach (KeyValuePair<string, int> entry in seatBetDict.Concat(groupBetDict))
			{
				var betObj = new SFSObject();
				betObj.PutText("seat", entry.Key);
				betObj.PutInt("bet", entry.Value);
				betArray.AddSFSObject(betObj);
			}

			var reqObj = new SFSObject();
			reqObj.PutSFSArray("bets", betArray);
			reqObj.PutUtfString("cmd", "bet");
			Aptitude.SFSConnect.Instance.SendExtensionRequest("bet", reqObj);
		}

		/// <summary>
		/// Removes and refunds the section's earlier stakes (prevRandBets), then sets each seat in
		/// betArray to its bet unless that exceeds the limit for its key length. Skipped seats cost
		/// nothing and bring up the max-limit message. It runs only while betting is open.
		/// </summary>
		public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
		{
			if (playstatus)
			{
				if (betArray.Count > 0)
				{
					// Earlier seats are removed only when there is something to place, so an empty
					// betArray leaves them on the table.
					foreach (string seat in prevBetSeatList)
					{
						seatBetDict.Remove(seat);
						UpdateChipsOnSeat(seat, 0);
					}
				}
				var reqObj = new SFSObject();
				reqObj.PutSFSArray("bets", betArray);
				reqObj.PutInt("section", section);
				reqObj.PutInt("tab_index", tripleBetTabIndex);
				reqObj.PutUtfString("cmd", "randomBet");
				balance += prevRandBets;
				inPlay -= prevRandBets;

				int localCount = 0;
				bool maxLimitReached = false;
				if (betArray != null && betArray.Count > 0)
				{
					foreach (SFSObject entry in betArray)
					{
						bool limitReached = false;
						int chips = entry.GetInt("bet");
						string seat = entry.GetText("seat");
						switch (seat.Length)
						{
							case 1:
								if (chips > singleBetLimit)
								{
									limitReached = true;
								}
								break;
							case 2:
								if (chips > doubleBetLimit)
								{
									limitReached = true;
								}
								break;
							case 3:
								if (chips > tripleBetLimit)
								{
									limitReached = true;
								}
								break;
						}
						if (!limitReached)
						{
							seatBetDict[seat] = chips;
							UpdateChipsOnSeat(seat, chips);
							localCount += chips;

						}
						else
						{
							maxLimitReached = limitReached;
						}
					}
				}
				balance -= localCount;
				inPlay += localCount;

				UpdateBalance(balance);
				UpdatePlayForChips(inPlay);
				if (maxLimitReached)
				{
					UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
				}

			}
		}

		/// <summary>
		/// Swaps the current single-seat stakes for previousBet: it refunds all of seatBetDict,
		/// clears it, then places every stored seat at its stored amount with no limit check.
		/// Repeat stays off until the next reset, and groupBetDict is left as it is.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError)
		{
			if (playstatus)
			{

				try
				{
					ValidateRebet();
					int prevBetTotal = 0;
					int curBetTotal = 0;
					List<string> currentBetSeatList = new List<string>();
					List<string> previousBetSeatList = new List<string>();
					foreach (KeyValuePair<string, int> entry in seatBetDict)
					{
						prevBetTotal += entry.Value;
						currentBetSeatList.Add(entry.Key);

					}
					foreach (string seat in currentBetSeatList)
					{
						seatBetDict[seat] = 0;
						UpdateChipsOnSeat(seat, 0);
					}
					balance += prevBetTotal;
					inPlay -= prevBetTotal;
					seatBetDict.Clear();
					foreach (KeyValuePair<string, int> entry in previousBet)
					{
						int chips = entry.Value;
						string seat = entry.Key;
						UpdateChipsOnSeat(seat, chips);
						seatBetDict[seat] = chips;
						curBetTotal += chips;
					}
					balance -= curBetTotal;
					inPlay += curBetTotal;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					EnablePlayButton(ButtonType.REPEAT, false);
				}
				catch (Exception e)
				{
					onError(e);
				}
			}
		}
		#endregion
		#region Validations

		/// <summary>
		/// Throws NotEnoughCoinsException when bet alone exceeds balance, then
		/// MaxLimitReachedException when the existing stake plus bet exceeds the limit for the key
		/// length. With singleBetLimit 100, seat "3" holding 95 and a bet of 10, the total is 105,
		/// which is over the limit. groupB picks groupBetDict for the existing stake.
		/// </summary>
		public void ValidateSingleBet(int bet, string seat, bool groupB = false)
		{
			int _curChip = bet;

			if (_curChip > balance)
			{
				throw new NotEnoughCoinsException();
			}

			Dictionary<string, int> stakes = groupB ? groupBetDict : seatBetDict;
			if (stakes.ContainsKey(seat))
			{
				_curChip += stakes[seat];
			}

			switch (seat.Length)
			{
				case 1:
					if (_curChip > singleBetLimit)
					{
						throw new MaxLimitReachedException();
					}
					break;
				case 2:
					if (_curChip > doubleBetLimit)
					{
						throw new MaxLimitReachedException();
					}
					break;
				case 3:
					if (_curChip > tripleBetLimit)
					{
						throw new MaxLimitReachedException();
					}
					break;
			}
		}

		private void ValidateOEBet(int section, bool row, int tab, string name)
		{
			int totalOEBet = curChip * 5;
			if (totalOEBet > balance)
			{
				throw new NotEnoughCoinsException();
			}

			List<String> selectedSection = new List<string>();
			selectedSection.Clear();
			for (int i = 0; i < 10; i++)
			{
				string value = null;
				if (name == "E")
				{
					value = (i).ToString();
					selectedSection.Add(value);
				}
				else
				{
					value = (i).ToString();
					selectedSection.Add(value);
				}
			}

			foreach (string key in selectedSection)
			{
				int _curChip = curChip;
				try
				{
					ValidateSingleBet(_curChip, key);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					throw e;
				}
			}

		}

		/// <summary>
		/// Needs ten times curChip in balance, then checks each of the ten seats
		/// SendBetArrayRequest will use, so the seat formulas in the two methods must match.
		/// </summary>
		public void ValidateMultiBet(int section, bool row, int tab, string name)
		{
			int totalRowBet = curChip * 10;
			String value = null;
			if (totalRowBet > balance)
			{
				throw new NotEnoughCoinsException();
			}
			for (int i = 0; i < 10; i++)
			{
				int _curChip = curChip;
				value = null;
				if (row)
				{
					if (section == 2)
					{
						value = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
					}
					else if (section == 3)
					{
						int x = tab == 0 ? 0 : tab * 100;
						value = (x + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
					}
				}
				else
				{
					if (section == 2)
					{
						value = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
					}
					else if (section == 3)
					{
						int x = tab == 0 ? 0 : tab * 100;
						value = (x + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
					}
				}


				try
				{
					ValidateSingleBet(_curChip, value);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					throw e;
				}

			}
		}

		/// <summary>
		/// Checks that at least one seat of a random bet fits in balance plus the section's current
		/// stakes. It draws its own seats, apart from GenRandomBet's draw, but every seat costs
		/// curChip, so the number that fits is the same either way. With balance 8, no section
		/// stakes and curChip 10, nothing fits, so it throws.
		/// </summary>
		public void ValidateRandBet(int section, int randBetChip)
		{
			List<String> selectedSection = null;
			List<String> selectedSlots = new List<string>();

			int startInd = 0, endInd = 0;
			if (section == 1)
			{
				startInd = 0;
				endInd = section1Slots.Count;
				selectedSection = new List<String>(section1Slots);
			}
			else if (section == 2)
			{
				startInd = 0;
				endInd = section2Slots.Count;
				selectedSection = new List<String>(section2Slots);
			}
			else if (section == 3)
			{
				startInd = tripleBetTabIndex * 100;
				endInd = (tripleBetTabIndex + 1) * 100;

				selectedSection = new List<String>();
				for (int i = startInd; i < endInd; i++)
				{
					selectedSection.Add(section3Slots[i]);
				}
			}
			else if (section == 4)
			{
				startInd = 0;
				endInd = section4Slots.Count;
				selectedSection = new List<String>(section4Slots);
			}
			else if (section == 5)
			{
				startInd = 0;
				endInd = section5Slots.Count;
				selectedSection = new List<String>(section5Slots);
			}
			else if (section == 6)
			{
				startInd = 0;
				endInd = section6Slots.Count;
				selectedSection = new List<String>(section6Slots);
			}

			int allLastBetTotal = 0;
			foreach (string key in selectedSection)
			{
				if (seatBetDict.ContainsKey(key))
				{
					allLastBetTotal += seatBetDict[key];
				}
			}
			for (int i = 0; i < randBetChip; i++)
			{
				int rand = UnityEngine.Random.Range(0, selectedSection.Count);
				string seatNo = selectedSection[rand];
				selectedSlots.Add(seatNo);
				selectedSection.Remove(seatNo);
			}

			int totalChip = 0;
			int legalSlots = 0;

			ISFSArray betArray = new SFSArray();
			foreach (string key in selectedSlots)
			{
				totalChip += curChip;
				if (totalChip <= balance + allLastBetTotal)
				{
					legalSlots++;
				}
			}

			if (legalSlots <= 0)
			{
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// Runs the same running-total selection as SendDoubleRequest and throws
		/// NotEnoughCoinsException when not even the first stake can be doubled, which includes the
		/// case of no stakes at all.
		/// </summary>
		public void ValidateDoubleBet()
		{
			//This is total chip that is required if user double all the bets they have made so far.
			int chipsRequired = 0;
			List<string> doubleBetSeatList = new List<string>();
			foreach (KeyValuePair<string, int> entry in seatBetDict)
			{
				chipsRequired += entry.Value;
				//If chipsReq are less or equal to players balance then add this seat to the list and since we are adding more chips to seat they double up in this case.
				if (chipsRequired <= balance)
				{
					doubleBetSeatList.Add(entry.Key);
				}
			}
			foreach (KeyValuePair<string, int> entry in groupBetDict)
			{
				chipsRequired += entry.Value;
				//If chipsReq are less or equal to players balance then add this seat to the list and since we are adding more chips to seat they double up in this case.
				if (chipsRequired <= balance)
				{
					doubleBetSeatList.Add(entry.Key);
				}
			}
			if (doubleBetSeatList.Count <= 0)
			{
				throw new NotEnoughCoinsException();
			}
		}

		/// <summary>
		/// Throws when the previous round's single and group stakes together exceed the current
		/// balance.
		/// </summary>
		public void ValidateRebet()
		{
			int prevBetTotal = 0;
			foreach (KeyValuePair<string, int> entry in seatBetDict)
			{
				prevBetTotal += entry.Value;
			}
			int curBetTotal = 0;
			foreach (KeyValuePair<string, int> entry in previousBet)
			{
				curBetTotal += entry.Value;
			}
			foreach (KeyValuePair<string, int> entry in groupBetDict)
			{
				prevBetTotal += entry.Value;
			}
			foreach (KeyValuePair<string, int> entry in previousGroupBet)
			{
				curBetTotal += entry.Value;
			}
			if (curBetTotal > balance)
			{
				throw new NotEnoughCoinsException();
			}
		}
		#endregion

		/// <summary>
		/// Shows or hides the whole table object; deactivating it stops the coroutines running on
		/// it.
		/// </summary>
		internal void EnableGame(bool v)
		{
			gameObject.SetActive(v);

		}
	}
}
