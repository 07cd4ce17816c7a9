// Stand-in for the SmartFoxServer 2X client API (Sfs2X): the client object, linked in-process to a server stand-in.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        ILocalServer server;
        ConfigData config;

        public SmartFox() { UserManager = new UserManager(this); }

        public bool ThreadSafeMode { get; set; } = true;
        public bool IsConnected => server != null;
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public UserManager UserManager { get; }
        public string CurrentIp => server != null ? config.Host : null;
        public string HttpUploadURI { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var list)) listeners[eventType] = list = new List<EventListenerDelegate>();
            if (!list.Contains(listener)) list.Add(listener);
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            if (listeners.TryGetValue(eventType, out var list)) list.Remove(listener);
        }

        public void RemoveAllEventListeners() => listeners.Clear();

        /// <summary>
        /// Unlike the real client, which opens a socket and reports CONNECTION later, this stub
        /// links to an in-process server found by host and port and delivers the CONNECTION event
        /// at once.
        /// </summary>
        public void Connect(ConfigData cfg)
        {
            if (server != null) return;
            config = cfg;
            var found = LocalServers.Find(cfg.Host, cfg.Port);
            if (found == null)
            {
                Deliver(SFSEvent.CONNECTION, new Dictionary<string, object> {
                    { "success", false }, { "error", "Connection failed: no server answers at " + cfg.Host + ":" + cfg.Port } });
                return;
            }
            server = found;
            HttpUploadURI = found.HttpUploadURI;
            found.Connect(this, cfg);
            Deliver(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } });
        }

        public void Disconnect()
        {
            var s = server;
            if (s == null) return;
            server = null;
            s.Disconnect(this);
            Deliver(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "manual" } });
        }

        public void Send(IRequest request)
        {
            if (server != null && request != null) server.Handle(this, request);
        }

        /// <summary>
        /// The host and port are ignored: while connected the stub delivers a successful UDP_INIT
        /// with no handshake.
        /// </summary>
        public void InitUDP(string udpHost, int udpPort)
        {
            if (server != null) Deliver(SFSEvent.UDP_INIT, new Dictionary<string, object> { { "success", true } });
        }

        // Called by the server stand-in (and by this client): keeps the client's state as the event says, queues the event.
        public void Deliver(string type, Dictionary<string, object> args)
        {
            lock (queue)
            {
                switch (type)
                {
                    case SFSEvent.LOGIN: MySelf = (User)args["user"]; break;
                    case SFSEvent.ROOM_JOIN: LastJoinedRoom = (Room)args["room"]; break;
                    case SFSEvent.LOGOUT: MySelf = null; LastJoinedRoom = null; break;
                    case SFSEvent.CONNECTION_LOST: server = null; MySelf = null; LastJoinedRoom = null; break;
                }
                queue.Enqueue(new SFSEvent(type, args));
            }
            if (!ThreadSafeMode) ProcessEvents();
        }

        public void ProcessEvents()
        {
            int n;
            lock (queue) n = queue.Count;
            while (n-- > 0)
            {
                BaseEvent e; // a listener's exception goes up after the others got the event; later events wait for the next call
                lock (queue) { if (queue.Count == 0) return; e = queue.Dequeue(); }
                if (!listeners.TryGetValue(e.Type, out var list)) continue;
                System.Exception error = null;
                foreach (var l in list.ToArray())
                    if (listeners.TryGetValue(e.Type, out var now) && now.Contains(l))
                        try { l(e); } catch (System.Exception x) { error ??= x; }
                if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
