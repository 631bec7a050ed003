/*
 * Receives everything the game server sends and keeps the player state that all games share. Start
 * attaches three listeners to the SmartFox client that SFSConnect creates in its Awake. A login
 * stores the user name and the request time, then asks SFSConnect to join the room, and the room
 * join shows the game and calls its Init with the room name. Every extension response is routed by
 * its cmd string to the matching Update…Response method of UIManager's current game, or, for the
 * JJ3 commands, of that game as a GameJoker. The init response also refreshes balance,
 * playerBonus, spinID and betPriceMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameUtils;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Aptitude
{
    /// <summary>
    /// Holds the player's state that every game shares, and is the only reader of the server:
    /// each message becomes the matching GameCentre call on the running game.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Command names compared with the cmd of each extension response; a cmd matching none of
        /// them is only logged.
        /// </summary>
        public const string INIT = "init";
        public const string RESET = "reset";
        public const string STOP_BETTING = "stopBetting";
        public const string LUCKY = "lucky";
        public const string BET = "bet";
        public const string BET_NOT_SAVED = "betNotSaved";
        public const string CURRENT_TIME = "current_time";
        public const string BETTING = "betting";
        public const string CLEAR = "clear";
        public const string DOUBLE = "double";
        public const string TRANSFER_POINT = "transferPoint";
        public const string AUTO_CLAIM = "autoClaim";
        // JJ3's own answers: its GameJoker takes them, outside GameCentre.
        public const string HISTORY = "history";
        public const string REBET = "rebet";
        public const string CLRSB = "clrsb";
        public const string BET_ARR = "betArr";
        public const string CLRMB = "clrmb";
        public const string RANDOM_BET = "randomBet";
        public const string PAY_SLIP = "paySlip";

        /// <summary>
        /// Set in Awake, so the last GameController to wake is the one reached through it.
        /// </summary>
        public static GameController Instance;

        public AudioSource wheelSpinSound;

        /// <summary>
        /// Written here only by the init response; later responses hand their balance straight to
        /// the game instead.
        /// </summary>
        public int balance { get; set; }
        /// <summary>
        /// Taken when the login event arrives, just before the join request goes out.
        /// </summary>
        public DateTime requesTime { get; private set; }
        public DateTime responceTime { get; set; }
        public bool lagProcessed { get; set; }
        public bool playerBonus { get; private set; }
        /// <summary>
        /// Maps each betting section to its price, as the init response lists them.
        /// </summary>
        public Dictionary<int, int> betPriceMap { get; private set; }
        public string userName { get; private set; }
        public string spinID { get; set; }

        void Awake()
        {
            Instance = this;
            betPriceMap = new Dictionary<int, int>();
        }

        void Start()
        {
            // Awake runs before Start, so SFSConnect's Awake has already created the client when
            // both objects are active at load.
            var sfs = SFSConnect.Instance.sfs;
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }

        void OnLogin(BaseEvent evt)
        {
            // The logged-in user comes in the event's "user" parameter.
            userName = ((User)evt.Params["user"]).Name;
            // The init response's gameTime is cut by the time the join took.
            requesTime = DateTime.Now;
            // Joining waits for a successful login, because it is only requested from this
            // handler.
            SFSConnect.Instance.SendJoinRoomRequest();
        }

        void OnRoomJoin(BaseEvent evt)
        {
            UIManager.Instance.ShowGame();
            // The joined room's name is what the game's Init receives.
            UIManager.Instance.currentGame.Init(((Room)evt.Params["room"]).Name);
        }

        void OnExtensionResponse(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject data = (ISFSObject)evt.Params["params"];
            // The current game is read again for each message, so a change of game takes effect on
            // the next one.
            GameCentre game = UIManager.Instance.currentGame;
            // Null when the current game is not a GameJoker; only the JJ3 commands below use it.
            JJ3.GameJoker jj3 = game as JJ3.GameJoker;
            switch (cmd)
            {
                case INIT:
                    balance = data.GetInt("balance");
                    playerBonus = data.GetBool("playerBonus");
                    spinID = data.GetText("spinID");
                    // Emptied before refilling, so sections from an earlier init don't linger; a
                    // section listed twice keeps its last price.
                    betPriceMap.Clear();
                    // A null array is replaced by an empty one, so the loop runs zero times.
                    foreach (SFSObject price in data.GetSFSArray("betPrice") ?? new SFSArray()) // only the digit games send prices
                    {
                        betPriceMap[price.GetInt("section")] = price.GetInt("price");
                    }
                    // The game receives the balance just stored, and the history after ToHistory
                    // has converted it.
                    game.UpdateInitResponse(balance, data.GetInt("inplay"), data.GetText("roomID"), data.GetInt("gameTime"), data.GetText("rules"),
                        data.GetInt("singleBetLimit"), data.GetInt("doubleBetLimit"), data.GetInt("tripleBetLimit"), data.GetBool("powerSpinMode"), data.GetInt("powerSpinValue"),
                        ToHistory(data.GetSFSArray("history")), data.GetBool("gameStarted"), spinID, data.GetText("nextSpin"), data.GetBool("autoClaim"));
                    break;
                case RESET:
                    // hasData marks the ResetData as filled from a response.
                    game.UpdateResetResponse(new ResetData { gameID = data.GetText("gameID"), gameTime = data.GetInt("gameTime"), nextSpin = data.GetText("nextSpin"), hasData = true });
                    break;
                case STOP_BETTING:
                    game.UpdateStopBettingResponse();
                    break;
                case LUCKY:
                    // The three win amounts travel to the game together as one TotalWinAmount.
                    var twa = new TotalWinAmount { singleWin = data.GetInt("singleWin"), doubleWin = data.GetInt("doubleWin"), tripleWin = data.GetInt("tripleWin") };
                    game.UpdateLuckyResponse(data.GetText("luckyNo"), data.GetBool("hasWin"), data.GetInt("betAmount"), data.GetInt("winAmount"), twa,
                        ToHistory(data.GetSFSArray("history")), data.GetInt("balance"), data.GetText("gameID"), data.GetBool("powerSpinMode"), data.GetInt("powerSpinValue"));
                    break;
                case BET:
                    game.UpdateBetResponse(data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case BET_NOT_SAVED:
                    game.UpdateBetNotSavedResponse(data.GetInt("balance"));
                    break;
                case CURRENT_TIME:
                    game.UpdateCurrentTimeResponse(data.GetInt("sec"));
                    break;
                case BETTING:
                    // The whole response object goes along besides the balance and in-play values.
                    game.UpdateBettingResponse(data, data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case CLEAR:
                    game.UpdateClearResponse(data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case DOUBLE:
                    game.UpdateDoubleResponse(data.GetInt("balance"), data.GetInt("inplay"), data.GetSFSArray("bets"));
                    break;
                case TRANSFER_POINT:
                    game.UpdateTransferPointResponse(data.GetInt("point"));
                    break;
                case AUTO_CLAIM:
                    game.UpdateAutoClaimResponse(data.GetBool("autoClaim"));
                    break;
                case HISTORY:
                    // HISTORY and PAY_SLIP hand the GameJoker the command name and the raw data
                    // cast to SFSObject.
                    jj3.UpdateHistoryResponse(cmd, (SFSObject)data);
                    break;
                case REBET:
                    jj3.UpdateRebetResponse(data.GetSFSArray("bets"), data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case CLRSB:
                    jj3.UpdateClrSbResponse(data.GetInt("balance"), data.GetText("seatno"), data.GetInt("lastbet"), data.GetInt("inplay"));
                    break;
                case BET_ARR:
                    jj3.UpdateBetArrResponse(data.GetSFSArray("bets"), data.GetInt("inplay"), data.GetInt("balance"));
                    break;
                case CLRMB:
                    jj3.UpdateClrMbResponse(data.GetSFSArray("undobets"), data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case RANDOM_BET:
                    jj3.UpdateRandomBetResponse(data.GetSFSArray("bets"), data.GetInt("balance"), data.GetInt("inplay"));
                    break;
                case PAY_SLIP:
                    jj3.UpdatePaySlipResponse(cmd, (SFSObject)data);
                    break;
                default:
                    Debug.Log("OnExtensionResponse : unknown " + cmd);
                    break;
            }
        }

        /// <summary>
        /// The server's history array, newest first, as the games take it.
        /// </summary>
        List<SpinHistory> ToHistory(ISFSArray arr)
        {
            // Items keep the array's order, one SpinHistory per entry with its lucky number, bonus
            // spin and draw time.
            var list = new List<SpinHistory>();
            foreach (SFSObject item in arr)
            {
                list.Add(new SpinHistory { luckyNo = item.GetText("luckyNo"), bonusSpin = item.GetInt("bonusSpin"), drawTime = item.GetText("drawTime") });
            }
            return list;
        }

        /// <summary>
        /// Detaches every listener from the connection; GameManager.Exit calls it before closing.
        /// </summary>
        public void RemoveListener()
        {
            // This removes every listener on the shared client, SFSConnect's connection handlers
            // included, not only the three added in Start.
            SFSConnect.Instance.sfs.RemoveAllEventListeners();
        }
    }
}
