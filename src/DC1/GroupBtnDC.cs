/*
 * Each instance is a group button covering ten seats of the betting grid. Seat numbers are built
 * from the GameObject's name, the row flag, section and tab. A normal click sends one bet request
 * for the whole group, and a right click sends the last bet of each seat that has a bet as one
 * undo request. Hovering shows the sum of the group's seat bets in a panel beside the button, and
 * grpBtnScript remembers that button so RefreshInfoUI can rewrite the sum later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;
using Sfs2X.Entities.Data;

namespace DC1 {
	public class GroupBtnDC : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
	{
		public GameObject[] groupBtn;
		public Text BalanceChip;
		public GameObject AlertBox;
		public Text AlertMsgTxt;
		public bool DoubleNo;
		public bool row;
		public int section;
		public int tab;
		private static int index;
		/// <summary>
		/// Static, so there is one value for all group buttons. Only OnPointerEnter sets it, when
		/// the panel is shown, and RefreshInfoUI does nothing while it is null.
		/// </summary>
		private static GameObject grpBtnScript;

		/// <summary>
		/// Resolved with GetComponentInParent on every access, so the button has to sit below a
		/// GameDC in the hierarchy.
		/// </summary>
		private GameDC gameS
		{
			get{ return GetComponentInParent<GameDC>(); }
		}

		void Start()
		{
			index++;
			// RemoveAllListeners clears only listeners added from script, so btnClick is added
			// once while Inspector-set listeners stay.
			GetComponent<Button>().onClick.RemoveAllListeners ();
			GetComponent<Button>().onClick.AddListener(()=>{btnClick();});
		}

		public void btnClick()
		{
			AudioManager.Instance.PlayMusic(Music.BUTTON);
            gameS.SendBetArrayRequest(section, row, tab, this.name, OnError);
        }

        /// <summary>
        /// Only the two known exception types get text and a status message. Any other exception
        /// still moves and shows the popup, with an empty label.
        /// </summary>
        public void OnError(Exception e)
        {
            string msg = string.Empty;
            if (e is NotEnoughCoinsException)
            {
                msg = "INSUFFICIENT BALANCE";
            }
            else if (e is MaxLimitReachedException)
            {
                msg = "LIMIT EXCEEDED";
            }

            GameObject totalPlayInfoUI = gameS.totalPlayInfoRUI;
            GameObject insuffBalanceBox = gameS.insuffBalanceBox;
            Vector3 pos = new Vector3(0.5f, 0.5f, 0f);
            // Section 3 switches to the R popup and the non-R panel, and places the popup half a
            // unit left of the button instead of right.
            if (section == 3)
            {
                pos = new Vector3(-0.5f, 0.5f, 0f);
                insuffBalanceBox = gameS.insuffBalanceBoxR;
                totalPlayInfoUI = gameS.totalPlayInfoUI;
            }
            insuffBalanceBox.transform.position = transform.position + pos;
            insuffBalanceBox.SetActive(true);

            insuffBalanceBox.transform.GetChild(0).GetComponent<Text>().text = msg;
            // OnPointerEnter keeps this panel hidden for as long as the popup stays active.
            totalPlayInfoUI.SetActive(false);
            if (e is NotEnoughCoinsException)
            {
                gameS.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }

            if (e is MaxLimitReachedException)
            {
                gameS.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }

        /// <summary>
        /// Takes the panels from UIManager.Instance rather than a GameDC. It only rewrites the text
        /// while the panel is already active, so it never shows a hidden panel.
        /// </summary>
        public static void RefreshInfoUI()
		{
			if (grpBtnScript == null)
				return;
			
			GameObject totalPlayInfoUI = UIManager.Instance.totalPlayInfoRUI;
			if (grpBtnScript.GetComponent<GroupBtnDC> ().section == 3)
				totalPlayInfoUI = UIManager.Instance.totalPlayInfoUI;
			
			if (totalPlayInfoUI != null && totalPlayInfoUI.activeSelf) 
			{
				int winAmt = grpBtnScript.GetComponent<GroupBtnDC> ().GetTotalWinAmt ();
                var sec = grpBtnScript.GetComponent<GroupBtnDC>().section;
                if (Aptitude.GameController.Instance.betPriceMap.ContainsKey(sec))
                {
                    int betChip = Aptitude.GameController.Instance.betPriceMap[sec];
                }
				totalPlayInfoUI.transform.Find ("WinTxt").GetComponent<Text>().text = winAmt.ToString();
			}
		}

        /// <summary>
        /// Left and middle clicks do nothing here because bets go through the Button listener added
        /// in Start.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {

            if (eventData.button == PointerEventData.InputButton.Left)
            {
            }
            else if (eventData.button == PointerEventData.InputButton.Middle)
            {
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ISFSArray data = new SFSArray();
                string seatNo = null;
                // Each group is ten seats. In section 2, row button "3" covers "30".."39", and
                // column button "3" covers "03", "13" .. "93". Section 3 adds tab*100, as in
                // GetTotalWinAmt.
                for (int i = 0; i < 10; i++)
                {
                    if (row)
                    {
                        if (section == 2)
                        {
                            seatNo = (i + (Convert.ToInt32(this.name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            // For tab 0, both forms give 0. For example, tab 1 with row button "4"
                            // yields "140" to "149".
                            int val = (tab == 0) ? 0 : (tab * 100);
                            seatNo = (val + (i + (Convert.ToInt32(this.name) * 10))).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                        {
                            seatNo = ((i * 10) + Convert.ToInt32(this.name)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int val = (tab == 0) ? 0 : (tab * 100);
                            seatNo = (val + (i * 10 + Convert.ToInt32(this.name))).ToString("D3");
                        }
                    }

                    // Seats with no entry in seatBetDict are skipped. Each matched seat's ButtonDC
                    // is found through a GameObject named exactly as the seat number, and
                    // LastOrDefault gives 0 when its betHistory is empty.
                    if (gameS.seatBetDict.ContainsKey(seatNo))
                    {
                        ButtonDC cur = null;
                        if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
                        {
                            cur = GameObject.Find(seatNo).GetComponent<ButtonDC>();
                        }
                        int value = cur.betHistory.LastOrDefault();
                        ISFSObject seatData = new SFSObject();
                        seatData.PutText("seat", seatNo);
                        seatData.PutInt("bet", value);
                        data.AddSFSObject(seatData);

                    }
                }
                // One request carries the whole group, and it is sent even when no seat matched
                // and the array is empty.
                gameS.SendUndoGroupBetRequest(data);
            }
        }

        /// <summary>
        /// If this side's popup is open, the panel is hidden and nothing else happens. Otherwise
        /// the panel is only filled, shown and placed when betPriceMap has an entry for this
        /// section.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
		{
			Vector3 pos = new Vector3(0.5f, 0.5f, 0f);
			GameObject totalPlayInfoUI = gameS.totalPlayInfoRUI;
			GameObject insuffBalanceBox = gameS.insuffBalanceBox;
			if (section == 3)
			{
				pos = new Vector3(-0.5f, 0.5f, 0f);
				totalPlayInfoUI = gameS.totalPlayInfoUI;
				insuffBalanceBox = gameS.insuffBalanceBoxR;
			}
			// check if insufficient balance dialog is open
			if (insuffBalanceBox && insuffBalanceBox.activeSelf)
			{
				totalPlayInfoUI.SetActive(false);
				return;
			}
			int winAmt = GetTotalWinAmt ();
			if (totalPlayInfoUI == null)
				return;
			if (Aptitude.GameController.Instance.betPriceMap.ContainsKey(section))
			{
				int betChip = Aptitude.GameController.Instance.betPriceMap[section];
				totalPlayInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmt.ToString();
				totalPlayInfoUI.SetActive(true);
				totalPlayInfoUI.transform.position = transform.position + pos;
				// Remembered so RefreshInfoUI updates this button's sum while the panel stays
				// open.
				grpBtnScript = this.gameObject;
			}
		}

		/// <summary>
		/// Adds the seatBetDict values for the group's ten seats, and seats without an entry add
		/// nothing. For example, row button "3" in section 2 with "30" at 5 and "35" at 10 returns
		/// 15.
		/// </summary>
		public int GetTotalWinAmt()
		{
            int totalWinAmt = 0;
            string seatNo = null;
			for (int i = 0; i < 10; i++) {
				seatNo = null;
				if (row) 
				{
					if (section == 2) 
					{
						seatNo = (i + (Convert.ToInt32 (name) * 10)).ToString ("D2");
					}
					else if (section == 3) 
					{
                        int val = (tab == 0) ? 0: (tab * 100);
						seatNo =  (val + (i + (Convert.ToInt32 (name) * 10))).ToString ("D3");
					}
				} 
				else 
				{
					if (section == 2) 
					{
                        seatNo = ((i * 10) + Convert.ToInt32 (name)).ToString("D2");
					}
					else if (section == 3) 
					{
						
						int val = (tab == 0) ? 0: (tab * 100);
						seatNo = (val + (i * 10 + Convert.ToInt32 (name))).ToString ("D3");
					}
				}
                GameObject seat = gameS.GetSeatBySeatNo(seatNo);

                if (gameS.seatBetDict.ContainsKey(seatNo))
                {
                    totalWinAmt = totalWinAmt + gameS.seatBetDict[seatNo];
                }
            }
            return totalWinAmt;
		}

		/// <summary>
		/// Sections other than 2 and 3 fall back to the R panel, as OnPointerEnter does. The popup
		/// is moved back onto the button before it is deactivated.
		/// </summary>
		public void OnPointerExit(PointerEventData eventData)
		{
            GameObject totalPlayInfoUI = null;
            if (section == 2)
            {
                totalPlayInfoUI = gameS.totalPlayInfoRUI;
            }
            else if (section == 3)
            {
                totalPlayInfoUI = gameS.totalPlayInfoUI;
            }
            else
            {
                totalPlayInfoUI = gameS.totalPlayInfoRUI;
            }

            if (totalPlayInfoUI == null)
                return;
            totalPlayInfoUI.SetActive(false);
			GameObject insuffBalanceBox = gameS.insuffBalanceBox;
			Vector3 pos = new Vector3(0.5f, 0.5f, 0f);
			if (section == 3)
			{
				insuffBalanceBox = gameS.insuffBalanceBoxR;
			}
			if (insuffBalanceBox == null)
				return;
			insuffBalanceBox.transform.position = transform.position;
			insuffBalanceBox.SetActive(false);
		}
	}
}
