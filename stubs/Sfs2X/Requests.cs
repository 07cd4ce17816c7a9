// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Requests): the requests the scripts send, as plain data.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    /// <summary>
    /// Empty in this stub, unlike the real IRequest, which declares members the client calls to
    /// validate and execute a request; here the request classes only hold their constructor
    /// arguments.
    /// </summary>
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password) { UserName = userName; Password = password; }
        public string UserName { get; }
        public string Password { get; }
    }

    public class LogoutRequest : IRequest { }

    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null, bool useUDP = false)
        { Command = extCmd; Parameters = parameters; Room = room; UseUDP = useUDP; }
        public string Command { get; }
        public ISFSObject Parameters { get; }
        public Room Room { get; }
        public bool UseUDP { get; }
    }

    public class JoinRoomRequest : IRequest
    {
        public JoinRoomRequest(string roomName) { RoomName = roomName; }
        public string RoomName { get; }
    }

    public class ObjectMessageRequest : IRequest
    {
        public ObjectMessageRequest(ISFSObject obj, Room targetRoom, ICollection<User> recipients)
        { Message = obj; Room = targetRoom; Recipients = recipients; }
        public ISFSObject Message { get; }
        public Room Room { get; }
        public ICollection<User> Recipients { get; }
    }

    public class PublicMessageRequest : IRequest
    {
        public PublicMessageRequest(string message) { Message = message; }
        public string Message { get; }
    }
}
