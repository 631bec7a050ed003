// The plain stand-in for the games' server; it is NOT the real game server. One in-process instance: SmartFox clients
// connect to it, log in, join a room by game code and send extension requests; it answers through each client's event queue.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace GameServer
{
    public class Server
    {
        public static int Balance = 10000;     // starting balance of a user who logs in
        public static int RoundSeconds = 60;   // betting seconds of a round
        public static int ResultSeconds = 25;  // seconds between the result time and the next round
        public static string NextLucky;        // for tests: the next draw of any room, then back to null

        public static Server Instance { get; private set; } = new Server();

        // Every extension request received: (cmd, params).
        public readonly List<KeyValuePair<string, ISFSObject>> Requests = new List<KeyValuePair<string, ISFSObject>>();

        readonly Dictionary<SmartFox, Player> players = new Dictionary<SmartFox, Player>();
        readonly Dictionary<string, GameRoom> rooms = new Dictionary<string, GameRoom>();
        readonly DateTime epoch = DateTime.Now.AddSeconds(-Time.time);

        public static void Reset()
        {
            Host.BeforeUpdate -= Instance.Tick;
            Instance = new Server();
        }

        // The wall-clock time of a game-clock time, for the draw times the games show.
        internal DateTime Clock(float time) => epoch.AddSeconds(time);

        void Tick()
        {
            foreach (var room in rooms.Values) room.Tick();
        }

        internal void Connect(SmartFox client)
        {
            Host.BeforeUpdate -= Tick;  // Host.Clear may have dropped it
            Host.BeforeUpdate += Tick;
        }

        internal void Disconnect(SmartFox client)
        {
            if (players.Remove(client, out var p)) p.Room?.Leave(p);
        }

        // For hosts and tests, as no request triggers them: points transferred to a user, and the auto claim switch.
        public void TransferPoint(string user, int points)
        {
            var p = Find(user);
            p.Balance += points;
            var o = new SFSObject();
            o.PutInt("point", points);
            p.Send("transferPoint", o);
        }

        public void AutoClaim(string user, bool on)
        {
            var o = new SFSObject();
            o.PutBool("autoClaim", on);
            Find(user).Send("autoClaim", o);
        }

        Player Find(string user) => players.Values.First(p => p.User.Name == user);

        internal void Receive(SmartFox client, IRequest request)
        {
            players.TryGetValue(client, out var p);
            switch (request)
            {
                case LoginRequest r:
                    if (p != null) { client.Queue(SFSEvent.LOGIN_ERROR, "errorMessage", "Already logged in"); break; }
                    players[client] = p = new Player(client, r.UserName);
                    client.MySelf = p.User;
                    client.Queue(SFSEvent.LOGIN, "user", p.User);
                    break;
                case LogoutRequest _:
                    if (p == null) break;
                    Disconnect(client);
                    client.MySelf = null;
                    client.LastJoinedRoom = null;
                    client.Queue(SFSEvent.LOGOUT);
                    break;
                case JoinRoomRequest r:
                    string error = p == null ? "Not logged in"
                        : !Rules.Table.ContainsKey(r.RoomName ?? "") ? "Room not found: " + r.RoomName
                        : p.Room?.Entity.Name == r.RoomName ? "Already in room " + r.RoomName : null;
                    if (error != null) { client.Queue(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", error); break; }
                    p.Room?.Leave(p);
                    if (!rooms.TryGetValue(r.RoomName, out var room))
                        rooms[r.RoomName] = room = new GameRoom(this, r.RoomName, rooms.Count + 1);
                    room.Join(p);
                    break;
                case LeaveRoomRequest _:
                    p?.Room?.Leave(p);
                    client.LastJoinedRoom = null;
                    break;
                case ExtensionRequest r:
                    Requests.Add(new KeyValuePair<string, ISFSObject>(r.Cmd, r.Parameters));
                    p?.Room?.Handle(p, r.Cmd, r.Parameters ?? new SFSObject());
                    break;
            }
        }
    }

    class Player
    {
        public readonly SmartFox Client;
        public readonly User User;
        public int Balance = Server.Balance;
        public GameRoom Room;

        public Player(SmartFox client, string name) { Client = client; User = new User(name); }

        public void Send(string cmd, ISFSObject data) => Client.Queue(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", data);
    }
}
