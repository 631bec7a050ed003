using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;
using DC1;

public class DC1Tests
{
    /// <summary>
    /// The component is looked up afresh on each use, so after Play.Open reopens the game it
    /// returns the new component.
    /// </summary>
    static GameDC Game => Host.Find("DC1").GetComponent<GameDC>();

    [Fact]
    public void OpensWithInitAndCountsDown()
    {
        // A 7000 balance, instead of the 10000 that Play.Open gives when none is named, shows that
        // the label takes the opening value.
        Play.Open("DC1", balance: 7000);
        Assert.Equal("7000", Play.Text("DC1/Balance"));
        Assert.Contains("DC", Play.Text("RoomID"));
        Assert.Equal("60", Play.Text("Timer"));
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        string last = Play.Text("His0");
        // His0 holds the last result, and the seventh history label is expected to show that
        // result from its second character on.
        Assert.Equal(last.Substring(1), Play.Text("His6"));
        // The wheels open turned to the last result at one tenth of a turn per digit, so a 4 puts
        // midWheel at 144 degrees; the 1 is the precision in decimal places.
        Assert.Equal((last[0] - '0') * 36f, Host.Find("Wheel/midWheel").transform.eulerAngles.z, 1);
        Assert.Equal((last[1] - '0') * 36f, Host.Find("Wheel/innerWheel").transform.eulerAngles.z, 1);
        Assert.True(Play.Active("Wheel/CenterWheel"));
        // Ten seconds of game time take ten off the 60-second countdown.
        Host.Run(10);
        Assert.Equal("50", Play.Text("Timer"));
    }

    [Fact]
    public void BetsTheChipOnSingleAndDoubleSeatsWithinBalanceAndLimit()
    {
        // With 60 points and a 10 chip, one bet on single 7 and two on double 47 leave 30. A 50
        // chip then exceeds that and is refused.
        Play.Open("DC1", balance: 60);
        Play.Click("Chip10");
        Play.Click("SingleBets/7");
        Play.Click("DoubleBets/47");
        Play.Click("DoubleBets/47");
        Assert.Equal("30", Play.Text("DC1/Balance"));
        Assert.Equal("30", Play.Text("InPlay"));
        Assert.Equal("10", Play.Text("SingleBets/7/AmountBox/Amount"));
        Assert.Equal("20", Play.Text("DoubleBets/47/AmountBox/Amount"));
        Play.Click("Chip50");
        Play.Click("DoubleBets/47");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));

        // Eleven 500 chips on one seat stop at ten, so the seat limit is 5000 and the eleventh
        // click gives the limit message.
        Play.Open("DC1", balance: 100000);
        Play.Click("Chip500");
        for (int i = 0; i < 11; i++)
        {
            Play.Click("SingleBets/3");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("5000", Play.Text("SingleBets/3/AmountBox/Amount"));
    }

    [Fact]
    public void RightClickUndoesTheLastChipOfASeat()
    {
        // Starting from 10000, chips of 10 and 50 on seat 05 cost 60. Each right click takes back
        // only the latest chip, first the 50 and then the 10.
        Play.Open("DC1");
        Play.Click("Chip10");
        Play.Click("DoubleBets/05");
        Play.Click("Chip50");
        Play.Click("DoubleBets/05");
        Play.RClick("DoubleBets/05");
        Assert.Equal("10", Play.Text("DoubleBets/05/AmountBox/Amount"));
        Assert.Equal("9990", Play.Text("DC1/Balance"));
        Play.RClick("DoubleBets/05");
        Assert.Equal("", Play.Text("DoubleBets/05/AmountBox/Amount"));
        Assert.Equal("10000", Play.Text("DC1/Balance"));
        // With no bet left, Clear is disabled.
        Assert.False(Host.Find("ClearBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RowAndColumnBetsTheirUndoHoverTotalAndErrorBox()
    {
        // Each row or column click puts the chip on ten seats, so two clicks take 200 of 250. Seat
        // 47 lies in both row 4 and column 7, so it gets 20.
        Play.Open("DC1", balance: 250);
        Play.Click("Chip10");
        Play.Click("Rows/+4");
        Play.Click("Cols/+7");
        Assert.Equal("10", Play.Text("DoubleBets/40/AmountBox/Amount"));
        Assert.Equal("20", Play.Text("DoubleBets/47/AmountBox/Amount"));
        Assert.Equal("10", Play.Text("DoubleBets/97/AmountBox/Amount"));
        Assert.Equal("50", Play.Text("DC1/Balance"));

        // Hovering the row opens its total popup: ten chips of 10 plus the column chip also on 47
        // give 110.
        Host.Enter(Host.Find("Rows/+4"));
        Assert.Equal("110", Play.Text("TotalPlayInfoR(Clone)/WinTxt"));
        // The undo takes back each seat's last chip, and the open popup follows it.
        Play.RClick("Rows/+4");
        Assert.Equal("10", Play.Text("TotalPlayInfoR(Clone)/WinTxt"));
        Assert.Equal("10", Play.Text("DoubleBets/47/AmountBox/Amount"));
        // The row undo returns 100, so 50 + 100 = 150, and 47 keeps only its column chip.
        Assert.Equal("150", Play.Text("DC1/Balance"));
        // Betting the row again takes the 100 back, leaving 50, and brings the popup back to 110.
        Play.Click("Rows/+4");
        Assert.Equal("110", Play.Text("TotalPlayInfoR(Clone)/WinTxt"));
        Host.Exit(Host.Find("Rows/+4"));
        Assert.False(Play.Active("TotalPlayInfoR(Clone)"));

        Play.Click("Chip50");
        // A 50 chip on a ten-seat column needs 500 against the 50 left, which opens the
        // insufficient-balance box.
        Play.Click("Cols/+1");
        Assert.Equal("INSUFFICIENT BALANCE", Play.Text("InsuffBalanceBox/InsuffMsg"));
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
    }

    [Fact]
    public void ASection3GroupRightClickUndoesItsSeats()
    {
        Play.Open("DC1");
        // A clone of seat 40 renamed 140 with its click listeners cleared, and a clone of the +4
        // group set to section 3 and tab 1. The test checks that this group's right click clears
        // the seat.
        var seat = Object.Instantiate(Host.Find("DoubleBets/40"), Host.Find("DoubleBets").transform);
        seat.name = "140";
        seat.GetComponent<Button>().onClick.RemoveAllListeners();
        var group = Object.Instantiate(Host.Find("Rows/+4"), Host.Find("Rows").transform).GetComponent<GroupBtnDC>();
        group.name = "+4";
        group.section = 3;
        group.tab = 1;
        Host.Frame(1f / 30);
        Play.Click("Chip10");
        Play.Click("DoubleBets/140");
        Assert.Equal("9990", Play.Text("DC1/Balance"));
        // The right click goes straight to the group object through Host rather than Play.
        Host.Click(group.gameObject, UnityEngine.EventSystems.PointerEventData.InputButton.Right);
        Assert.Equal("", Play.Text("DoubleBets/140/AmountBox/Amount"));
        Assert.Equal("10000", Play.Text("DC1/Balance"));
    }

    [Fact]
    public void RandomBetsReplaceTheSectionAndAFullBetGivesNoWarning()
    {
        // Random25 spreads the 2 chip over 25 seats, so 50 is in play.
        Play.Open("DC1", balance: 100);
        Play.Click("Chip2");
        Play.Click("Random25");
        Assert.Equal("50", Play.Text("InPlay"));
        Host.Run(4);
        // 50 seats fill the whole budget: a full bet, so no warning.
        Play.Click("Random50");
        Assert.Equal("100", Play.Text("InPlay"));
        Assert.Equal("0", Play.Text("DC1/Balance"));
        Assert.Equal("", Play.Text("Msg"));
        // The pressed random button shows its enabled sprite.
        Assert.Equal("randEnabled5", Host.Find("Random50").GetComponent<Image>().sprite.name);
        // Random75 would need 150 with only 100 available, so it is refused and the 50-seat bet
        // stays.
        Play.Click("Random75");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("100", Play.Text("InPlay"));
    }

    [Fact]
    public void TheWinDialogShowsTheTripleWin()
    {
        // TC2 is opened here; its TC1.Game component holds the win dialog, which is read through
        // WinDialogDC.
        Play.Open("TC2");
        Server.NextLucky = "445";
        Play.Click("Chip10");
        Play.Click("Tab4");
        Play.Click("445");
        // Running 74 seconds takes the round through its result. A 10 chip on the triple seat 445
        // shows 9000, which is 900 times the stake.
        Host.Run(74);
        var dialog = Host.Find("TC2").GetComponent<TC1.Game>().winDialog.GetComponent<WinDialogDC>();
        Assert.Equal("9000", dialog.winTripleTxt.text);
    }

    [Fact]
    public void ClearDoubleAndRepeat()
    {
        // A 20-second round keeps the rebet part of the test short.
        Play.Open("DC1", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("SingleBets/6");
        // Double doubles each bet and takes the extra 10 from the balance.
        Play.Click("DoubleBtn");
        Assert.Equal("20", Play.Text("SingleBets/6/AmountBox/Amount"));
        Assert.Equal("9980", Play.Text("DC1/Balance"));
        // Clear refunds everything in play.
        Play.Click("ClearBtn");
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("10000", Play.Text("DC1/Balance"));
        Assert.Equal("", Play.Text("SingleBets/6/AmountBox/Amount"));

        Play.Click("SingleBets/6");
        // The new 10 bet runs through the round and its result. Rebet then restores it and is
        // disabled once used.
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Play.Text("SingleBets/6/AmountBox/Amount"));
        Assert.False(Host.Find("RebetBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void InfoOpensAndCloses()
    {
        Play.Open("DC1");
        Assert.False(Play.Active("InfoPanel"));
        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsToTheLuckyNumberAndPays()
    {
        Play.Open("DC1");
        // The next result is fixed at 47.
        Server.NextLucky = "47";
        Play.Click("Chip10");
        Play.Click("SingleBets/7");
        Play.Click("DoubleBets/47");
        Host.Run(56);
        // By 56 seconds the bets have been sent: two entries, the second being seat 47 with 10.
        var bets = Play.LastBets();
        Assert.Equal(2, bets.Count);
        Assert.Equal("47", bets.GetSFSObject(1).GetText("seat"));
        Assert.Equal(10, bets.GetSFSObject(1).GetInt("bet"));

        // Fourteen more seconds, 70 in all, reach the result. The wheels stop on 4 and 7, the win
        // shows 990, and the balance becomes 10000 - 20 + 990 = 10970.
        Host.Run(14);
        Assert.Equal(4 * 36f, Host.Find("Wheel/midWheel").transform.eulerAngles.z, 1);
        Assert.Equal(7 * 36f, Host.Find("Wheel/innerWheel").transform.eulerAngles.z, 1);
        Assert.Equal("7", Game.highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("myNumberWon", Host.Find("DoubleBets/47").GetComponent<Image>().sprite.name);
        Assert.Equal("990", Play.Text("WinTxt"));
        Assert.True(Game.wheel.coinPS.isPlaying);
        Assert.Equal("10970", Play.Text("DC1/Balance"));
        Assert.Equal("47", Play.Text("His0"));
        Assert.Equal("47", Play.Text("Result"));

        // After 15 more seconds a new round opens: seat 47's sprite is back to red and it takes
        // bets again.
        Host.Run(15);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Assert.Equal("red", Host.Find("DoubleBets/47").GetComponent<Image>().sprite.name);
        Play.Click("DoubleBets/47");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void APowerSpinShowsThe2XDialogAndBadge()
    {
        Play.Open("DC1");
        Server.NextLucky = "35";
        Play.Click("Chip10");
        Play.Click("SingleBets/5");
        Host.Run(59);
        var history = new System.Collections.Generic.List<GameUtils.SpinHistory> { new GameUtils.SpinHistory { luckyNo = "35", bonusSpin = 2 } };
        // The lucky response is fed directly with a power of 2, a single win of 180 and a balance
        // of 10170.
        Game.UpdateLuckyResponse("35", true, 10, 180, new GameUtils.TotalWinAmount { singleWin = 180 }, history, 10170, "", true, 2);
        Host.Run(15);
        // After 15 seconds the 2X win dialog shows the amount and the power.
        Assert.Equal("180", Play.Text("WinDialog2X/WinAmount"));
        Assert.Equal("2X", Play.Text("WinDialog2X/Power"));

        // The centre wheel's animation event takes the spin's power from UIManager for the badge.
        Game.wheel.powerSpinImg.sprite = null;
        var inner = Game.wheel.centerWheel.GetComponent<InnerDC>();
        typeof(InnerDC).GetMethod("OnXAnimComplete", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inner, null);
        Assert.Equal("power1", Game.wheel.powerSpinImg.sprite.name);
    }

    [Fact]
    public void CloseThroughTheHeader()
    {
        Play.Open("DC1");
        // The component is kept before closing because the checks below read the closed game's
        // state.
        var game = Game;
        Play.Click("SingleBets/2");
        Play.Click("CloseBtn");
        Assert.False(Play.Active("DC1"));
        Assert.True(Play.Active("Login"));
        // Closing empties the seat bets and blanks the history labels.
        Assert.Empty(game.seatBetDict);
        Assert.Equal("", game.gamePlayHis[0].text);
    }
}
