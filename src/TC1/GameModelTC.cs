/*
 * Routes every game call to one of two Game views, chosen by room name. Awake enables the game on
 * both views. Init then picks View1 for "TC1" and View2 for any other name, activates only that
 * view's GameObject and stores it as currentView. The properties and the Update and Send methods
 * pass their arguments unchanged to currentView. Init or SetCurrentView must therefore run before
 * any of them, or currentView is still null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameUtils;
using SimpleJSON;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Util;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine.EventSystems;

namespace TC1
{
    public class GameModelTC : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// This is the last type passed to SetCurrentView and keeps the enum default until then.
        /// </summary>
        public GameViewType currentType;
        /// <summary>
        /// Both views get EnableGame(true) in Awake, but only the one matching the current type
        /// stays active.
        /// </summary>
        public Game view1, view2;

        /// <summary>
        /// Every forwarding member delegates to this view; it is null until SetCurrentView has run.
        /// </summary>
        internal Game currentView;

        /// <summary>
        /// Both info panels are read from the current view, so switching views changes which panel
        /// objects callers receive.
        /// </summary>
        internal GameObject totalPlayInfoRUI
        {
            get
            {
                return currentView.totalPlayInfoRUI;
            }
        }

        internal GameObject totalPlayInfoUI
        {
            get
            {
                return currentView.totalPlayInfoUI;
            }
        }


    /// <summary>
    /// Reads and writes go straight to the current view's dictionary. Setting it replaces only that
    /// view's reference, and the other view keeps its own.
    /// </summary>
    public Dictionary<string, int> seatBetDict
        {
            get
            {
                return currentView.seatBetDict;
            }
            set
            {
                currentView.seatBetDict = value;
            }
        }

        /// <summary>
        /// The power-spin state lives on each view, so these values follow whichever view is
        /// current.
        /// </summary>
        public bool powerSpinMode
        {
            get
            {
                return currentView.powerSpinMode;
            }
            set
            {
                currentView.powerSpinMode = value;
            }
        }

        public int powerSpinValue
        {
            get
            {
                return currentView.powerSpinValue;
            }
            set
            {
                currentView.powerSpinValue = value;
            }
        }

        /// <summary>
        /// The index is stored on the current view.
        /// </summary>
        public int tripleBetTabIndex
        {
            get
            {
                return currentView.tripleBetTabIndex;
            }
            set
            {
                currentView.tripleBetTabIndex = value;
            }
        }

        public int gameTime
        {
            get { return currentView.gameTime; }
            set
            {
                currentView.gameTime = value;
            }
        }

        /// <summary>
        /// Both views are enabled before either one is chosen, so each is set up even though
        /// SetCurrentView later deactivates one of them.
        /// </summary>
        private void Awake()
        {
            view1.EnableGame(true);
            view2.EnableGame(true);
        }

        /// <summary>
        /// Exactly the view GameObject matching type is activated and the other is deactivated. A
        /// value other than View1 or View2 would deactivate both and leave currentView as it was.
        /// </summary>
        internal void SetCurrentView(GameViewType type)
        {
            currentType = type;
            view1.gameObject.SetActive(type == GameViewType.View1);
            view2.gameObject.SetActive(type == GameViewType.View2);

            switch (type)
            {
                case GameViewType.View1:
                    currentView = view1;
                    break;
                case GameViewType.View2:
                    currentView = view2;
                    break;
            }
            
        }



        /// <summary>
        /// The view is switched before currentView.Init, so the room name reaches the view that has
        /// just become active. Any name other than "TC1", null included, selects View2.
        /// </summary>
        public void Init(string rName)
        {
            if (rName == "TC1")
            {
                SetCurrentView(GameViewType.View1);
            }
            else
            {
                SetCurrentView(GameViewType.View2);
            }
            currentView.Init(rName);
        }

        /// <summary>
        /// From here on, each update is delivered only to the current view; the inactive view
        /// receives none of them.
        /// </summary>
        public void UpdateBalance(int v)
        {
            currentView.UpdateBalance(v);
        }

        public void StopGame()
        {
            currentView.StopGame();
        }

        public void ClearGame()
        {
            currentView.ClearGame();
        }

        /// <summary>
        /// The whole initial snapshot is passed through in the same parameter order.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            currentView.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin, autoClaim);
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            currentView.UpdateCurrentTimeResponse(sec);
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
            currentView.UpdateRoundTwoResponse(sec, seatBet);
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            currentView.UpdateLuckyResponse(luckyNumber, hasWin, betAmount, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV);
        }

        /// <summary>
        /// The raw command name and SFSObject are handed on without being inspected.
        /// </summary>
        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
            currentView.UpdateCheckNetworkResponse(cmd, obj);
        }

        public void UpdateStopResponse()
        {
            currentView.UpdateStopResponse();
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            currentView.UpdateBonusResponse(powerMode, powerValue);
        }

        public void UpdateResetResponse(ResetData rData)
        {
            currentView.UpdateResetResponse(rData);
        }

        public void UpdateBetSavedResponse(GameHistory ticketData,int balance, string ticketID, string nextSpinHis)
        {
            currentView.UpdateBetSavedResponse(ticketData, balance, ticketID, nextSpinHis);
        }

        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {
            currentView.UpdateClaimTicketResponse(ticketID,bal);
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            currentView.UpdateAutoClaimResponse(autoC);
        }

        public void UpdateClaimTodayTicketResponse(int bal)
        {
            currentView.UpdateClaimTodayTicketResponse(bal);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            currentView.UpdateNotClaimedResponse(cmd, obj);
        }

        public void UpdateDeleteResponse(string tid, int balance)
        {
            currentView.UpdateDeleteResponse(tid, balance);
        }

        public void UpdateBetResponse(int bal, int betInplay)
        {
            currentView.UpdateBetResponse(bal, betInplay);
        }

        public void UpdateBetErrorResponse()
        {
            currentView.UpdateBetErrorResponse();
        }

        public void UpdateStopBettingResponse()
        {
            currentView.UpdateStopBettingResponse();
        }

        public void UpdateBetNotSavedResponse(int bal)
        {
            currentView.UpdateBetNotSavedResponse(bal);
        }

        public void UpdateClearResponse(int bal, int betInplay)
        {
            currentView.UpdateClearResponse(bal, betInplay);
        }

        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {
            currentView.UpdateBettingResponse(dt, bal, betInplay);
        }

        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            currentView.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
        }

        public void UpdateTransferPointResponse(int tPoint)
        {
            currentView.UpdateTransferPointResponse(tPoint);
        }

        public void UpdateAdjustPointResponse(int aPoint)
        {
            currentView.UpdateAdjustPointResponse(aPoint);
        }

        

        /// <summary>
        /// onError is passed on as it is, so the view decides when to call it.
        /// GroupBtnScript.OnError is one such handler.
        /// </summary>
        public void SendBetRequest(string betName, Action<Exception> onError)
        {
            currentView.SendBetRequest(betName, onError);
        }

        public void SendClearSingleBetRequest(int lastB, string seat, bool v)
        {
            currentView.SendClearSingleBetRequest(lastB, seat, v);
        }

        public void SendBetArrayRequest(int v, bool row, int tab, string name, Action<Exception> onError)
        {
            currentView.SendBetArrayRequest(v, row, tab, name, onError);
        }

        /// <summary>
        /// The undo array is forwarded as built; GroupBtnScript fills it with one seat/bet object
        /// per seat.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            currentView.SendUndoGroupBetRequest(betArray);
        }

        public void SendGroupBetRequest(string name1, string name2, Action<Exception> onError)
        {
            currentView.SendGroupBetRequest(name1, name2, onError);
        }

        public void UpdateGameTimer(int v)
        {
            currentView.UpdateGameTimer(v);
        }

        /// <summary>
        /// The Button reference is passed through so the view can act on the control that started
        /// the random bet.
        /// </summary>
        internal void RandBet(int section, int randomChip, Button button)
        {
            currentView.RandBet(section, randomChip, button);
        }
    }


}
