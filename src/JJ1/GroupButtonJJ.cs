/*
 * Builds the list of card seats a row or column group covers, sends a left click to the game as
 * one group bet, and on a right click takes back the latest bet on each covered seat whose most
 * recent bet came from this group. The game reaches every live group through GameJoker.grpButtons,
 * which Start fills and OnDestroy empties. Undo indexes each ButtonJJ's parentName by its
 * groupBetCount, so the two must stay in step. The chip label shows the group's total from the
 * game's seatBetDict, or the word Play when the group is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

namespace JJ1
{
    /// <summary>
    /// A suit row (seats "0t","1t","2t") or a rank column (seats "t0".."t3") of cards, t = tab. A
    /// click bets the current chip on each of its seats, a right click undoes its last such bet.
    /// </summary>
    public class GroupButtonJJ : MonoBehaviour, IPointerClickHandler
    {
        public bool row;
        public int tab;
        [HideInInspector]
        public string seat;
        public string[] ConnectButtons;
        public int[] childBetValue;  // group chips on each seat, by its rank (row) or suit (column) digit
        public List<int> chipValueHistory = new List<int>();
        public int GroupbetCount;
        public GameObject valueChipG { get; set; }

        /// <summary>
        /// Looked up on every access, so the group must sit under a GameJoker in the hierarchy.
        /// </summary>
        private GameJoker gameS
        {
            get { return GetComponentInParent<GameJoker>(); }
        }

        void Awake()
        {
            this.seat = this.name;
            // Row groups cover three seats, digit first and then tab, so tab 2 gives 02, 12, 22;
            // column groups cover four seats, tab first, so tab 1 gives 10, 11, 12, 13.
            ConnectButtons = Enumerable.Range(0, row ? 3 : 4).Select(i => row ? $"{i}{tab}" : $"{tab}{i}").ToArray();
            // Sized from ConnectButtons, so it must come after the line above; index i counts this
            // group's chips on ConnectButtons[i].
            childBetValue = new int[ConnectButtons.Length];
        }

        void Start()
        {
            GameJoker.grpButtons.Add(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                gameS.EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                // Section 4 is the twelve-card board.
                gameS.SendBetArrayRequest(4, row, tab, this.name, gameS.OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ISFSArray undo = new SFSArray();
                for (int i = 0; i < ConnectButtons.Length; i++)
                {
                    ButtonJJ child = GameObject.Find(ConnectButtons[i]).GetComponent<ButtonJJ>();
                    // Only seats whose last bet came from this group give it back.
                    if (child.groupBetCount > 0 && child.parentName[child.groupBetCount - 1] == this.name)
                    {
                        // After the decrement, groupBetCount is the index of the entry just
                        // matched, so the removal below drops that last entry.
                        child.groupBetCount--;
                        child.parentName.RemoveAt(child.groupBetCount);
                        childBetValue[i]--;
                        ISFSObject bet = new SFSObject();
                        bet.PutText("seat", child.seat);
                        bet.PutInt("bet", child.betHistory.Last());
                        undo.AddSFSObject(bet);
                    }
                }
                // The group's own count and chip history shrink, and the request is sent, only if
                // at least one seat gave back a bet; a click with nothing to undo changes nothing.
                if (undo.Count > 0)
                {
                    GroupbetCount--;
                    if (chipValueHistory.Count > 0)
                        chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
                    gameS.SendUndoGroupBetRequest(undo);
                }
            }
        }

        /// <summary>
        /// Shows the total staked on the group's seats.
        /// </summary>
        public void UpdateTotalAmount()
        {
            // Seats missing from seatBetDict count as zero: with 10 on 02, 5 on 22 and 12 absent,
            // the label shows 15.
            valueUpdates(ConnectButtons.Sum(s => gameS.seatBetDict.TryGetValue(s, out int bet) ? bet : 0), true);
        }

        public void valueUpdates(int chip, bool undo = false)
        {
            if (chip > 0)
            {
                valueChipG.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            }
            else
            {
                clear();
            }
        }

        public void OnUndo(int chip)
        {
            valueUpdates(chip, true);
            if (chip <= 0)
            {
                // An empty group leaves groupBetDict, keyed by the name Awake copied into seat.
                gameS.groupBetDict.Remove(this.seat);
            }
        }

        // clears the group's bet counters
        public void clearV()
        {
            GroupbetCount = 0;
            chipValueHistory.Clear();
            Array.Clear(childBetValue, 0, childBetValue.Length);
        }

        // clears the group's chip display
        public void clear()
        {
            valueChipG.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }

        public void clearPlay(bool enable)
        {
            Text label = valueChipG.transform.GetChild(0).GetComponent<Text>();
            // Only the empty-state word is blanked; a label that shows an amount is kept.
            if (label.text == "Play" && enable)
            {
                label.text = string.Empty;
            }
        }

        void OnDestroy()
        {
            GameJoker.grpButtons.Remove(this);
        }
    }
}
