/*
 * A Unity UI bet spot for one seat, which adds itself to GameSpin.clearbtnSTW on Start and removes
 * itself on destroy. numberSelection asks the parent GameSpin to send a bet request. valueUpdates
 * shows a new total, rebuilds the chip stack and records each increase in betHistory. A right
 * click requests clearing of the latest increase, and OnUndo pops that entry and redraws without
 * recording it again. clear resets the display, history and the seat's seatBetDict entry, and
 * turns off the remove, clear and double buttons once no seat holds a bet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;


namespace STW1
{
    public class ButtonSTW : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [HideInInspector]
        public int chipValue { get; set; }
        public bool redBtn = false;
        Animator animator;
        /// <summary>
        /// Looks up GameSpin among the parents on every access instead of caching it.
        /// </summary>
        GameSpin gameS { get { return GetComponentInParent<GameSpin>(); } }
        [HideInInspector]
        public string seat;
        private bool onMouseOver = false;

        /// <summary>
        /// Total at the last recorded update, so each history entry is a difference rather than a
        /// total.
        /// </summary>
        int lastBet = 0;

        public LinkedList<int> betHistory { get; set; }

        public GameObject ChipContainer;

        public GameObject chipImage;

        void Start()
        {

            GameSpin.clearbtnSTW.Add(this);
            // The GameObject name is the seat key for seatBetDict and for clear requests.
            seat = name;
            betHistory = new LinkedList<int>();
        }

        void OnEnable()
        {
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }

        void OnDisable()
        {
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            if (betHistory != null)
            {
                betHistory.Clear();
            }
            GameSpin.clearbtnSTW.Remove(this);
        }




        public void numberSelection()
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            gameS.SendBetRequest(gameObject.name, OnError);
        }

        /// <summary>
        /// Only these two exception types produce a status message; any other error is ignored
        /// here.
        /// </summary>
        public void OnError(Exception e)
        {
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException) gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }

        #region 表示更新
        /// <summary>
        /// Pass undo as true when the history entry has already been popped, so the redraw does not
        /// record it again. Child 0's first child shows the seat name and child 1's first child
        /// shows the total.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false)
        {
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = name;
            string chipString = chip.ToString();
            gameObject.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = chipString;
            chipValue = chip;
            BetButtonChipUpdate();
            if (chip > 0)
            {
                gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, true);
                gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, true);
                gameS.EnablePlayButton(GameUtils.ButtonType.REMOVE, true);
                if (!undo){
                    // For example, a rise from 30 to 50 records 20.
                    int curBet = chip - lastBet;
                    betHistory.AddLast(curBet);
                    lastBet = chip;
                }
            }
            else
            {
                clear();
            }
            RefreshSuggestionBox();
        }

        int remaining;
        private void BetButtonChipUpdate()
        {
            remaining = chipValue;
            // Walks the chip values from last to first and takes at most one chip of each value
            // that fits. With values 1, 5, 25 and a total of 30, it takes 25 and then 5, leaving
            // 0. count stays parallel to chipSprite.
            int[] count = new int[gameS.selectedChip.Length];
            for (int i = gameS.selectedChip.Length - 1; i > -1; i--)
            {
                if (remaining >= gameS.selectedChip[i].chips)
                {
                    count[i]++;
                    remaining -= gameS.selectedChip[i].chips;
                }
            }
            // Destroy is deferred to the end of the frame, so childCount stays fixed during this
            // loop and every old chip goes.
            for (int i = 0; i < ChipContainer.transform.childCount; i++)
            {
                Destroy(ChipContainer.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < count.Length; i++)
            {
                for (int j = 0; j < count[i]; j++)
                {
                    GameObject obj = Instantiate(chipImage, new Vector3(-50, -40f, 0.0f), Quaternion.identity, ChipContainer.transform);
                    obj.GetComponent<Image>().sprite = gameS.chipSprite[i];
                    // Overrides the spawn position so every chip sits at the same local spot in
                    // the container.
                    obj.transform.localPosition = new Vector3(-40f, -40f, 0.0f);
                }


            }

        }



        public void clear()
        {

            gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = name;
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
            gameObject.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
            gameObject.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            for (int i = 0; i < ChipContainer.transform.childCount; i++)
            {
                Destroy(ChipContainer.transform.GetChild(i).gameObject);
            }
            chipValue = 0;
            // Removing the seat before the Count check lets the last cleared seat disable the
            // shared buttons.
            gameS.seatBetDict.Remove(seat);
            RefreshSuggestionBox();
            betHistory.Clear();
            lastBet = 0;
            if (gameS.seatBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtils.ButtonType.REMOVE, false);
                gameS.EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);

            }
        }

        public void OnUndo(int chip)
        {
            int lastValue = betHistory.LastOrDefault();
            // Expects at least one entry, because RemoveLast throws on an empty list.
            betHistory.RemoveLast();
            // Lowers the baseline so the next recorded increase is measured from the reduced
            // total.
            lastBet -= lastValue;
            valueUpdates(chip, true);
            // An undo that empties the history resets the spot.
            if(betHistory.Count <= 0)
            {
                clear();
                gameS.seatBetDict.Remove(seat);
            }
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            //right button clicked
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                int chip = 0;

                // Sends only when there is history, and sends the latest increase rather than the
                // seat's total.
                if (betHistory.Count > 0)
                {
                    chip = betHistory.LastOrDefault();
           
                    gameS.SendClearSingleBetRequest(chip, seat, false);
                }

            }
        }
        public void OnPointerEnter(PointerEventData eventData)
        {

        }

        private void RefreshSuggestionBox()
        {

        }
        public void OnPointerExit(PointerEventData eventData)
        {

        }


        #endregion
    }
}
