/*
 * Runs one seat's bet button: on Start it joins the static GameJoker.betButtons list and takes its
 * seat from the object name, and OnDestroy removes it again. numberSelection sends a bet for this
 * seat through the enclosing GameJoker's SendBetRequest, while valueUpdates records each change of
 * the seat total as an increment in betHistory. A right-click pops the newest entry of the
 * parentName/groupBetCount stack and asks GameJoker to clear the newest single bet. lastBet,
 * betHistory and that stack must stay in step, and which child objects are touched depends on
 * UIManager's game type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace JJ1
{
    public class ButtonJJ : MonoBehaviour, IPointerClickHandler
    {

        [HideInInspector]
        public string seat;  // seat of the betting button
        /// <summary>
        /// Seat total as of the last recorded valueUpdates; each new total minus this gives the
        /// increment stored in betHistory.
        /// </summary>
        private int lastBet; //to store last bet value which is send to server

        /// <summary>
        /// Increments in placement order; Undo sums them, while OnUndo and the right-click path
        /// take the last one. It is created in Start, so it is null before Start runs.
        /// </summary>
        public LinkedList<int> betHistory { get; set; }  //to store the bets 
        [HideInInspector]
        public int chipValue { get; set; }  // current chip value of the button    
        public GameObject valueChipG { get; set; }
        /// <summary>
        /// Number of live entries in parentName; the right-click path decrements it and then uses
        /// it as the index of the entry to remove.
        /// </summary>
        public int groupBetCount;  // to find if the group bets were placed
        /// <summary>
        /// Holds "S" for a single seat bet or the GameObject name of a GroupButtonJJ, newest last.
        /// </summary>
        public List<string> parentName = new List<string>();  // to detect parent names of group bets (blind only)
        public bool lastbetGroup;  // to detect if last bet placed was group
        public Sprite currentSprite;// playbutton current sprite (blind only)

        /// <summary>
        /// Looked up through the parent hierarchy on every access, so the button must sit under a
        /// GameJoker.
        /// </summary>
        private GameJoker gameS          // this gamejoker object 
        {
            get { return GetComponentInParent<GameJoker>(); }
        }

        // Use this for initialization
        void Start()
        {
            GameJoker.betButtons.Add(this); // add to betbuttons list

            this.seat = this.name;  // updates seat value

            this.betHistory = new LinkedList<int>(); //creates a linked list for card bets 


            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ2:
                    // In GameJJ2 the per-seat undo child starts hidden, and valueUpdates shows it
                    // once the seat has a positive total.
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false); //for undo button - end

                    break;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the right button undoes here; other buttons do nothing in this handler.
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                int lastBetValue = 0;
                // With no bets recorded, only the undo sound plays.
                if (betHistory.Count > 0)
                {
                    // groupBetCount walks parentName backwards like a stack, popping its top.
                    if (parentName.Count > 0 && groupBetCount > 0)
                    {
                        groupBetCount--;
                        if (parentName[groupBetCount] != "S")
                        {
                            // The stored name is resolved with GameObject.Find, so the group
                            // button must be active and uniquely named in the scene.
                            GroupButtonJJ groupButton = GameObject.Find(parentName[groupBetCount]).GetComponent<GroupButtonJJ>();
                            if (groupButton.row)
                            {
                                // Row groups index childBetValue by the first character of this
                                // button's name, other groups by the second; a button named "37"
                                // touches index 3 for a row and index 7 otherwise. The count and
                                // the group's chip history drop only while the count is positive.
                                if (groupButton.childBetValue[Int32.Parse(this.name.Substring(0, 1))] > 0)
                                {
                                    groupButton.childBetValue[Int32.Parse(this.name.Substring(0, 1))]--;
                                    if (groupButton.chipValueHistory.Count > 0)
                                        groupButton.chipValueHistory.RemoveAt(groupButton.chipValueHistory.Count - 1);
                                }
                                groupButton.UpdateTotalAmount();
                            }
                            else
                            {
                                if (groupButton.childBetValue[Int32.Parse(this.name.Substring(1, 1))] > 0)
                                {
                                    groupButton.childBetValue[Int32.Parse(this.name.Substring(1, 1))]--;
                                    if (groupButton.chipValueHistory.Count > 0)
                                        groupButton.chipValueHistory.RemoveAt(groupButton.chipValueHistory.Count - 1);
                                }
                                groupButton.UpdateTotalAmount();
                            }
                            // Group totals are recomputed after the group's child counts change.
                            this.gameS.UpdateTotalBalanceGroup();
                        }
                        // The top entry is popped whether it was "S" or a group name.
                        parentName.RemoveAt(groupBetCount);
                    }

                    // LastOrDefault gives the newest increment, which GameJoker is asked to clear
                    // for this seat.
                    lastBetValue = betHistory.LastOrDefault();
                    gameS.SendClearSingleBetRequest(lastBetValue, this.seat, false);
                }

                AudioManager.Instance.PlayMusic(Music.UNDO);
            }
        }
        //function to enter the betvalue in the seats
        public void numberSelection()
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            // Placing a new bet turns off the REPEAT button.
            gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            int placed = betHistory.Count;
            gameS.SendBetRequest(gameObject.name, OnError);
            // The count and "S" marker are added only when the bet was placed, not when the
            // request reports an error through OnError.
            if (betHistory.Count > placed)
            {
                groupBetCount++;
                parentName.Add("S");
            }

        }

        //function to display error when entered bet is not enough or exceeds the max bet range
        public void OnError(Exception e)
        {
            // Any other exception type shows no status message.
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }


        // clear buttons state
        public void clear()
        {
            // Resets the group-bet stack as well as the display; child 3 becomes transparent and
            // reads "Play" again.
            this.chipValue = 0;
            this.groupBetCount = 0;
            this.parentName.Clear();
            this.lastbetGroup = false;
            this.transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);
            this.transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Play";
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:
                    this.GetComponent<UnityEngine.UI.Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ2:
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false); //for undo button - end
                    break;
                case GameUtils.GameType.GameJJ3:
                    this.transform.GetChild(3).GetComponent<Image>().sprite = gameS.normalSprite;
                    this.transform.GetChild(3).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    break;
            }

            this.currentSprite = gameS.normalSprite;
            // lastBet returns to zero so the next valueUpdates stores its whole total as one
            // increment.
            this.betHistory.Clear();
            this.lastBet = 0;
            gameS.UpdateTotalBalanceGroup();
            // CLEAR and DOUBLE are disabled only when GameJoker holds no seat or group bets at
            // all; REPEAT then depends on whether a previous round's bets are stored.
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                this.gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                this.gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
                if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0)
                {
                    this.gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                }
                else
                {
                    this.gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                }


            }

        }
        //change buttons sprite to normal after won anmation
        public void SpriteChange()
        {
            // The Animator is switched off before the normal look is restored; JJ1 and JJ3 swap
            // the image's sprite, JJ2 only hides the undo child.
            this.GetComponent<Animator>().enabled = false;
            switch(UIManager.Instance.gameType){
                case GameUtils.GameType.GameJJ1:
                    this.GetComponent<UnityEngine.UI.Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ3:
                    this.GetComponent<UnityEngine.UI.Image>().sprite = gameS.normalSprite;
                    break;
                case GameUtils.GameType.GameJJ2:
                    transform.GetChild(0).GetChild(2).gameObject.SetActive(false); //for undo button - end
                    break;
            }
            this.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        //play won animation for anchor bets
        public void PlayAnimation()
        {
            this.GetComponent<Animator>().enabled = true;
            // SpriteChange runs five seconds later, switching the Animator off again and restoring
            // the sprite.
            Invoke("SpriteChange", 5f);
            this.GetComponent<Animator>().Play("WinAnim");
        }
        // undo a single bet 
        public void Undo()
        {
            // Removes the whole seat: with betHistory {10, 20} the sum is 30 and lastBet drops by
            // 30; valueUpdates is called with undo set so no increment is recorded, then clear()
            // wipes the seat and GameJoker's inPlay drops by 30.
            int lastBetValue = 0;
            foreach(int i in betHistory)
            {
                lastBetValue += i;
            }
            lastBet -= lastBetValue;
            valueUpdates(lastBetValue, true);
            this.clear();
            this.gameS.inPlay -= lastBetValue;
            this.gameS.UpdatePlayForChips(this.gameS.inPlay);
        }
        //undo the last bet in a seat
        public void OnUndo(int chip)
        {
            // betHistory must not be empty, since LinkedList.RemoveLast throws on an empty list.
            // The display is set to the chip argument, not derived from the remaining history.
            int lastBetValue = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= lastBetValue;
            valueUpdates(chip, true);

            // Once the last increment is gone, the seat leaves GameJoker's seatBetDict and is
            // fully reset.
            if (betHistory.Count <= 0)
            {

                this.gameS.seatBetDict.Remove(this.seat);
                this.clear();

            }

        }

        // update the value text based on the entered chip value
        public void valueUpdates(int chip, bool undo = false)
        {

            // chip is the seat's new total, not the increment.
            this.chipValue = chip;

            // A total of zero or less resets the seat through clear().
            if (chip > 0)
            {
                this.valueChipG.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = chip.ToString();
                this.valueChipG.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                this.transform.GetChild(3).GetComponent<Image>().color = new Color(255, 255, 255, 255);
                this.transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = chip.ToString();
                this.betButtonChipUpdate();
                switch (UIManager.Instance.gameType)
                {
                    case GameUtils.GameType.GameJJ1:
                        this.GetComponent<UnityEngine.UI.Image>().sprite = gameS.betSprite;
                        break;
                    case GameUtils.GameType.GameJJ3:
                        this.transform.GetChild(3).GetComponent<Image>().sprite = gameS.betSprite;
                        break;
                    case GameUtils.GameType.GameJJ2:
                        transform.GetChild(0).GetChild(2).gameObject.SetActive(true); //for undo button - end
                        break;
                }


                this.currentSprite = gameS.betSprite;
                // Undo paths pass undo = true so redisplaying a total does not record another
                // increment.
                if (!undo)
                {


                    // Example: lastBet 10 and a new total of 30 store 20 in betHistory and set
                    // lastBet to 30.
                    int betval = chip - lastBet;
                    this.betHistory.AddLast(betval);
                    lastBet = chip; //updates last bet value
                }

                this.gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                this.gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);

            }
            else
            {
                this.clear();
            }
            this.gameS.UpdateTotalBalanceGroup();

        }
        //disables play button in the seat 
        public void clearPlay(bool enable)
        {

            // Blanks the label only when it still reads "Play" and enable is true; any other text
            // is left as is.
            if (transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text == "Play" && enable)
            {
                this.transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = string.Empty;
            }

        }


        // to update button image according to selcted chip
		private void betButtonChipUpdate()   {

            // Every selectedChip whose value is at most the seat total overwrites the sprites, so
            // the last match in array order wins; with chips 10, 50, 100 and a total of 60, the 50
            // chip's sprite is used. With no match the sprites stay unchanged.
            int value = chipValue;

            for (int i = 0; i < gameS.selectedChip.Length; i++)
            {
                if (value >= gameS.selectedChip[i].chips)
                {
                    this.valueChipG.GetComponent<Image>().sprite = gameS.selectedChip[i].GetComponent<Image>().sprite;
                    this.transform.GetChild(3).GetComponent<Image>().sprite = gameS.selectedChip[i].GetComponent<Image>().sprite;
                }
            }
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ2:
                    // GameJJ2 hides the value chip image after its sprite has been set.
                    this.valueChipG.GetComponent<Image>().enabled = false;
                    break;
            }

        }

        void OnDestroy()
        {
            // The null check covers a button destroyed before Start created the list.
            if (betHistory != null)
                betHistory.Clear();

            GameJoker.betButtons.Remove(this);
        }
    }
}
