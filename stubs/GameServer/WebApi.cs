// Stand-in for the game's server: the web API endpoints for tickets, results and the sales report, as JSON written by hand so number forms are exact.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// Number forms follow the client's casts: a value read with (double) is written with a '.', one
    /// read with (int) without. Strings are never null.
    /// Paging of the terminal ticket lists: a page is the 200 entries from the query's offset on.
    /// </summary>
    public static class WebApi
    {
        const int PageSize = 200;

        public static string Handle(Server server, string path, NameValueCollection query)
        {
            if (query == null) query = new NameValueCollection();
            lock (server.Sync)
            {
                switch ((path ?? "").ToLowerInvariant())
                {
                    case "/api/printergameresult.php": return TicketList(server, query, false, true, false);
                    case "/terminal/api/printergameresult.php": return TicketList(server, query, false, false, true);
                    case "/terminal/api/unclaimedlist.php": return TicketList(server, query, true, true, true);
                    case "/terminal/api/listtodaygames.php": return Results(server, query);
                    case "/api/playergames.php": return Report(server, query);
                    default: return null;
                }
            }
        }

        /// <summary>Room of a web game code: STW12 is the LC12_1 room; others are the room names (HR1 has no room, so no data).</summary>
        static string Room(string game) { return game == "STW12" ? "LC12_1" : game ?? ""; }

        static void Days(NameValueCollection q, out int from, out int to)
        {
            from = Tickets.DayOfMs(q["fromDate"]);
            to = Tickets.DayOfMs(q["toDate"]);
            if (to < from) { int x = from; from = to; to = x; }
        }

        /// <summary>The page that the query's offset asks for.</summary>
        static List<T> Page<T>(List<T> list, NameValueCollection q)
        {
            int offset;
            int.TryParse(q["offset"], out offset);
            return list.Skip(Math.Max(0, offset)).Take(PageSize).ToList();
        }

        /// <summary>
        /// The user's tickets of the game whose round falls on a day from fromDate to toDate, newest
        /// first. unclaimedOnly keeps drawn, winning, unclaimed, uncancelled tickets. prize is the
        /// bet's win (power spin included) as a double or an int.
        /// </summary>
        static string TicketList(Server server, NameValueCollection q, bool unclaimedOnly, bool prizeDouble, bool paged)
        {
            int from, to;
            Days(q, out from, out to);
            List<Ticket> list = Tickets.Of(server).OfUser(q["username"] ?? "", Room(q["game"]), from, to);
            if (unclaimedOnly) list = list.Where(t => t.Unclaimed).ToList();
            int total = list.Count;
            if (paged) list = Page(list, q);
            double percent = server.Settings.commissionPercent;
            var items = new List<string>();
            foreach (Ticket t in list)
            {
                var bets = new List<string>();
                var groupBets = new List<string>();
                foreach (TicketBet b in t.Bets)
                {
                    string prize = prizeDouble ? D(b.Win) : I(b.Win);
                    if (Rules.GroupRoom(t.Room) || b.Group != "" || b.Seat.Contains(","))
                        groupBets.Add(Obj(P("group", Q(b.Group)), P("seatNo", Q(b.Seat)), P("chips", I(b.Chips)), P("prize", prize)));
                    else
                        bets.Add(Obj(P("seatNo", Q(b.Seat)), P("chips", I(b.Chips)), P("prize", prize)));
                }
                items.Add(Obj(P("ticketId", I(t.Id)), P("playedChips", I(t.Played)), P("winChips", I(t.Win)), P("claimed", B(t.Claimed)),
                    P("gameId", I(t.RoundId)), P("stokezPoints", D(t.Cancelled ? 0 : t.Played * percent / 100)), P("luckyNo", Q(t.LuckyNo)),
                    P("bonusSpinVal", I(t.Psv)), P("spinTime", Q(Tickets.Format(t.DrawTime))), P("ticketTime", Q(Tickets.Format(t.Time))),
                    P("cancelled", B(t.Cancelled)), P("bonusSpin", B(t.Psv > 1)), P("startChips", I(t.StartChips)), P("endChips", I(t.EndChips)),
                    P("bets", "[" + string.Join(",", bets) + "]"), P("groupBets", "[" + string.Join(",", groupBets) + "]")));
            }
            return Obj(P("totalCount", I(total)), P("data", "[" + string.Join(",", items) + "]"));
        }

        /// <summary>The draws of the game on the day of fromDate (empty: today), newest first, paged as the ticket lists.</summary>
        static string Results(Server server, NameValueCollection q)
        {
            List<DrawResult> draws = Tickets.Of(server).DrawsOn(Room(q["game"]), Tickets.DayOfMs(q["fromDate"]));
            var items = Page(draws, q).Select(d => Obj(P("spinTime", Q(Tickets.Format(d.Time))), P("luckyNo", Q(d.LuckyNo)), P("bonusSpinVal", Q(I(d.Psv)))));
            return Obj(P("totalCount", I(draws.Count)), P("data", "[" + string.Join(",", items) + "]"));
        }

        /// <summary>
        /// The user's uncancelled tickets of all games from fromDate to toDate: playedChips = chips
        /// played, winChips = chips won, claimedChips = won and claimed, unClaimedChips = won and not
        /// claimed, stokezPoints = commissionPercent of playedChips (rounded down), ntp = playedChips -
        /// claimedChips - stokezPoints.
        /// </summary>
        static string Report(Server server, NameValueCollection q)
        {
            int from, to;
            Days(q, out from, out to);
            List<Ticket> list = Tickets.Of(server).OfUser(q["username"] ?? "", null, from, to).Where(t => !t.Cancelled).ToList();
            long played = list.Sum(t => (long)t.Played), won = list.Sum(t => (long)t.Win);
            long claimed = list.Where(t => t.Claimed).Sum(t => (long)t.Win);
            long commission = (long)Math.Floor(played * server.Settings.commissionPercent / 100);
            return Obj(P("playedChips", L(played)), P("winChips", L(won)), P("claimedChips", L(claimed)), P("unClaimedChips", L(won - claimed)),
                P("stokezPoints", L(commission)), P("ntp", L(played - claimed - commission)));
        }

        // ---- a tiny JSON writer ----

        static string Obj(params string[] props) { return "{" + string.Join(",", props) + "}"; }
        static string P(string key, string raw) { return Q(key) + ":" + raw; }
        static string I(int v) { return v.ToString(CultureInfo.InvariantCulture); }
        static string L(long v) { return Math.Max(int.MinValue, Math.Min(int.MaxValue, v)).ToString(CultureInfo.InvariantCulture); }
        static string B(bool v) { return v ? "true" : "false"; }
        static string D(double v) { return v.ToString("0.0##########", CultureInfo.InvariantCulture); }

        static string Q(string s)
        {
            var b = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                if (c == '"' || c == '\\') b.Append('\\').Append(c);
                else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
                else b.Append(c);
            }
            return b.Append('"').ToString();
        }
    }
}
