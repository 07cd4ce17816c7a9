// Stand-in for the game's SmartFoxServer 2X server (zone, rooms, users, accounts, extension commands), reached in-process through Sfs2X.Core.LocalServers.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace GameServer
{
    public class Account
    {
        public string Name, Password, Gender = "", AvatarType = "", LevelCode = "", Base = "";
    }

    class Session
    {
        public SmartFox Client;
        public ConfigData Config;
        public SFSUser User;
        public Account Account;
        public Room Room;
        public SFSObject Formal;   // formal body left behind while out of body (ObSa), with its room
        public Room FormalRoom;
        public string Shuttle;     // the parked shuttle taken (AdSh), shown to those who arrive
        public Dictionary<string, Spell> Spells = new Dictionary<string, Spell>();
    }

    class Spell { public string Destinary = ""; public int Linked, Anim; public float[] Pose = new float[7]; }

    class Vessel
    {
        public string Id;
        public Room Room;
        public int Seats;
        public float[] Pose, Initial;
    }

    public partial class Server : ILocalServer
    {
        public const string TemporaryPassword = "temporary_user";
        static readonly string[] PoseKeys = { "x", "y", "z", "t", "u", "v", "w" };

        readonly object sync = new object();
        readonly Dictionary<SmartFox, Session> sessions = new Dictionary<SmartFox, Session>();
        readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        readonly Dictionary<string, Vessel> vessels = new Dictionary<string, Vessel>();
        readonly Dictionary<Room, HashSet<string>> removed = new Dictionary<Room, HashSet<string>>();
        int lastUserId, lastRoomId;

        public Server(string host = "127.0.0.1", int port = 9933, int httpPort = 8080, string folder = null)
        {
            Host = host; Port = port; HttpPort = httpPort;
            Folder = folder ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GameServer_" + port);
        }

        public string Host { get; }
        public int Port { get; }
        public int HttpPort { get; }
        public string Folder { get; }
        public string Zone { get; set; } = "Prepa_Monoscene_III";
        public bool Running { get; private set; }
        public Dictionary<string, Account> Accounts { get; } = new Dictionary<string, Account>();
        public List<string> Log { get; } = new List<string>();
        public string HttpUploadURI => "http://" + Host + ":" + HttpPort + "/upload";

        public IList<User> Users { get { lock (sync) return sessions.Values.Where(s => s.User != null).Select(s => (User)s.User).ToList(); } }
        public IList<Room> Rooms { get { lock (sync) return rooms.Values.ToList(); } }

        public Account AddAccount(string name, string password, string gender = "M", string avatarType = "B", string levelCode = "")
        {
            lock (sync) return Accounts[name] = new Account { Name = name, Password = password, Gender = gender, AvatarType = avatarType, LevelCode = levelCode };
        }

        public void Start()
        {
            if (Running) return;
            if (HttpPort > 0) StartHttp();
            try { LocalServers.Register(Host, Port, this); } catch { StopHttp(); throw; }
            Running = true;
            Write("started on " + Host + ":" + Port + (HttpPort > 0 ? ", http " + HttpPort : ""));
        }

        public void Stop()
        {
            if (!Running) return;
            LocalServers.Unregister(Host, Port, this);
            Running = false;
            Cut(null);
            StopHttp();
            Write("stopped");
        }

        // Cuts the connection of one user (by name, spaces around it not counted) or of everybody (null): CONNECTION_LOST on the client.
        public void Cut(string userName)
        {
            lock (sync)
                foreach (var s in sessions.Values.ToList())
                    if (userName == null || s.User != null && s.User.Name.Trim() == userName.Trim())
                    {
                        Remove(s);
                        s.Client.Deliver(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "unknown" } });
                    }
        }

        public void Connect(SmartFox client, ConfigData config)
        {
            lock (sync) sessions[client] = new Session { Client = client, Config = config };
            Write("client connected, zone " + config.Zone);
        }

        public void Disconnect(SmartFox client)
        {
            lock (sync) if (sessions.TryGetValue(client, out var s)) Remove(s);
        }

        public void Handle(SmartFox client, IRequest request)
        {
            lock (sync)
            {
                if (!sessions.TryGetValue(client, out var s)) return;
                if (request is LoginRequest login) { Login(s, login); return; }
                if (s.User == null) { Write("request before login ignored: " + request.GetType().Name); return; }
                switch (request)
                {
                    case LogoutRequest _: Logout(s); break;
                    case JoinRoomRequest j: Join(s, j.RoomName); break;
                    case PublicMessageRequest pm:
                        if (s.Room != null)
                            foreach (var o in In(s.Room))
                                o.Client.Deliver(SFSEvent.PUBLIC_MESSAGE, Args("sender", s.User, "message", pm.Message, "room", s.Room));
                        break;
                    case ObjectMessageRequest om:
                        var to = om.Recipients != null && om.Recipients.Count > 0
                            ? sessions.Values.Where(o => o.User != null && om.Recipients.Any(u => u != null && u.Id == o.User.Id))
                            : In(om.Room != null ? Find(om.Room.Name) : s.Room).Where(o => o != s);
                        foreach (var o in to.ToList())
                            o.Client.Deliver(SFSEvent.OBJECT_MESSAGE, Args("message", om.Message, "sender", s.User, "room", s.Room));
                        break;
                    case ExtensionRequest ext:
                        Extension(s, ext.Command, ext.Parameters as SFSObject ?? new SFSObject());
                        break;
                }
            }
        }

        void Login(Session s, LoginRequest r)
        {
            string name = r.UserName ?? "", error = null;
            Account a = null;
            if (s.User != null) error = "Already logged in as " + s.User.Name;
            else if (Zone != null && s.Config.Zone != Zone) error = "Zone " + s.Config.Zone + " does not exist";
            else if (r.Password != TemporaryPassword && (!Accounts.TryGetValue(name, out a) || a.Password != r.Password))
                error = "There is nobody with the name '" + name + "' and this password";
            else if (name.Trim().Length == 0) error = "Empty user name";
            else if (sessions.Values.Any(o => o.User != null && o.User.Name == name)) error = "User '" + name + "' is already logged in";
            if (error != null)
            {
                Write("login refused: " + error);
                s.Client.Deliver(SFSEvent.LOGIN_ERROR, Args("errorMessage", error));
                return;
            }
            s.User = new SFSUser(++lastUserId, name);
            s.Account = a;
            Write("login '" + name + "' id " + s.User.Id + (a == null ? " (temporary)" : ""));
            s.Client.Deliver(SFSEvent.LOGIN, Args("user", s.User, "zone", Zone, "data", AccountData(a)));
        }

        static SFSObject AccountData(Account a) =>
            O("GENDER", a?.Gender ?? "", "AV_TYP", a?.AvatarType ?? "", "LEVELCODE", a?.LevelCode ?? "");

        void Logout(Session s)
        {
            Write("logout '" + s.User.Name + "'");
            Forget(s);
            s.Client.Deliver(SFSEvent.LOGOUT, Args("zoneName", Zone));
        }

        void Remove(Session s)
        {
            if (s.User != null) Forget(s);
            sessions.Remove(s.Client);
        }

        // The user leaves its room and the game: others stop showing it, its formal body, spells and seats.
        void Forget(Session s)
        {
            Leave(s, false);
            if (s.Formal != null) Send(In(s.FormalRoom), "usrleave", O("sid", s.User.Id));
            foreach (var taken in seats.Values)
                foreach (var seat in taken.Where(kv => kv.Value == s.User.Id).Select(kv => kv.Key).ToList()) taken.Remove(seat);
            s.Formal = null; s.FormalRoom = null; s.Shuttle = null; s.Spells.Clear();
            s.User = null; s.Account = null;
        }

        Room Find(string name)
        {
            if (name == null) return null;
            if (!rooms.TryGetValue(name, out var r)) { rooms[name] = r = new Room(++lastRoomId, name); Write("room '" + name + "' made, id " + r.Id); }
            return r;
        }

        void Join(Session s, string name)
        {
            // Find makes a room for any name not seen before, so a join here never fails, where
            // SmartFoxServer 2X answers a join to a room that doesn't exist with ROOM_JOIN_ERROR.
            var r = Find(name);
            if (r == null || s.Room == r) return;
            Leave(s, true);
            r.UserList.Add(s.User);
            s.Room = r;
            Write("'" + s.User.Name + "' joins room '" + name + "'");
            s.Client.Deliver(SFSEvent.ROOM_JOIN, Args("room", r));
            foreach (var o in In(r).Where(o => o != s))
                o.Client.Deliver(SFSEvent.USER_ENTER_ROOM, Args("user", s.User, "room", r));
        }

        void Leave(Session s, bool tellSelf)
        {
            var r = s.Room;
            if (r == null) return;
            foreach (var o in In(r).Where(o => tellSelf || o != s))
                o.Client.Deliver(SFSEvent.USER_EXIT_ROOM, Args("user", s.User, "room", r));
            r.UserList.Remove(s.User);
            s.Room = null;
        }

        IEnumerable<Session> In(Room r) =>
            r == null ? Enumerable.Empty<Session>() : sessions.Values.Where(o => o.User != null && o.Room == r).ToList();

        void Send(Session s, string cmd, SFSObject p) =>
            s.Client.Deliver(SFSEvent.EXTENSION_RESPONSE, Args("cmd", cmd, "params", p, "sourceRoom", s.Room?.Id ?? -1));

        void Send(IEnumerable<Session> to, string cmd, SFSObject p)
        {
            foreach (var o in to) Send(o, cmd, p);
        }

        void Write(string line)
        {
            lock (Log) Log.Add(line);
            Console.WriteLine("[GameServer] " + line);
        }

        static Dictionary<string, object> Args(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        // An SFSObject from key/value pairs, each put with its own type (string, int, float, bool).
        public static SFSObject O(params object[] kv)
        {
            var o = new SFSObject();
            for (int i = 0; i < kv.Length; i += 2)
            {
                var k = (string)kv[i];
                switch (kv[i + 1])
                {
                    case int n: o.PutInt(k, n); break;
                    case float f: o.PutFloat(k, f); break;
                    case bool b: o.PutBool(k, b); break;
                    case var v: o.PutUtfString(k, v as string ?? ""); break;
                }
            }
            return o;
        }
    }
}
