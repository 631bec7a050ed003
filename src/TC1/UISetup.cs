using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// A single, double or triple seat: a click bets the current chip on it, a right click undoes
    /// its last increment. Its first child's Text shows the number, or the stake while it has one.
    /// </summary>
    public class UISetup : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool redBtn = false;
        /// <summary>
        /// The running view: seats in hidden tabs have no active Game above them.
        /// </summary>
        Game gameS { get { return ((GameModelTC)UIManager.Instance.game).currentView; } }
        /// <summary>
        /// The object name is the seat key that seatBetDict and the bet request use.
        /// </summary>
        public string seat { get { return name; } }
        string label;
        int lastBet = 0;

        public LinkedList<int> betHistory { get; set; }

        /// <summary>
        /// Runs at Instantiate, so seats in hidden tabs are registered too.
        /// </summary>
        void Awake()
        {
            Game.clearbtn.Add(this);
            betHistory = new LinkedList<int>();
        }

        void OnDestroy()
        {
            Game.clearbtn.Remove(this);
        }

        Text labelTxt { get { return transform.GetChild(0).GetComponent<Text>(); } }

        public void OnError(Exception e)
        {
            gameS.UpdateStatusMsg(e is MaxLimitReachedException ? Constants.MAX_LIMIT_REACHED : Constants.NOT_ENOUGH_POINTS);
        }

        /// <summary>
        /// Shows chip as the seat's stake. Undo calls skip recording; a new stake records its increase.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            if (chip <= 0)
            {
                clear();
                return;
            }
            if (label == null)
            {
                label = labelTxt.text;
            }
            labelTxt.text = chip.ToString();
            labelTxt.GetComponent<Outline>().enabled = true;
            GetComponent<Image>().sprite = redBtn ? gameS.redSelectedImg : gameS.greenSelectedImg;
            gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
            gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
            if (!undo)
            {
                betHistory.AddLast(chip - lastBet);
                lastBet = chip;
            }
        }

        /// <summary>
        /// Restores the number and the seat's own sprite, also undoing a won sprite, and drops the
        /// seat from seatBetDict. Clear and Double turn off only when no seat holds a bet.
        /// </summary>
        public void clear()
        {
            if (label != null)
            {
                labelTxt.text = label;
            }
            labelTxt.GetComponent<Outline>().enabled = false;
            GetComponent<Image>().sprite = redBtn ? gameS.redImg : gameS.greenImg;
            gameS.seatBetDict.Remove(seat);
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }
        }

        public void OnUndo(int chip)
        {
            lastBet -= betHistory.LastOrDefault();
            betHistory.RemoveLast();
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                clear();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                gameS.SendBetRequest(seat, OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                gameS.SendClearSingleBetRequest(betHistory.Last(), seat, false);
            }
            RefreshInfo();
        }

        /// <summary>
        /// The seat's info box (the R one, to the left, for triple seats): number, stake and the
        /// win it would bring. Shown only when betPriceMap has the seat's length.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            var prices = Aptitude.GameController.Instance.betPriceMap;
            if (!prices.ContainsKey(seat.Length))
            {
                return;
            }
            GameObject info = seat.Length == 3 ? gameS.betSlotInfoRUI : gameS.betSlotInfoUI;
            info.SetActive(true);
            info.transform.position = transform.position + new Vector3(seat.Length == 3 ? -0.5f : 0.5f, 0.7f, 0f);
            RefreshInfo();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            gameS.betSlotInfoUI.SetActive(false);
            gameS.betSlotInfoRUI.SetActive(false);
        }

        void RefreshInfo()
        {
            GameObject info = seat.Length == 3 ? gameS.betSlotInfoRUI : gameS.betSlotInfoUI;
            if (!info.activeSelf)
            {
                return;
            }
            int chips;
            gameS.seatBetDict.TryGetValue(seat, out chips);
            info.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
            info.transform.Find("PlayForTxt").GetComponent<Text>().text = chips.ToString();
            info.transform.Find("WinTxt").GetComponent<Text>().text = (chips * Aptitude.GameController.Instance.betPriceMap[seat.Length]).ToString();
        }
    }
}
