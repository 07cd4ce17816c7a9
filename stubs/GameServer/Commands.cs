// Stand-in for the game's server extension: the extension commands of the client scripts, answered from the server's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        readonly Dictionary<string, SortedDictionary<int, int>> seats = new Dictionary<string, SortedDictionary<int, int>>(); // ship -> seat -> user id

        void Extension(Session s, string cmd, SFSObject p)
        {
            var room = In(s.Room);
            var all = s.Room == null ? new[] { s } : room; // the room, sender included
            int sid = s.User.Id;
            string name = s.User.Name;
            switch (cmd)
            {
                // login (SFS_Login)
                case "nwLg":
                {
                    string n = p.GetUtfString("username") ?? "", pw = p.GetUtfString("password") ?? "", lc = p.GetUtfString("levelcode") ?? "";
                    Accounts.TryGetValue(n, out var a);
                    if (n.Trim().Length == 0 || a != null && a.Password != pw) { Write("nwLg refused for '" + n + "'"); Send(s, "WrgUsr", new SFSObject()); return; }
                    if (a == null) { Accounts[n] = a = new Account { Name = n, Password = pw, LevelCode = lc }; Write("account '" + n + "' made"); }
                    else if (lc.Length > 0) a.LevelCode = lc;
                    a.Gender = p.GetUtfString("gender") ?? a.Gender;
                    a.AvatarType = p.GetUtfString("avatar") ?? a.AvatarType;
                    Send(s, "GdUsr", new SFSObject());
                    return;
                }
                case "UpdBase":
                {
                    var a = Accounts.TryGetValue(p.GetUtfString("username") ?? "", out var named) ? named : s.Account;
                    if (a != null) a.Base = p.GetUtfString("base") ?? "";
                    return;
                }
                case "loDa": Send(s, "AvDa", AccountData(s.Account)); return;

                // scenes (MultiSceneControler): one room per scene
                case "CSc":
                {
                    var r = Find(p.GetUtfString("scene"));
                    if (r != null) Send(s, "CSc", O("room", r.Name, "scene", r.Name, "no_serv", 1, "parametre", ""));
                    return;
                }
                case "formal_sc":
                    if (s.FormalRoom != null) Send(s, "CSc", O("room", s.FormalRoom.Name, "scene", s.FormalRoom.Name, "no_serv", 1, "parametre", "formal_obe"));
                    else Write("formal_sc: '" + name + "' has no formal body");
                    return;

                // players already in the room, with their spells, formal bodies and shuttles (DB_PlayerSpawnController_02)
                case "ListRmPlSpObe":
                case "RmPl":
                {
                    var others = room.Where(o => o != s).ToList();
                    foreach (var o in others)
                        Send(s, "RmPl", O("USERNAME", o.User.Name, "AV_TYP", o.Account?.AvatarType ?? "", "GENDER", o.Account?.Gender ?? "", "SFS_ID", o.User.Id, "Nb_RmPl", others.Count));
                    if (cmd == "RmPl") return;
                    foreach (var o in others) SpellList(s, o);
                    foreach (var o in others.Where(o => o.Shuttle != null)) Send(s, "ShLi", O("shuttle", o.Shuttle, "sid", o.User.Id, "snme", o.User.Name));
                    foreach (var o in sessions.Values.Where(o => o != s && o.Formal != null && o.FormalRoom == s.Room)) Send(s, "oba", o.Formal);
                    return;
                }
                case "RmPlSpObe":
                case "RmDa":
                {
                    var o = sessions.Values.FirstOrDefault(x => x.User != null && x.User.Id == p.GetInt("Remid"));
                    if (o == null) return;
                    Send(s, "RmDa", O("AV_TYP", o.Account?.AvatarType ?? "", "GENDER", o.Account?.Gender ?? "", "SFS_ID", o.User.Id, "USERNAME", o.User.Name));
                    if (cmd == "RmDa") return;
                    SpellList(s, o);
                    if (o.Formal != null && o.FormalRoom == s.Room) Send(s, "oba", o.Formal);
                    return;
                }

                // relays: the sender's id added as "sid"
                case "an":
                case "tr": Send(room.Where(o => o != s), cmd, With(p, "sid", sid)); return;
                case "onSt":
                    if (p.GetInt("onOf") == 1 && s.Spells.TryGetValue(p.GetUtfString("spellCode") ?? "", out var ridden)) ridden.Linked = 1; // the owner rides it
                    Send(room, "OnSt", With(p, "sid", sid));
                    return;
                case "ChildV": Send(room, "ChildV", With(p, "sid", sid)); return;
                case "SetCost":
                {
                    var c = With(p, "sid", sid);
                    c.PutInt("no__mod_cape", p.GetInt("no_mod_cape"));
                    Send(room, "SetCost", c);
                    return;
                }
                case "Src":
                    Send(sessions.Values.Where(o => o.User != null && o.User.Id == p.GetInt("pl_s")).ToList(), "Rctr", p.Clone());
                    return;
                case "ListP":
                {
                    string option = p.GetUtfString("option") ?? "";
                    var list = (p.GetUtfString("mode") == "multi" ? sessions.Values.Where(o => o.User != null && o.Room != null) : room).ToList();
                    foreach (var o in list)
                        Send(s, "ListP", O("name_p", o.User.Name, "id_p", o.User.Id, "room", o.Room.Id, "option", option,
                            "avtype", o.Account?.AvatarType ?? "", "genre", o.Account?.Gender ?? "", "size", list.Count(x => x != s)));
                    return;
                }

                // out of body (obe)
                case "ObSa":
                {
                    s.FormalRoom = Find(p.GetUtfString("nom_sc")) ?? s.Room;
                    var f = O("sid", sid, "name", name, "room_id", s.FormalRoom?.Id ?? -1, "type", p.GetUtfString("type"), "genre", p.GetUtfString("genre"));
                    foreach (var k in PoseKeys) f.PutFloat(k, p.GetFloat(k));
                    f.PutInt("wings", p.GetInt("wings"));
                    f.PutInt("anim", p.GetInt("an"));
                    s.Formal = f;
                    Send(room.Union(In(s.FormalRoom)), "obu", f);
                    return;
                }
                case "ObSo":
                    if (s.Formal == null) return;
                    Send(room.Union(In(s.FormalRoom)), "obo", O("sid", sid, "name", name, "room_id", s.FormalRoom?.Id ?? -1));
                    s.Formal = null; s.FormalRoom = null;
                    return;
                case "formal":
                    if (s.Formal != null && s.FormalRoom == s.Room) Send(s, "formal", s.Formal);
                    return;

                // personal spells and vehicles (DB_PersonalSpells_03, seat scripts)
                case "AdTSp":
                {
                    string effect = p.GetUtfString("effect") ?? "", dest = p.GetUtfString("destinary") ?? "";
                    if (!p.GetBool("fugace")) s.Spells[effect] = new Spell { Destinary = dest };
                    Send(all, "Sp", O("effect", effect, "sid", sid, "snme", name, "linked", 0, "destinary", dest, "levelcode", s.Account?.LevelCode ?? ""));
                    return;
                }
                case "DlSp":
                {
                    string effect = p.GetUtfString("effect") ?? "";
                    s.Spells.Remove(effect);
                    Send(all, "DSp", O("effect", effect, "sid", sid, "snme", name));
                    return;
                }
                case "SpSt":
                {
                    string code = p.GetUtfString("spellCode") ?? "";
                    if (!s.Spells.TryGetValue(code, out var sp)) s.Spells[code] = sp = new Spell();
                    sp.Linked = p.GetInt("link");
                    sp.Anim = p.GetInt("anim");
                    for (int i = 0; i < 7; i++) sp.Pose[i] = p.GetFloat(PoseKeys[i]);
                    return;
                }
                case "SpVPl": SpellList(s, s); return;

                // great vessels and their seats (DB_FlyShipCentralCommand, VesselController, DB_VesselSeatsManagement_02)
                case "AdVessel": Send(all, "AdVessel", O("idvessel", p.GetUtfString("idvessel"))); return;
                case "DlVessel":
                {
                    string id = p.GetUtfString("idvessel") ?? "";
                    vessels.Remove(id); seats.Remove(id);
                    Send(all, "DlVessel", O("idvessel", id));
                    return;
                }
                case "LaPo":
                {
                    string id = p.GetUtfString("shipID") ?? "";
                    if (!vessels.TryGetValue(id, out var v))
                    {
                        vessels[id] = v = new Vessel { Id = id, Room = s.Room, Seats = p.GetInt("nb_seats"), Pose = Pose(p) };
                        v.Initial = (float[])v.Pose.Clone();
                    }
                    Send(s, "VesPo", PoseObject("vesselId", v, true));
                    return;
                }
                case "VePo":
                    if (vessels.TryGetValue(p.GetUtfString("shipID") ?? "", out var moved)) moved.Pose = Pose(p);
                    return;
                case "UpRoomV":
                    if (vessels.TryGetValue(p.GetUtfString("shipID") ?? "", out var carried)) carried.Room = s.Room;
                    return;
                case "GtVsslSc":
                    foreach (var v in vessels.Values.Where(v => v.Room == s.Room)) Send(s, "VsslSc", PoseObject("vesselId", v, false));
                    return;
                case "ListV":
                    foreach (var v in vessels.Values) Send(s, "ListV", O("vesselId", v.Id));
                    return;
                case "InitV":
                    if (!vessels.TryGetValue(p.GetUtfString("shipID") ?? "", out var reset)) return;
                    reset.Pose = (float[])reset.Initial.Clone();
                    Send(In(reset.Room).Union(new[] { s }), "InitV", PoseObject("shipID", reset, true));
                    return;
                case "AdStA":
                case "AdSt":
                {
                    string ship = p.GetUtfString("shipID") ?? "";
                    if (!seats.TryGetValue(ship, out var taken)) seats[ship] = taken = new SortedDictionary<int, int>();
                    int seat;
                    if (cmd == "AdSt") int.TryParse(p.GetUtfString("choosenSeat"), out seat);
                    else
                    {
                        int count = vessels.TryGetValue(ship, out var v) ? v.Seats : 0;
                        seat = Enumerable.Range(0, count).Where(i => i > 0 || p.GetBool("droits_u")).Where(i => !taken.ContainsKey(i)).DefaultIfEmpty(-1).First();
                        if (seat < 0) { Write("AdStA: no free seat on " + ship); return; }
                    }
                    foreach (var k in taken.Where(kv => kv.Value == sid).Select(kv => kv.Key).ToList()) taken.Remove(k);
                    taken[seat] = sid;
                    Send(all, "UpSt", O("seat", cmd == "AdSt" ? p.GetUtfString("choosenSeat") : seat.ToString("00"), "sid", sid, "auto", cmd == "AdStA", "shipID", ship));
                    return;
                }
                case "DlSt":
                {
                    string ship = p.GetUtfString("shipID") ?? "", seat = p.GetUtfString("choosenSeat") ?? "";
                    if (seats.TryGetValue(ship, out var taken) && int.TryParse(seat, out var n) && taken.TryGetValue(n, out var who) && who == sid) taken.Remove(n);
                    Send(all, "DlSt", O("sid", sid, "seat", seat, "shipID", ship));
                    return;
                }
                case "GtSt":
                {
                    string ship = p.GetUtfString("shipID") ?? "";
                    if (seats.TryGetValue(ship, out var taken))
                        foreach (var kv in taken) Send(s, "StLi", O("user_id", kv.Value.ToString(), "seat", kv.Key.ToString("00"), "shipID", ship));
                    return;
                }

                // shuttles (DB_TakeAShuttle)
                case "AdSh":
                case "DlSh":
                    s.Shuttle = cmd == "AdSh" ? p.GetUtfString("shuttle") : null;
                    Send(room, cmd == "AdSh" ? "Sh" : "DSh", O("shuttle", p.GetUtfString("shuttle"), "sid", sid, "snme", name));
                    return;

                // removables of the room (DB_Removables)
                case "SupR":
                case "InsR":
                case "GtEl":
                {
                    if (s.Room == null) return;
                    if (!removed.TryGetValue(s.Room, out var set)) removed[s.Room] = set = new HashSet<string>();
                    string remov = p.GetUtfString("remov") ?? "";
                    if (cmd == "GtEl") foreach (var r in set) Send(s, "ElLi", O("remov", r));
                    else if (cmd == "SupR") { set.Add(remov); Send(room, "Supp", O("remov", remov)); }
                    else if (remov == "00") { set.Clear(); Send(room, "All1", new SFSObject()); }
                    else { set.Remove(remov); Send(room, "ReIn", O("remov", remov)); }
                    return;
                }

                // AI panels (IAController, IAMessageController): no AI here, the answers are made from what was sent
                case "IARqst":
                    Send(s, "IAResp", O("reponse", "Server stand-in, no AI: you asked \"" + p.GetUtfString("question") + "\" (" + p.GetInt("nb_rep") + " answers wanted)."));
                    return;
                case "IAMessage":
                {
                    DailyTexts.TryGetValue(p.GetUtfString("langue") ?? "", out var texts);
                    Send(s, "IAMessage", O("message", texts == null ? "" : texts[DateTime.Today.DayOfYear % texts.Length]));
                    return;
                }

                case "WGL": return; // keep-alive
                default: Write("unknown extension command '" + cmd + "' from '" + name + "': " + p); return;
            }
        }

        // The daily message (IAMessage "AmiDeChaqueJour") by language, one text a day in turn.
        static readonly Dictionary<string, string[]> DailyTexts = new Dictionary<string, string[]>
        {
            ["Français"] = new[] { "Bonjour ! Prenez le temps de visiter le jardin aujourd'hui.", "Bonjour ! Un ami vous attend au temple." },
            ["English"] = new[] { "Hello! Take the time to visit the garden today.", "Hello! A friend is waiting for you at the temple." }
        };

        // One SpLi per kept spell of `owner`, sent to `to` (keys as the client reads them: linked, X..W, last_rb_anim).
        void SpellList(Session to, Session owner)
        {
            foreach (var kv in owner.Spells)
            {
                var sp = kv.Value;
                string dest = sp.Destinary == "z" || int.TryParse(sp.Destinary, out _) ? sp.Destinary : sp.Destinary == "" ? owner.User.Id.ToString() : "z";
                var o = O("effect", kv.Key, "sid", owner.User.Id, "snme", owner.User.Name, "linked", sp.Linked, "destinary", dest,
                    "levelcode", owner.Account?.LevelCode ?? "", "last_rb_anim", sp.Anim);
                for (int i = 0; i < 7; i++) o.PutFloat(PoseKeys[i].ToUpperInvariant(), sp.Pose[i]);
                Send(to, "SpLi", o);
            }
        }

        static float[] Pose(SFSObject p) => PoseKeys.Select(p.GetFloat).ToArray();

        static SFSObject PoseObject(string idKey, Vessel v, bool withRoom)
        {
            var o = O(idKey, v.Id);
            for (int i = 0; i < 7; i++) o.PutFloat(PoseKeys[i], v.Pose[i]);
            if (withRoom) o.PutInt("ROOM", v.Room?.Id ?? -1);
            return o;
        }

        static SFSObject With(SFSObject p, string key, int value)
        {
            var c = p.Clone();
            c.PutInt(key, value);
            return c;
        }
    }
}
