// Stand-in for the game's server: the rules of each room (lucky numbers, seats, sections, prizes, power spin, rules text).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// A seat is one base seat or a comma list of base seats of one section (a group). A bet covering
    /// n base seats wins chips * prize / n when one of them matches the lucky number. Unknown room
    /// names play by TC1's rules.
    /// </summary>
    public static class Rules
    {
        public static readonly Random Rnd = new Random();

        static string Kind(string room)
        {
            switch (room)
            {
                case "DC1": case "STW1": case "STW2": case "AB1": case "LC12_1":
                case "JJ1": case "SC1": case "FC1": case "RT1": return room;
                default: return "TC1";
            }
        }

        public static bool HasPowerSpin(string room) { return room == "TC1" || room == "DC1" || room == "STW1" || room == "STW2"; }

        /// <summary>Card and roulette rooms keep every bet as a group bet (as the client's bet_saved does).</summary>
        public static bool GroupRoom(string room) { return room == "JJ1" || room == "SC1" || room == "FC1" || room == "RT1"; }

        static int Digits(string kind) { return kind == "TC1" ? 3 : kind == "DC1" || kind == "AB1" ? 2 : kind == "STW1" || kind == "STW2" ? 1 : 0; }

        static List<string> Range(int from, int to, string format)
        {
            var list = new List<string>();
            for (int i = from; i <= to; i++) list.Add(i.ToString(format));
            return list;
        }

        static readonly Dictionary<string, List<string>> outcomeCache = new Dictionary<string, List<string>>();

        /// <summary>Every possible lucky number of the room.</summary>
        public static List<string> Outcomes(string room)
        {
            string kind = Kind(room);
            lock (outcomeCache)
            {
                List<string> list;
                if (outcomeCache.TryGetValue(kind, out list)) return list;
                list = new List<string>();
                switch (kind)
                {
                    case "LC12_1": list = Range(1, 12, "0"); break;
                    case "RT1": list = Range(0, 37, "0"); break;
                    case "JJ1": for (int r = 0; r < 3; r++) for (int s = 0; s < 4; s++) list.Add("" + r + s); break;
                    case "SC1": for (int r = 0; r < 4; r++) for (int s = 0; s < 4; s++) list.Add("" + r + s); break;
                    case "FC1": for (int s = 0; s < 4; s++) for (int r = 0; r < 13; r++) list.Add("" + s + r); break;
                    default: list = Range(0, (int)Math.Pow(10, Digits(kind)) - 1, new string('0', Digits(kind))); break;
                }
                outcomeCache[kind] = list;
                return list;
            }
        }

        /// <summary>The base seats of a section (1 = single, 2 = double, 3 = triple).</summary>
        public static List<string> Seats(string room, int section)
        {
            string kind = Kind(room);
            int digits = Digits(kind);
            if (kind == "AB1") return section == 1 ? Range(0, 9, "0").Select(d => "A" + d).Concat(Range(0, 9, "0").Select(d => "B" + d)).ToList() : section == 2 ? Outcomes(room) : new List<string>();
            if (digits > 0) return section >= 1 && section <= digits ? Range(0, (int)Math.Pow(10, section) - 1, new string('0', section)) : new List<string>();
            return section == 1 ? Outcomes(room) : new List<string>();
        }

        /// <summary>Section of a base seat, 0 if the seat is not one of the room.</summary>
        static int BaseSection(string room, string seat)
        {
            string kind = Kind(room);
            int digits = Digits(kind);
            if (seat.Length == 0) return 0;
            if (kind == "AB1")
            {
                if (seat.Length == 2 && (seat[0] == 'A' || seat[0] == 'B') && char.IsDigit(seat[1])) return 1;
                return seat.Length == 2 && seat.All(char.IsDigit) ? 2 : 0;
            }
            if (digits > 0) return seat.Length <= digits && seat.All(c => c >= '0' && c <= '9') ? seat.Length : 0;
            return Outcomes(room).Contains(seat) ? 1 : 0;
        }

        /// <summary>The base seats of a seat (comma list allowed), or null if the seat is not valid in the room.</summary>
        public static string[] Parse(string room, string seat)
        {
            if (string.IsNullOrEmpty(seat)) return null;
            string[] parts = seat.Split(',').Select(x => x.Trim()).ToArray();
            if (parts.Distinct().Count() != parts.Length) return null;
            int section = BaseSection(room, parts[0]);
            if (section == 0 || parts.Any(x => BaseSection(room, x) != section)) return null;
            return parts;
        }

        /// <summary>Limit section of a valid seat: its digit count in digit rooms, 1 for Andar/Bahar seats, 1 in card, roulette and LC12 rooms.</summary>
        public static int Section(string room, string seat)
        {
            string[] parts = Parse(room, seat);
            return parts == null ? 0 : BaseSection(room, parts[0]);
        }

        /// <summary>Return per chip of a section.</summary>
        public static int Prize(string room, int section)
        {
            switch (Kind(room))
            {
                case "LC12_1": case "JJ1": return 10;
                case "SC1": return 14;
                case "FC1": return 48;
                case "RT1": return 36;
                default: return section == 3 ? 900 : section == 2 ? 90 : 9;
            }
        }

        /// <summary>The prize_chips list: one {prize, section} per section of the room.</summary>
        public static List<int[]> Prizes(string room)
        {
            var list = new List<int[]>();
            for (int section = 1; section <= 3; section++)
                if (Seats(room, section).Count > 0) list.Add(new[] { Prize(room, section), section });
            return list;
        }

        static bool Matches(string room, string seat, string lucky)
        {
            if (Kind(room) == "AB1" && (seat[0] == 'A' || seat[0] == 'B')) return lucky[seat[0] == 'A' ? 0 : 1] == seat[1];
            if (Digits(Kind(room)) > 0) return lucky.EndsWith(seat, StringComparison.Ordinal);
            return seat == lucky;
        }

        /// <summary>Win of a bet before the power spin multiplier.</summary>
        public static int Win(string room, string seat, int chips, string lucky)
        {
            string[] parts = Parse(room, seat);
            if (parts == null || !parts.Any(x => Matches(room, x, lucky))) return 0;
            return (int)((long)chips * Prize(room, BaseSection(room, parts[0])) / parts.Length);
        }

        /// <summary>Which lucky amount a bet counts in: "single", "double", "triple", "andhar" or "bahar".</summary>
        public static string WinKind(string room, string seat)
        {
            if (Kind(room) == "AB1" && (seat[0] == 'A' || seat[0] == 'B')) return seat[0] == 'A' ? "andhar" : "bahar";
            int section = Section(room, seat);
            return section == 3 ? "triple" : section == 2 ? "double" : "single";
        }

        /// <summary>The room's form of a lucky number (e.g. "7" becomes "007" in TC1), or null if it is none.</summary>
        public static string Normalize(string room, string value)
        {
            if (value == null) return null;
            value = value.Trim();
            int digits = Digits(Kind(room));
            if (digits > 0 && value.Length > 0 && value.Length < digits && value.All(char.IsDigit)) value = value.PadLeft(digits, '0');
            if (Kind(room) == "RT1" && value == "00") value = "37";
            return Outcomes(room).Contains(value) ? value : null;
        }

        public static string RandomDraw(string room)
        {
            List<string> outcomes = Outcomes(room);
            lock (Rnd) return outcomes[Rnd.Next(outcomes.Count)];
        }

        /// <summary>Power spin multiplier of a draw: 1, or with 20% chance 2 or 3 (power spin rooms only).</summary>
        public static int RandomPsv(string room)
        {
            lock (Rnd) return HasPowerSpin(room) && Rnd.Next(100) < 20 ? Rnd.Next(2, 4) : 1;
        }

        public static string Text(string room)
        {
            switch (Kind(room))
            {
                case "DC1": return "Lucky number 00-99. Single (last digit) pays 9, double pays 90. Power spin multiplies wins by 2 or 3.";
                case "STW1": case "STW2": return "Lucky number 0-9. A single pays 9. Power spin multiplies wins by 2 or 3.";
                case "AB1": return "Lucky number 00-99. Andar (first digit) pays 9, Bahar (last digit) pays 9, double pays 90.";
                case "LC12_1": return "Lucky number 1-12. A number pays 10.";
                case "JJ1": return "12 cards (J, Q, K of four suits). A card pays 10, a group pays 10 shared by its cards.";
                case "SC1": return "16 cards (A, J, Q, K of four suits). A card pays 14, a group pays 14 shared by its cards.";
                case "FC1": return "52 cards. A card pays 48, a group pays 48 shared by its cards.";
                case "RT1": return "Roulette 0-36 and 00. A bet pays 36 shared by the numbers it covers.";
                default: return "Lucky number 000-999. Single (last digit) pays 9, double (last two) 90, triple 900. Power spin multiplies wins by 2 or 3.";
            }
        }
    }
}
