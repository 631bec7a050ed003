using System.Collections.Generic;
using UnityEngine;

// to save last 15 bet value
[System.Serializable]
public class GameHistory
{
    public int playedChips;
    public int winChips;
    public int ticketId;
    public string gameId;
    public string luckyNo;
    public int bonusSpinVal;
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();
    /// <summary>
    /// Unlike the other bet lists this has no initializer, so it is null until assigned.
    /// </summary>
    public List<GroupBets> GroupBs;
    /// <summary>
    /// ticketId is not set here and stays 0.
    /// </summary>
    public GameHistory(int played, int winChips, string gameID, int bonus, string lucky,
    List<Bets> betS,
    List<Bets> betD,
    List<Bets> betT,
    List<GroupBets> groupB)
    {
        this.playedChips = played;
        this.winChips = winChips;
        this.gameId = gameID;
        this.bonusSpinVal = bonus;
        this.luckyNo = lucky;
        // The given lists are stored as references, replacing the field initializers; a null
        // argument leaves the field null.
        this.BetS = betS;
        this.BetD = betD;
        this.BetT = betT;
        this.GroupBs = groupB;
    }
}

// to save last 5 game results 

[System.Serializable]
public class ResultHistory
{
    public string date; //date
    /// <summary>
    /// Kept as a string, so callers compare text rather than a bool.
    /// </summary>
    public string result; // game result - true or false
    public string lucky; // lucky number
    public ResultHistory(string datee, string resultt, string luck)
    {
        date = datee;
        result = resultt;
        lucky = luck;
    }

}

// to save bet history - seats bets
[System.Serializable]
public class Bets
{
    public string seatNo; // seat no of the bet
    public int chips; // chips placed in the sear
    /// <summary>
    /// Stored as double here, while PayslipSlot keeps its win prize as an int.
    /// </summary>
    public double prize; // prize on win
    public Bets(string seatN, int chips, double pri)
    {
        this.seatNo = seatN;
        this.chips = chips;
        this.prize = pri;
    }
}

//to save bets history - group bets
[System.Serializable]
public class GroupBets
{
    public string groupID; // group id of the bet
    public string seatNo;  // seat no of the bet
    public int chips; // chips placed in the sear
    public double prize; // prize on win
    public GroupBets(string grpID, string seatN, int chips, double pri)
    {
        this.groupID = grpID;
        this.seatNo = seatN;
        this.chips = chips;
        this.prize = pri;
    }
}

// to store win prizes
[System.Serializable]
public class PayslipSlot
{
    public string seat;   // seat value
    public int chip;      // chip value
    public int winPrize;  // prize on win

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.winPrize = winPrize;
        this.chip = chip;
        this.seat = seat;

    }
}
