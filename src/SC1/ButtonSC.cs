/*
 * A bet spot button whose Button onClick sends a bet request named after this object, and which
 * undoes its latest bet on a right click. valueUpdates receives the spot's new running total,
 * shows it with a matching chip sprite, and stores the rise over the previous total in betHistory.
 * OnUndo pops one stored increment and Undo removes them all; both end in clear when nothing is
 * left. clear restores the unbet look and sets the Clear, Double and Repeat buttons from the
 * game's bet dictionaries. Each instance adds itself to the static GameJoker16C.betButtons in
 * Start and removes itself in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SC1
{
    public class ButtonSC : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector] public string seat;
        /// <summary>
        /// Holds increments, not totals, so the entries add up to the current total; totals 10 then
        /// 30 store 10 and 20.
        /// </summary>
        public LinkedList<int> betHistory { get; set; }
        [HideInInspector] public int chipValue { get; set; }
        /// <summary>
        /// One entry per bet made on this spot: numberSelection adds "S", and any other entry is
        /// used as the name of a GameObject carrying GroupButtonSC when undoing.
        /// </summary>
        public List<string> parentName = new List<string>();
        /// <summary>
        /// The last total passed to valueUpdates, used to work out the next increment.
        /// </summary>
        private int lastBet;
        public int groupBetCount;
        public bool lastbetGroup;
        public GameObject valueChipG { get; set; }
        public Sprite currentSprite;

        private GameJoker16C gameS
        {
            get { return GetComponentInParent<GameJoker16C>(); }
        }

        private void Start()
        {
            // Drops any listeners set elsewhere, including in the Inspector, so a click runs only
            // numberSelection.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() => { numberSelection(); });
            GameJoker16C.betButtons.Add(this);
            // The object's name serves as the seat key, matching seatBetDict and the clear
            // request.
            seat = name;
            betHistory = new LinkedList<int>();
            
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Left clicks reach numberSelection through the Button; only the right button undoes
            // here.
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                int lastIncrement = 0;
                if (betHistory.Count > 0)
                {
                    if (parentName.Count > 0 && groupBetCount > 0)
                    {
                        // Decrementing first makes groupBetCount index the newest parentName
                        // entry.
                        groupBetCount--;
                        //first check if parent is last single selected main group
                        if (parentName[groupBetCount] != "S")
                        {
                            GroupButtonSC groupButtonSC =
                                GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonSC>();
                            //find last and previous value of 2 or 3 digit
                            if (groupButtonSC.row)
                            {
                                // Row groups index childBetValue by the first character of this
                                // object's name and other groups by the second; a name such as
                                // "37" gives 3 or 7, and a non-digit character makes int.Parse
                                // throw.
                                if (groupButtonSC.childBetValue[int.Parse(this.name.Substring(0, 1))] > 0)
                                {
                                    groupButtonSC.childBetValue[int.Parse(this.name.Substring(0, 1))]--;
                                    // A history entry is dropped only when the counter was above
                                    // zero.
                                    if (groupButtonSC.chipValueHistory.Count > 0)
                                    {
                                        groupButtonSC.chipValueHistory
                                            .RemoveAt(groupButtonSC.chipValueHistory.Count - 1);
                                    }
                                }

                                groupButtonSC.UpdateTotalAmount();
                            }
                            else
                            {
                                if (groupButtonSC.childBetValue[int.Parse(this.name.Substring(1, 1))] > 0)
                                {
                                    groupButtonSC.childBetValue[int.Parse(this.name.Substring(1, 1))]--;
                                    if (groupButtonSC.chipValueHistory.Count > 0)
                                    {
                                        groupButtonSC.chipValueHistory
                                            .RemoveAt(groupButtonSC.chipValueHistory.Count - 1);
                                    }
                                }

                                groupButtonSC.UpdateTotalAmount();
                            }

                            gameS.UpdateTotalBalanceGroup();
                          
                        }
                        // The entry is removed whether or not it named a group.
                        parentName.RemoveAt(groupBetCount);
                    }


                    // Sends the newest increment, not the whole total, so only the latest bet is
                    // cleared.
                    lastIncrement = betHistory.LastOrDefault();
                    gameS.SendClearSingleBetRequest(lastIncrement, seat, false);
                }

                AudioManager.Instance.PlayMusic(Music.UNDO);
            }
        }

        public void numberSelection()
        {
	        AudioManager.Instance.PlayMusic(Music.BUTTON);
            // Repeat is turned off as soon as a new bet is placed.
            gameS.EnablePlayButton(global::GameUtils.ButtonType.REPEAT, false);
            gameS.SendBetRequest(gameObject.name, OnError);
            groupBetCount++;
            // The single-bet marker is recorded right after the request is sent; OnError does not
            // remove it.
            parentName.Add("S");
        }

        public void OnError(System.Exception e)
        {
            // Only these two exception types produce a status message; any other error is ignored
            // here.
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }

        public void clear()
        {
            chipValue = 0;
            groupBetCount = 0;
            parentName.Clear();
            lastbetGroup = false;
            // Child 3 holds the chip image and its label: alpha 0 hides the image and the label
            // goes back to "Play".
            transform.GetChild(3).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:
                    // on game J1 we show selected play/lost bet by enabling/disabling Image component so we neither will disable the text
                    GetComponent<Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ2:
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                    break;
                case GameUtils.GameType.GameJJ3:
                    transform.GetChild(3).GetComponent<Image>().sprite = gameS.normalSprite;
                    transform.GetChild(3).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    break;
			}
            currentSprite = gameS.normalSprite;
            betHistory.Clear();
            lastBet = 0;
            gameS.UpdateTotalBalanceGroup();
            // With no seat or group bets left in the game, Clear and Double are turned off and
            // Repeat is offered only if a previous round's bets are stored.
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(global::GameUtils.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(global::GameUtils.ButtonType.DOUBLE, false);
                if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0)
                {
                    gameS.EnablePlayButton(global::GameUtils.ButtonType.REPEAT, true);
                }
                else
                {
                    gameS.EnablePlayButton(global::GameUtils.ButtonType.REPEAT, false);
                }
            }
        }

        public void SpriteChange()
        {
            // Runs from PlayAnimation's Invoke five seconds later; it stops the animator and
            // restores the normal look.
            GetComponent<Animator>().enabled = false;
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:
                    GetComponent<Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ3:
                    GetComponent<Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ2:
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                    break;
            }

            GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        public void PlayAnimation()
        {
            GetComponent<Animator>().enabled = true;
            // Invoke schedules SpriteChange by name after 5 seconds of scaled game time.
            Invoke(nameof(SpriteChange), 5f);
            GetComponent<Animator>().Play("WinAnim");
        }

        public void Undo()
        {
            // Adds up the increments to get the current total; entries 10 and 20 give 30.
            int total = 0;
            foreach (int bet in betHistory)
            {
                total += bet;
            }

            lastBet -= total;
            // Passing undo as true keeps valueUpdates from adding a history entry, and clear then
            // wipes the display and history anyway.
            valueUpdates(total, true);
            clear();
            // The game's in-play amount is reduced by the same total before the chip display is
            // refreshed.
            gameS.inPlay -= total;
            gameS.UpdatePlayForChips(gameS.inPlay);
        }

        public void OnUndo(int chip)
        {
            int undoBet = betHistory.LastOrDefault();
            // RemoveLast throws InvalidOperationException on an empty list, so at least one bet
            // must exist here.
            betHistory.RemoveLast();
            // With entries 10 and 20 and lastBet 30, undoing leaves lastBet at 10; the chip
            // argument is shown as the new value.
            lastBet -= undoBet;
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                // The seat is removed before clear so that clear's empty-dictionary check already
                // sees it gone.
                gameS.seatBetDict.Remove(seat);
                clear();
            }
        }

        public void valueUpdates(int chip, bool undo = false)
        {
            // Set before betButtonChipUpdate, which reads chipValue to pick the chip sprite.
            chipValue = chip;
            if (chip > 0)
            {
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                valueChipG.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                transform.GetChild(3).GetComponent<Image>().color = new Color(255, 255, 255, 255);
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();
                betButtonChipUpdate();
                switch (UIManager.Instance.gameType)
                {
                    case GameUtils.GameType.GameJJ1:
                        GetComponent<Image>().sprite = gameS.betSprite;
                        break;
                    case GameUtils.GameType.GameJJ3:
                        transform.GetChild(3).GetComponent<Image>().sprite = gameS.betSprite;
                        break;
                    case GameUtils.GameType.GameJJ2:
                        transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                        break;
                    default:
                        break;
                }

                currentSprite = gameS.betSprite;
                if (!undo)
                {
                    // With lastBet 10 and a new total of 30, the entry 20 is stored and lastBet
                    // becomes 30.
                    int newBet = chip - lastBet;
                    betHistory.AddLast(newBet);
                    lastBet = chip;
                }

                gameS.EnablePlayButton(global::GameUtils.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(global::GameUtils.ButtonType.CLEAR, true);
            }
            else
            {
                // A total of zero or less is treated as no bet and resets the spot.
                clear();
            }

            gameS.UpdateTotalBalanceGroup();
        }

        public void clearPlay(bool enable)
        {
            // Only blanks the "Play" placeholder and never puts it back; clear restores it.
            if (gameObject.transform.GetChild(3).GetChild(0).GetComponent<Text>().text == "Play" && enable)
            {
                transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }

        //Valuechip for betbutton changes as the total value added changes
        private void betButtonChipUpdate()
        {
            int value = chipValue;
            // Every chip whose value does not exceed the total overwrites the sprite, so the last
            // match wins; for chips 10, 50 and 100 in that order, a total of 60 shows the 50 chip,
            // and a total below every chip leaves the sprite unchanged.
            for (int i = 0; i < gameS.selectedChip.Length; i++)
            {
                if (value >= gameS.selectedChip[i].chips)
                {
                    valueChipG.GetComponent<Image>().sprite = gameS.selectedChip[i].GetComponent<Image>().sprite;
                    transform.GetChild(3).GetComponent<Image>().sprite =
                        gameS.selectedChip[i].GetComponent<Image>().sprite;
                }
            }

            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:

                    break;
                case GameUtils.GameType.GameJJ2:
                    // In GameJJ2 the separate value chip image is hidden and only child 3 shows
                    // the chip.
                    valueChipG.GetComponent<Image>().enabled = false;
                    break;
                default:
                    break;
            }
        }


        private void OnDestroy()
        {
            // betHistory is created only in Start, so it can still be null here.
            if (betHistory != null)
            {
                betHistory.Clear();
            }

            // Removes this button from the static list so the list holds no destroyed buttons.
            GameJoker16C.betButtons.Remove(this);
        }
    }
}
