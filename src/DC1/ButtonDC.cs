using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DC1 {
  /// <summary>
  /// One single or double seat whose name is its seat key. betHistory holds each bet as the
  /// increase over the previous total, so right-click undo can remove bets one at a time.
  /// </summary>
  public class ButtonDC : MonoBehaviour, IPointerClickHandler {
    private GameDC gameS => GetComponentInParent<GameDC>();
    public LinkedList<int> betHistory { get; set; }
    public bool redBtn;

    [HideInInspector]
    public string seat;

    void Start() {
      // Registered in the shared clear list and removed again in OnDestroy.
      GameDC.clearbtnDC.Add(this);
      GetComponent<Button>().onClick.AddListener(numberSelection);
      seat = name;
      betHistory = new LinkedList<int>();
    }

    private void OnDestroy() {
      GameDC.clearbtnDC.Remove(this);
    }

    public void numberSelection() {
      AudioManager.Instance.PlayMusic(Music.BUTTON);
      gameS.SendBetRequest(seat, OnError);
    }

    public void OnError(System.Exception e) {
      if (e is NotEnoughCoinsException) gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
      else if (e is MaxLimitReachedException) gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
    }

    private int lastBet;

    /// <summary>
    /// chip is the seat's new total stake. With undo set, nothing is recorded, so an undo does not
    /// push its own step back onto the history.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false) {
      if (chip > 0) {
        transform.GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
        GetComponent<Image>().sprite = redBtn ? gameS.redSelectedImg : gameS.greenSelectedImg;
        gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
        gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
        if (!undo) {
          betHistory.AddLast(chip - lastBet);
          lastBet = chip;
        }
      } else {
        Clear();
      }
      GroupBtnDC.RefreshInfoUI();
    }

    /// <summary>
    /// Resets the seat to its red or green look and forgets its history. Clear and Double turn off
    /// only when no seat holds a bet.
    /// </summary>
    public void Clear() {
      GetComponent<Image>().sprite = redBtn ? gameS.redImg : gameS.greenImg;
      transform.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
      gameS.seatBetDict.Remove(seat);
      betHistory.Clear();
      lastBet = 0;
      if (gameS.seatBetDict.Count <= 0) {
        gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
      }
    }

    /// <summary>
    /// Pops the latest increment and shows the new total without recording it; a total of 0
    /// empties the seat.
    /// </summary>
    public void OnUndo(int chip) {
      lastBet -= betHistory.Last.Value;
      betHistory.RemoveLast();
      valueUpdates(chip, true);
    }

    public void OnPointerClick(PointerEventData eventData) {
      // Only the latest increment is undone, and nothing happens when the seat has no history.
      if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0) {
        AudioManager.Instance.PlayMusic(Music.UNDO);
        gameS.SendClearSingleBetRequest(betHistory.Last.Value, seat);
      }
    }
  }
}
