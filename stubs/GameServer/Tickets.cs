// Stand-in for the game's server: the saved tickets and the draws of all rooms, kept in memory (one store per Server).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public class TicketBet
    {
        public string Seat, Group;
        public int Chips, Win;
    }

    public class Ticket
    {
        public int Id, RoundId, StartChips, EndChips;
        public User User;
        public string Room;
        public DateTime Time, DrawTime;
        public List<TicketBet> Bets = new List<TicketBet>();
        public bool Drawn, Claimed, Cancelled;
        public string LuckyNo = "";
        public int Win, Psv = 1;

        public int Played { get { return Bets.Sum(b => b.Chips); } }
        /// <summary>The day of the ticket's round (its draw), as days after 1970-01-01.</summary>
        public int Day { get { return Tickets.DayOf(DrawTime); } }
        public bool Unclaimed { get { return Drawn && Win > 0 && !Claimed && !Cancelled; } }
    }

    public class DrawResult
    {
        public string Room, LuckyNo;
        public int RoundId, Psv;
        public DateTime Time;
    }

    /// <summary>All state is read and changed under lock (server.Sync).</summary>
    public class Tickets
    {
        static readonly ConditionalWeakTable<Server, Tickets> stores = new ConditionalWeakTable<Server, Tickets>();

        public static Tickets Of(Server server) { return stores.GetValue(server, s => new Tickets()); }

        public readonly List<Ticket> All = new List<Ticket>();
        public readonly List<DrawResult> Draws = new List<DrawResult>();
        int nextId = 1000001;

        public Ticket Add(Ticket t)
        {
            t.Id = nextId++;
            All.Add(t);
            return t;
        }

        public Ticket Find(long id) { return All.FirstOrDefault(t => t.Id == id); }

        public IEnumerable<Ticket> OfRound(string room, int roundId) { return All.Where(t => t.Room == room && t.RoundId == roundId); }

        /// <summary>A user's tickets of a room (null = any room) whose round is on a day in [fromDay, toDay], newest first.</summary>
        public List<Ticket> OfUser(string userName, string room, int fromDay, int toDay)
        {
            return All.Where(t => string.Equals(t.User.name, userName, StringComparison.OrdinalIgnoreCase) && (room == null || t.Room == room)
                && t.Day >= fromDay && t.Day <= toDay).OrderByDescending(t => t.Id).ToList();
        }

        /// <summary>The last draws of a room, newest first.</summary>
        public List<DrawResult> LastDraws(string room, int count)
        {
            return Draws.Where(d => d.Room == room).Reverse().Take(count).ToList();
        }

        public List<DrawResult> DrawsOn(string room, int day)
        {
            return Draws.Where(d => d.Room == room && DayOf(d.Time) == day).Reverse().ToList();
        }

        public static int DayOf(DateTime time) { return (int)(time.Date - new DateTime(1970, 1, 1)).TotalDays; }

        /// <summary>Day of a client date: epoch ms of local midnight taken as UTC, so ms / 86400000. Empty or bad: today.</summary>
        public static int DayOfMs(string ms)
        {
            long v;
            if (!string.IsNullOrEmpty(ms) && long.TryParse(ms.Trim(), out v) && v >= 0) return (int)(v / 86400000L);
            return DayOf(DateTime.Now);
        }

        public static string Format(DateTime time) { return time.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture); }
    }
}
