// Replacement of the SmartFoxServer 2X client library: the requests SmartFox.Send takes.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
    /// <summary>
    /// Empty here, while the real IRequest declares members such as Validate and Execute; in this
    /// stub a request only builds its wire message through IWireRequest.
    /// </summary>
    public interface IRequest
    {
    }

    /// <summary>How a request becomes a message on the wire (see Sfs2X.Util.Frames).</summary>
    internal interface IWireRequest
    {
        SFSObject ToMessage();
    }

    public class LoginRequest : IRequest, IWireRequest
    {
        readonly string userName, password, zoneName;

        public LoginRequest(string userName, string password, string zoneName)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
        }

        SFSObject IWireRequest.ToMessage()
        {
            var p = new SFSObject();
            p.PutUtfString("user", userName);
            p.PutUtfString("password", password);
            p.PutUtfString("zone", zoneName);
            return Frames.Message("login", p);
        }
    }

    public class LogoutRequest : IRequest, IWireRequest
    {
        SFSObject IWireRequest.ToMessage()
        {
            return Frames.Message("logout", null);
        }
    }

    public class JoinRoomRequest : IRequest, IWireRequest
    {
        readonly string roomName;

        public JoinRoomRequest(string roomName)
        {
            this.roomName = roomName;
        }

        SFSObject IWireRequest.ToMessage()
        {
            var p = new SFSObject();
            p.PutUtfString("room", roomName);
            return Frames.Message("join", p);
        }
    }

    /// <summary>A command for the server's extension; room null means the zone.</summary>
    public class ExtensionRequest : IRequest, IWireRequest
    {
        readonly string cmd;
        readonly ISFSObject parameters;
        readonly Room room;

        /// <summary>
        /// The real class also has an overload with a useUDP flag, which this stub leaves out.
        /// </summary>
        public ExtensionRequest(string cmd, ISFSObject parameters, Room room = null)
        {
            this.cmd = cmd;
            this.parameters = parameters;
            this.room = room;
        }

        SFSObject IWireRequest.ToMessage()
        {
            var p = new SFSObject();
            p.PutUtfString("cmd", cmd);
            p.PutSFSObject("params", parameters ?? new SFSObject());
            p.PutInt("room", room == null ? -1 : room.Id);
            return Frames.Message("ext", p);
        }
    }
}
