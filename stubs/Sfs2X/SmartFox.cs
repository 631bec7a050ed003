// Stands in for the SmartFox 2X client (Sfs2X.SmartFox): no sockets; it talks to the in-process GameServer.Server.
// Requests reach the server at Send; every server message is queued here and handed to the listeners only in ProcessEvents.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
        GameServer.Server server;

        public bool IsConnected => server != null;
        public Room LastJoinedRoom { get; internal set; }
        public User MySelf { get; internal set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        public void RemoveAllEventListeners() => listeners.Clear();

        public void Connect(string host, int port)
        {
            if (server != null) return;
            server = GameServer.Server.Instance;
            server.Connect(this);
            Queue(SFSEvent.CONNECTION, "success", true);
        }

        public void Send(IRequest request) => server?.Receive(this, request);

        public void Disconnect()
        {
            if (server == null) return;
            server.Disconnect(this);
            server = null;
            MySelf = null;
            LastJoinedRoom = null;
            Queue(SFSEvent.CONNECTION_LOST, "reason", "manual");
        }

        // Dispatches the events queued before this call, in order; those queued meanwhile wait for the next call.
        public void ProcessEvents()
        {
            var batch = events.ToArray();
            events.Clear();
            foreach (var evt in batch)
                if (listeners.TryGetValue(evt.Type, out var list))
                    foreach (var listener in list.ToArray()) listener(evt);
        }

        internal void Queue(string type, params object[] keysAndValues)
        {
            var args = new Dictionary<string, object>();
            for (int i = 0; i < keysAndValues.Length; i += 2) args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            events.Enqueue(new SFSEvent(type, args));
        }
    }
}
