using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace JJ3
{
    /// <summary>
    /// A card seat: JJ1's ButtonJJ for JJ3. Left click (wired by the scene) bets, right click undoes
    /// the last chip; the value chip GameJoker puts under it shows the stake.
    /// </summary>
    public class ButtonJJ : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector]
        public string seat;  // seat of the betting button
        private int lastBet; //to store last bet value

        public LinkedList<int> betHistory { get; set; }  //to store the bets 
        public GameObject valueChipG { get; set; }
        public InputField inputField;  // typed amount, off unless selected
        public int groupBetCount;  // to find if the group bets were placed
        public List<string> parentName = new List<string>();  // "S" for a seat bet, else the group's name
        public bool lastbetGroup;  // to detect if last bet placed was a row group

        private GameJoker gameS
        {
            get { return GetComponentInParent<GameJoker>(); }
        }

        void Start()
        {
            GameJoker.betButtons.Add(this);
            this.seat = this.name;
            this.betHistory = new LinkedList<int>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (betHistory.Count > 0)
                {
                    if (parentName.Count > 0 && groupBetCount > 0)
                    {
                        groupBetCount--;
                        // A group's count for this seat is indexed by rank (row) or suit (column).
                        if (parentName[groupBetCount] != "S")
                        {
                            GroupButtonJJ groupButton = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();
                            int digit = Int32.Parse(this.name.Substring(groupButton.row ? 0 : 1, 1));
                            if (groupButton.childBetValue[digit] > 0)
                            {
                                groupButton.childBetValue[digit]--;
                                if (groupButton.chipValueHistory.Count > 0)
                                    groupButton.chipValueHistory.RemoveAt(groupButton.chipValueHistory.Count - 1);
                            }
                            gameS.UpdateTotalBalanceGroup();
                        }
                    }
                    gameS.SendClearSingleBetRequest(betHistory.Last(), this.seat, false);
                }

                AudioManager.Instance.PlayMusic(Music.UNDO);
            }
        }

        //function to enter the betvalue in the seats
        public void numberSelection()
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            gameS.SendBetRequest(gameObject.name, OnError);
            groupBetCount++;
            parentName.Add("S");
        }

        public void OnError(Exception e)
        {
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }

        /// <summary>
        /// Empties the seat; once time is over its label stays blank instead of "Play".
        /// </summary>
        public void Clear(bool timeOver)
        {
            this.groupBetCount = 0;
            this.parentName.Clear();
            this.lastbetGroup = false;
            this.valueChipG.GetComponent<Image>().enabled = false;
            this.valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            this.valueChipG.transform.GetChild(1).GetComponent<Text>().text = timeOver ? string.Empty : "Play";
            this.GetComponent<Image>().sprite = gameS.normalSprite;
            this.betHistory.Clear();
            this.lastBet = 0;
        }

        //undo the last bet in a seat; chip is the remaining total
        public void OnUndo(int chip)
        {
            int lastBetValue = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= lastBetValue;
            ValueUpdates(chip, true);

            if (betHistory.Count <= 0)
            {
                this.gameS.seatBetDict.Remove(this.seat);
                this.Clear(false);
            }
        }

        /// <summary>
        /// Shows the seat's total with the largest chip it covers; a bet also brings Clear and
        /// Double (in place of Repeat) back.
        /// </summary>
        public void ValueUpdates(int chip, bool undo)
        {
            if (chip > 0)
            {
                this.valueChipG.GetComponent<Image>().enabled = true;
                this.valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                this.valueChipG.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                foreach (HoverButton c in gameS.selectedChip)
                {
                    if (chip >= c.chips)
                    {
                        this.valueChipG.GetComponent<Image>().sprite = c.GetComponent<Image>().sprite;
                    }
                }
                this.GetComponent<Image>().sprite = gameS.betSprite;
                // betHistory stores increments, not totals
                if (!undo)
                {
                    this.betHistory.AddLast(chip - lastBet);
                    lastBet = chip;
                }

                this.gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                this.gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
                this.gameS.SwitchDoubleBtn(true);
            }
            else
            {
                this.Clear(false);
            }
            this.gameS.UpdateTotalBalanceGroup();
        }

        //blanks the "Play" label when betting closes
        public void ClearPlay(bool enable)
        {
            Text label = this.valueChipG.transform.GetChild(1).GetComponent<Text>();
            if (label.text == "Play" && enable)
            {
                label.text = string.Empty;
            }
        }

        public void EnablePlay(bool enable)
        {
            GetComponent<Button>().interactable = enable;
        }

        public void DisableInputField()
        {
            inputField.interactable = false;
        }

        void OnDestroy()
        {
            GameJoker.betButtons.Remove(this);
        }
    }
}
