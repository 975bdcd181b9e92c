/*
 * Owns the app's single SmartFox client. Login builds a new client when there is no live
 * connection. From there the path runs through OnConnection, SendLogin and OnLogin; OnLogin fills
 * GameController and opens the lobby. Afterwards, JoinRoom leads to OnRoomJoin, which switches to
 * that room's game. Extension replies reach the game through onExtensionResponse. sfs is set to
 * null when a connect fails, the connection is lost or the app quits, and the send methods do
 * nothing while it is null.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Aptitude
{
    /// <summary>
    /// The connection to the game server: connects and logs in with GameSettings and the login
    /// fields, joins game rooms, sends extension requests and raises the server's replies and the
    /// lag on the main thread.
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        private static SFSConnect sfsConnect;
        private SmartFox sfs;
        /// <summary>
        /// Kept from Login until the asynchronous connect ends, because SendLogin reads them then.
        /// The name also becomes GameController's user name.
        /// </summary>
        private string userName, password;

        /// <summary>
        /// Subscribers get each extension reply's command name and parameters. With no subscriber,
        /// the reply is dropped.
        /// </summary>
        public event Action<string, ISFSObject> onExtensionResponse;
        /// <summary>
        /// Carries the lag value of each PING_PONG event. These events only start after OnLogin
        /// turns the lag monitor on.
        /// </summary>
        public event Action<int> onPingPong;

        // The lobby buttons are named after the rooms; each room runs one game type.
        private static readonly Dictionary<string, UIManager.GameType> roomGames = new Dictionary<string, UIManager.GameType>
        {
            { "TC1", UIManager.GameType.JEETO },
            { "DC1", UIManager.GameType.DOUBLE_CHANCE_P },
            { "STW1", UIManager.GameType.GameS2W_P },
            { "STW2", UIManager.GameType.GameS2W2_P },
            { "JJ1", UIManager.GameType.GameJJ },
            { "RT1", UIManager.GameType.RT1 },
            { "AB1", UIManager.GameType.AB1 },
            { "SC1", UIManager.GameType.SC1 },
            { "FC1", UIManager.GameType.FC1 },
            { "LC12_1", UIManager.GameType.LC12_1 },
        };

        /// <summary>
        /// Searches the scene until a component is found, then keeps returning the cached one.
        /// </summary>
        public static SFSConnect Instance
        {
            get
            {
                if (sfsConnect == null)
                {
                    sfsConnect = FindObjectOfType<SFSConnect>();
                }
                return sfsConnect;
            }
        }

        void Update()
        {
            // The client queues its events, and this call dispatches them once per frame. That is
            // how every handler below runs on Unity's main thread.
            if (sfs != null)
            {
                sfs.ProcessEvents();
            }
        }

        /// <summary>
        /// Logs in, connecting first when there is no connection.
        /// </summary>
        public void Login(string name, string pass)
        {
            userName = name;
            password = pass;
            // An open connection, such as one kept after a logout, is reused, so only the login
            // request is sent.
            if (sfs != null && sfs.IsConnected)
            {
                SendLogin();
                return;
            }
            GameSettings settings = GameSettings.Instance;
            // A fresh client is made each time. All handlers are attached before Connect, so the
            // CONNECTION event cannot fire unheard.
            sfs = new SmartFox();
            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            // SendLogin picks the zone from the same useTestServer flag, so the host and zone come
            // from one set.
            if (settings.useTestServer)
            {
                sfs.Connect(settings.testHost, settings.testPort);
            }
            else
            {
                sfs.Connect(settings.host, settings.port);
            }
        }

        void SendLogin()
        {
            GameSettings settings = GameSettings.Instance;
            sfs.Send(new LoginRequest(userName, password, settings.useTestServer ? settings.testZone : settings.zone));
        }

        void OnConnection(BaseEvent evt)
        {
            if ((bool)evt.Params["success"])
            {
                SendLogin();
            }
            else
            {
                // Dropping the client makes the next Login build a new one and turns the send
                // methods into no-ops.
                sfs = null;
                ShowLoginError("Error Connecting to server");
            }
        }

        void OnConnectionLost(BaseEvent evt)
        {
            Debug.Log("Connection lost: " + evt.Params["reason"]);
            // Cleared first, so any send from here on does nothing and the next Login reconnects.
            sfs = null;
            UIManager uiMgr = UIManager.Instance;
            // The game stops listening before its scene is unloaded. The teardown only runs when a
            // game is loaded.
            GameController.Instance.RemoveListener();
            if (uiMgr.game != null)
            {
                uiMgr.ClearGame();
                uiMgr.StopGame();
                uiMgr.UnloadGameScene(uiMgr.game.name);
            }
            uiMgr.EnableHeader(false);
            uiMgr.ResetLoginAndLobby(true);
            uiMgr.frontPanel.SetActive(true);
            // The retry panel and an alert with its OK button enabled sit over the front panel
            // until the player logs in again.
            uiMgr.retryConPanel.SetActive(true);
            uiMgr.alertDialog.GetComponent<AlertDialog>().SetText(Constants.CONNECTION_ERROR);
            uiMgr.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
            uiMgr.alertDialog.SetActive(true);
        }

        void OnLogin(BaseEvent evt)
        {
            ISFSObject data = (ISFSObject)evt.Params["data"];
            GameController controller = GameController.Instance;
            controller.userName = userName;
            // The login reply carries the balance and a "games" array of assigned game names.
            controller.balance = data.GetInt("balance");
            controller.lagProcessed = false;
            // Cleared first, so logging in again does not add the games a second time.
            controller.assignedGames.Clear();
            ISFSArray games = data.GetSFSArray("games");
            for (int i = 0; i < games.Count; i++)
            {
                controller.assignedGames.Add(games.GetUtfString(i));
            }
            // Starts the periodic PING_PONG events that OnPingPong forwards.
            sfs.EnableLagMonitor(true);

            UIManager uiMgr = UIManager.Instance;
            uiMgr.SaveUser();
            uiMgr.login.GetComponent<Login>().StopLoaderAnim();
            uiMgr.retryConPanel.SetActive(false);
            uiMgr.header.UpdateUserName(userName);
            uiMgr.UpdateBalance(controller.balance);
            uiMgr.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        void OnLoginError(BaseEvent evt)
        {
            ShowLoginError((string)evt.Params["errorMessage"]);
        }

        void ShowLoginError(string message)
        {
            // Shared by a failed connect and a refused login. Stopping the loader gives the form
            // back to the player.
            UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
            UIManager.Instance.ShowAlertDialog(message);
        }

        void OnLogout(BaseEvent evt)
        {
            // The client is kept here, unlike after a lost connection, so the next Login only
            // sends a login request over the same connection.
            UIManager uiMgr = UIManager.Instance;
            uiMgr.EnableHeader(false);
            uiMgr.ResetLoginAndLobby(true);
            uiMgr.frontPanel.SetActive(true);
        }

        void OnRoomJoin(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];
            UIManager.GameType gameType;
            // A room not named in roomGames is left joined with no view switch. For example,
            // joining "AB1" switches to GameType.AB1 and passes the room id as text.
            if (roomGames.TryGetValue(room.Name, out gameType))
            {
                UIManager.Instance.SwitchGame(gameType, room.Id.ToString());
            }
        }

        void OnRoomJoinError(BaseEvent evt)
        {
            UIManager.Instance.ShowAlertDialog((string)evt.Params["errorMessage"]);
        }

        /// <summary>
        /// The server took the player out of the game room (close_game): back to the lobby.
        /// </summary>
        void OnUserExitRoom(BaseEvent evt)
        {
            UIManager uiMgr = UIManager.Instance;
            Room room = (Room)evt.Params["room"];
            // The room must be listed in roomGames, because the indexer finds the scene to unload.
            // The game listener comes off before the scene goes.
            GameController.Instance.RemoveListener();
            uiMgr.ClearGame();
            uiMgr.UnloadGameScene(SceneName(roomGames[room.Name]));
            uiMgr.frontPanel.SetActive(true);
            uiMgr.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
        }

        static string SceneName(UIManager.GameType gameType)
        {
            // The default branch covers LC12_1 and any other type. For example, SC1 gives
            // "Game16C".
            switch (gameType)
            {
                case UIManager.GameType.JEETO: return "Game90";
                case UIManager.GameType.DOUBLE_CHANCE_P: return "GameDC";
                case UIManager.GameType.GameS2W_P: return "GameS2WPrint";
                case UIManager.GameType.GameS2W2_P: return "GameS2W2Print";
                case UIManager.GameType.GameJJ: return "GameJJ_PS";
                case UIManager.GameType.RT1: return "GameR";
                case UIManager.GameType.AB1: return "GameAB";
                case UIManager.GameType.SC1: return "Game16C";
                case UIManager.GameType.FC1: return "Game52C";
                default: return "GameLC12";
            }
        }

        void OnExtensionResponse(BaseEvent evt)
        {
            if (onExtensionResponse != null)
            {
                onExtensionResponse((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"]);
            }
        }

        void OnPingPong(BaseEvent evt)
        {
            if (onPingPong != null)
            {
                onPingPong((int)evt.Params["lagValue"]);
            }
        }

        public void SendExtensionRequest(string cmd, ISFSObject data)
        {
            if (sfs != null)
            {
                // The request is addressed to the last joined room, so it goes to that room's
                // extension. With no client, it is dropped silently.
                sfs.Send(new ExtensionRequest(cmd, data, sfs.LastJoinedRoom));
            }
        }

        public void JoinRoom(string roomName)
        {
            if (sfs != null)
            {
                sfs.Send(new JoinRoomRequest(roomName));
            }
        }

        public void SendLogoutRequest()
        {
            if (sfs != null)
            {
                sfs.Send(new LogoutRequest());
            }
        }

        public User GetUserById(int id)
        {
            return sfs == null ? null : sfs.UserManager.GetUserById(id);
        }

        public void OnApplicationQuit()
        {
            if (sfs != null)
            {
                // Listeners come off before Disconnect, so its connection-lost event cannot run
                // OnConnectionLost and rebuild the login UI while the app quits.
                sfs.RemoveAllEventListeners();
                sfs.Disconnect();
                sfs = null;
            }
        }
    }
}
