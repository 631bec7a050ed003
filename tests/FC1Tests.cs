/*
 * Drives the FC1 card table through Play and Host the way a player would: it picks chips, clicks
 * cards, undoes bets, advances the game clock and checks the board, balance, messages and the bet
 * requests the Server recorded. Every test begins with Play.Open, which clears the scene and
 * resets the server, so no bets or balance carry from one test to the next. Where the screen alone
 * cannot show a rule, the Game property reads FC1's seat bet dictionary and limits directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class FC1Tests
{
    /// <summary>
    /// Looked up anew on each use, so it always follows the game of the latest Play.Open; the cast
    /// throws if that game is not an FC1.Game52C.
    /// </summary>
    static FC1.Game52C Game => (FC1.Game52C)UIManager.Instance.game;

    /// <summary>
    /// Reads the sprite name of the Image on a named object, which is how suits are told apart when
    /// they carry no text.
    /// </summary>
    static string Sprite(string name) => Host.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void OpensWithTheCardsInitHistoryAndCountdown()
    {
        Play.Open("FC1", balance: 7000);
        Assert.Equal(52, Host.Find("Cards").transform.childCount);
        // A card's name joins a row digit with a rank column 0..12, so column 0 shows A, 10 shows
        // J and 12 shows K in every row.
        Assert.Equal("A", Play.Text("Cards/00/Value"));
        Assert.Equal("J", Play.Text("Cards/110/Value"));
        Assert.Equal("K", Play.Text("Cards/312/Value"));
        // Row 2 of the card grid carries the suit2 sprite.
        Assert.Equal("suit2", Sprite("Cards/212/Suit"));
        Assert.Equal("7000", Play.Text("FC1/Balance"));
        Assert.Contains("FC", Play.Text("RoomID"));
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        // The history slot is filled from the room's init data before any round has been played.
        Assert.NotEqual("", Play.Text("His0/Card/Value"));
        Assert.True(Play.Active("InstructionPanel"));
        // The starting value is read rather than fixed, so only the ten-second drop is checked,
        // for example 60 becomes 50.
        string timer = Play.Text("Timer");
        Host.Run(10);
        Assert.Equal(int.Parse(timer) - 10, int.Parse(Play.Text("Timer")));
        Assert.False(Play.Active("InstructionPanel"));
    }

    [Fact]
    public void BetsTheSelectedChipAndGivesTheLimitMessages()
    {
        Play.Open("FC1", balance: 20000);
        Play.Click("Chip50");
        Play.Click("Cards/05");
        Play.Click("Cards/05");
        Assert.Equal("100", Play.Text("Cards/05/ValueChip/Amount"));
        Assert.Equal("19900", Play.Text("FC1/Balance"));
        Assert.Equal("100", Play.Text("InPlay"));
        // Clear is enabled as soon as any stake is on the board.
        Assert.True(Host.Find("ClearBtn").GetComponent<Button>().interactable);

        Play.Click("Chip1000");
        // The first ten clicks of 1000 take card 310 to 10000; the eleventh would pass the seat
        // limit, so it is refused and the stake stays at 10000.
        for (int i = 0; i < 11; i++)
        {
            Play.Click("Cards/310");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("10000", Play.Text("Cards/310/ValueChip/Amount"));
        // The balance is now 20000 - 100 - 10000 = 9900, so nine chips of 1000 fit on card 20 and
        // the tenth fails for points, not for the limit.
        for (int i = 0; i < 10; i++)
        {
            Play.Click("Cards/20");
        }
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("9000", Play.Text("Cards/20/ValueChip/Amount"));
    }

    [Fact]
    public void RightClickUndoesTheLastChipOfACard()
    {
        Play.Open("FC1");
        Play.Click("Chip10");
        Play.Click("Cards/111");
        Play.Click("Chip100");
        Play.Click("Cards/111");
        // A right click takes back only the last chip, the 100, and refunds it: 10000 - 10 = 9990.
        Play.RClick("Cards/111");
        Assert.Equal("10", Play.Text("Cards/111/ValueChip/Amount"));
        Assert.Equal("9990", Play.Text("FC1/Balance"));
        Play.RClick("Cards/111");
        Assert.False(Play.Active("Cards/111/ValueChip"));
        Assert.Equal("0", Play.Text("InPlay"));
        // Once a card's last chip is undone, its entry leaves seatBetDict instead of staying at
        // zero.
        Assert.Empty(Game.seatBetDict);
    }

    [Fact]
    public void RandomBetsAndTheirLimits()
    {
        // All 20 picks fit: no alert, though the balance is spent.
        Play.Open("FC1", balance: 200);
        // The default chip is 10, so twenty random seats cost exactly the balance of 200.
        Play.Click("Random20");
        Assert.Equal(20, Game.seatBetDict.Count);
        Assert.Equal("0", Play.Text("FC1/Balance"));
        Assert.False(Play.Active("AlertDialog"));
        // Random5 replaces the twenty stakes rather than adding to them, so 5 seats of 10 leave 50
        // in play.
        Play.Click("Random5");
        Assert.Equal(5, Game.seatBetDict.Count);
        Assert.Equal("50", Play.Text("InPlay"));

        Play.Open("FC1", balance: 150);
        // With 150 only fifteen seats of 10 fit, and the shortfall raises the alert.
        Play.Click("Random20");
        Assert.Equal(15, Game.seatBetDict.Count);
        Assert.True(Play.Active("AlertDialog"));

        // A..10 (two characters) against the double limit, J/Q/K against the triple limit.
        Play.Open("FC1");
        // A double limit of 5 is below the chip of 10, so no two-character key can be staked and
        // only three-character keys remain.
        Game.doubleBetLimit = 5;
        Play.Click("Random15");
        Assert.All(Game.seatBetDict.Keys, k => Assert.Equal(3, k.Length));
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Game.doubleBetLimit = 5000;
        Game.tripleBetLimit = 5;
        Play.Click("Random10");
        Assert.All(Game.seatBetDict.Keys, k => Assert.Equal(2, k.Length));
        // However many of the ten picks fit the triple limit of 5, each placed seat holds one chip
        // of 10.
        Assert.Equal((10 * Game.seatBetDict.Count).ToString(), Play.Text("InPlay"));
    }

    [Fact]
    public void ClearDoubleRepeatAndInfo()
    {
        Play.Open("FC1", balance: 30000, roundSeconds: 20);
        Play.Click("Chip100");
        Play.Click("Cards/01");
        Play.Click("Chip1000");
        for (int i = 0; i < 6; i++)
        {
            Play.Click("Cards/00");
        }
        // 00 would pass the seat limit: it stays, 01 is still doubled and charged.
        Play.Click("DoubleBtn");
        // Doubling charges only what it adds: 30000 - 100 - 6000 - 100 = 23800, while 00 would
        // reach 12000 and is left alone.
        Assert.Equal("200", Play.Text("Cards/01/ValueChip/Amount"));
        Assert.Equal("6000", Play.Text("Cards/00/ValueChip/Amount"));
        Assert.Equal("23800", Play.Text("FC1/Balance"));
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        // Clear refunds every stake, so the full 30000 returns.
        Play.Click("ClearBtn");
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("30000", Play.Text("FC1/Balance"));
        Assert.False(Play.Active("Cards/00/ValueChip"));
        Assert.False(Host.Find("DoubleBtn").GetComponent<Button>().interactable);

        // The 1000 chip is still selected; the run covers the round and its result, after which
        // the board is empty.
        Play.Click("Cards/07");
        Host.Run(20 + Server.ResultSeconds);
        Assert.False(Play.Active("Cards/07/ValueChip"));
        // Rebet puts back the stakes of the round just played.
        Play.Click("RebetBtn");
        Assert.Equal("1000", Play.Text("Cards/07/ValueChip/Amount"));

        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsTurnsTheWheelsAndPays()
    {
        Play.Open("FC1");
        // Lucky 111 means row 1, column 11.
        Server.NextLucky = "111";
        Play.Click("Chip10");
        Play.Click("Cards/11");
        Play.Click("Cards/111");
        Play.Click("Cards/111");
        // After 56 seconds of a 60-second round the bets have been sent, one request per seat with
        // a shared group id.
        Host.Run(56);
        var bets = Play.LastBets().Cast<SFSObject>().ToList();
        Assert.All(bets, b => Assert.Equal("FC_GRP1", b.GetText("group_id")));
        // The two clicks on 111 arrive as one seat bet of 20, not as two of 10.
        var q = bets.Single(b => ((SFSObject)b.GetSFSArray("seats").GetSFSObject(0)).GetText("seat") == "111");
        Assert.Equal(20, q.GetInt("bet"));

        Host.Run(17);
        // The outer wheel stops at slot 11 of 13, about 304.6°, and the middle wheel at 1 of 4,
        // 90°; column 11 shows Q and row 1 shows suit1.
        Assert.Equal(11 * 360f / 13, Host.Find("outerWheel").transform.eulerAngles.z, 1);
        Assert.Equal(90f, Host.Find("midWheel").transform.eulerAngles.z, 1);
        Assert.Equal("Q", Play.Text("ResultValue"));
        Assert.Equal("suit1", Sprite("ResultSuit"));
        // Only the winning card plays winButton; the losing card 11 has no animator state.
        Assert.Equal("winButton", Host.Find("Cards/111").GetComponent<Animator>().CurrentState);
        Assert.Null(Host.Find("Cards/11").GetComponent<Animator>().CurrentState);
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        Assert.Equal("1020", Play.Text("WinAmount"));
        Assert.True(Play.Active("CoinPS(Clone)"));
        Assert.False(Play.Active("WinDialog2X"));
        // The balance after staking was 10000 - 30 = 9970, and adding the 1020 win gives 10990.
        Assert.Equal("10990", Play.Text("FC1/Balance"));
        Assert.Equal("Q", Play.Text("His0/Card/Value"));

        // Fifteen more seconds open the next round, and a click stakes the still-selected chip of
        // 10.
        Host.Run(15);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Play.Click("Cards/111");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void ClosesThroughTheHeader()
    {
        Play.Open("FC1");
        Play.Click("CloseBtn");
        Assert.False(Play.Active("FC1"));
        Assert.True(Play.Active("Login"));
    }
}
