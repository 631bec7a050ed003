using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RT1 {
  /// <summary>
  /// A number spot whose name is its seat key ("0".."36", "37" for 00). betHistory holds each bet
  /// as the increase over the previous total, so right-click undo removes bets one at a time.
  /// </summary>
  public class BetButton : MonoBehaviour, IPointerClickHandler {
    protected GameR gameS => GetComponentInParent<GameR>();
    public LinkedList<int> betHistory { get; set; } = new LinkedList<int>();

    [HideInInspector]
    public string seat;
    private int lastBet;

    void Start() {
      GetComponent<Button>().onClick.AddListener(numberSelection);
      seat = name;
    }

    /// <summary>The stakes this spot is kept in.</summary>
    protected virtual Dictionary<string, int> stakes => gameS.seatBetDict;

    public virtual void numberSelection() {
      AudioManager.Instance.PlayMusic(Music.BUTTON);
      gameS.SendBetRequest(name, OnError);
    }

    public void OnError(System.Exception e) {
      if (e is NotEnoughCoinsException) gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
      else if (e is MaxLimitReachedException) gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
    }

    /// <summary>
    /// chip is the spot's new total stake, shown on child 0. With undo set nothing is recorded;
    /// won is not used, the spot shows no win of its own.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false, bool won = false) {
      if (chip <= 0) { clear(); return; }
      transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
      gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
      gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
      if (!undo) {
        betHistory.AddLast(chip - lastBet);
        lastBet = chip;
      }
    }

    /// <summary>
    /// Empties the spot and drops its stake. The action buttons turn off only when no spot holds a bet.
    /// </summary>
    public void clear() {
      transform.GetChild(0).GetComponent<Text>().text = string.Empty;
      stakes.Remove(seat);
      betHistory.Clear();
      lastBet = 0;
      if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0) {
        gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
      }
    }

    /// <summary>
    /// Pops the latest increment and shows the remaining total; the spot empties with its history.
    /// </summary>
    public void OnUndo(int chip) {
      lastBet -= betHistory.Last.Value;
      betHistory.RemoveLast();
      valueUpdates(chip, true);
      if (betHistory.Count <= 0) clear();
    }

    public void OnPointerClick(PointerEventData eventData) {
      if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0) {
        AudioManager.Instance.PlayMusic(Music.UNDO);
        gameS.SendClearSingleBetRequest(betHistory.Last.Value, seat, this is ButtonConnecter);
      }
    }
  }
}
