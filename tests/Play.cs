using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameServer;
using Sfs2X.Entities.Data;

/// <summary>
/// Plays a game as a person would through the start: clicks, keys and waits on the game clock.
/// </summary>
public static class Play
{
    const float Frame = 1f / 30;

    /// <summary>
    /// A fresh scene and server, the game started and its room joined.
    /// </summary>
    public static void Open(string room, int balance = 10000, int roundSeconds = 60)
    {
        Host.Clear();
        Server.Balance = balance;
        Server.RoundSeconds = roundSeconds;
        Server.NextLucky = null;
        Server.Reset();
        Start.Game(room);
    }

    public static void Click(string name)
    {
        Host.Click(Host.Find(name));
        Host.Frame(Frame);
    }

    public static void RClick(string name)
    {
        Host.Click(Host.Find(name), PointerEventData.InputButton.Right);
        Host.Frame(Frame);
    }

    public static void Key(KeyCode key)
    {
        Host.PressKey(key);
        Host.Frame(Frame);
    }

    public static string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    public static bool Active(string name)
    {
        return Host.Find(name) != null;
    }

    /// <summary>
    /// The `bets` of the last `bet` request the server received.
    /// </summary>
    public static ISFSArray LastBets()
    {
        return Server.Instance.Requests.Last(r => r.Key == "bet").Value.GetSFSArray("bets");
    }
}
