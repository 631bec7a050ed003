/*
 * Handles hover, click and right-click for a line button that covers ten seats of the two- or
 * three-digit number grids. It derives the ten seat keys from section, row, tab and its own
 * GameObject name parsed as an integer. Hovering sums the stakes of those seats from the parent
 * Game's seatBetDict into an info panel. btnClick places a bet along the line, and a right click
 * sends one undo request holding each covered seat's last bet. Section 3 uses the right-hand
 * panels with a left-pointing offset. The static grpBtnScript remembers the last hovered button
 * for RefreshInfoUI.
 */
using Aptitude;
using GameUtils;
using Sfs2X.Entities.Data;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace TC1
{
    public class GroupBtnScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {

        public GameObject[] groupBtn;
        public Text BalanceChip;
        public GameObject AlertBox;
        public Text AlertMsgTxt;
        public bool DoubleNo;
        public bool row;
        public int section;
        public int tab;
        static int index;
        /// <summary>
        /// The Game is looked up on every access, so the button must sit under a Game in the
        /// hierarchy.
        /// </summary>
        private Game gameS
        {
            get
            {
                return GetComponentInParent<Game>();
            }
        }

        private void Start()
        {
            index++;
        }


        /// <summary>
        /// The sound plays first, then the parent Game is asked to bet along this line. The
        /// object's name identifies the line, and failures come back through OnError.
        /// </summary>
        public void btnClick()
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            gameS.SendBetArrayRequest(section, row, tab, this.name, OnError);
        }

        /// <summary>
        /// The alert text depends on the exception type. Any other exception leaves the message
        /// empty but still opens the alert and hides the info panel.
        /// </summary>
        public void OnError(Exception e)
        {
            string msg = string.Empty;
           if(e is NotEnoughCoinsException){
                msg = "INSUFFICIENT BALANCE";
            }
            else if (e is MaxLimitReachedException)
            {
                msg = "LIMIT EXCEEDED";
            }

            GameObject totalInfo=gameS.totalPlayInfoRUI;
            GameObject alertBoxParent=gameS.insuffBalanceBox;
            // The alert opens half a unit up and to the right of the button. Section 3 mirrors it
            // to the left and uses the right-side alert and the other info panel.
            Vector3 offSet= new Vector3(0.5f, 0.5f, 0f);
            if(section == 3)
            {
                offSet = new Vector3(-0.5f, 0.5f, 0f);
                alertBoxParent = gameS.insuffBalanceBoxR;
                totalInfo = gameS.totalPlayInfoUI;
            }

            alertBoxParent.transform.position = this.transform.position + offSet;
            alertBoxParent.SetActive(true);
            alertBoxParent.transform.GetChild(0).GetComponent<Text>().text = msg;
            totalInfo.SetActive(false);
            // A status message is set only for the two recognized exception types.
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
        /// This static method refreshes the last hovered button. It reads the panels from UIManager
        /// rather than from the Game, and it rewrites WinTxt only while that panel is visible, so a
        /// hidden panel is not reopened. It returns quietly if no button has shown the panel yet.
        /// </summary>
        public static void RefreshInfoUI()
        {
            if (grpBtnScript == null) { return; }
            GameObject totalinfoUI = UIManager.Instance.totalPlayInfoRUI;
            if (grpBtnScript.GetComponent<GroupBtnScript>().section == 3)
            {
                totalinfoUI = UIManager.Instance.totalPlayInfoUI;
            }
            if (totalinfoUI != null)
            {
                if (totalinfoUI.activeSelf)
                {
                    int winAmt = grpBtnScript.GetComponent<GroupBtnScript>().GetTotalWinAmt();
                    int section = grpBtnScript.GetComponent<GroupBtnScript>().section;
                    if (GameController.Instance.betPriceMap.ContainsKey(section))
                    {
                        int amt = GameController.Instance.betPriceMap[section];
                    }

                    totalinfoUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmt.ToString();
                }
            }
        }

        /// <summary>
        /// Only the right button does anything. It plays the undo sound and, for each covered seat
        /// that has an entry in seatBetDict, adds that seat's most recent bet to one array. The
        /// array is sent as a single undo group request.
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
                    ISFSArray arr = new SFSArray();

                    string key = null;
                    switch (UIManager.Instance.gameType)
                    {
                        case GameType.TC1:
                        case GameType.TC2:
                            // For TC1 and TC2, three-digit seats live in separate tab panels, so
                            // the panel switcher under "RightPanel" is needed to reach them.
                            var tabSW = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                            for (int i = 0; i < 10; i++)
                            {
                                if (row == true)
                                {
                                    if (section == 2)
                                    {
                                        // A row in section 2 named "3" gives the keys 30 to 39.
                                        key = (i + (Convert.ToInt32(this.name) * 10)).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        // tabval equals tab * 100 for every tab, 0 included. With
                                        // tab 4, a row named "3" gives the keys 430 to 439.
                                        int tabval = tab == 0 ? tab : (tab * 100);
                                        key = (tabval + (i + (Convert.ToInt32(this.name) * 10))).ToString("D3");
                                    }
                                }
                                else
                                {
                                    if (section == 2)
                                    {
                                        // A column named "3" gives the keys 03, 13 and so on up to
                                        // 93.
                                        key = ((i * 10) + Convert.ToInt32(this.name)).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        int tabval = tab == 0 ? tab : (tab * 100);
                                        // A column named "3" on tab 2 gives the keys 203, 213 and
                                        // so on up to 293.
                                        key = (tabval + ((i * 10) + Convert.ToInt32(this.name))).ToString("D3");
                                    }
                                }

                                // Seats without an entry in the dictionary are left out of the
                                // undo request.
                                if (gameS.seatBetDict.ContainsKey(key))
                                {
                                    UISetup script = null;
                                    if (GameObject.Find(key).GetComponent<UISetup>())
                                    {
                                        script = GameObject.Find(key).GetComponent<UISetup>();
                                    }
                                    // A three-digit seat is looked up again inside the tab panel
                                    // given by the key's first digit, replacing the global find.
                                    // For example, "430" is found under InnerFrame of panel 4.
                                    if (key.Length == 3)
                                    {
                                        string value = System.Convert.ToString(Math.Floor(System.Convert.ToInt32(key) / 100f) * 100);
                                        int seatv = System.Convert.ToInt32(key.Substring(0, 1));
                                        GameObject tabPanel = tabSW.GetTabById(seatv);
                                        script = tabPanel.transform.Find("InnerFrame/" + key).GetComponent<UISetup>();
                                    }
                                    // LastOrDefault yields 0 when the seat's bet history is empty,
                                    // so that seat is sent with a bet of 0.
                                    int toBeRemovedBet = script.betHistory.LastOrDefault();
                                    ISFSObject undoData = new SFSObject();
                                    undoData.PutText("seat", key);
                                    undoData.PutInt("bet", toBeRemovedBet);
                                    arr.AddSFSObject(undoData);
                                }
                            }
                            break;

                        // In double chance only section 2 builds keys, and every key has two
                        // digits.
                        case GameType.DOUBLE_CHANCE:

                            for (int i = 0; i < 10; i++)
                            {
                                if (row == true)
                                {
                                    if (section == 2)
                                    {
                                        key = (i + (Convert.ToInt32(this.name) * 10)).ToString("D2");
                                    }

                                }
                                else
                                {
                                    if (section == 2)
                                    {
                                        key = ((i * 10) + Convert.ToInt32(this.name)).ToString("D2");
                                    }
                                }

                                if (gameS.seatBetDict.ContainsKey(key))
                                {
                                    UISetup script = null;
                                    if (GameObject.Find(key).GetComponent<UISetup>())
                                    {
                                        script = GameObject.Find(key).GetComponent<UISetup>();
                                    }

                                    int toBeRemovedBet = script.betHistory.LastOrDefault();
                                    ISFSObject undoData = new SFSObject();
                                    undoData.PutText("seat", key);
                                    undoData.PutInt("bet", toBeRemovedBet);
                                    arr.AddSFSObject(undoData);
                                }
                            }

                            break;
                    }
                    // The request is sent even when no seat matched, in which case the array is
                    // empty.
                    gameS.SendUndoGroupBetRequest(arr);
                }
            }

        /// <summary>
        /// This field holds the last button that showed the info panel. It is shared by all
        /// instances and read by RefreshInfoUI.
        /// </summary>
        static GameObject grpBtnScript;
        /// <summary>
        /// Shows this line's total stake next to the button, but only when betPriceMap has an entry
        /// for this section. The button is then recorded for RefreshInfoUI.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            Vector3 offSet = new Vector3(0.5f, 0.5f, 0f);
            GameObject totalinfoUI = gameS.totalPlayInfoRUI;
            GameObject alertBox = gameS.insuffBalanceBox;
            if (section == 3)
            {
                offSet= new Vector3(-0.5f, 0.5f, 0f);
                totalinfoUI = gameS.totalPlayInfoUI;
                alertBox = gameS.insuffBalanceBoxR;
            }

            // While the section's insufficient-balance box is open, hovering hides the info box
            // instead of showing the sum.
            if (alertBox && alertBox.activeSelf)
            {
                totalinfoUI.SetActive(false);
                return;
            }
            int winAmt = GetTotalWinAmt();
            if (totalinfoUI == null) { return; }
            if (GameController.Instance.betPriceMap.ContainsKey(section))
            {
                int amt = GameController.Instance.betPriceMap[section];
                totalinfoUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmt.ToString();
                totalinfoUI.SetActive(true);
                totalinfoUI.transform.position = this.transform.position+ offSet;
                grpBtnScript = this.gameObject;
            }
        }

        /// <summary>
        /// Adds up the stakes in seatBetDict over the ten keys this line covers, and seats without
        /// an entry count as zero. For example, 10 on "30" and 5 on "37" return 15 for row "3" of
        /// section 2, and a line with no bets returns 0.
        /// </summary>
        public int GetTotalWinAmt()
        {
            int sum = 0;
            string key = null;

            GameType gameType = UIManager.Instance.gameType;

            for (int i = 0; i < 10; i++)
            {
                key = null;
                if (row == true)
                {
                    if (section == 2)
                    {
                        key = (i + (Convert.ToInt32(this.name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int tabval = tab == 0 ? tab : (tab * 100);
                        key = (tabval + (i + (Convert.ToInt32(this.name) * 10))).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {
                        key = ((i * 10) + Convert.ToInt32(this.name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int tabval = tab == 0 ? tab : (tab * 100);
                        key = (tabval + ((i * 10) + Convert.ToInt32(this.name))).ToString("D3");
                    }
                }
                GameObject g = gameS.GetSeatBySeatNo(key);

                if (gameS.seatBetDict.ContainsKey(key))
                {
                    int chipVal = gameS.seatBetDict[key];
                    sum += chipVal;
                }
            }

            return sum;
        }

        /// <summary>
        /// Hides the info panel, using the right-hand one for section 3 and the default one
        /// otherwise. It then moves the alert back onto the button and closes it. If the info panel
        /// is missing, the method returns before touching the alert.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            
            GameObject infoUI = null;
            if(section == 2)
            {
                infoUI = gameS.totalPlayInfoRUI;
            }
            else if(section == 3)
            { 
                infoUI = gameS.totalPlayInfoUI; 
            }
            else
            {
                infoUI = gameS.totalPlayInfoRUI;
            }
            if (infoUI == null) { return; }
            infoUI.SetActive(false);


            GameObject alertBoxParent = gameS.insuffBalanceBox;
            if (section == 3)
            {
                alertBoxParent = gameS.insuffBalanceBoxR;
            }
            if (alertBoxParent == null) { return; }
            alertBoxParent.transform.position = this.transform.position;
            alertBoxParent.SetActive(false);
        }
    }
}
