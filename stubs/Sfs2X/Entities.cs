// Replacement of the SmartFoxServer 2X client library: the user and room entities and the user manager.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    public class User
    {
        public int Id { get; private set; }
        public string Name { get; private set; }

        public User(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    public class Room
    {
        public int Id { get; private set; }
        public string Name { get; private set; }

        public Room(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>The users this client has heard of (itself after login, and users seen leaving rooms).</summary>
    public class UserManager
    {
        readonly Dictionary<int, User> users = new Dictionary<int, User>();

        public User GetUserById(int id)
        {
            lock (users)
            {
                User user;
                return users.TryGetValue(id, out user) ? user : null;
            }
        }

        internal User Add(int id, string name)
        {
            lock (users)
            {
                User user;
                if (!users.TryGetValue(id, out user) || user.Name != name)
                {
                    user = new User(id, name);
                    users[id] = user;
                }
                return user;
            }
        }

        internal void Clear()
        {
            lock (users)
            {
                users.Clear();
            }
        }
    }
}
