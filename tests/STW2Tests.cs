/*
 * Covers the STW2 number-wheel room: welcome text, the mm:ss countdown, seat stakes and their
 * limits, undo down to an empty seat, odds, evens and random groups, clear, double, rebet, group
 * stakes set through SendGroupBetRequest, the info panel, a paid round, close and exit, and the
 * hover scaling of hand-cursor buttons. Assertions read the scene after each action, so the steps
 * within a test build on one another. The group-bet, close and hover tests also read fields of
 * STW2.GameSpin or UIManager directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class STW2Tests
{
    [Fact]
    public void OpensWithInitAndCountsDown()
    {
        Play.Open("STW2", balance: 7000);
        Assert.Equal("7000", Play.Text("STW2/Balance"));
        Assert.Equal("Welcome, player", Play.Text("UserName"));
        Assert.Contains("SW", Play.Text("RoomID"));
        // The countdown is shown as minutes and seconds: 01:00, then 00:50.
        Assert.Equal("01:00", Play.Text("Timer"));
        Assert.NotEqual("", Play.Text("History/His0/Number"));
        Host.Run(10);
        Assert.Equal("00:50", Play.Text("Timer"));
    }

    [Fact]
    public void BetsTheSelectedChipOnASeat()
    {
        Play.Open("STW2");
        Play.Click("Chip10");
        Play.Click("BetContainer/3");
        Play.Click("BetContainer/3");
        // Two 10 chips on seat 3 total 20 and come off the balance.
        Assert.Equal("9980", Play.Text("STW2/Balance"));
        Assert.Equal("20", Play.Text("InPlay"));
        Assert.Equal("20", Play.Text("BetContainer/3/AmountBox/Amount"));
    }

    [Fact]
    public void NotEnoughPointsAndTheSeatLimitGiveTheirMessages()
    {
        Play.Open("STW2", balance: 60);
        Play.Click("Chip50");
        // 60 points pay for one 50 chip. The second seat is refused and 10 remains.
        Play.Click("BetContainer/1");
        Play.Click("BetContainer/2");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("10", Play.Text("STW2/Balance"));

        Play.Open("STW2", balance: 100000);
        Play.Click("Chip100");
        // The seat limit is 5000, so the 51st 100 chip is refused.
        for (int i = 0; i < 51; i++)
        {
            Play.Click("BetContainer/4");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("5000", Play.Text("BetContainer/4/AmountBox/Amount"));
    }

    [Fact]
    public void RightClickUndoesTheLastChipOfASeat()
    {
        Play.Open("STW2");
        Play.Click("Chip10");
        Play.Click("BetContainer/5");
        Play.Click("Chip50");
        Play.Click("BetContainer/5");
        Play.RClick("BetContainer/5");
        Assert.Equal("10", Play.Text("BetContainer/5/AmountBox/Amount"));
        Assert.Equal("9990", Play.Text("STW2/Balance"));
        // The second undo empties seat 5 and refunds the last 10, back to 10000.
        Play.RClick("BetContainer/5");
        Assert.Equal("", Play.Text("BetContainer/5/AmountBox/Amount"));
        Assert.Equal("10000", Play.Text("STW2/Balance"));
    }

    [Fact]
    public void OddsEvensAndRandomBets()
    {
        Play.Open("STW2", balance: 100);
        Play.Click("Chip10");
        // Odds puts 10 on five seats, 9 among them but not 8.
        Play.Click("OddsBtn");
        Assert.Equal("50", Play.Text("InPlay"));
        Assert.Equal("10", Play.Text("BetContainer/9/AmountBox/Amount"));
        Assert.Equal("", Play.Text("BetContainer/8/AmountBox/Amount"));
        // Evens adds its five seats to the odds stakes, making 100 in play.
        Play.Click("EvensBtn");
        Assert.Equal("100", Play.Text("InPlay"));

        // The 8-seat random bet replaces the section's stakes and fits: no top-up alert.
        Play.Click("Random8");
        // 80 in play and 20 left: the 100 from odds and evens came back before the eight 10 chips
        // were taken.
        Assert.Equal("80", Play.Text("InPlay"));
        Assert.Equal("20", Play.Text("STW2/Balance"));
        Assert.False(Play.Active("AlertDialog"));

        // So does one that takes most of the balance with no stakes before it.
        Play.Open("STW2", balance: 100);
        Play.Click("Chip10");
        Play.Click("Random8");
        Assert.Equal("80", Play.Text("InPlay"));
        Assert.False(Play.Active("AlertDialog"));
    }

    [Fact]
    public void ClearDoubleAndRepeat()
    {
        Play.Open("STW2", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("BetContainer/6");
        // Double takes 10 more, so seat 6 shows 20 and the balance 9980. Clear then refunds both
        // chips.
        Play.Click("DoubleBtn");
        Assert.Equal("20", Play.Text("BetContainer/6/AmountBox/Amount"));
        Assert.Equal("9980", Play.Text("STW2/Balance"));
        Play.Click("ClearBtn");
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("10000", Play.Text("STW2/Balance"));

        Play.Click("BetContainer/6");
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Play.Text("BetContainer/6/AmountBox/Amount"));
    }

    [Fact]
    public void GroupBetsAreDoubledInPlaceSentAtStopBettingAndCleared()
    {
        Play.Open("STW2");
        var game = (STW2.GameSpin)UIManager.Instance.game;
        Play.Click("Chip10");
        // Stakes the selected 10 as group bet 7, with an empty error callback.
        game.SendGroupBetRequest("7", "7", e => { });
        Play.Click("DoubleBtn");
        // Double grows the group's entry in groupBetDict to 20 without adding a seatBetDict entry,
        // and the extra 10 leaves the balance.
        Assert.Equal(20, game.groupBetDict["7"]);
        Assert.False(game.seatBetDict.ContainsKey("7"));
        Assert.Equal("9980", Play.Text("STW2/Balance"));
        // When betting stops, the group stake goes out as seat 7 with 20.
        Host.Run(56);
        var bet = (SFSObject)Play.LastBets().GetSFSObject(0);
        Assert.Equal("7", bet.GetText("seat"));
        Assert.Equal(20, bet.GetInt("bet"));

        // A cleared group bet is refunded and not sent.
        Play.Open("STW2");
        game = (STW2.GameSpin)UIManager.Instance.game;
        Play.Click("Chip10");
        game.SendGroupBetRequest("7", "7", e => { });
        Play.Click("ClearBtn");
        Host.Run(56);
        // Nothing is sent, and the whole 10 comes back.
        Assert.Equal(0, Play.LastBets().Count);
        Assert.Equal("10000", Play.Text("STW2/Balance"));
    }

    [Fact]
    public void InfoOpensAndCloses()
    {
        Play.Open("STW2");
        Assert.False(Play.Active("InfoPanel"));
        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsToTheLuckyNumberAndPays()
    {
        Play.Open("STW2");
        // Lucky number 7, with 10 on seat 7.
        Server.NextLucky = "7";
        Play.Click("Chip10");
        Play.Click("BetContainer/7");
        Host.Run(56);
        var bet = (SFSObject)Play.LastBets().GetSFSObject(0);
        Assert.Equal("7", bet.GetText("seat"));
        Assert.Equal(10, bet.GetInt("bet"));

        Host.Run(18);
        // 7 × 36 = 252 degrees. The dialog shows 90 and the balance is 10000 - 10 + 90 = 10080.
        Assert.Equal(7 * 36f, Host.Find("Wheel/innerWheel").transform.eulerAngles.z, 1);
        Assert.True(Play.Active("HighLightBG"));
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        Assert.Equal("90", Play.Text("WinDialog/WinAmount"));
        Assert.Equal("10080", Play.Text("STW2/Balance"));
        Assert.Equal("7", Play.Text("History/His0/Number"));

        // Fifteen seconds later bets open again, and the still-selected 10 chip stakes seat 7.
        Host.Run(15);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Play.Click("BetContainer/7");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void CloseThroughTheHeaderThenExitFromLogin()
    {
        Play.Open("STW2");
        var game = (STW2.GameSpin)UIManager.Instance.game;
        Play.Click("CloseBtn");
        Assert.False(Play.Active("STW2"));
        Assert.True(Play.Active("Login"));
        // Exit clears the game, also a result that came in after the close, and leaves the
        // server holding no player.
        game.UpdateGamePlayHistory(0, "7", 1);
        Play.Click("ExitBtn");
        // Checks in turn that quit was requested, the SmartFox connection is down, slot 0's label
        // is empty and a transfer to player throws.
        Assert.True(Application.QuitCalled);
        Assert.False(Aptitude.SFSConnect.Instance.sfs.IsConnected);
        Assert.Equal("", game.gamePlayHis[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Throws<System.InvalidOperationException>(() => Server.Instance.TransferPoint("player", 1));

        // A fresh room with 5 points cannot pay for two 10 chips, so Random2 raises the alert,
        // which AlertCloseBtn hides.
        Play.Open("STW2", balance: 5);
        Play.Click("Chip10");
        Play.Click("Random2");
        Assert.True(Play.Active("AlertDialog"));
        Play.Click("AlertCloseBtn");
        Assert.False(Play.Active("AlertDialog"));
    }

    [Fact]
    public void HandCursorButtonsEnlargeOnHoverInSpinToWinOnly()
    {
        Play.Open("STW2");
        var odds = Host.Find("OddsBtn");
        Host.Enter(odds);
        // Hover enlarges the button to 1.1. A click brings it back to 1, as does leaving after a
        // new hover.
        Assert.Equal(1.1f, odds.transform.localScale.x, 3);
        Host.Click(odds);
        Assert.Equal(1f, odds.transform.localScale.x, 3);
        Host.Enter(odds);
        Host.Exit(odds);
        Assert.Equal(1f, odds.transform.localScale.x, 3);

        // With gameType switched to TC1, the same hover no longer enlarges the button.
        UIManager.Instance.gameType = GameUtils.GameType.TC1;
        Host.Enter(odds);
        Assert.Equal(1f, odds.transform.localScale.x, 3);
    }
}
