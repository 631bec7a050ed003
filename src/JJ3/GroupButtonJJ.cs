using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

namespace JJ3
{
    /// <summary>
    /// A rank (column) or suit (row) group, named by its key (AK, AQ, AJ, AH, AD, AC, AS): left
    /// click puts the chip on each of its ConnectButtons seats, right click takes the last one off.
    /// </summary>
    public class GroupButtonJJ : MonoBehaviour, IPointerClickHandler
    {
        public string seat { get; set; }
        public bool row;  // row: one suit over the ranks; column: one rank over the suits
        public int tab;   // the suit (row) or rank (column) digit
        public string[] ConnectButtons;
        public int[] childBetValue = new int[4];  // group chips per seat, by rank (row) or suit (column)
        public List<int> chipValueHistory = new List<int>();
        public int GroupbetCount;
        public GameObject valueChipG { get; set; }

        private GameJoker gameS
        {
            get { return GetComponentInParent<GameJoker>(); }
        }

        void Start()
        {
            GameJoker.grpBetButtons.Add(this);
            seat = name;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                gameS.SendBetArrayRequest(4, row, tab, name, gameS.OnError);
            }
            else if (chipValueHistory.Count > 0)
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                int chip = chipValueHistory[chipValueHistory.Count - 1];
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
                GroupbetCount--;
                ISFSArray undo = new SFSArray();
                foreach (string s in ConnectButtons)
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", s);
                    obj.PutInt("bet", chip);
                    undo.AddSFSObject(obj);
                    childBetValue[int.Parse(s.Substring(row ? 0 : 1, 1))]--;
                    ButtonJJ b = GameObject.Find(s).GetComponent<ButtonJJ>();
                    b.parentName.RemoveAt(b.parentName.LastIndexOf(name));
                    b.groupBetCount--;
                }
                gameS.SendUndoGroupBetRequest(undo);
                gameS.UpdateTotalBalanceGroup();
            }
        }

        /// <summary>
        /// Shows the total staked on the group's seats.
        /// </summary>
        public void UpdateTotalAmount()
        {
            int total = 0;
            foreach (string s in ConnectButtons)
            {
                if (gameS.seatBetDict.ContainsKey(s))
                    total += gameS.seatBetDict[s];
            }
            ValueUpdates(total, true);
        }

        public void ValueUpdates(int chip, bool undo)
        {
            valueChipG.GetComponent<Image>().enabled = chip > 0;
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip > 0 ? chip.ToString() : string.Empty;
            if (valueChipG.transform.GetChild(1).GetComponent<Text>().text != string.Empty || chip > 0)
                valueChipG.transform.GetChild(1).GetComponent<Text>().text = chip > 0 ? string.Empty : "Play";
        }

        public void OnUndo(int chip)
        {
            ValueUpdates(chip, true);
        }

        /// <summary>
        /// Forgets the group's chips.
        /// </summary>
        public void ClearV()
        {
            GroupbetCount = 0;
            chipValueHistory.Clear();
            childBetValue = new int[4];
        }

        public void clear(bool timeOver)
        {
            ValueUpdates(0, true);
            valueChipG.transform.GetChild(1).GetComponent<Text>().text = timeOver ? string.Empty : "Play";
        }

        public void ClearPlay(bool enable)
        {
            Text label = valueChipG.transform.GetChild(1).GetComponent<Text>();
            if (label.text == "Play" && enable)
            {
                label.text = string.Empty;
            }
        }

        public void EnablePlay(bool enable)
        {
            GetComponent<Button>().interactable = enable;
        }

        void OnDestroy()
        {
            GameJoker.grpBetButtons.Remove(this);
        }
    }
}
