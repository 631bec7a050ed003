/*
 * Drives the RT1 roulette table with 38 seats, where seat 37 stands for 00, plus group bets such
 * as splits, corners, dozens and colours. The tests cover the countdown and its closing of play,
 * stakes and their limits, undo, clear, double and repeat, the random-bet result codes, the header
 * buttons, and a full round from the request sent to the server through the wheel, ball, sounds
 * and payout. Game finds the RT1 object's GameR on each use, and every test starts with Play.Open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class RT1Tests
{
    /// <summary>
    /// Throws if RT1 is not open, as after it has been closed.
    /// </summary>
    static RT1.GameR Game => Host.Find("RT1").GetComponent<RT1.GameR>();

    [Fact]
    public void OpensWithInitHistoryColoursAndCountsDown()
    {
        Play.Open("RT1", balance: 7000);
        Assert.Equal("7000", Play.Text("RT1/Balance"));
        Assert.Equal(Constants.PLACE_YOUR_PLAYS, Play.Text("Msg"));
        Assert.Equal("60", Play.Text("Timer"));
        Host.Run(15);
        // Fifteen seconds of a 60-second round give a quarter fill.
        Assert.Equal(0.25f, Host.Find("TimerImage").GetComponent<Image>().fillAmount, 3);
        for (int i = 0; i < 10; i++)
        {
            var his = Host.Find("History/His" + i).GetComponent<Text>();
            // History colours follow the number: 0 and 00 green, members of redButtonID red, any
            // other yellow.
            var want = his.text == "0" || his.text == "00" ? Color.green : Game.redButtonID.Contains(his.text) ? Color.red : Color.yellow;
            Assert.Equal(want, his.color);
        }
        Host.Run(35);
        // Play closes with 10 seconds left, so the click on 7 is refused.
        Assert.Equal("10", Play.Text("Timer"));
        Assert.Equal(Constants.NO_MORE_PLAY, Play.Text("Msg"));
        Play.Click("7");
        Assert.Equal("0", Play.Text("InPlay"));
    }

    [Fact]
    public void BetsOnANumberAnd00WithTheirLimits()
    {
        Play.Open("RT1", balance: 60);
        Play.Click("Chip10");
        Play.Click("7");
        // Seat 37 takes stakes like any number: 60 - 10 - 20 = 30.
        Play.Click("37");
        Play.Click("37");
        Assert.Equal("10", Play.Text("7/Amount"));
        Assert.Equal("20", Play.Text("37/Amount"));
        Assert.Equal("30", Play.Text("RT1/Balance"));
        Play.Click("Chip50");
        Play.Click("7");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("30", Play.Text("RT1/Balance"));

        Play.Open("RT1", balance: 100000);
        Play.Click("Chip100");
        // Fifty chips of 100 reach the 5000 limit for a number; the fifty-first is refused.
        for (int i = 0; i < 51; i++)
        {
            Play.Click("5");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("5000", Play.Text("5/Amount"));
    }

    [Fact]
    public void GroupBetsAndUndo()
    {
        Play.Open("RT1");
        Play.Click("Chip10");
        Play.Click("1st12");
        Play.Click("RED");
        Play.Click("Chip50");
        Play.Click("RED");
        Play.Click("1-2-4-5");
        Play.Click("9");
        Play.Click("Chip5");
        Play.Click("9");
        Assert.Equal("60", Play.Text("RED/Amount"));
        Assert.Equal("10", Play.Text("1st12/Amount"));
        // The total is 10 + 60 + 50 + 55 = 175.
        Assert.Equal("175", Play.Text("InPlay"));
        Play.RClick("RED");
        // Each right click takes back only its target's last chip: 50 from RED, all of the corner,
        // and 5 from 9, leaving 70.
        Play.RClick("1-2-4-5");
        Play.RClick("9");
        Assert.Equal("10", Play.Text("RED/Amount"));
        Assert.Equal("", Play.Text("1-2-4-5/Amount"));
        Assert.Equal("50", Play.Text("9/Amount"));
        Assert.Equal("70", Play.Text("InPlay"));
        // The corner's key leaves groupBetDict once its stake is gone.
        Assert.Equal(new[] { "1st12", "RED" }, Game.groupBetDict.Keys.OrderBy(k => k));
        Play.RClick("9");
        // Only plain numbers live in seatBetDict, so removing 9's last chip empties it while the
        // group stakes remain.
        Assert.Empty(Game.seatBetDict);
        Assert.Equal("9980", Play.Text("RT1/Balance"));
    }

    [Fact]
    public void ClearDoubleAndRepeat()
    {
        Play.Open("RT1", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("6");
        Play.Click("ODD");
        Play.Click("DoubleBtn");
        Assert.Equal("20", Play.Text("6/Amount"));
        Assert.Equal("20", Play.Text("ODD/Amount"));
        // Doubling charges the added 20: 10000 - 40 = 9960.
        Assert.Equal("9960", Play.Text("RT1/Balance"));
        Play.Click("ClearBtn");
        Assert.Equal("", Play.Text("ODD/Amount"));
        Assert.Equal("10000", Play.Text("RT1/Balance"));
        Assert.False(Host.Find("ClearBtn").GetComponent<Button>().interactable);

        Play.Click("6");
        Play.Click("EVEN");
        Host.Run(20 + Server.ResultSeconds);
        Assert.Equal("", Play.Text("6/Amount"));
        Play.Click("RepeatBtn");
        Assert.Equal("10", Play.Text("6/Amount"));
        Assert.Equal("10", Play.Text("EVEN/Amount"));
        Assert.Equal("20", Play.Text("InPlay"));
    }

    [Fact]
    public void RandomBetReportsFullOnlyWhenEverySeatFits()
    {
        Play.Open("RT1", balance: 30);
        Play.Click("Chip10");
        // Three seats of 10 use up the 30 exactly, so the call reports FULL.
        Assert.Equal(GameUtils.RandomBet.FULL, Game.GenRandomBet(1, 3, _ => { }));
        Assert.Equal("0", Play.Text("RT1/Balance"));
        Play.Click("Chip50");
        // A chip of 50 fits nowhere with a balance of 0, so the call reports NONE and the 30
        // already staked stays.
        Assert.Equal(GameUtils.RandomBet.NONE, Game.GenRandomBet(1, 1, _ => { }));
        Assert.Equal("30", Play.Text("InPlay"));
    }

    [Fact]
    public void InfoMuteWebsiteAndRefresh()
    {
        Play.Open("RT1");
        Play.Click("InfoBtn");
        // The info button opens the history page, not the info page.
        Assert.True(Play.Active("InfoPanel/HistoryPage"));
        Assert.False(Play.Active("InfoPanel/InfoPage"));
        Play.Click("MuteBtn");
        Assert.True(AudioManager.Instance.muted);
        Assert.Equal("Sound Off", Play.Text("MuteBtn/MuteTxt"));
        Play.Click("MuteBtn");
        Assert.False(AudioManager.Instance.muted);
        Assert.Equal("Sound On", Play.Text("MuteBtn/MuteTxt"));
        Play.Click("WebsiteBtn");
        Assert.Equal(Game.websiteUrl, Application.OpenedURL);
        Play.Click("RefreshBtn");
        Assert.Equal("10000", Play.Text("RT1/Balance"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsTo00AndPays()
    {
        Play.Open("RT1");
        Server.NextLucky = "37";
        Play.Click("Chip10");
        Play.Click("37");
        // Every stake is 10 and the run hits 00 directly and through the split.
        Play.Click("0-37");
        Play.Click("1st12");
        Play.Click("BLACK");
        Host.Run(57);
        var bets = Play.LastBets().Cast<ISFSObject>().ToList();
        // Bets are sent in the order they were placed, one per stake, each with its group kind.
        Assert.Equal(new[] { "R_GRP1", "R_GRP2", "R_GRPC12", "R_GRPB" }, bets.Select(b => b.GetText("group_id")));
        Assert.Equal(new[] { "0", "37" }, bets[1].GetSFSArray("seats").Cast<ISFSObject>().Select(s => s.GetText("seat")));
        Assert.Equal(12, bets[2].GetSFSArray("seats").Count);
        Assert.All(bets, b => Assert.Equal(10, b.GetInt("bet")));

        Host.Run(13.5f);
        var track = Host.Find("BallTrack").GetComponent<SpinWheelnew>();
        Assert.True(Play.Active("Ball"));
        // Seat 37 of 38 is about 350.5°; both sides are brought into 0..360 so a negative angle
        // still compares.
        Assert.Equal((37 * 360f / 38 + 360) % 360, (Host.Find("WheelCtrl").transform.eulerAngles.z + 360) % 360, 1);
        Assert.Equal((37 * 360f / 38 + 360) % 360, (track.transform.eulerAngles.z % 360 + 360) % 360, 1);
        Assert.Equal("00", Play.Text("Result"));
        Assert.Equal(Color.green, Host.Find("Result").GetComponent<Text>().color);
        // The number and colour sounds play for the result.
        Assert.True(AudioManager.Instance.numbers[37].isPlaying);
        Assert.True(AudioManager.Instance.effects[(int)Effects.GREEN].isPlaying);
        Assert.Same(Host.Find("Table").transform, Host.Find("WinMarker").transform.parent);
        Assert.Equal("520", Play.Text("WinDialog/WinAmount"));
        // 10000 - 40 + 520 = 10480.
        Assert.Equal("10480", Play.Text("RT1/Balance"));
        Assert.Equal("00", Play.Text("History/His0"));

        Host.Run(15);
        // Fifteen seconds later the win dialog is gone and play reopens.
        Assert.False(Play.Active("WinDialog"));
        Assert.Equal(Constants.PLACE_YOUR_PLAYS, Play.Text("Msg"));
        Play.Click("7");
        Assert.Equal("10", Play.Text("InPlay"));
    }

    [Fact]
    public void EscapeAndTheHeaderCloseTheGame()
    {
        Play.Open("RT1");
        // Escape leaves the game for the login screen, just as the header's close does.
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Active("RT1"));
        Assert.True(Play.Active("Login"));

        Play.Open("RT1");
        Play.Click("CloseBtn");
        Assert.False(Play.Active("RT1"));
        Assert.True(Play.Active("Login"));
    }
}
