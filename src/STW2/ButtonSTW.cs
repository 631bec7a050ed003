/*
 * A seat bet button. A click sends a bet request named after the game object, and valueUpdates
 * takes the seat's new total, shows it, rebuilds the chip stack and records the increase in
 * betHistory. A right click asks GameSpin to clear the latest recorded increase, and OnUndo pops
 * that entry and shows the reduced total. Each button registers in GameSpin's static clearbtnSTW
 * list in Start and leaves it in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace STW2 {
  public class ButtonSTW : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    private GameSpin gameS => GetComponentInParent<GameSpin>();
    /// <summary>
    /// Each increase in stake, latest last; null until Start runs.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }

    [HideInInspector]
    public int chipValue { get; set; }
    public bool redBtn;
    private Animator animator;

    [HideInInspector]
    public string seat;

    Aptitude.GameController gameController;
    public GameObject ChipContainer;
    public GameObject chipImage;

    void Start() {
      gameController = Aptitude.GameController.Instance;
      GameSpin.clearbtnSTW.Add(this);
      GetComponent<Button>().onClick.AddListener(numberSelection);
      // The object name serves as the seat key in seatBetDict and in clear requests.
      seat = name;
      betHistory = new LinkedList<int>();
    }

    private void OnEnable() {
      if (animator != null) animator.gameObject.SetActive(false);
    }

    private void OnDisable() {
      if (animator != null) animator.gameObject.SetActive(false);
    }
    private void OnDestroy() {
      if(betHistory != null) {
        betHistory.Clear();
      }
      GameSpin.clearbtnSTW.Remove(this);
    }

    private bool onMouseOver;

    public void numberSelection() {
      AudioManager.Instance.PlayMusic( Music.BUTTON);
      gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
      // OnError is passed as the failure callback for the request.
      gameS.SendBetRequest(gameObject.name, OnError);
    }

    public void OnError(System.Exception e) {
      // Other exception types produce no status message.
      if (e is NotEnoughCoinsException) gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
      else if (e is MaxLimitReachedException) gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
    }

    /// <summary>
    /// The total at the last recorded increase. For example, totals of 10 and then 25 record 10 and
    /// then 15, leaving lastBet at 25.
    /// </summary>
    private int lastBet;

    public void valueUpdates(int chip, bool undo = false) {
      transform.GetChild(0).GetComponent<Text>().text = name;
      string showChipValue = chip.ToString();
      transform.GetChild(1).GetChild(0).GetComponent<Text>().text = showChipValue;
      chipValue = chip;
      BetButtonChipUpdate();
      // A total of zero or less clears the whole seat.
      if (chip > 0) {
        gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
        gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
        gameS.EnablePlayButton(GameUtils.ButtonType.REMOVE, true);
        // Undo skips recording because OnUndo has already popped the entry.
        if (!undo) {
          int curBet = chip - lastBet;
          betHistory.AddLast(curBet);
          lastBet = chip;
        }
      } else {
        clear();
      }
      RefreshSuggestionBox();
    }

    int remaining;
    private void BetButtonChipUpdate() {
      // Any amount below the smallest chip is left in remaining and not drawn.
      remaining = chipValue;
      // Greedy split walking selectedChip from last to first, using each value as often as it fits:
      // with chips 1, 5, 10 and 50, a stake of 66 shows 50, 10, 5 and 1, and 12 shows 10, 1 and 1.
      int[] count = new int[gameS.selectedChip.Length];
      for (int i = gameS.selectedChip.Length - 1; i > -1; i--) {
        while (remaining >= gameS.selectedChip[i].chips) {
          count[i]++;
          remaining -= gameS.selectedChip[i].chips;
        }
      }

      // Destroy takes effect at the end of the frame, so childCount and GetChild stay valid while
      // this loop runs.
      for (int j = 0; j < ChipContainer.transform.childCount; j++) {
        Destroy(ChipContainer.transform.GetChild(j).gameObject);
      }

      for (int i = 0; i < count.Length; i++) {
        for (int j = 0; j < count[i]; j++) {
          // Every chip gets the same local position, so the chips stack on one spot.
          GameObject chip = Instantiate(chipImage, new Vector3(-50f, -40f, 0f), Quaternion.identity, ChipContainer.transform);
          chip.GetComponent<Image>().sprite = gameS.selectedChip[i].GetComponent<Image>().sprite;
          chip.transform.localPosition = new Vector3(-40f, -40f, 0f);
        }
      }
    }

    public void changeBtnBG() {
    }

    public void clear() {
      // Restores the plain seat label, empties the amount, and drops the seat from seatBetDict and
      // its history. When no seats have bets left, Remove, Clear and Double are disabled.
      BetButtonChipUpdate();
      transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
      transform.GetChild(0).GetComponent<Text>().text = name;
      transform.GetChild(0).GetComponent<Text>().color = Color.white;
      transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);

      transform.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;

      for (int j = 0; j < ChipContainer.transform.childCount; j++) {
        Destroy(ChipContainer.transform.GetChild(j).gameObject);
      }

      chipValue = 0;
      gameS.seatBetDict.Remove(seat);
      RefreshSuggestionBox();
      betHistory.Clear();
      lastBet = 0;
      if (gameS.seatBetDict.Count <= 0) {
        gameS.EnablePlayButton(GameUtils.ButtonType.REMOVE, false);
        gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
      }
    }

    public void OnUndo(int chip) {
      int curBet = betHistory.LastOrDefault();
      betHistory.RemoveLast();
      Debug.Log("OnUndo curBet: " + curBet);
      // With history 10, 15 and lastBet 25, popping 15 leaves lastBet at 10. valueUpdates then
      // shows the new total without recording it.
      lastBet -= curBet;
      valueUpdates(chip, true);

      // Once no increases remain, the seat is cleared.
      if (betHistory.Count <= 0) { clear(); gameS.seatBetDict.Remove(seat); }
    }

    public void OnPointerClick(PointerEventData eventData) {
      if (eventData.button == PointerEventData.InputButton.Left) {
      } else if (eventData.button == PointerEventData.InputButton.Middle) {
      } else if (eventData.button == PointerEventData.InputButton.Right) {
        AudioManager.Instance.PlayMusic(Music.UNDO);
        int chipVal = 0;
        // A right click with an empty history does nothing.
        if (betHistory.Count > 0) {
          chipVal = betHistory.LastOrDefault();
          gameS.SendClearSingleBetRequest(chipVal, seat);
        }
      }
    }

    public void OnPointerEnter(PointerEventData eventData) {
    }

    private void RefreshSuggestionBox() {
    }

    public void OnPointerExit(PointerEventData eventData) {
    }
  }
}
