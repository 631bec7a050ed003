// Stands in for the SmartFox 2X client's requests (Sfs2X.Requests): plain data that SmartFox.Send hands to GameServer.Server.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        internal readonly string UserName;

        // The stand-in server has one zone and no passwords: only the name is kept.
        public LoginRequest(string userName, string password, string zoneName) { UserName = userName; }
    }

    public class LogoutRequest : IRequest { }

    public class JoinRoomRequest : IRequest
    {
        internal readonly string RoomName;

        public JoinRoomRequest(string roomName) { RoomName = roomName; }
    }

    public class LeaveRoomRequest : IRequest { }

    public class ExtensionRequest : IRequest
    {
        internal readonly string Cmd;
        internal readonly ISFSObject Parameters;
        internal readonly Room Room;

        public ExtensionRequest(string cmd, ISFSObject parameters, Room room)
        {
            Cmd = cmd; Parameters = parameters; Room = room;
        }
    }
}
