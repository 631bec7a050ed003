/*
 * Exercises the STW1 number-wheel room through the same Play, Host and Server helpers: countdown,
 * history cell colours, seat stakes with the balance and per-seat limit, undo, the evens and
 * random group buttons, clear, double, rebet, a paid round, close and hover. Seats are
 * BetContainer children named by number, and each shows its stake in AmountBox/Amount. When a test
 * calls the game directly it reaches it through UIManager.Instance.game cast to STW1.GameSpin.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class STW1Tests
{
    [Fact]
    public void OpensWithInitHistoryColoursAndCountdown()
    {
        Play.Open("STW1", balance: 7000);
        Assert.Equal("7000", Play.Text("STW1/Balance"));
        Assert.Contains("SW", Play.Text("RoomID"));
        // The timer shows plain seconds, 60 falling to 50 after Host.Run(10).
        Assert.Equal("60", Play.Text("Timer"));
        Host.Run(10);
        Assert.Equal("50", Play.Text("Timer"));

        // Each history cell takes its digit's colour group; 1, 3 and 9 are white.
        var game = (STW1.GameSpin)UIManager.Instance.game;
        foreach (var (digit, sprite) in new[] { ("1", "whiteHis"), ("3", "whiteHis"), ("9", "whiteHis"), ("2", "redHis"), ("7", "yellowHis"), ("0", "blackHis") })
        {
            // Writes a digit straight into history slot 0, then reads back the sprite the cell
            // took.
            game.UpdateGamePlayHistory(0, digit, 1);
            Assert.Equal(sprite, Host.Find("History/His0").GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void BetsTheSelectedChipAndGivesTheLimitMessages()
    {
        Play.Open("STW1", balance: 60);
        Play.Click("Chip50");
        // With 60 points one 50 chip fits, leaving 10 and showing 50 on seat 3. The next chip, on
        // seat 2, is refused.
        Play.Click("BetContainer/3");
        Assert.Equal("10", Play.Text("STW1/Balance"));
        Assert.Equal("50", Play.Text("InPlay"));
        Assert.Equal("50", Play.Text("BetContainer/3/AmountBox/Amount"));
        Play.Click("BetContainer/2");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));

        Play.Open("STW1", balance: 100000);
        Play.Click("Chip100");
        // Fifty-one 100 chips go on seat 4: the seat caps at 5000, so the 51st is refused.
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
        // The first command reaches a seat that has started: its chip is recorded and undone.
        Play.Open("STW1");
        Play.Click("BetContainer/5");
        Play.RClick("BetContainer/5");
        Assert.Equal("10000", Play.Text("STW1/Balance"));
        Assert.Equal("", Play.Text("BetContainer/5/AmountBox/Amount"));
        Play.Click("Chip10");
        Play.Click("BetContainer/5");
        Play.Click("Chip50");
        Play.Click("BetContainer/5");
        // After a 10 then a 50, undo takes only the 50, leaving 10 on the seat and 9990 in the
        // balance.
        Play.RClick("BetContainer/5");
        Assert.Equal("10", Play.Text("BetContainer/5/AmountBox/Amount"));
        Assert.Equal("9990", Play.Text("STW1/Balance"));
    }

    [Fact]
    public void OddsEvensAndRandomBets()
    {
        Play.Open("STW1", balance: 100);
        Play.Click("Chip10");
        // Evens stakes 10 on five seats, seat 0 among them but not seat 1: 50 in total.
        Play.Click("EvensBtn");
        Assert.Equal("50", Play.Text("InPlay"));
        Assert.Equal("10", Play.Text("BetContainer/0/AmountBox/Amount"));
        Assert.Equal("", Play.Text("BetContainer/1/AmountBox/Amount"));

        // Eight random seats fit in the balance plus the section's stakes: no top-up alert.
        Play.Click("Random8");
        // Random8 replaces the evens stakes: 80 in play and 100 - 80 = 20 left.
        Assert.Equal("80", Play.Text("InPlay"));
        Assert.Equal("20", Play.Text("STW1/Balance"));
        Assert.False(Play.Active("AlertDialog"));
    }

    [Fact]
    public void ClearDoubleRepeatAndInfo()
    {
        Play.Open("STW1", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("BetContainer/6");
        // Double matches every stake once more, so 10 becomes 20.
        Play.Click("DoubleBtn");
        Assert.Equal("20", Play.Text("BetContainer/6/AmountBox/Amount"));
        Play.Click("ClearBtn");
        Assert.Equal("10000", Play.Text("STW1/Balance"));
        Play.Click("BetContainer/6");
        // After the round and result time, Rebet restores the 10 staked on seat 6 before the round
        // ended.
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Play.Text("BetContainer/6/AmountBox/Amount"));

        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsAndPays()
    {
        Play.Open("STW1");
        // Lucky number 4, with 10 on seat 4.
        Server.NextLucky = "4";
        Play.Click("Chip10");
        Play.Click("BetContainer/4");
        Host.Run(56);
        var bet = (SFSObject)Play.LastBets().GetSFSObject(0);
        Assert.Equal("4", bet.GetText("seat"));
        Assert.Equal(10, bet.GetInt("bet"));

        Host.Run(16);
        // Each number is 36 degrees, so 4 stops the inner wheel at 144. The win pays 90: 10000 -
        // 10 + 90 = 10080.
        Assert.Equal(4 * 36f, Host.Find("Wheel/innerWheel").transform.eulerAngles.z, 1);
        Assert.True(Play.Active("HighLightBG"));
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        Assert.Equal("10080", Play.Text("STW1/Balance"));
        Assert.Equal("4", Play.Text("History/His0/Number"));
        // The result goes into history slot 0 with the red sprite of digit 4.
        Assert.Equal("redHis", Host.Find("History/His0").GetComponent<Image>().sprite.name);

        // Twenty more seconds open the next round.
        Host.Run(20);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
    }

    [Fact]
    public void ClosesThroughTheHeaderAndHoverEnlarges()
    {
        Play.Open("STW1");
        var odds = Host.Find("OddsBtn");
        // Hovering the odds button scales it to 1.1.
        Host.Enter(odds);
        Assert.Equal(1.1f, odds.transform.localScale.x, 3);
        Play.Click("CloseBtn");
        Assert.False(Play.Active("STW1"));
        Assert.True(Play.Active("Login"));
    }
}
