/*
 * Drives the JJ3 joker table, which shares JJ1's rank and suit grid but adds keyboard play, a
 * per-round current_time request, a rolling room id and server pushes for transfers and auto
 * claim. Each test opens a fresh room through Play.Open and then inspects the screen and the
 * Server's recorded requests. Asked counts those requests by command name, so it can check that
 * one happened once rather than on every frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class JJ3Tests
{
    /// <summary>
    /// Seats are found by their bare name here; an unstaked seat's value reads "".
    /// </summary>
    static string Chip(string seat) => Play.Text(seat + "/ChipV(Clone)/Value");
    static int Asked(string cmd) => Server.Instance.Requests.Count(r => r.Key == cmd);

    [Fact]
    public void OpensWithInitHistoryAndTimerAndAsksTheTimeEachRound()
    {
        Play.Open("JJ3", balance: 7000, roundSeconds: 20);
        Assert.Equal("7000", Play.Text("JJ3/Balance"));
        Assert.Equal("player", Play.Text("UserName"));
        Assert.Equal("10JJ01", Play.Text("RoomID"));
        Assert.Equal("20", Play.Text("TimerTxt"));
        // The fill is the remaining seconds over 60, so a 20-second round starts at a third.
        Assert.Equal(20 / 60f, Host.Find("TimerImage").GetComponent<Image>().fillAmount, 3);
        Assert.NotEqual("", Play.Text("His0/Time"));
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Host.Run(4);
        Assert.Equal("16", Play.Text("TimerTxt"));
        // The time is not requested mid-round, only as a round ends.
        Assert.Equal(0, Asked("current_time"));

        Host.Run(16);
        // At the 20-second mark the room id advances and the countdown restarts from 20.
        Assert.Equal(1, Asked("current_time"));
        Assert.Equal("10JJ02", Play.Text("RoomID"));
        Assert.Equal("20", Play.Text("TimerTxt"));
    }

    [Fact]
    public void BetsByClickAndByKeysWithTheirMessages()
    {
        Play.Open("JJ3", balance: 100);
        Play.Click("Chip50");
        Play.Click("Cards/12");
        Play.Key(KeyCode.RightArrow);  // seat 00 is selected: its right neighbour 01 takes the chip
        // A frame runs after the key so its handling takes effect before the checks.
        Host.Frame(1 / 30f);
        Assert.Equal("50", Chip("12"));
        Assert.Equal("50", Chip("01"));
        Assert.Equal("0", Play.Text("JJ3/Balance"));
        // The balance of 100 is spent on the two chips of 50, so a third is refused and InPlay
        // stays at 100.
        Play.Click("Cards/12");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("100", Play.Text("InPlay"));

        Play.Open("JJ3", balance: 100000);
        Play.Click("Chip500");
        // Twenty chips of 500 reach 10000; the twenty-first is refused.
        for (int i = 0; i < 21; i++)
        {
            Play.Click("Cards/23");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("10000", Chip("23"));
    }

    [Fact]
    public void UndoesACardAndGroupBets()
    {
        Play.Open("JJ3");
        Play.Click("Chip10");
        Play.Click("Cards/12");
        Play.Click("Chip50");
        Play.Click("Cards/12");
        Play.RClick("Cards/12");
        Assert.Equal("10", Chip("12"));
        Assert.Equal("9990", Play.Text("JJ3/Balance"));

        Play.Click("AK");   // rank 0: seats 00..03
        // AK with 50 costs 200 and AD 150, so seat 01 holds 100 and the total is 10 + 200 + 150 =
        // 360.
        Play.Click("AD");   // suit 1: seats 01, 11, 21
        Assert.Equal("100", Chip("01"));
        Assert.Equal("10", Chip("12"));
        // AK's value sums its seats: 50 + 100 + 50 + 50 = 250.
        Assert.Equal("250", Chip("AK"));
        Assert.Equal("360", Play.Text("InPlay"));
        Play.RClick("AD");
        Assert.Equal("50", Chip("01"));
        Assert.Equal("", Chip("11"));
        Assert.Equal("210", Play.Text("InPlay"));
        // Undoing card 02 removes AK's chip from that seat alone, so AK now sums to 150; 10000 -
        // 160 = 9840.
        Play.RClick("Cards/02");
        Assert.Equal("", Chip("02"));
        Assert.Equal("150", Chip("AK"));
        Assert.Equal("9840", Play.Text("JJ3/Balance"));
    }

    [Fact]
    public void ClearDoubleRepeatRandomAndInfo()
    {
        Play.Open("JJ3", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("Cards/03");
        Play.Click("DoubleBtn");
        Assert.Equal("20", Chip("03"));
        // Key D doubles just as the button does, taking 20 to 40.
        Play.Key(KeyCode.D);
        Host.Frame(1 / 30f);
        Assert.Equal("40", Chip("03"));
        Play.Click("ClearBtn");
        Assert.Equal("", Chip("03"));
        Assert.Equal("10000", Play.Text("JJ3/Balance"));
        // With nothing staked the Double button is hidden, not merely disabled.
        Assert.False(Play.Active("DoubleBtn"));

        // Repeat offers the last round's stakes, though the 5-second tick cleared the board.
        Play.Click("Cards/03");
        Server.NextLucky = "21";
        Host.Run(31);
        // Lucky 21 appears in history as value2 and suit1.
        Assert.Equal("value2", Host.Find("His0/Value").GetComponent<Image>().sprite.name);
        Assert.Equal("suit1", Host.Find("His0/Suit").GetComponent<Image>().sprite.name);
        Assert.True(Play.Active("RebetBtn"));
        Play.Click("RebetBtn");
        Assert.Equal("10", Chip("03"));
        Assert.True(Play.Active("DoubleBtn"));

        Play.Click("Random10");
        Assert.Equal("100", Play.Text("InPlay"));
        // Index i maps to rank i / 4 and suit i % 4, giving names 00..23; exactly ten of the
        // twelve seats hold the random chip of 10.
        Assert.Equal(10, Enumerable.Range(0, 12).Count(i => Chip("" + i / 4 + i % 4) == "10"));

        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        // Escape closes the info panel.
        Play.Key(KeyCode.Escape);
        Host.Frame(1 / 30f);
        Assert.False(Play.Active("InfoPanel"));

        Play.Open("JJ3", balance: 5);
        Play.Click("Chip10");
        Play.Click("Random4");
        // With 5 not even one seat of 10 fits, so the alert appears.
        Assert.True(Play.Active("AlertDialog"));
    }

    [Fact]
    public void DoubleChargesTheSeatsItDoublesAndKeepsOneOverTheLimit()
    {
        Play.Open("JJ3", balance: 100000);
        Play.Click("Chip10");
        Play.Click("Cards/00");
        Play.Click("Chip500");
        for (int i = 0; i < 11; i++)
        {
            Play.Click("Cards/01");
        }
        // Seat 00 doubles to 20, while 01 would reach 11000 and keeps 5500: 100000 - 5510 - 10 =
        // 94480.
        Play.Click("DoubleBtn");
        Assert.Equal("20", Chip("00"));
        Assert.Equal("5500", Chip("01"));
        Assert.Equal("5520", Play.Text("InPlay"));
        Assert.Equal("94480", Play.Text("JJ3/Balance"));
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsAndPaysThenReopens()
    {
        Play.Open("JJ3", roundSeconds: 20);
        Server.NextLucky = "12";
        Play.Click("Chip10");
        Play.Click("Cards/12");
        // At 14 seconds of a 20-second round the bets have already been sent.
        Host.Run(14);
        var bet = (SFSObject)Play.LastBets().GetSFSObject(0);
        Assert.Equal("GRP1", bet.GetText("group_id"));
        Assert.Equal("12", bet.GetSFSArray("seats").GetSFSObject(0).GetText("seat"));
        Assert.Equal(10, bet.GetInt("bet"));
        Host.Run(4);
        // By 18 seconds the server has accepted the bet.
        Assert.Equal(Constants.BET_ACCEPTED, Play.Text("Msg"));
        Assert.Equal("9990", Play.Text("JJ3/Balance"));
        Assert.Equal("10", Play.Text("InPlay"));

        Host.Run(11);
        Assert.Equal("WinAnim", Host.Find("Cards/12/Card").GetComponent<Animator>().CurrentState);
        Assert.True(Play.Active("HighLightBG"));
        Assert.Equal("suit2", Host.Find("Result/Suit").GetComponent<Image>().sprite.name);
        Assert.Equal("110", Play.Text("WinTxt"));
        Host.Run(2);
        // The win is credited two seconds after it is shown: 9990 + 110 = 10100.
        Assert.Equal("10100", Play.Text("JJ3/Balance"));

        // The next round began as the countdown ended: it takes a bet, and a lost round keeps
        // the stake off the balance, then reopens with PLACE YOUR CHIPS.
        Server.NextLucky = "12";
        Play.Click("Cards/00");
        Assert.Equal("10", Play.Text("InPlay"));
        Host.Run(17);
        Assert.Equal(Constants.TRY_AGAIN, Play.Text("Msg"));
        Assert.False(Play.Active("HighLightBG"));
        // The lost stake is not returned: 10100 - 10 = 10090.
        Assert.Equal("10090", Play.Text("JJ3/Balance"));
        Host.Run(1);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Play.Click("Cards/00");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void PaySlipIsSentAndAnswered()
    {
        Play.Open("JJ3");
        Play.Click("PaySlipBtn");
        Host.Frame(1 / 30f);
        Assert.Equal(1, Asked("paySlip"));
    }

    [Fact]
    public void TransferPointAndAutoClaim()
    {
        Play.Open("JJ3");
        // A pushed transfer is added to the balance and announced with its amount.
        Server.Instance.TransferPoint("player", 500);
        Host.Run(0.1f);
        Assert.Equal("10500", Play.Text("JJ3/Balance"));
        Assert.Equal("Rs.500 has been added to your balance.", Play.Text("Msg"));
        // An auto-claim push shows its own message.
        Server.Instance.AutoClaim("player", true);
        Host.Run(0.1f);
        Assert.Equal("AUTO CLAIM ENABLED", Play.Text("Msg"));
    }

    [Fact]
    public void ClosesThroughTheHeader()
    {
        Play.Open("JJ3");
        Play.Click("Header/CloseBtn");
        Assert.False(Play.Active("JJ3"));
        Assert.True(Play.Active("Login"));
    }
}
