/*
 * Holds types shared by the game screens. Enums name the games, buttons, timer and spin states,
 * device types, Triple Chance views and random-bet modes. Plain classes with public fields carry
 * spin history, win totals and reset data. The GameCentre interface is the full set of calls a
 * game screen takes. Callers fill the data classes field by field, and none of them checks its
 * values.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameUtils
{
    public enum GameType
    {
        /// <summary>
        /// Members take implicit values from 0 in this order, so reordering or inserting one
        /// changes the integer of any value that is stored or cast.
        /// </summary>
        Game1, GameJJ1, GameJJ2, GameJJ3, Game16C, Game52C, RT1, GameS2W, GameS2W2, TC1, TC2, DOUBLE_CHANCE
    }

    public enum ButtonType
    {
        CLEAR, DOUBLE, INFO, REPEAT, BET, ODDS, EVENS, REMOVE
    }

    public enum GameState
    {
        COUNTDOWN, STOP_BETTING, STOP_COUNTDOWN
    }

    public enum GameSpinState
    {
        SESSION, SPINNING
    }

    public enum GameDeviceType
    {
        NORMAL, PRINT
    }

    /// <summary>
    /// Triple Chance's two screens: GameModelTC runs View1 in room TC1, View2 otherwise.
    /// </summary>
    public enum GameViewType
    {
        View1, View2
    }

    public enum RandomBet
    {
        FULL, PARTIAL, NONE
    }

    /// <summary>
    /// One past result. Lists of these run newest first.
    /// </summary>
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;
    }

    public class TotalWinAmount
    {
        public int singleWin, doubleWin, tripleWin;
    }

    public class ResetData
    {
        public string gameID;
        public int gameTime;
        public string nextSpin;
        public bool hasData;
    }

    /// <summary>
    /// GameCentre is what every game screen offers GameController: Init first, then the server's
    /// responses and the requests the screen's own parts send.
    /// </summary>
    public interface GameCentre
    {
        /// <summary>
        /// ButtonJJ removes its seat name from this dictionary once its last chip is undone, so
        /// entries exist only for seats that hold bets.
        /// </summary>
        Dictionary<string, int> seatBetDict { get; set; }
        bool powerSpinMode { get; set; }
        int powerSpinValue { get; set; }
        int tripleBetTabIndex { get; set; }
        int gameTime { get; set; }
        void Init(string rName);
        void UpdateBalance(int v);
        /// <summary>
        /// Header.CloseTripleChance calls StopGame, then ClearGame, before leaving the room and
        /// showing login.
        /// </summary>
        void StopGame();
        void ClearGame();
        void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim);
        void UpdateCurrentTimeResponse(int sec);
        void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet);
        void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
        void UpdateStopResponse();
        void UpdateBonusResponse(bool powerMode, int powerValue);
        void UpdateResetResponse(ResetData rData);
        void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis);
        void UpdateClaimTicketResponse(string ticketID, int bal);
        void UpdateAutoClaimResponse(bool autoC);
        void UpdateClaimTodayTicketResponse(int bal);
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);
        void UpdateDeleteResponse(string tid, int balance);
        void UpdateBetResponse(int bal, int betInplay);
        void UpdateBetErrorResponse();
        void UpdateStopBettingResponse();
        void UpdateBetNotSavedResponse(int bal);
        void UpdateClearResponse(int bal, int betInplay);
        void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
        void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr);
        void UpdateTransferPointResponse(int tPoint);
        void UpdateAdjustPointResponse(int aPoint);
        /// <summary>
        /// ButtonJJ passes its own object name and a handler that turns NotEnoughCoinsException and
        /// MaxLimitReachedException into status messages.
        /// </summary>
        void SendBetRequest(string betName, Action<Exception> onError);
        /// <summary>
        /// ButtonJJ's right click passes the seat's last chip increment and seat name with false.
        /// </summary>
        void SendClearSingleBetRequest(int lastB, string seat, bool v);
        void SendBetArrayRequest(int v, bool row, int tab, string name, Action<Exception> onError);
        void SendUndoGroupBetRequest(ISFSArray betArray);
        void SendGroupBetRequest(string name1, string name2, Action<Exception> onError);
        void UpdateGameTimer(int v);
    }
}
