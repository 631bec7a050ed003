using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// A row or column button: a click bets the current chip on each seat of ConnectButtons, a
    /// right click takes its last chip back off them. Start adds it to GameJoker16C.grpButtons.
    /// </summary>
    public class GroupButtonSC : MonoBehaviour, IPointerClickHandler
    {
        [HideInInspector] public string seat;
        public bool row;
        public int section = 5;
        /// <summary>The digit the seats share: "0t".."3t" for a row, "t0".."t3" for a column.</summary>
        public int tab;
        public string[] ConnectButtons;
        /// <summary>Group chips on each seat, by the seat's first digit (row) or second (column).</summary>
        public int[] childBetValue = new int[4];
        public List<int> chipValueHistory = new List<int>();
        public int GroupbetCount;
        public GameObject valueChipG { get; set; }

        private GameJoker16C gameS
        {
            get { return GetComponentInParent<GameJoker16C>(); }
        }

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                gameS.EnablePlayButton(global::GameUtils.ButtonType.REPEAT, false);
                gameS.SendBetArrayRequest(section, row, tab, name, OnError);
            });
            GameJoker16C.grpButtons.Add(this);
            seat = name;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Right || GroupbetCount <= 0)
                return;
            AudioManager.Instance.PlayMusic(Music.UNDO);
            ISFSArray undo = new SFSArray();
            // Only seats still holding one of this group's chips give back their last chip.
            foreach (string s in ConnectButtons)
            {
                ButtonSC b = GameObject.Find(s).GetComponent<ButtonSC>();
                int digit = int.Parse(s.Substring(row ? 0 : 1, 1));
                int k = b.groupBetCount > 0 ? b.parentName.LastIndexOf(name, b.groupBetCount - 1) : -1;
                if (childBetValue[digit] <= 0 || k < 0)
                    continue;
                childBetValue[digit]--;
                b.parentName.RemoveAt(k);
                b.groupBetCount--;
                ISFSObject o = new SFSObject();
                o.PutText("seat", s);
                o.PutInt("bet", b.betHistory.Last.Value);
                undo.AddSFSObject(o);
            }
            GroupbetCount--;
            if (chipValueHistory.Count > 0)
                chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
            gameS.SendUndoGroupBetRequest(undo);
        }

        public void OnError(System.Exception e)
        {
            if (e is NotEnoughCoinsException)
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            else if (e is MaxLimitReachedException)
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }

        /// <summary>
        /// Shows the sum of this group's chips still on the board.
        /// </summary>
        public void UpdateTotalAmount()
        {
            valueUpdates(chipValueHistory.Sum());
        }

        public void clearV()
        {
            for (int i = 0; i < childBetValue.Length; i++)
                childBetValue[i] = 0;
            chipValueHistory.Clear();
            GroupbetCount = 0;
        }

        public void clear()
        {
            valueChipG.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
        }

        public void clearPlay(bool enable)
        {
            Text t = valueChipG.transform.GetChild(0).GetComponent<Text>();
            if (t.text == "Play" && enable)
                t.text = string.Empty;
        }

        public void OnUndo(int chip)
        {
            valueUpdates(chip, true);
        }

        public void valueUpdates(int chip, bool undo = false)
        {
            if (chip <= 0)
            {
                clear();
                return;
            }
            valueChipG.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
        }

        private void OnDestroy()
        {
            GameJoker16C.grpButtons.Remove(this);
        }
    }
}
