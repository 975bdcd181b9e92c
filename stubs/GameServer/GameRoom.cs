// Stand-in for the game's server: one game room: its round loop, the members' unsaved bets, saved tickets, draws, wins, claims and cancels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>
    /// Round: betting (bettingSeconds) -> "stop_betting" -> draw after drawSeconds ("lucky") -> after
    /// resultSeconds "reset" with the next round. Balances change on every bet command; the board of
    /// unsaved bets is refunded when betting stops and on Leave. All state is changed under server.Sync.
    /// </summary>
    public class GameRoom
    {
        class BoardBet
        {
            public string Seat, Group;
            public List<int> Parts = new List<int>();   // the single bets on this seat, in order
            public int Chips { get { return Parts.Sum(); } }
        }

        enum Phase { Betting, Drawing, Result }

        readonly Server server;
        readonly Tickets tickets;
        readonly List<Session> members = new List<Session>();
        readonly Dictionary<Session, List<BoardBet>> boards = new Dictionary<Session, List<BoardBet>>();
        Timer timer;
        Phase phase;
        DateTime phaseEnd, drawTime, roundDay;
        int roundId, spinNo, forcedPsv;
        string forced;
        DrawResult lastDraw;   // the running round's draw, once drawn

        public string Name { get; private set; }
        public int Id { get; private set; }

        public GameRoom(Server server, string name, int id)
        {
            this.server = server;
            Name = name;
            Id = id;
            tickets = Tickets.Of(server);
        }

        Settings S { get { return server.Settings; } }

        public void Start()
        {
            lock (server.Sync)
            {
                if (timer != null) return;
                NewRound();
                timer = new Timer(_ => Tick(), null, 100, 100);
            }
        }

        public void Stop()
        {
            lock (server.Sync)
            {
                if (timer != null) timer.Dispose();
                timer = null;
            }
        }

        public void Join(Session s)
        {
            lock (server.Sync)
            {
                if (!members.Contains(s)) members.Add(s);
            }
        }

        public void Leave(Session s)
        {
            lock (server.Sync)
            {
                ClearBoard(s);
                members.Remove(s);
            }
        }

        /// <summary>Forces the next draw (value in the room's form, e.g. "7" or "007" in TC1); psv is used only in power spin rooms (below 1 = 1).</summary>
        public void Draw(string value, int psv)
        {
            lock (server.Sync)
            {
                string v = Rules.Normalize(Name, value);
                if (v == null)
                {
                    Console.WriteLine(Name + ": not a lucky number of this room: " + value);
                    return;
                }
                forced = v;
                forcedPsv = Rules.HasPowerSpin(Name) ? Math.Max(1, psv) : 1;
            }
        }

        public void Handle(Session s, string cmd, SFSObject p)
        {
            lock (server.Sync)
            {
                if (p == null) p = new SFSObject();
                try { Dispatch(s, cmd, p); }
                catch (Exception e) { Console.WriteLine(Name + ": " + cmd + ": " + e); }
            }
        }

        void Dispatch(Session s, string cmd, SFSObject p)
        {
            switch (cmd)
            {
                case "PRINTER_SPAWN_ME": SendInit(s); break;
                case "PRINTER_BET": BetOne(s, p); break;
                case "PRINTER_DOUBLE": DoubleBets(s); break;
                case "PRINTER_CLEAR": ClearBoard(s); Send(s, "clear", Money(s, null)); break;
                case "PRINTER_REBET": BetMany(s, "reBet", "seats", ReadBets(p, "seats")); break;
                case "PRINTER_BETARR": BetMany(s, "betarr", "bets", ReadBets(p, "bets")); break;
                case "PRINTER_RANDOM_BET": RandomBet(s, p); break;
                case "PRINTER_CLRSB": ClearSeat(s, p); break;
                case "PRINTER_CLRMB": ClearSeats(s, p); break;
                case "PRINTER_SAVE_BET": Save(s); break;
                case "PRINTER_CLAIM_TICKET": Claim(s, Long(p, "ticket_id")); break;
                case "PRINTER_DELETE": Cancel(s, Long(p, "ticket_id")); break;
                case "PRINTER_AUTO_CLAIM":
                    s.User.autoClaim = p.GetBool("auto_claim");
                    Send(s, "auto_claim", O("auto_claim", s.User.autoClaim));
                    break;
                case "PRINTER_CLAIM_TODAY_TICKETS": ClaimDays(s, Long(p, "from_date"), Long(p, "to_date")); break;
                default: Console.WriteLine(Name + ": unknown command " + cmd); break;
            }
        }

        // ---- round loop ----

        void Tick()
        {
            lock (server.Sync)
            {
                if (timer == null) return;
                try
                {
                    for (int guard = 0; guard < 3 && DateTime.Now >= phaseEnd; guard++)
                    {
                        if (phase == Phase.Betting) StopBetting();
                        else if (phase == Phase.Drawing) DrawNow();
                        else
                        {
                            NewRound();
                            foreach (Session s in members.ToList()) Send(s, "reset", Round(new SFSObject()));
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(Name + ": " + e);
                }
            }
        }

        void NewRound()
        {
            phase = Phase.Betting;
            phaseEnd = DateTime.Now.AddSeconds(S.bettingSeconds);
            drawTime = phaseEnd.AddSeconds(S.drawSeconds);
            if (drawTime.Date != roundDay)
            {
                roundDay = drawTime.Date;
                spinNo = 0;
            }
            spinNo++;
            roundId = (roundDay.Month * 100 + roundDay.Day) * 10000 + spinNo;
            lastDraw = null;
        }

        void StopBetting()
        {
            phase = Phase.Drawing;
            phaseEnd = drawTime;
            foreach (Session s in boards.Keys.ToList()) ClearBoard(s);
            foreach (Session s in members.ToList()) Send(s, "stop_betting", new SFSObject());
        }

        void DrawNow()
        {
            string lucky = forced ?? Rules.RandomDraw(Name);
            int psv = forced != null ? forcedPsv : Rules.RandomPsv(Name);
            forced = null;
            phase = Phase.Result;
            phaseEnd = DateTime.Now.AddSeconds(S.resultSeconds);
            lastDraw = new DrawResult { Room = Name, RoundId = roundId, LuckyNo = lucky, Psv = psv, Time = drawTime };
            tickets.Draws.Add(lastDraw);
            List<Ticket> round = tickets.OfRound(Name, roundId).ToList();
            foreach (Ticket t in round)
            {
                t.Drawn = true;
                t.LuckyNo = lucky;
                t.Psv = psv;
                if (t.Cancelled) continue;
                foreach (TicketBet b in t.Bets) b.Win = Rules.Win(Name, b.Seat, b.Chips, lucky) * psv;
                t.Win = t.Bets.Sum(b => b.Win);
                if (t.Win > 0 && t.User.autoClaim)
                {
                    t.Claimed = true;
                    t.User.balance += t.Win;
                }
            }
            foreach (Session s in members.ToList())
            {
                SFSObject o = O("tc", lucky, "psa", psv > 1);
                List<TicketBet> bets = round.Where(t => !t.Cancelled && Same(t.User, s.User)).SelectMany(t => t.Bets).ToList();
                int win = bets.Sum(b => b.Win);
                if (win > 0)
                {
                    o.PutInt("win", win);
                    string[] kinds = Name == "AB1" ? new[] { "single", "double", "triple", "andhar", "bahar" } : new[] { "single", "double", "triple" };
                    foreach (string kind in kinds) o.PutInt(kind + "_bet_won", bets.Where(b => Rules.WinKind(Name, b.Seat) == kind).Sum(b => b.Win));
                    o.PutInt("balance", s.User.balance);
                }
                Send(s, "lucky", O(o, "gid", roundId, "lucky_nos", Results(), "psv", psv));
            }
        }

        // ---- replies ----

        int Sec()
        {
            return phase == Phase.Betting ? Math.Max(0, (int)Math.Ceiling((phaseEnd - DateTime.Now).TotalSeconds)) : 0;
        }

        /// <summary>The keys init and reset share. The power spin of a round is known at its draw, so before it mode is false and value 1.</summary>
        SFSObject Round(SFSObject o)
        {
            int psv = lastDraw != null ? lastDraw.Psv : 1;
            return O(o, "prize_chips", Arr(Rules.Prizes(Name).Select(pr => O("prize", pr[0], "section", pr[1]))), "rules", Rules.Text(Name),
                "single_bet_limit", S.singleBetLimit, "double_bet_limit", S.doubleBetLimit, "triple_bet_limit", S.tripleBetLimit,
                "spin_no", spinNo, "sec", Sec(), "game_id", (long)roundId, "next_spin", Tickets.Format(drawTime),
                "power_spin_mode", psv > 1, "power_spin_value", psv);
        }

        void SendInit(Session s)
        {
            SFSObject o = Round(O("id", s.User.id, "balance", s.User.balance, "inPlay", InPlay(s)));
            Send(s, "init", O(o, "auto_claim", s.User.autoClaim, "result", Results(), "started", phase == Phase.Betting));
        }

        /// <summary>The room's last 10 results, newest first.</summary>
        SFSArray Results()
        {
            return Arr(tickets.LastDraws(Name, 10).Select(d => O("time", Tickets.Format(d.Time), "lucky_no", d.LuckyNo, "bonus", d.Psv)));
        }

        /// <summary>Adds balance and inplay (INT) to a reply.</summary>
        SFSObject Money(Session s, SFSObject o)
        {
            return O(o ?? new SFSObject(), "balance", s.User.balance, "inplay", InPlay(s));
        }

        void Refuse(Session s, string seat)
        {
            Send(s, "max", O("seat", seat ?? ""));
        }

        /// <summary>An SFSObject from key/value pairs; the SFS type follows the C# type (int INT, long LONG, float FLOAT, string TEXT, bool BOOL).</summary>
        static SFSObject O(params object[] kv) { return O(new SFSObject(), kv); }

        static SFSObject O(SFSObject o, params object[] kv)
        {
            for (int i = 0; i < kv.Length; i += 2)
            {
                string k = (string)kv[i];
                object v = kv[i + 1];
                if (v is int) o.PutInt(k, (int)v);
                else if (v is long) o.PutLong(k, (long)v);
                else if (v is float) o.PutFloat(k, (float)v);
                else if (v is bool) o.PutBool(k, (bool)v);
                else if (v is string) o.PutText(k, (string)v);
                else if (v is ISFSArray) o.PutSFSArray(k, (ISFSArray)v);
                else if (v is ISFSObject) o.PutSFSObject(k, (ISFSObject)v);
                else throw new ArgumentException("type of " + k);
            }
            return o;
        }

        static SFSArray Arr(IEnumerable<SFSObject> items)
        {
            var a = new SFSArray();
            foreach (SFSObject item in items) a.AddSFSObject(item);
            return a;
        }

        void Send(Session s, string cmd, SFSObject o)
        {
            try { s.Send(cmd, o); }
            catch (Exception e) { Console.WriteLine(Name + ": send " + cmd + ": " + e.Message); }
        }

        // ---- the board of unsaved bets ----

        List<BoardBet> Board(Session s)
        {
            List<BoardBet> b;
            if (!boards.TryGetValue(s, out b)) boards[s] = b = new List<BoardBet>();
            return b;
        }

        BoardBet Find(Session s, string seat) { return Board(s).FirstOrDefault(b => b.Seat == seat); }

        int InPlay(Session s)
        {
            List<BoardBet> b;
            return boards.TryGetValue(s, out b) ? b.Sum(x => x.Chips) : 0;
        }

        /// <summary>Refunds and empties the session's board; returns the refund.</summary>
        int ClearBoard(Session s)
        {
            int refund = InPlay(s);
            boards.Remove(s);
            if (s.User != null) s.User.balance += refund;
            return refund;
        }

        static bool Same(User a, User b) { return a == b || (a != null && b != null && a.name == b.name); }

        int Limit(int section) { return section == 3 ? S.tripleBetLimit : section == 2 ? S.doubleBetLimit : S.singleBetLimit; }

        /// <summary>
        /// Places all the bets or none: betting must be open, every seat valid in the room, chips > 0, the
        /// balance must cover them, and per section the user's chips of this round (saved tickets and
        /// boards) must stay within the limit. Returns null when placed, else the refused seat.
        /// </summary>
        string Place(Session s, List<TicketBet> adds)
        {
            if (phase != Phase.Betting) return adds.Count > 0 ? adds[0].Seat ?? "" : "";
            var used = new Dictionary<int, long>();
            Action<string, int> count = (seat, chips) =>
            {
                int section = Rules.Section(Name, seat);
                long u;
                used.TryGetValue(section, out u);
                used[section] = u + chips;
            };
            foreach (Ticket t in tickets.OfRound(Name, roundId))
                if (!t.Cancelled && Same(t.User, s.User)) foreach (TicketBet b in t.Bets) count(b.Seat, b.Chips);
            foreach (var kv in boards)
                if (Same(kv.Key.User, s.User)) foreach (BoardBet b in kv.Value) count(b.Seat, b.Chips);
            long total = 0;
            foreach (TicketBet a in adds)
            {
                if (a.Chips <= 0 || Rules.Parse(Name, a.Seat) == null) return a.Seat ?? "";
                count(a.Seat, a.Chips);
                total += a.Chips;
                if (used[Rules.Section(Name, a.Seat)] > Limit(Rules.Section(Name, a.Seat)) || total > s.User.balance) return a.Seat;
            }
            foreach (TicketBet a in adds)
            {
                BoardBet b = Find(s, a.Seat);
                if (b == null) Board(s).Add(b = new BoardBet { Seat = a.Seat, Group = a.Group ?? "" });
                b.Parts.Add(a.Chips);
                s.User.balance -= a.Chips;
            }
            return null;
        }

        /// <summary>The seats' new totals, in the order given, each seat once.</summary>
        SFSArray Totals(Session s, IEnumerable<string> seats)
        {
            return Arr(seats.Distinct().Select(seat => { BoardBet b = Find(s, seat); return O("seat", seat, "chips", b == null ? 0 : b.Chips, "groupId", b == null ? "" : b.Group); }));
        }

        void BetOne(Session s, SFSObject p)
        {
            var bet = new TicketBet { Seat = p.GetText("seat"), Chips = Num(p, "chips"), Group = p.GetText("groupId") ?? "" };
            string bad = Place(s, new List<TicketBet> { bet });
            if (bad != null) { Refuse(s, bad); return; }
            BoardBet b = Find(s, bet.Seat);
            Send(s, "betting", Money(s, O("seat", b.Seat, "chips", b.Chips, "groupId", b.Group)));
        }

        void BetMany(Session s, string reply, string key, List<TicketBet> adds)
        {
            string bad = Place(s, adds);
            if (bad != null) { Refuse(s, bad); return; }
            Send(s, reply, Money(s, O(key, Totals(s, adds.Select(a => a.Seat)))));
        }

        void DoubleBets(Session s)
        {
            List<TicketBet> adds = Board(s).Select(b => new TicketBet { Seat = b.Seat, Group = b.Group, Chips = b.Chips }).ToList();
            string bad = Place(s, adds);
            if (bad != null) { Refuse(s, bad); return; }
            Send(s, "double", Money(s, O("seats", Totals(s, adds.Select(a => a.Seat)))));
        }

        void RandomBet(Session s, SFSObject p)
        {
            List<string> seats = Rules.Seats(Name, Num(p, "section"));
            int chips = Num(p, "chips");
            var adds = new List<TicketBet>();
            lock (Rules.Rnd)
                foreach (string seat in seats.OrderBy(x => Rules.Rnd.Next()).Take(Math.Max(0, Num(p, "count"))))
                    adds.Add(new TicketBet { Seat = seat, Group = Name == "RT1" ? "R_GRP1" : "", Chips = chips });
            string bad = Place(s, adds);
            if (bad != null) { Refuse(s, bad); return; }
            Send(s, "randomBet", Money(s, O("bets", Arr(adds.Select(a => O("seat", a.Seat, "chips", a.Chips, "groupId", a.Group))))));
        }

        /// <summary>Takes up to chips (all when chips <= 0) off a seat, last bets first; returns what was taken.</summary>
        int TakeOff(Session s, string seat, int chips)
        {
            BoardBet b = Find(s, seat);
            if (b == null) return 0;
            int taken = 0;
            while (b.Parts.Count > 0 && (chips <= 0 || taken < chips))
            {
                int last = b.Parts[b.Parts.Count - 1];
                int part = chips <= 0 ? last : Math.Min(last, chips - taken);
                taken += part;
                if (part == last) b.Parts.RemoveAt(b.Parts.Count - 1);
                else b.Parts[b.Parts.Count - 1] = last - part;
            }
            if (b.Parts.Count == 0) Board(s).Remove(b);
            s.User.balance += taken;
            return taken;
        }

        void ClearSeat(Session s, SFSObject p)
        {
            string seat = p.GetText("seat") ?? "";
            BoardBet b = Find(s, seat);
            int taken = b == null ? 0 : TakeOff(s, seat, b.Parts[b.Parts.Count - 1]);
            Send(s, "clrsb", Money(s, O("seatno", seat, "bet", taken)));
        }

        void ClearSeats(Session s, SFSObject p)
        {
            SFSArray list = Arr(ReadBets(p, "bets").Select(a => O("seat", a.Seat, "chips", TakeOff(s, a.Seat, a.Chips))).ToList());
            Send(s, "clrmb", Money(s, O("bets", list)));
        }

        // ---- tickets ----

        void Save(Session s)
        {
            List<BoardBet> board;
            if (phase != Phase.Betting || !boards.TryGetValue(s, out board) || board.Count == 0)
            {
                Send(s, "bet_not_saved", new SFSObject());
                return;
            }
            boards.Remove(s);
            int played = board.Sum(b => b.Chips);
            Ticket t = tickets.Add(new Ticket
            {
                User = s.User, Room = Name, RoundId = roundId, Time = DateTime.Now, DrawTime = drawTime,
                StartChips = s.User.balance + played, EndChips = s.User.balance,
                Bets = board.Select(b => new TicketBet { Seat = b.Seat, Group = b.Group, Chips = b.Chips }).ToList()
            });
            SFSArray seats = Arr(t.Bets.Select(b => O("seat", b.Seat, "chips", (float)b.Chips, "groupId", b.Group)));
            SFSObject data = O("game_id", roundId, "ticket_id", (long)t.Id, "next_spin", Tickets.Format(drawTime), "ticket_time", Tickets.Format(t.Time),
                "startChips", t.StartChips, "endChips", t.EndChips, "seats", seats);
            Send(s, "bet_saved", O("bet_data", data, "balance", (long)s.User.balance, "ticket_id", (long)t.Id, "next_spin", Tickets.Format(drawTime)));
        }

        void TicketReply(Session s, string cmd, long id)
        {
            Send(s, cmd, O("ticket_id", id, "balance", (long)s.User.balance));
        }

        /// <summary>Claims the user's drawn, winning, unclaimed, uncancelled ticket (any room); ticket_id 0 = refused.</summary>
        void Claim(Session s, long id)
        {
            Ticket t = tickets.Find(id);
            if (t == null || !Same(t.User, s.User) || !t.Unclaimed) { TicketReply(s, "claim_ticket", 0); return; }
            t.Claimed = true;
            s.User.balance += t.Win;
            TicketReply(s, "claim_ticket", t.Id);
        }

        /// <summary>Cancels the user's ticket of this room's running, undrawn round and refunds it; ticket_id 0 = refused.</summary>
        void Cancel(Session s, long id)
        {
            Ticket t = tickets.Find(id);
            if (t == null || !Same(t.User, s.User) || t.Cancelled || t.Drawn || t.Room != Name || t.RoundId != roundId) { TicketReply(s, "delete", 0); return; }
            t.Cancelled = true;
            s.User.balance += t.Played;
            TicketReply(s, "delete", t.Id);
        }

        /// <summary>Claims the user's winning unclaimed tickets of this room whose round is on a day from from_date to to_date.</summary>
        void ClaimDays(Session s, long fromMs, long toMs)
        {
            int from = (int)(fromMs / 86400000L), to = (int)(toMs / 86400000L);
            if (to < from) { int x = from; from = to; to = x; }
            foreach (Ticket t in tickets.OfUser(s.User.name, Name, from, to))
                if (Same(t.User, s.User) && t.Unclaimed)
                {
                    t.Claimed = true;
                    s.User.balance += t.Win;
                }
            Send(s, "claim_today_tickets", O("balance", (long)s.User.balance));
        }

        // ---- reading requests (lenient about INT/LONG/FLOAT) ----

        static int Num(ISFSObject p, string key)
        {
            try { return p.GetInt(key); } catch (InvalidCastException) { }
            try { return (int)p.GetLong(key); } catch (InvalidCastException) { }
            try { return (int)p.GetFloat(key); } catch (InvalidCastException) { }
            try { return (int)p.GetDouble(key); } catch (InvalidCastException) { }
            int v;
            return int.TryParse(p.GetText(key), out v) ? v : 0;
        }

        static long Long(ISFSObject p, string key)
        {
            try { return p.GetLong(key); } catch (InvalidCastException) { }
            try { return p.GetInt(key); } catch (InvalidCastException) { }
            long v;
            return long.TryParse(p.GetText(key), out v) ? v : 0;
        }

        static List<TicketBet> ReadBets(ISFSObject p, string key)
        {
            var list = new List<TicketBet>();
            ISFSArray arr = p.GetSFSArray(key);
            if (arr == null) return list;
            for (int i = 0; i < arr.Size(); i++)
            {
                ISFSObject item = arr.GetSFSObject(i);
                list.Add(new TicketBet { Seat = item.GetText("seat") ?? "", Chips = Num(item, "chips"), Group = item.GetText("groupId") ?? "" });
            }
            return list;
        }
    }
}
