using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FC1
{
    /// <summary>
    /// A card seat, named by its key. Start adds it to the static Game52C.clearbtn52c list and
    /// OnDestroy removes it. A click bets the current chip, a right click undoes the last one.
    /// </summary>
    public class Button52C : MonoBehaviour, IPointerClickHandler
    {
        public Image suiteImg;
        public Text valueTxt;
        public GameObject valueChipG;
        [HideInInspector] public string seat;
        public LinkedList<int> betHistory { get; set; }
        [HideInInspector] public int chipValue { get; set; }
        private int lastBet;

        private Game52C gameS
        {
            get { return GetComponentInParent<Game52C>(); }
        }

        private void Start()
        {
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(numberSelection);
            Game52C.clearbtn52c.Add(this);
            // Init names the seat after Instantiate, so the name is read here.
            seat = name;
            betHistory = new LinkedList<int>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                // Only the last increment is undone.
                if (betHistory.Count > 0)
                {
                    gameS.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat, false);
                }

                AudioManager.Instance.PlayMusic(Music.UNDO);
            }
        }

        public void numberSelection()
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            gameS.SendBetRequest(name, OnError);
        }

        public void OnError(System.Exception e)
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
        /// Hides the stake and forgets the history. Clear and Double turn off once no seat holds a
        /// bet.
        /// </summary>
        public void clear()
        {
            chipValue = 0;
            valueChipG.SetActive(false);
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// Pops the last increment and shows the new total; an emptied seat leaves seatBetDict.
        /// </summary>
        public void OnUndo(int chip)
        {
            lastBet -= betHistory.Last.Value;
            betHistory.RemoveLast();
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                gameS.seatBetDict.Remove(seat);
                clear();
            }
        }

        /// <summary>
        /// chip is the seat's new total. Unless undoing, the increase over the last total is
        /// recorded. Zero or less resets the seat.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            chipValue = chip;
            if (chip > 0)
            {
                valueChipG.SetActive(true);
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
                // The largest chip not above the total gives the sprite.
                foreach (BetChipFC c in gameS.selectedChip)
                {
                    if (chip >= c.chips)
                        valueChipG.GetComponent<Image>().sprite = c.GetComponent<Image>().sprite;
                }

                if (!undo)
                {
                    betHistory.AddLast(chip - lastBet);
                    lastBet = chip;
                }

                gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
            }
            else
            {
                clear();
            }
        }

        private void OnDestroy()
        {
            Game52C.clearbtn52c.Remove(this);
        }
    }
}
