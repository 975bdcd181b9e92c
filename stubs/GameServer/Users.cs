// Stand-in for the game's server: the players, read from users.json (changes such as a new password stay in memory).
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class User
    {
        public int id;
        public string name;
        public string password;
        public int balance;
        public List<string> games = new List<string>();   // assigned room names
        public bool autoClaim;
    }

    public static class Users
    {
        public static List<User> Load(string path)
        {
            return LitJson.JsonMapper.ToObject<List<User>>(File.ReadAllText(path));
        }
    }
}
