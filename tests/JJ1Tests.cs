/*
 * Drives the JJ1 joker table, a three-by-four grid of cards named by rank digit then suit digit,
 * with Ranks and Suits buttons that stake one chip on every card of their line. The tests click
 * chips, cards and groups, undo single cards and whole groups, and trace how the two kinds of
 * stake share a card, along with the seat limit, doubling, random bets, a full round through the
 * Server and room JJ2's variant. Each test opens a fresh room with Play.Open, so no state passes
 * between them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;
using Sfs2X.Entities.Data;

public class JJ1Tests
{
    /// <summary>
    /// Reads the label of the chip under a seat; an unstaked seat's label reads "Play".
    /// </summary>
    static string Chip(string seat) => Play.Text(seat + "/ChipV(Clone)/Label");
    static string Sprite(string name) => Host.Find(name).GetComponent<Image>().sprite.name;

    [Fact]
    public void OpensWithInitHistoryAndCountdown()
    {
        Play.Open("JJ1", balance: 7000);
        Assert.Equal("7000", Play.Text("Joker/Balance"));
        Assert.Contains("JJ", Play.Text("RoomID"));
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        // History shows the result as sprites rather than text: value0..2 for the rank and
        // suit0..3 for the suit.
        Assert.Matches("value[0-2]", Sprite("History/His0/Card/Value"));
        Assert.Matches("suit[0-3]", Sprite("History/His0/Card/Suit"));
        Assert.Equal("60", Play.Text("Timer"));
        Host.Run(10);
        Assert.Equal("50", Play.Text("Timer"));
    }

    [Fact]
    public void BetsTheSelectedChipOnACard()
    {
        Play.Open("JJ1");
        Play.Click("Chip50");
        Play.Click("Cards/00");
        Play.Click("Cards/00");
        Assert.Equal("9900", Play.Text("Joker/Balance"));
        Assert.Equal("100", Play.Text("InPlay"));
        Assert.Equal("100", Chip("Cards/00"));
        // A staked card switches its own sprite to "bet".
        Assert.Equal("bet", Sprite("Cards/00"));
    }

    [Fact]
    public void NotEnoughPointsAndTheSeatLimitGiveTheirMessages()
    {
        Play.Open("JJ1", balance: 60);
        Play.Click("Chip50");
        // From 60, one chip of 50 leaves 10, so the next chip of 50 is refused.
        Play.Click("Cards/01");
        Play.Click("Cards/02");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Assert.Equal("10", Play.Text("Joker/Balance"));

        Play.Open("JJ1", balance: 100000);
        Play.Click("Chip1000");
        // Ten chips of 1000 reach the 10000 limit and the eleventh is refused.
        for (int i = 0; i < 11; i++)
        {
            Play.Click("Cards/03");
        }
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));
        Assert.Equal("10000", Chip("Cards/03"));
    }

    [Fact]
    public void RightClickUndoesACardAlsoAfterAGroupBet()
    {
        Play.Open("JJ1");
        Play.Click("Chip10");
        Play.Click("Cards/10");
        Play.Click("Chip100");
        // Suits/AH puts 100 on cards 00, 10 and 20, so card 10 holds 10 + 100 = 110.
        Play.Click("Suits/AH");
        Assert.Equal("110", Chip("Cards/10"));
        // The card's last chip came from the group, so undoing it takes that 100 back.
        Play.RClick("Cards/10");
        Assert.Equal("10", Chip("Cards/10"));
        // A group's label sums the stakes on its cards: 100 + 10 + 100 = 210.
        Assert.Equal("210", Chip("Suits/AH"));
        Assert.Equal("9790", Play.Text("Joker/Balance"));

        // A card bet after undoing the group's chip is the card's own: the group's undo leaves it.
        Play.Click("Cards/10");
        // The group's undo now returns 200, from cards 00 and 20 only: 9690 + 200 = 9890.
        Play.RClick("Suits/AH");
        Assert.Equal("110", Chip("Cards/10"));
        Assert.Equal("Play", Chip("Cards/00"));
        Assert.Equal("9890", Play.Text("Joker/Balance"));
    }

    [Fact]
    public void GroupBetsOnARankOrASuitAndTheirUndo()
    {
        Play.Open("JJ1");
        Play.Click("Chip50");
        // AQ is rank 1, cards 10..13, so one chip of 50 costs 4 × 50 = 200.
        Play.Click("Ranks/AQ");
        Assert.Equal("200", Play.Text("InPlay"));
        Assert.Equal("50", Chip("Cards/13"));
        Assert.Equal("200", Chip("Ranks/AQ"));
        // AC is suit 2, cards 02, 12 and 22; card 12 is in both groups and so holds 100.
        Play.Click("Suits/AC");
        Assert.Equal("100", Chip("Cards/12"));
        Assert.Equal("50", Chip("Cards/22"));

        // Undoing a group takes its chip off each of its cards, leaving card 12 with only the AQ
        // chip.
        Play.RClick("Suits/AC");
        Assert.Equal("50", Chip("Cards/12"));
        Assert.Equal("Play", Chip("Cards/22"));
        Play.RClick("Ranks/AQ");
        Assert.Equal("Play", Chip("Cards/12"));
        Assert.Equal("10000", Play.Text("Joker/Balance"));

        // A refused card bet leaves the group's undo whole.
        Play.Open("JJ1", balance: 500);
        Play.Click("Chip100");
        // AK is rank 0, cards 00..03: 4 × 100 leaves 100 of the 500.
        Play.Click("Ranks/AK");
        Play.Click("Chip500");
        Play.Click("Cards/01");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Play.Text("Msg"));
        Play.RClick("Ranks/AK");
        Assert.Equal("Play", Chip("Cards/01"));
        Assert.Equal("500", Play.Text("Joker/Balance"));
    }

    [Fact]
    public void DoubleAndGroupStakesKeepTheTableLimit()
    {
        Play.Open("JJ1", balance: 100000);
        Play.Click("Chip100");
        Play.Click("Cards/01");
        Play.Click("Chip1000");
        for (int i = 0; i < 6; i++)
        {
            Play.Click("Cards/00");
        }
        // Card 01 doubles to 200, while card 00 would reach 12000 and stays: 100000 - 6100 - 100 =
        // 93800.
        Play.Click("DoubleBtn");
        Assert.Equal("200", Chip("Cards/01"));
        Assert.Equal("6000", Chip("Cards/00"));
        Assert.Equal("6200", Play.Text("InPlay"));
        Assert.Equal("93800", Play.Text("Joker/Balance"));
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Play.Text("Msg"));

        var game = (JJ1.GameJoker)UIManager.Instance.game;
        for (int i = 0; i < 11; i++)
        {
            // Calling the request eleven times directly shows the group's stake capping at 10000,
            // and InPlay grows by exactly that amount: 6200 + 10000 = 16200.
            game.SendGroupBetRequest("AK", "Ranks/AK", game.OnError);
        }
        Assert.Equal(10000, game.groupBetDict["AK"]);
        Assert.Equal("16200", Play.Text("InPlay"));
    }

    [Fact]
    public void ARandomBetThatFitsRaisesNoAlert()
    {
        Play.Open("JJ1", balance: 50);
        Play.Click("Chip10");
        // Four seats of 10 fit in 50, so no alert appears.
        Play.Click("Random4");
        Assert.Equal("40", Play.Text("InPlay"));
        Assert.False(Play.Active("AlertDialog"));
        // Random6 replaces the 40; only five seats of 10 fit in 50, and the shortfall raises the
        // alert.
        Play.Click("Random6");
        Assert.Equal("50", Play.Text("InPlay"));
        Assert.True(Play.Active("AlertDialog"));
    }

    [Fact]
    public void ClearDoubleRepeatAndInfo()
    {
        Play.Open("JJ1", roundSeconds: 20);
        Play.Click("Chip10");
        Play.Click("Cards/21");
        Play.Click("DoubleBtn");
        Assert.Equal("20", Chip("Cards/21"));
        Assert.Equal("9980", Play.Text("Joker/Balance"));
        Play.Click("ClearBtn");
        Assert.Equal("0", Play.Text("InPlay"));
        Assert.Equal("Play", Chip("Cards/21"));
        Assert.Equal("10000", Play.Text("Joker/Balance"));

        Play.Click("Cards/21");
        // Ranks/AK stakes 10 on each of its four cards, 40 in all, which Rebet restores along with
        // card 21.
        Play.Click("Ranks/AK");
        Host.Run(20 + Server.ResultSeconds);
        Play.Click("RebetBtn");
        Assert.Equal("10", Chip("Cards/21"));
        Assert.Equal("40", Chip("Ranks/AK"));

        Play.Click("InfoBtn");
        Assert.True(Play.Active("InfoPanel/InfoPage"));
        Play.Click("InfoCloseBtn");
        Assert.False(Play.Active("InfoPanel"));
    }

    [Fact]
    public void ARoundSendsTheBetsSpinsToTheCardAndPays()
    {
        Play.Open("JJ1");
        // Lucky 12 means rank 1, suit 2.
        Server.NextLucky = "12";
        Play.Click("Chip100");
        Play.Click("Cards/12");
        // Card 12 holds 100 of its own and 100 from AQ; the rest of AQ takes 300 more, leaving
        // 9500.
        Play.Click("Ranks/AQ");
        Host.Run(54);
        var bet = (SFSObject)Play.LastBets().GetSFSObject(0);
        Assert.Equal("GRP1", bet.GetText("group_id"));
        // The two chips on card 12 travel as one seat bet of 200.
        Assert.Equal("12", bet.GetSFSArray("seats").GetSFSObject(0).GetText("seat"));
        Assert.Equal(200, bet.GetInt("bet"));

        Host.Run(18);
        // Three ranks and four suits: rank 1 puts the outer wheel at 120°, suit 2 the middle one
        // at 180°.
        Assert.Equal(120f, Host.Find("Wheel/outerWheel").transform.eulerAngles.z, 1);
        Assert.Equal(180f, Host.Find("Wheel/midWheel").transform.eulerAngles.z, 1);
        Assert.Equal("WinAnim", Host.Find("Cards/12").GetComponent<Animator>().CurrentState);
        Assert.True(Play.Active("HighLightBG"));
        Assert.True(Play.Active("CoinPS(Clone)"));
        Assert.Equal(Constants.YOU_WIN, Play.Text("Msg"));
        Assert.Equal("2200", Play.Text("WinTxt"));
        // 9500 + 2200 = 11700.
        Assert.Equal("11700", Play.Text("Joker/Balance"));
        Assert.Equal("value1", Sprite("History/His0/Card/Value"));
        Assert.Equal("suit2", Sprite("History/His0/Card/Suit"));

        Host.Run(15);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Play.Text("Msg"));
        Play.Click("Cards/12");
        Assert.Equal("100", Play.Text("InPlay"));
    }

    [Fact]
    public void RoomJJ2ShowsItsUndoMarkAndNoGroupOrSeatAnimation()
    {
        // JJ2 shows no group chip at first and marks a staked card with an Undo child.
        Play.Open("JJ2");
        Server.NextLucky = "00";
        Assert.False(Play.Active("Suits/AH/ChipV(Clone)"));
        Assert.False(Play.Active("Cards/00/Card/Undo"));
        Play.Click("Chip10");
        Play.Click("Cards/00");
        Assert.True(Play.Active("Cards/00/Card/Undo"));
        Assert.Equal("10", Play.Text("InPlay"));
        Host.Run(72);
        // Lucky 00 wins the single stake of 10, which pays 110, yet no win animation plays on the
        // card.
        Assert.Equal("110", Play.Text("WinTxt"));
        Assert.Null(Host.Find("Cards/00").GetComponent<Animator>().CurrentState);
        Assert.Equal("value0", Sprite("History/His0/Card/Value"));
    }

    [Fact]
    public void AnimationEndHidesItsObject()
    {
        Play.Open("JJ1");
        var anim = ((JJ1.GameJoker)UIManager.Instance.game).scoreCadAnim;
        anim.SetActive(true);
        // DisableObject deactivates the object it sits on.
        anim.GetComponent<JJ1.AnimationEndE>().DisableObject();
        Assert.False(anim.activeSelf);
    }

    [Fact]
    public void ClosesThroughTheHeader()
    {
        Play.Open("JJ1");
        Play.Click("CloseBtn");
        Assert.False(Play.Active("Joker"));
        Assert.True(Play.Active("Login"));
    }
}
