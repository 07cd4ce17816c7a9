// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Core): events, listeners, and the in-process link to server stand-ins.
using System;
using System.Collections.Generic;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args) { Type = type; Params = args ?? new Dictionary<string, object>(); }
        public string Type { get; }
        public Dictionary<string, object> Params { get; }
    }

    public class SFSEvent : BaseEvent
    {
        /// <summary>
        /// Only a subset of the real SFSEvent's type constants is defined in this stub.
        /// </summary>
        public const string CONNECTION = "connection", CONNECTION_LOST = "connectionLost", LOGIN = "login",
            LOGIN_ERROR = "loginError", LOGOUT = "logout", UDP_INIT = "udpInit", EXTENSION_RESPONSE = "extensionResponse",
            ROOM_JOIN = "roomJoin", USER_ENTER_ROOM = "userEnterRoom", USER_EXIT_ROOM = "userExitRoom",
            OBJECT_MESSAGE = "objectMessage", PUBLIC_MESSAGE = "publicMessage";

        public SFSEvent(string type, Dictionary<string, object> args) : base(type, args) { }
    }

    // A server stand-in in the same process; it answers by calling client.Deliver(...).
    public interface ILocalServer
    {
        string HttpUploadURI { get; }
        void Connect(SmartFox client, ConfigData config);
        void Handle(SmartFox client, IRequest request);
        void Disconnect(SmartFox client);
    }

    public static class LocalServers
    {
        static readonly Dictionary<string, ILocalServer> servers = new Dictionary<string, ILocalServer>();

        static string Key(string host, int port) => (host == "localhost" ? "127.0.0.1" : host) + ":" + port;

        public static void Register(string host, int port, ILocalServer server)
        {
            lock (servers)
            {
                if (servers.TryGetValue(Key(host, port), out var s) && s != server)
                    throw new InvalidOperationException("A server is already registered at " + Key(host, port));
                servers[Key(host, port)] = server;
            }
        }

        public static void Unregister(string host, int port, ILocalServer server)
        {
            lock (servers) if (servers.TryGetValue(Key(host, port), out var s) && s == server) servers.Remove(Key(host, port));
        }

        public static ILocalServer Find(string host, int port)
        {
            lock (servers) return host != null && servers.TryGetValue(Key(host, port), out var s) ? s : null;
        }
    }
}
