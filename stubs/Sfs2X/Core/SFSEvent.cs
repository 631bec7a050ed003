// Stands in for the SmartFox 2X client's events (Sfs2X.Core): BaseEvent, SFSEvent and the listener delegate.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; }
        public IDictionary<string, object> Params { get; }
    }

    public class SFSEvent : BaseEvent
    {
        /// <summary>
        /// These eight event types are the only ones defined here, whereas the SmartFox client's
        /// SFSEvent defines many more.
        /// </summary>
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
    }
}
