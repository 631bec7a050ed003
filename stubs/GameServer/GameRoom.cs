// Part of the plain stand-in for the games' server (not the real server): one game's room and its rounds on the game clock.
// Betting until 6 s are left (then "stopBetting"), the draw at 2 s ("betting", then "lucky"), the room's gap later a new round ("reset").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace GameServer
{
    class GameRoom
    {
        static readonly System.Random random = new System.Random();

        public readonly Room Entity;
        readonly Server server;
        readonly Rules rules;
        readonly List<Player> users = new List<Player>();
        readonly Dictionary<Player, List<ISFSObject>> bets = new Dictionary<Player, List<ISFSObject>>();
        readonly List<(string lucky, string time)> history = new List<(string, string)>();
        int gameID = 1000;
        float remaining, last = Time.time;
        bool stopped, drawn;
        string drawTime;

        public GameRoom(Server server, string name, int id)
        {
            this.server = server;
            rules = Rules.Table[name];
            remaining = -Gap;
            Entity = new Room(id, name);
            StartRound();
            for (int i = 1; i <= rules.Kept; i++)
                history.Add((RandomOutcome(), Format(last + remaining - i * (Server.RoundSeconds + Gap))));
        }

        int Gap => rules.Gap ?? Server.ResultSeconds;
        int GameTime => Math.Max(0, (int)Math.Ceiling(remaining));
        int Inplay(Player p) => bets.TryGetValue(p, out var list) ? list.Sum(b => b.GetInt("bet")) : 0;
        string RandomOutcome() => rules.Outcomes[random.Next(rules.Outcomes.Length)];
        string Format(float time) => server.Clock(time).ToString("hh:mm tt", CultureInfo.InvariantCulture);

        // Keeps the schedule: the new round's betting time is cut by whatever the last frame overshot.
        void StartRound()
        {
            gameID++;
            remaining += Server.RoundSeconds + Gap;
            stopped = drawn = false;
            bets.Clear();
            drawTime = Format(last + remaining);
        }

        public void Tick()
        {
            remaining -= Math.Max(0f, Time.time - last);
            last = Time.time;
            if (!stopped && remaining <= 6)
            {
                stopped = true;
                foreach (var u in users.ToArray()) u.Send("stopBetting", new SFSObject());
            }
            if (!drawn && remaining <= 2) Draw();
            if (remaining <= -Gap)
            {
                StartRound();
                foreach (var u in users.ToArray())
                {
                    var o = new SFSObject();
                    o.PutText("gameID", gameID.ToString());
                    o.PutInt("gameTime", GameTime);
                    o.PutText("nextSpin", drawTime);
                    u.Send("reset", o);
                }
            }
        }

        public void Join(Player p)
        {
            users.Add(p);
            p.Room = this;
            p.Client.LastJoinedRoom = Entity;
            p.Client.Queue(SFSEvent.ROOM_JOIN, "room", Entity);
            var o = new SFSObject();
            o.PutInt("balance", p.Balance);
            o.PutInt("inplay", Inplay(p));
            o.PutText("roomID", gameID.ToString());
            o.PutInt("gameTime", GameTime);
            o.PutText("rules", "");
            o.PutInt("singleBetLimit", 5000);
            o.PutInt("doubleBetLimit", 5000);
            o.PutInt("tripleBetLimit", 5000);
            o.PutBool("powerSpinMode", false);
            o.PutInt("powerSpinValue", 1);
            o.PutSFSArray("history", History());
            o.PutBool("gameStarted", true);
            o.PutText("spinID", gameID.ToString());
            o.PutText("nextSpin", drawTime);
            o.PutBool("autoClaim", false);
            o.PutText("userName", p.User.Name);
            o.PutBool("playerBonus", false);
            if (rules.IsDigits)
            {
                var prices = new SFSArray();
                for (int section = 1, price = 9; section <= 3; section++, price *= 10)
                {
                    var sp = new SFSObject();
                    sp.PutInt("section", section);
                    sp.PutInt("price", price);
                    prices.AddSFSObject(sp);
                }
                o.PutSFSArray("betPrice", prices);
            }
            p.Send("init", o);
        }

        // The user's stakes this round stay here and are settled at the draw even if the user has left.
        public void Leave(Player p)
        {
            users.Remove(p);
            p.Room = null;
        }

        static readonly string[] Echoed = { "paySlip", "history", "clear", "double", "rebet", "clrsb", "betArr", "clrmb", "randomBet" };

        public void Handle(Player p, string cmd, ISFSObject data)
        {
            var o = new SFSObject();
            if (cmd == "current_time")
            {
                o.PutInt("sec", GameTime);
                p.Send("current_time", o);
            }
            else if (cmd == "bet")
            {
                var items = data.ContainsKey("bets") ? data.GetSFSArray("bets").Cast<ISFSObject>().ToList() : new List<ISFSObject>();
                long sum = items.Sum(b => (long)b.GetInt("bet"));
                bool saved = !drawn && sum <= p.Balance && items.All(b => b.GetInt("bet") >= 0);
                if (saved)
                {
                    p.Balance -= (int)sum;
                    if (!bets.TryGetValue(p, out var list)) bets[p] = list = new List<ISFSObject>();
                    list.AddRange(items);
                    o.PutInt("inplay", Inplay(p));
                }
                o.PutInt("balance", p.Balance);
                p.Send(saved ? "bet" : "betNotSaved", o);
            }
            else if (Echoed.Contains(cmd))
            {
                // The answer carries the request's own keys with the server's balance and inplay.
                data.PutInt("balance", p.Balance);
                data.PutInt("inplay", Inplay(p));
                p.Send(cmd, data);
            }
        }

        void Draw()
        {
            drawn = true;
            string lucky = Server.NextLucky ?? RandomOutcome();
            Server.NextLucky = null;
            history.Insert(0, (lucky, drawTime));
            if (history.Count > rules.Kept) history.RemoveAt(rules.Kept);
            foreach (var u in users.ToArray())
            {
                var b = new SFSObject();  // the round's stakes as taken, before the wins
                b.PutInt("balance", u.Balance);
                b.PutInt("inplay", Inplay(u));
                u.Send("betting", b);
            }
            var results = new Dictionary<Player, int[]>();  // bet, win, single, double, triple
            foreach (var pair in bets)
            {
                var r = results[pair.Key] = new int[5];
                foreach (var item in pair.Value)
                {
                    int win = rules.Win(item, lucky);
                    r[0] += item.GetInt("bet");
                    r[1] += win;
                    int length = item.ContainsKey("seats") ? 0 : item.GetText("seat")?.Length ?? 0;
                    if (length >= 1 && length <= 3) r[1 + length] += win;
                }
                pair.Key.Balance += r[1];
            }
            foreach (var u in users.ToArray())
            {
                var r = results.TryGetValue(u, out var found) ? found : new int[5];
                var o = new SFSObject();
                o.PutText("luckyNo", lucky);
                o.PutBool("hasWin", r[1] > 0);
                o.PutInt("betAmount", r[0]);
                o.PutInt("winAmount", r[1]);
                o.PutInt("singleWin", r[2]);
                o.PutInt("doubleWin", r[3]);
                o.PutInt("tripleWin", r[4]);
                o.PutSFSArray("history", History());
                o.PutInt("balance", u.Balance);
                o.PutText("gameID", gameID.ToString());
                o.PutBool("powerSpinMode", false);
                o.PutInt("powerSpinValue", 1);
                u.Send("lucky", o);
            }
        }

        SFSArray History()
        {
            var array = new SFSArray();
            foreach (var (lucky, time) in history)
            {
                var h = new SFSObject();
                h.PutText("luckyNo", lucky);
                h.PutInt("bonusSpin", 1);
                h.PutText("drawTime", time);
                array.AddSFSObject(h);
            }
            return array;
        }
    }
}
