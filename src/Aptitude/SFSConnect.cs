/*
 * Owns the SmartFox client and sends every request. Connect starts a chain driven by the client's
 * events: a successful connection sends the login, and GameController's login handler then calls
 * SendJoinRoomRequest. Each step moves the loader's text and progress through 0.25, 0.5 and 0.75.
 * Games send their commands through SendExtensionRequest.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

namespace Aptitude
{
    /// <summary>
    /// The connection to the game server, and the only sender: it connects, logs in, joins the
    /// game's room and sends the games' requests. GameController reads what comes back.
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        public static SFSConnect Instance;

        /// <summary>
        /// Defaults for the server address, port and zone; as public fields they can be changed in
        /// the Inspector.
        /// </summary>
        public string host = "localhost";
        public int port = 9933;
        public string zone = "Casino";
        public string userName;
        public string roomName;

        public SmartFox sfs { get; private set; }

        void Awake()
        {
            Instance = this;
            sfs = new SmartFox();
        }

        void Update()
        {
            // The client queues incoming events; handlers here and in GameController run only when
            // this per-frame call dispatches them.
            sfs.ProcessEvents();
        }

        public void Connect()
        {
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            UIManager.Instance.loader.SetLoadingTxt("Connecting...");
            UIManager.Instance.loader.SetProgress(0.25f);
            sfs.Connect(host, port);
        }

        void OnConnection(BaseEvent evt)
        {
            // The success flag decides between logging in and showing the failure; a failed
            // connection leaves the loader on its message, with no retry here.
            if ((bool)evt.Params["success"])
            {
                UIManager.Instance.loader.SetLoadingTxt("Logging in...");
                UIManager.Instance.loader.SetProgress(0.5f);
                // Logs in with the configured name, an empty password and the zone.
                sfs.Send(new LoginRequest(userName, "", zone));
            }
            else
            {
                UIManager.Instance.loader.SetLoadingTxt("Connection failed");
            }
        }

        void OnConnectionLost(BaseEvent evt)
        {
            Debug.Log("Connection lost: " + evt.Params["reason"]);
        }

        public void SendJoinRoomRequest()
        {
            UIManager.Instance.loader.SetLoadingTxt("Joining " + roomName + "...");
            UIManager.Instance.loader.SetProgress(0.75f);
            sfs.Send(new JoinRoomRequest(roomName));
        }

        public void SendExtensionRequest(string cmd, ISFSObject data)
        {
            // Commands always target the room joined most recently.
            sfs.Send(new ExtensionRequest(cmd, data, sfs.LastJoinedRoom));
        }

        public void SendLeaveRoomRequest()
        {
            sfs.Send(new LeaveRoomRequest());
        }

        public void SendLogoutRequest()
        {
            sfs.Send(new LogoutRequest());
        }

        /// <summary>
        /// Closes the connection; GameManager.Exit calls it before quitting.
        /// </summary>
        public void OnApplicationQuit()
        {
            // Disconnect is skipped when the client is not connected.
            if (sfs.IsConnected)
            {
                sfs.Disconnect();
            }
        }
    }
}
