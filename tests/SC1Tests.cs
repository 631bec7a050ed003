/*
 * Drives the SC1 card-wheel room through the Play, Host and Server helpers and checks what the
 * player sees: balance, chip labels, messages, wheel angles and sprites. Each test starts with
 * Play.Open, which loads the room with a chosen balance (10000 when none is given, as the balance
 * sums show) and an optional round length. Clicks, right-clicks and Host.Run then act on the same
 * live scene, so later assertions depend on every earlier step in the test. Server.NextLucky fixes
 * the card a round lands on, and Play.LastBets reads what was sent when betting stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class SC1Tests
{
    /// <summary>
    /// Returns the sprite name of the named object's Image. Card sprites are named by a fixed word
    /// (value or suit) followed by the digit, which the tests strip off with Substring.
    /// </summary>
    static string Sprite(string name) => Host.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void OpensWithInitAndCountsDown()
    {
        Play.Open("SC1", balance: 7000);
        Assert.Equal("7000", Play.Text("SC1/Balance"));
        Assert.Contains("SC", Play.Text("RoomID"));
        // Builds a two-digit code from the newest history card: the digit after value, then the
        // digit after suit. The wheels must start parked on that card.
        string last = Sprite("His0/Card/Value").Substring(5) + Sprite("His0/Card/Suit").Substring(4);
        // Each digit is a quarter turn, so digit 1 puts the wheel at 90 degrees and digit 3 at
        // 270, compared to one decimal place.
        Assert.Equal(int.Parse(last.Substring(0, 1)) * 90f, Host.Find("Wheel/outerWheel").transform.eulerAngles.z, 1);
        Assert.Equal(int.Parse(last.Substring(1, 1)) * 90f, Host.Find("Wheel/midWheel").transform.eulerAngles.z, 1);
        // Host.Run(10) moves the round clock on, so the label reads 50 and the timer ring is 50/60
        // full.
        Host.Run(10);
        Assert.Equal("50", Play.Text("TimerTxt"));
        Assert.Equal(50f / 60, Host.Find("TimerFill").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void BetsTheSelectedChipOnACardWithItsMessages()
    {
        // With 60 points a 50 chip fits once, leaving 10. The bet on 13 is refused and the balance
        // does not change.
        Play.Open("SC1", balance: 60);
        Play.Click("Chip50");
        Play.Click("Board/12");
        Play.Click("Board/13");
        Assert.Equal("50", Play.Text("Board/12/ChipV(Clone)/Value"));
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("10", Play.Text("SC1/Balance"));

        Play.Open("SC1", balance: 100000);
        Play.Click("Chip1000");
        // Eleven 1000 chips go on one card: the first ten reach the 10000 limit and the eleventh
        // is refused, so InPlay stays 10000.
        for (int i = 0; i < 11; i++)
        {
            Play.Click("Board/30");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("10000", Play.Text("InPlay"));

        // A named group bet keeps the same cap on its own total.
        Play.Open("SC1", balance: 100000);
        Play.Click("Chip1000");
        var row = Host.Find("Row2").GetComponent<SC1.GroupButtonSC>();
        for (int i = 0; i < 11; i++)
        {
            // Calls the game component directly, passing the row button's OnError as the failure
            // callback, so no click is involved.
            Host.Find("SC1").GetComponent<SC1.GameJoker16C>().SendGroupBetRequest("Row2", "Row2", row.OnError);
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("10000", Play.Text("InPlay"));
    }

    [Fact]
    public void RightClickUndoesACardAlsoAfterAGroupBet()
    {
        Play.Open("SC1");
        Play.Click("Chip10");
        Play.Click("Board/12");
        Play.Click("Chip50");
        // Col1 lays a 50 chip on each card of the column, 13 among them, after the 10 already on
        // 12.
        Play.Click("Col1");
        // Right-click on 12 removes only 12's share of the column bet and refunds 50: 10000 - 10 -
        // 200 + 50 = 9840.
        Play.RClick("Board/12");
        Assert.Equal("10", Play.Text("Board/12/ChipV(Clone)/Value"));
        Assert.Equal("50", Play.Text("Board/13/ChipV(Clone)/Value"));
        Assert.Equal("9840", Play.Text("SC1/Balance"));
        // The second undo takes the first 10 chip, so the card label falls back to Play, and the
        // three other column cards keep 150 in play.
        Play.RClick("Board/12");
        Assert.Equal("Play", Play.Text("Board/12/ChipV(Clone)/Value"));
        Assert.Equal("150", Play.Text("InPlay"));

        // An undone group chip leaves no trace: the next undo takes the single chip after it.
        Play.Open("SC1");
        Play.Click("Chip10");
        Play.Click("Board/22");
        Play.Click("Row2");
        // Stakes on 22 in order: single 10, Row2's 10 (undone here), Row2 again, then single 10
        // (undone by the next right-click).
        Play.RClick("Board/22");
        Play.Click("Row2");
        Play.Click("Board/22");
        Play.RClick("Board/22");
        Assert.Equal("10", Play.Text("Row2/ChipV(Clone)/Value"));
        // Right-click on Row2 takes the row's remaining chip from its four cards and refunds 40,
        // from 9920 to 9960. Card 22 keeps its first single 10.
        Play.RClick("Row2");
        Assert.Equal("10", Play.Text("Board/22/ChipV(Clone)/Value"));
        Assert.Equal("9960", Play.Text("SC1/Balance"));
    }

    [Fact]
    public void RowAndColumnBetsAndTheirUndo()
    {
        Play.Open("SC1");
        Play.Click("Chip10");
        // Row2 puts 10 on four cards and Col2 on four more. Card 22 lies in both, so it holds 20
        // and 80 is in play.
        Play.Click("Row2");
        Play.Click("Col2");
        Assert.Equal("20", Play.Text("Board/22/ChipV(Clone)/Value"));
        Assert.Equal("10", Play.Text("Board/32/ChipV(Clone)/Value"));
        Assert.Equal("10", Play.Text("Row2/ChipV(Clone)/Value"));
        Assert.Equal("80", Play.Text("InPlay"));
        // Undoing the row clears 32, which only the row covered, and leaves 22 with the column's
        // 10, refunding 40.
        Play.RClick("Row2");
        Assert.Equal("Play", Play.Text("Board/32/ChipV(Clone)/Value"));
        Assert.Equal("10", Play.Text("Board/22/ChipV(Clone)/Value"));
        Assert.Equal("9960", Play.Text("SC1/Balance"));

        // A row is four cards: 30 points can't pay for it.
        Play.Open("SC1", balance: 30);
        Play.Click("Chip10");
        Play.Click("Row0");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("30", Play.Text("SC1/Balance"));
    }

    [Fact]
    public void RandomBetsThatFitShowNoAlert()
    {
        Play.Open("SC1", balance: 100);
        Play.Click("Chip10");
        // Random6 stakes the selected chip on six cards: 60, within the 100 balance.
        Play.Click("Random6");
        Assert.Equal("60", Play.Text("InPlay"));
        Assert.False(Play.Active("AlertDialog"));
        // Random10 replaces the six stakes instead of adding to them. InPlay is 100, not 160, and
        // the balance is 0.
        Play.Click("Random10");
        Assert.Equal("100", Play.Text("InPlay"));
        Assert.Equal("0", Play.Text("SC1/Balance"));
        Assert.False(Play.Active("AlertDialog"));
        Play.Click("Chip50");
        // Four 50 chips need 200, more than the balance and stakes together, so the alert opens
        // and InPlay stays at 100.
        Play.Click("Random4");
        Assert.Equal("100", Play.Text("InPlay"));
        Assert.True(Play.Active("AlertDialog"));
    }

    [Fact]
    public void ClearDoubleRepeatAndInfo()
    {
        Play.Open("SC1", balance: 100000, roundSeconds: 20);
        Play.Click("Chip1000");
        Play.Click("Board/00");
        Play.Click("Board/01");
        Play.Click("Board/01");
        Play.Click("Board/01");
        Play.Click("Board/01");
        Play.Click("Board/01");
        Play.Click("Board/01");
        // 01 would pass the 10000 limit: it keeps 6000, 00 is doubled and paid for.
        Play.Click("DoubleBtn");
        Assert.Equal("2000", Play.Text("Board/00/ChipV(Clone)/Value"));
        Assert.Equal("6000", Play.Text("Board/01/ChipV(Clone)/Value"));
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        // 100000 - 1000 - 6000 - 1000 for doubling 00 = 92000.
        Assert.Equal("92000", Play.Text("SC1/Balance"));
        // Clear refunds every stake, bringing the balance back to 100000.
        Play.Click("ClearBtn");
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("100000", Play.Text("SC1/Balance"));

        Play.Click("Chip10");
        Play.Click("Board/33");
        // Running the 20-second round plus the server's result time ends the round, so Rebet can
        // place last round's 10 on 33 again.
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Play.Text("Board/33/ChipV(Clone)/Value"));

        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsToTheCardAndPays()
    {
        Play.Open("SC1");
        // Sets the landing card to 12 before any bets go in.
        Server.NextLucky = "12";
        Play.Click("Chip100");
        Play.Click("Board/12");
        Play.Click("Chip10");
        Play.Click("Row2");
        // By this point the stakes have been sent: four entries, one for each card of Row2. The
        // first is card 12, holding 100 + 10 = 110 under SC_GRP1.
        Host.Run(56);
        var bets = Play.LastBets();
        Assert.Equal(4, bets.Count);
        var bet = (SFSObject)bets.GetSFSObject(0);
        Assert.Equal("SC_GRP1", bet.GetText("group_id"));
        Assert.Equal("12", bet.GetSFSArray("seats").GetSFSObject(0).GetText("seat"));
        Assert.Equal(110, bet.GetInt("bet"));

        Host.Run(12);
        // Card 12 turns the outer wheel one quarter (90) and the mid wheel two quarters (180).
        Assert.Equal(90f, Host.Find("Wheel/outerWheel").transform.eulerAngles.z, 1);
        Assert.Equal(180f, Host.Find("Wheel/midWheel").transform.eulerAngles.z, 1);
        Assert.Equal("value1", Sprite("Result/Value"));
        Assert.Equal("suit2", Sprite("Result/Suit"));
        Assert.True(Play.Active("Frame"));
        Assert.True(Play.Active("HighLightBG"));
        Assert.True(Play.Active("CoinPS(Clone)"));
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        // 110 on the winning card pays 1650, fifteen times the stake: 10000 - 140 + 1650 = 11510.
        Assert.Equal("1650", Play.Text("WinTxt"));
        Assert.Equal("11510", Play.Text("SC1/Balance"));
        Assert.Equal("value1", Sprite("His0/Card/Value"));

        Host.Run(20);
        // Twenty seconds later a new round is open, and one click stakes the still-selected 10
        // chip.
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Play.Click("Board/12");
        Assert.Equal("10", Play.Text("InPlay"));

        // A round with no stake shows the card without the win background.
        Play.RClick("Board/12");
        // The right-click left this round with no stake. Host.Run(69) carries it through its spin
        // and result.
        Host.Run(69);
        Assert.True(Play.Active("Frame"));
        Assert.False(Play.Active("HighLightBG"));
    }

    [Fact]
    public void CloseThroughTheHeader()
    {
        Play.Open("SC1");
        // Closing the room hides SC1 and returns to the login screen.
        Play.Click("CloseBtn");
        Assert.False(Play.Active("SC1"));
        Assert.True(Play.Active("Login"));
    }
}
