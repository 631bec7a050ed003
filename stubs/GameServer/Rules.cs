// Part of the plain stand-in for the games' server (not the real server): each room's outcomes and win rule, one row a game.
// Each game's developer adjusts their own row.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    class Rules
    {
        public static readonly Dictionary<string, Rules> Table = new Dictionary<string, Rules>
        {
            ["TC1"] = Digits(3, 6), ["TC2"] = Digits(3, 6), ["DC1"] = Digits(2), ["STW1"] = Digits(1), ["STW2"] = Digits(1),
            ["JJ1"] = Cards(3, 4, 10), ["JJ2"] = Cards(3, 4, 10), ["JJ3"] = Cards(3, 4, 10, gap: 0),
            ["SC1"] = Cards(4, 4, 14), ["FC1"] = Cards(4, 13, 50),
            ["RT1"] = new Rules(Enumerable.Range(0, 38).Select(i => i.ToString()), false, 35, 36), // 37 stands for 00
        };

        public readonly string[] Outcomes;
        public int Kept = 10;          // the history entries the room keeps and sends
        public int? Gap;               // seconds from the end of the countdown to the next round; Server.ResultSeconds when unset
        public readonly bool IsDigits;  // a seat wins when the lucky number ends with it, and pays 9 × 10^(length-1)
        readonly int straight;         // otherwise a seat wins when it equals the lucky number, and pays this
        readonly int groupBase;        // a group seat pays groupBase / seats − 1

        Rules(IEnumerable<string> outcomes, bool isDigits, int straight, int groupBase = 0)
        {
            Outcomes = outcomes.ToArray();
            IsDigits = isDigits;
            this.straight = straight;
            this.groupBase = groupBase > 0 ? groupBase : Outcomes.Length;
        }

        static Rules Digits(int n, int kept = 10) =>
            new Rules(Enumerable.Range(0, (int)Math.Pow(10, n)).Select(i => i.ToString("D" + n)), true, 0) { Kept = kept };

        static Rules Cards(int a, int b, int straight, int? gap = null) =>
            new Rules(from i in Enumerable.Range(0, a) from j in Enumerable.Range(0, b) select $"{i}{j}", false, straight) { Gap = gap };

        bool Hits(string seat, string lucky) =>
            IsDigits ? !string.IsNullOrEmpty(seat) && lucky.EndsWith(seat, StringComparison.Ordinal) : seat == lucky;

        // The win of one bet item: {seat, bet} or {group_id, seats: [{seat}], bet}.
        public int Win(ISFSObject item, string lucky)
        {
            int bet = item.GetInt("bet");
            if (!item.ContainsKey("seats"))
            {
                string seat = item.GetText("seat");
                return !Hits(seat, lucky) ? 0 : bet * (IsDigits ? 9 * (int)Math.Pow(10, seat.Length - 1) : straight);
            }
            var seats = item.GetSFSArray("seats");
            int win = 0;
            foreach (SFSObject s in seats)
                if (Hits(s.GetText("seat"), lucky)) win += bet * (groupBase / seats.Count - 1);
            return win;
        }
    }
}
