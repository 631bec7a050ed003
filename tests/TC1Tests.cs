/*
 * Tests the TC1 and TC2 three-wheel number rooms: single, double and triple seats, with the triple
 * seats split into tab panels by their first digit, plus row, column and random group buttons.
 * Each test opens a room with Play.Open and drives it with clicks, hovers and Host.Run. It checks
 * labels, sprites, balance and the seat and group dictionaries; a seat with no stake shows its own
 * number as its label. Server.NextLucky fixes the three-digit result, and Play.LastBets lists what
 * was sent when betting stopped.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class TC1Tests
{
    /// <summary>
    /// Returns the sprite name of the named object's Image, used for tab, seat and random-button
    /// states.
    /// </summary>
    static string Sprite(string name)
    {
        return Host.Find(name).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void OpensTheRoomsViewWithInitAndCountsDown()
    {
        Play.Open("TC1", balance: 7000);
        // Only the room that was opened is active.
        Assert.False(Play.Active("TC2"));
        Assert.Equal("7000", Play.Text("TC1/Balance"));
        Assert.Contains("TC", Play.Text("RoomID"));
        Assert.Equal("60", Play.Text("Timer"));
        // His0 holds a three-digit result and His12 its last digit.
        Assert.Equal(3, Play.Text("His0").Length);
        Assert.Equal(Play.Text("His0").Substring(2), Play.Text("His12"));
        Host.Run(10);
        Assert.Equal("50", Play.Text("Timer"));

        Play.Open("TC2");
        Assert.False(Play.Active("TC1"));
        Assert.Equal("10000", Play.Text("TC2/Balance"));
    }

    [Fact]
    public void BetsOnSingleDoubleAndTripleSeatsWithTheirMessages()
    {
        Play.Open("TC1");
        Play.Click("Chip10");
        Play.Click("SingleContainer/3");
        Play.Click("DoubleContainer/45");
        // 445 is a triple seat on the fourth tab, so Tab4 is clicked before it. Three 10 chips
        // leave 9970.
        Play.Click("Tab4");
        Play.Click("400Pan/InnerFrame/445");
        Assert.Equal("9970", Play.Text("TC1/Balance"));
        Assert.Equal("30", Play.Text("InPlay"));
        Assert.Equal("10", Play.Text("SingleContainer/3/Label"));
        Assert.Equal("10", Play.Text("445/Label"));
        // seatBetDict is keyed by the seat's digits.
        Assert.Equal(10, UIManager.Instance.seatBetDict["445"]);

        Play.Open("TC1", balance: 60);
        Play.Click("Chip50");
        // With 60 points, one 50 chip goes on seat 1, the second on seat 2 is refused, and 10 is
        // left.
        Play.Click("SingleContainer/1");
        Play.Click("SingleContainer/2");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("10", Play.Text("TC1/Balance"));

        Play.Open("TC1", balance: 100000);
        Play.Click("Chip500");
        // Double seat 07 caps at 5000: ten 500 chips fit and the eleventh is refused.
        for (int i = 0; i < 11; i++)
        {
            Play.Click("DoubleContainer/07");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("5000", Play.Text("DoubleContainer/07/Label"));
    }

    [Fact]
    public void RightClickUndoesTheLastChipOfASeat()
    {
        Play.Open("TC1");
        Play.Click("Chip10");
        Play.Click("SingleContainer/5");
        Play.Click("Chip50");
        Play.Click("SingleContainer/5");
        Play.RClick("SingleContainer/5");
        Assert.Equal("10", Play.Text("SingleContainer/5/Label"));
        Assert.Equal("9990", Play.Text("TC1/Balance"));
        // With no stake left, the label goes back to the seat number 5, the dictionary is empty,
        // and Clear and Double are disabled.
        Play.RClick("SingleContainer/5");
        Assert.Equal("5", Play.Text("SingleContainer/5/Label"));
        Assert.Equal("10000", Play.Text("TC1/Balance"));
        Assert.Empty(UIManager.Instance.seatBetDict);
        Assert.False(Host.Find("ClearBtn").GetComponent<Button>().interactable);
        Assert.False(Host.Find("DoubleBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RowAndColumnBetsTheirUndoAndHoverTotal()
    {
        Play.Open("TC1");
        Play.Click("Chip10");
        // Double row +2 stakes 10 on a set of double seats, 29 among them. Column +7 on the 300
        // panel does the same for triple seats such as 397, making 200 in play.
        Play.Click("DoubleRows/+2");
        Assert.Equal("10", Play.Text("DoubleContainer/29/Label"));
        Play.Click("Tab3");
        Play.Click("300Pan/Cols/+7");
        Assert.Equal("10", Play.Text("397/Label"));
        Assert.Equal("200", Play.Text("InPlay"));
        // Hovering the column shows its group total, 100.
        Host.Enter(Host.Find("300Pan/Cols/+7"));
        Assert.Equal("100", Play.Text("TotalInfo(Clone)/WinTxt"));
        // Undoing the row refunds its 100 and returns seat 29's label to its number.
        Play.RClick("DoubleRows/+2");
        Assert.Equal("29", Play.Text("DoubleContainer/29/Label"));
        Assert.Equal("9900", Play.Text("TC1/Balance"));

        Play.Open("TC1", balance: 50);
        Play.Click("Chip10");
        // With 50 points the column costs more than the balance, so the insufficient-balance box
        // shows and nothing is staked.
        Play.Click("DoubleCols/+1");
        Assert.Equal("INSUFFICIENT BALANCE", Play.Text("InsuffBox/InsuffTxt"));
        Assert.Equal("0", Play.Text("InPlay"));
    }

    [Fact]
    public void RandomBetsReplaceTheSectionsStakes()
    {
        // The whole balance fits: no not-enough-points warning, the button lights.
        Play.Open("TC1", balance: 100);
        Play.Click("Chip10");
        Play.Click("DoubleContainer/45");
        // LeftRandom10 replaces the stake on 45: 100 in play and 0 left.
        Play.Click("LeftRandom10");
        Assert.Equal("100", Play.Text("InPlay"));
        Assert.Equal("0", Play.Text("TC1/Balance"));
        Assert.NotEqual(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("randOn1", Sprite("LeftRandom10"));

        Play.Open("TC1");
        Play.Click("Chip10");
        Play.Click("Tab6");
        // RightRandom5 on the open tab 6 stakes five triple seats whose keys start with 6.
        Play.Click("RightRandom5");
        Assert.Equal("50", Play.Text("InPlay"));
        Assert.Equal(5, UIManager.Instance.seatBetDict.Keys.Count(k => k.Length == 3 && k[0] == '6'));

        Play.Open("TC1", balance: 5);
        Play.Click("Chip10");
        // 5 points can't pay for a 10 chip, so the alert opens.
        Play.Click("LeftRandom5");
        Assert.True(Play.Active("AlertDialog"));
    }

    [Fact]
    public void TabsSwitchAndShowBetAndHoverSprites()
    {
        Play.Open("TC1");
        Play.Click("Tab3");
        Assert.True(Play.Active("300Pan"));
        Assert.False(Play.Active("000Pan"));
        // Tab sprites: tabOn while the tab is shown, tabBet when it holds a stake but is not
        // shown, tabHover under the pointer, and tabOff otherwise.
        Assert.Equal("tabOn", Sprite("Tab3"));
        Play.Click("300Pan/InnerFrame/301");
        Play.Click("Tab0");
        Assert.Equal("tabBet", Sprite("Tab3"));
        Host.Enter(Host.Find("Tab5"));
        Assert.Equal("tabHover", Sprite("Tab5"));
        Host.Exit(Host.Find("Tab5"));
        Assert.Equal("tabOff", Sprite("Tab5"));
    }

    [Fact]
    public void ClearDoubleAndRepeat()
    {
        Play.Open("TC1", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("SingleContainer/6");
        Play.Click("DoubleBtn");
        Assert.Equal("20", Play.Text("SingleContainer/6/Label"));
        Assert.Equal("9980", Play.Text("TC1/Balance"));
        Play.Click("Tab3");
        // Stakes seat 301 on the 300 panel. Clear later sets that tab back to tabOff and seat 6's
        // label back to its number.
        Play.Click("301");
        Play.Click("ClearBtn");
        Assert.Equal("tabOff", Sprite("Tab3"));
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("6", Play.Text("SingleContainer/6/Label"));
        Assert.Equal("10000", Play.Text("TC1/Balance"));

        Play.Click("SingleContainer/6");
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Play.Text("SingleContainer/6/Label"));
    }

    [Fact]
    public void InfoOpensAndCloses()
    {
        Play.Open("TC1");
        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsToTheLuckyNumberAndPays()
    {
        Play.Open("TC2");
        // Lucky 445, with 10 on single 5, double 45 and triple 445.
        Server.NextLucky = "445";
        Play.Click("Chip10");
        Play.Click("SingleContainer/5");
        Play.Click("DoubleContainer/45");
        Play.Click("Tab4");
        Play.Click("445");
        Host.Run(56);
        var seats = Play.LastBets().Cast<SFSObject>().Select(b => b.GetText("seat") + ":" + b.GetInt("bet"));
        // The three stakes are sent in this order: single, double, triple.
        Assert.Equal(new[] { "5:10", "45:10", "445:10" }, seats);

        Host.Run(12);
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        Host.Run(6);
        // The outer wheel stops at 4 × 36 = 144 and the inner at 5 × 36 = 180.
        Assert.Equal(4 * 36f, Host.Find("Wheel/outerWheel").transform.eulerAngles.z, 1);
        Assert.Equal(5 * 36f, Host.Find("Wheel/innerWheel").transform.eulerAngles.z, 1);
        Assert.Equal("5", Play.Text("Highlight/Inner/InnerTxt"));
        // Total winnings are 9990, of which the triple seat's panel shows 9000: 10000 - 30 + 9990
        // = 19960.
        Assert.Equal("9990", Play.Text("TC2/WinTxt"));
        Assert.Equal("myNumberWonImg", Sprite("445"));
        Assert.Equal("9000", Play.Text("SlotInfoR(Clone)/WinTxt"));
        Assert.Equal("19960", Play.Text("TC2/Balance"));
        Assert.Equal("445", Play.Text("His0"));

        Host.Run(11);
        // Eleven more seconds open the next round, and the still-selected 10 chip stakes single 5.
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Assert.Equal("redImg", Sprite("SingleContainer/4"));
        Play.Click("SingleContainer/5");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void GroupStakesKeepTheLimitAreSentAndEndWithTheRound()
    {
        Play.Open("TC1", balance: 100000);
        var game = ((TC1.GameModelTC)UIManager.Instance.game).currentView;
        Play.Click("Chip500");
        // Eleven 500 chips go on group AK through the current view. The group caps at 5000, which
        // is taken from the balance.
        for (int i = 0; i < 11; i++)
        {
            game.SendGroupBetRequest("AK", "DoubleRows/+2", e => { });
        }
        Assert.Equal(5000, game.groupBetDict["AK"]);
        Assert.Equal("95000", Play.Text("TC1/Balance"));

        Host.Run(56);
        // When betting stops, the group goes out as seat AK with 5000.
        Assert.Equal(5000, Play.LastBets().Cast<SFSObject>().Single(b => b.GetText("seat") == "AK").GetInt("bet"));
        Host.Run(4 + Server.ResultSeconds);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        // Once the next round opens, the group dictionary is empty.
        Assert.Empty(game.groupBetDict);
    }

    [Fact]
    public void CloseGoesThroughTheHeaderToLogin()
    {
        Play.Open("TC1");
        // QuitBtn closes the room and shows the login screen.
        Play.Click("QuitBtn");
        Assert.False(Play.Active("TripleChance"));
        Assert.True(Play.Active("Login"));
    }
}
