// Replacement of the SmartFoxServer 2X client library: the events SmartFox raises from ProcessEvents.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }

        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }
    }

    /// <summary>Event types and their Params keys.</summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";                 // success (bool), errorMessage (string, on failure)
        public const string CONNECTION_LOST = "connectionLost";        // reason (string: "manual" or "unknown")
        public const string LOGIN = "login";                           // user (User), data (ISFSObject)
        public const string LOGIN_ERROR = "loginError";                // errorMessage (string)
        public const string LOGOUT = "logout";                         // none
        public const string ROOM_JOIN = "roomJoin";                    // room (Room)
        public const string ROOM_JOIN_ERROR = "roomJoinError";         // errorMessage (string)
        public const string USER_EXIT_ROOM = "userExitRoom";           // user (User), room (Room)
        public const string EXTENSION_RESPONSE = "extensionResponse";  // cmd (string), params (ISFSObject)
        public const string PING_PONG = "pingPong";                    // lagValue (int, round trip in ms)

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
        {
        }
    }
}
