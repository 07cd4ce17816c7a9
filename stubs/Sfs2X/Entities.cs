// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Entities): users, rooms, the client's user lookup.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    // Made by the server stand-in; every client in the process sees the same instance for a user.
    public class User
    {
        protected User(int id, string name) { Id = id; Name = name; }
        public int Id { get; }
        public string Name { get; }
        public override string ToString() => "[User: " + Name + ", Id: " + Id + "]";
    }

    public class SFSUser : User
    {
        public SFSUser(int id, string name) : base(id, name) { }
    }

    public class Room
    {
        public Room(int id, string name) { Id = id; Name = name; }
        public int Id { get; }
        public string Name { get; }
        public List<User> UserList { get; } = new List<User>();
        public override string ToString() => "[Room: " + Name + ", Id: " + Id + "]";
    }

    public class UserManager
    {
        readonly SmartFox sfs;
        public UserManager(SmartFox sfs) { this.sfs = sfs; }

        public User GetUserById(int id)
        {
            if (sfs.MySelf != null && sfs.MySelf.Id == id) return sfs.MySelf;
            return sfs.LastJoinedRoom?.UserList.Find(u => u.Id == id);
        }
    }
}
