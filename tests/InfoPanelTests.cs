/*
 * Drives the game client's info panel through a Terminal that logs in, joins rooms and clicks
 * objects by path, and checks what each tab shows against tickets and draws put straight into the
 * server's store under its Sync lock. Seed builds those tickets with per-seat wins from Rules.Win,
 * so every expected total follows from the seeded chips and the drawn number. After each click
 * that reloads a list, Loaded has to run before Rows, Cell or Enabled read the scene. Calendars
 * are moved with PickDay, and the new days take effect only on the tab's View.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The info panel of a game as a user works it: the Info button, history, a row's buttons and
/// details, claims, unclaimed tickets, results, rules, pay check and the sales report; then the
/// paging and the calendar days they rest on. Past tickets and draws are put in the server
/// stand-in's store, as the days before would have left them.
/// </summary>
public class InfoPanelTests
{
    /// <summary>
    /// The Triple Chance scene that OpenInfo joins with room TC1; paths such as G + "/Status" and G
    /// + "/Balance" read that game's own texts.
    /// </summary>
    const string G = "Game90";
    /// <summary>
    /// Root paths of the two ticket tabs; Cell compares against this exact History value to decide
    /// where a cell's text lives.
    /// </summary>
    const string History = "HistoryTab", Unclaimed = "UnclaimedTab";

    /// <summary>A ticket of agent1 in the store: bets of chips on each seat, drawn with lucky ("" = not drawn yet).</summary>
    static Ticket Seed(Terminal t, string room, DateTime draw, string lucky, int chips, params string[] seats)
    {
        // Holding Sync across the count and the Add keeps RoundId distinct between seeds: it is
        // 9000 plus the tickets already stored, so a store of 3 tickets gives 9003.
        lock (t.Server.Sync)
        {
            // EndChips takes the stake of every seat from 10000, so two seats at 50 chips leave
            // 9900; Time sits one minute before the draw, and Drawn is false for an empty lucky
            // number.
            Ticket ticket = new Ticket
            {
                User = t.Server.Users[0], Room = room, RoundId = 9000 + Tickets.Of(t.Server).All.Count, Time = draw.AddMinutes(-1),
                DrawTime = draw, StartChips = 10000, EndChips = 10000 - chips * seats.Length, Drawn = lucky != "", LuckyNo = lucky,
            };
            foreach (string seat in seats)
            {
                // An undrawn ticket wins nothing on any seat. The tests' figures have singles
                // paying 9 times the chips, so 10 on 5 with 125 drawn wins 90, and doubles paying
                // 90 times, so 20 on 25 wins 1800.
                int win = lucky != "" ? Rules.Win(room, seat, chips, lucky) : 0;
                // Group is empty on every seeded bet; Win keeps this seat's own prize, which the
                // bet details show as Prize.
                ticket.Bets.Add(new TicketBet { Seat = seat, Group = "", Chips = chips, Win = win });
                // The ticket's Win sums its seats: 50 on 5 and 50 on 125 with 125 drawn give 450 +
                // 45000 = 45450, the figure the history test expects.
                ticket.Win += win;
            }
            // The tests keep what Add returns and read its Id, which also names the ticket's row
            // in the lists.
            return Tickets.Of(t.Server).Add(ticket);
        }
    }

    static string Id(Ticket ticket)
    {
        // Row names and click targets are the id as text, so every comparison against Rows goes
        // through this.
        return ticket.Id.ToString();
    }

    static DateTime Earlier(int minutes)
    {
        // Counts back from DateTime.Now, local time; the small offsets the tests use put a seed on
        // today's date, inside the default days of every tab.
        return DateTime.Now.AddMinutes(-minutes);
    }

    /// <summary>The same hour of the day before.</summary>
    static DateTime Yesterday()
    {
        // Seeds dated here are left out of a tab's default list and show only after its calendar
        // is moved back one day.
        return DateTime.Now.AddDays(-1);
    }

    /// <summary>Logs in, opens Triple Chance and its info panel.</summary>
    static void OpenInfo(Terminal t)
    {
        t.Login();
        t.Join("TC1", G);
        t.Cmd("click Info");
        // TC1 opens on History, so that is the tab the wait names.
        Loaded(t, History);
    }

    /// <summary>Waits for a tab's list and pager to finish loading.</summary>
    static void Loaded(Terminal t, string tab)
    {
        // The tab must be active, with its Loading overlay and its pager's Blocker both gone,
        // before its rows are read; the message names the tab when the wait gives up.
        Assert.True(t.Until(() => Terminal.Active(tab) && !Terminal.Active(tab + "/Loading") && !Terminal.Active(tab + "/Pager/Blocker")), tab + " did not load");
        t.Wait(0.1f);
    }

    static string[] Rows(string tab, string list = "Tickets")
    {
        // GameObject.Find finds only active objects, so reading a hidden tab or list fails with a
        // null reference instead of returning no rows.
        Transform content = GameObject.Find(tab + "/" + list + "/Viewport/Content").transform;
        // Names come back in sibling order, which is the order the list shows: ticket ids for the
        // ticket tabs, names such as 0R for results and 5D for bet details.
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name).ToArray();
    }

    /// <summary>A history cell (its text is at child 0) or an unclaimed cell (its own text).</summary>
    static string Cell(string tab, Ticket ticket, string cell)
    {
        // Each ticket row is named by its id, and each column under it by the cell name.
        string path = tab + "/Tickets/Viewport/Content/" + ticket.Id + "/" + cell;
        // History keeps a cell's text on a child named Value, while unclaimed cells hold it on the
        // cell itself.
        return Terminal.Text(tab == History ? path + "/Value" : path);
    }

    static bool Enabled(Terminal t, string button)
    {
        string shown = t.Cmd("show " + button);
        // The output has to name a button, so a wrong path fails here instead of reading as
        // enabled.
        Assert.Contains("button", shown);
        // Only the first line of the output is checked for "disabled"; text on later lines can't
        // change the result.
        return !shown.Split('\n')[0].Contains("disabled");
    }

    static void PickDay(Terminal t, string calendar, int days)
    {
        // Opens the calendar's popup, which stays open until View is clicked; several tests check
        // that View hides it.
        t.Cmd("click " + calendar + "/Open");
        // One click per day, PrevDay for negative days and NextDay for positive ones; zero only
        // opens the popup.
        for (int i = 0; i < Math.Abs(days); i++)
        {
            t.Cmd("click " + calendar + "/Popup/" + (days < 0 ? "PrevDay" : "NextDay"));
        }
    }

    [Theory]
    [InlineData("TC1", G, History)]
    [InlineData("STW1", "GameS2WPrint", History)]
    [InlineData("STW2", "GameS2W2Print", History)]
    [InlineData("LC12_1", "GameLC12", History)]
    [InlineData("RT1", "GameR", History)]
    [InlineData("DC1", "GameDC", "ResultTab")]
    [InlineData("JJ1", "GameJJ_PS", "ResultTab")]
    [InlineData("SC1", "Game16C", "ResultTab")]
    [InlineData("FC1", "Game52C", "ResultTab")]
    [InlineData("AB1", "GameAB", "ResultTab")]
    public void InfoOpensOnTheTabOfTheGameType(string room, string scene, string tab)
    {
        using (var t = new Terminal())
        {
            // A single bet of 10 on 7, drawn with 8 five minutes ago, seeded in the room under
            // test so Rules.Win is asked with that room.
            Ticket lost = Seed(t, room, Earlier(5), "8", 10, "7");
            t.Login();
            t.Join(room, scene);
            t.Cmd("click Info");
            Loaded(t, tab);
            Assert.True(Terminal.Active(scene + "/InfoPanel/" + tab));
            // HeaderBlocker comes up with the panel, over the game's header.
            Assert.True(Terminal.Active("HeaderBlocker"));
            // Only TC1, DC1 and the STW rooms are expected to show PayBtn; every other room in the
            // data hides it.
            Assert.Equal(room == "TC1" || room == "DC1" || room.StartsWith("STW"), Terminal.Active(scene + "/InfoPanel/PayBtn"));
            // Terminal.Active is the predicate, so exactly one of these six panels may be active,
            // whichever tab the game opens on.
            Assert.Equal(1, new[] { History, Unclaimed, "ResultTab", "ReportTab", "RulesBox", "PayCheckTab" }.Count(Terminal.Active));
            if (tab == History)
            {
                // Roulette opens on all its history; the others on the live and the pending tickets.
                Assert.Equal(room == "RT1", Rows(History).Contains(Id(lost)));
            }
        }
    }

    [Fact]
    public void CloseHidesThePanelAndKeepsThePrintToggles()
    {
        using (var t = new Terminal())
        {
            OpenInfo(t);
            Assert.Contains("ClaimPrint toggle=on", t.Cmd("show HistoryTab/ClaimPrint"));
            // One click turns ClaimPrint off; CancelPrint is left alone.
            t.Cmd("click HistoryTab/ClaimPrint");
            t.Cmd("click CloseInfo");
            Assert.False(Terminal.Active("InfoPanel") || Terminal.Active("HeaderBlocker"));
            Assert.True(Terminal.Active("Header"));
            // Closing is expected to store two PlayerPrefs ints, 0 and 1, that hold the toggles'
            // states.
            Assert.Equal(0, PlayerPrefs.GetInt("PJPGDcl"));
            Assert.Equal(1, PlayerPrefs.GetInt("PJPGDccl"));

            // After Boot and a fresh OpenInfo the toggles are read back from those prefs, so
            // ClaimPrint stays off and CancelPrint on.
            t.Boot();
            OpenInfo(t);
            Assert.Contains("ClaimPrint toggle=off", t.Cmd("show HistoryTab/ClaimPrint"));
            Assert.Contains("CancelPrint toggle=on", t.Cmd("show HistoryTab/CancelPrint"));
        }
    }

    [Fact]
    public void HistoryShowsTodaysLiveAndPendingTicketsWithTotals()
    {
        // Thirty-second betting rounds leave time to pick a chip, place it and save within one
        // betting window.
        using (var t = new Terminal(bettingSeconds: 30))
        {
            Ticket pending = Seed(t, "TC1", Earlier(10), "125", 50, "5", "125");
            Ticket lost = Seed(t, "TC1", Earlier(5), "125", 100, "7");
            Ticket old = Seed(t, "TC1", Yesterday(), "125", 50, "5");
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G, 15);
            t.Cmd("click Chip20");
            t.Cmd("click " + G + "/Singles/3");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "20"));
            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status").StartsWith("TICKET")));
            // The status reads TICKET followed by the id, so its second word names the live
            // ticket's row.
            string live = Terminal.Text(G + "/Status").Split(' ')[1];

            t.Cmd("click Info");
            Loaded(t, History);
            // By default the live ticket comes first, then the pending winner; the losing ticket
            // and yesterday's one are left out.
            Assert.Equal(new[] { live, Id(pending) }, Rows(History));
            Assert.Equal("20", Terminal.Text(History + "/Tickets/Viewport/Content/" + live + "/BetTxt/Value"));
            // The live ticket has no draw yet, so its won cell is empty.
            Assert.Equal(string.Empty, Terminal.Text(History + "/Tickets/Viewport/Content/" + live + "/WonTxt/Value"));
            Assert.Equal("100", Cell(History, pending, "BetTxt"));
            Assert.Equal("45450", Cell(History, pending, "WonTxt"));
            Assert.Equal("PENDING", Cell(History, pending, "ClaimTxt"));
            Assert.Equal("125 -N", Cell(History, pending, "ResultTxt"));
            // GameIdTxt is the round id with TC put after its first two digits, so a round id of
            // 9000 reads 90TC00.
            Assert.Equal(pending.RoundId.ToString().Insert(2, "TC"), Cell(History, pending, "GameIdTxt"));
            // Totals cover the pending ticket alone, not the live one's 20: play 100, won 45450,
            // end 100 − 45450 = −45350, and commission 2.5, which is 2.5% of 100.
            Assert.Equal("100", Terminal.Text("InfoPanel/Totals/PlayTotal"));
            Assert.Equal("45450", Terminal.Text("InfoPanel/Totals/WonTotal"));
            Assert.Equal("-45350", Terminal.Text("InfoPanel/Totals/EndTotal"));
            Assert.Equal("2.5", Terminal.Text("InfoPanel/Totals/CommTotal"));

            // AllHistory adds today's tickets that won nothing; the days are unchanged, so
            // yesterday's ticket stays out.
            t.Cmd("click " + History + "/AllHistory");
            t.Wait(0.1f);
            // The later seed lists first, so lost comes before pending, the same order the pager
            // tests show with ids.
            Assert.Equal(new[] { live, Id(lost), Id(pending) }, Rows(History));
            Assert.Equal("NO WIN", Cell(History, lost, "ClaimTxt"));
            Assert.DoesNotContain(Id(old), Rows(History));
        }
    }

    [Fact]
    public void RowClickTurnsDetailsClaimAndCancelOnByTheTicketsState()
    {
        using (var t = new Terminal(bettingSeconds: 30))
        {
            // Three seats, single, double and triple, at 50 chips each, all drawn with 125.
            Ticket pending = Seed(t, "TC1", Earlier(20), "125", 50, "5", "25", "125");
            Ticket claimed = Seed(t, "TC1", Earlier(15), "125", 10, "5");
            // Set on the ticket Seed returned, so this row lists in all history but is not
            // claimable.
            claimed.Claimed = true;
            Ticket lost = Seed(t, "TC1", Earlier(10), "125", 10, "7");
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G, 15);
            t.Cmd("click Chip10");
            t.Cmd("click " + G + "/Singles/3");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "10"));
            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status").StartsWith("TICKET")));
            string live = Terminal.Text(G + "/Status").Split(' ')[1];
            t.Cmd("click Info");
            Loaded(t, History);
            t.Cmd("click " + History + "/AllHistory");

            // row: Claim, Cancel
            var expected = new[] { Tuple.Create(live, false, true), Tuple.Create(Id(pending), true, false), Tuple.Create(Id(claimed), false, false), Tuple.Create(Id(lost), false, false) };
            // Each tuple holds a row, whether Claim and whether Cancel should be on after clicking
            // it: only the live ticket can be cancelled, and only the drawn, winning, unclaimed
            // one can be claimed.
            foreach (var row in expected)
            {
                t.Cmd("click " + row.Item1);
                // Details is on for every row, whatever the ticket's state.
                Assert.True(Enabled(t, History + "/Details"));
                Assert.Equal(row.Item2, Enabled(t, History + "/Claim"));
                Assert.Equal(row.Item3, Enabled(t, History + "/Cancel"));
            }

            t.Cmd("click " + Id(pending));
            t.Cmd("click " + History + "/Details");
            Assert.True(Terminal.Active(History + "/BetDetails"));
            // Each bet detail row is named by its seat plus D, in the order the bets were seeded.
            Assert.Equal(new[] { "5D", "25D", "125D" }, Rows(History + "/BetDetails", "Bets"));
            Assert.Equal("Single : 5", Terminal.Text("BetDetails/Bets/Viewport/Content/5D/Seat/Value"));
            Assert.Equal("Double : 25", Terminal.Text("BetDetails/Bets/Viewport/Content/25D/Seat/Value"));
            Assert.Equal("Triple :125", Terminal.Text("BetDetails/Bets/Viewport/Content/125D/Seat/Value"));
            Assert.Equal("50", Terminal.Text("BetDetails/Bets/Viewport/Content/125D/Chips/Value"));
            t.Cmd("click " + History + "/BetDetails/Close");
            Assert.False(Terminal.Active(History + "/BetDetails"));
        }
    }

    [Fact]
    public void ClaimPaysTheSelectedTicketOnceItsDrawIsOver()
    {
        using (var t = new Terminal())
        {
            Ticket lost = Seed(t, "TC1", Earlier(15), "125", 10, "7");
            Ticket undrawn = Seed(t, "TC1", Earlier(10), "", 10, "5");
            t.Server.Settings.resultSeconds = 5;
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G);
            t.Cmd("click Chip50");
            t.Cmd("click " + G + "/Singles/5");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "50"));
            // The server is told to draw 125 for TC1 before Save, so the 50 chips on single 5 win
            // 450 at nine times the stake.
            t.Server.Command("draw TC1 125");
            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status").StartsWith("TICKET")));
            string won = Terminal.Text(G + "/Status").Split(' ')[1];

            // The draw is over but its round still runs: its win can't be claimed yet.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "125", 20));
            t.Cmd("click Info");
            Loaded(t, History);
            t.Cmd("click " + won);
            t.Cmd("click " + History + "/Claim");
            // The refusal is shown on the game's status line, not in the panel.
            Assert.Equal(Constants.LAST_SPIN_CANT_CLAIM, Terminal.Text(G + "/Status"));

            // The claim goes through only once the Result text has cleared; HistoryBtn then
            // reloads the list.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == string.Empty, 20));
            t.Cmd("click HistoryBtn");
            Loaded(t, History);
            t.Cmd("click " + won);
            t.Cmd("click " + History + "/Claim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "TICKET " + won + " CLAIMED"));
            // Balance after the claim: 10000 − 50 staked + 450 won = 10400, formatted with F.
            Assert.Equal(10400.ToString("F"), Terminal.Text(G + "/Balance"));
            Loaded(t, History);
            // Once claimed, the ticket drops out of the default list, which shows only live and
            // pending tickets.
            Assert.DoesNotContain(won, Rows(History));

            // A drawn ticket that won nothing or was claimed, and a ticket without a result: the
            // Claim button stays off for them, and the claim itself refuses them too.
            t.Cmd("click " + History + "/AllHistory");
            // Each pair holds a row and the status a direct claim must leave: the loser and the
            // ticket just claimed give INVALID_CLAIM, the undrawn one NO_RESULT.
            foreach (var refused in new[] { Tuple.Create(Id(lost), Constants.INVALID_CLAIM), Tuple.Create(won, Constants.INVALID_CLAIM), Tuple.Create(Id(undrawn), Constants.NO_RESULT) })
            {
                t.Cmd("click " + refused.Item1);
                Assert.False(Enabled(t, History + "/Claim"));
                // The button is disabled, so ClaimTicket is called on InfoPanel.instance directly
                // to reach the claim's own checks with the selected row.
                InfoPanel.instance.ClaimTicket();
                Assert.Equal(refused.Item2, Terminal.Text(G + "/Status"));
            }
        }
    }

    [Fact]
    public void UnclaimedListsTheWinningTicketsNotClaimedYet()
    {
        using (var t = new Terminal())
        {
            Ticket pending = Seed(t, "TC1", Earlier(15), "125", 10, "5", "125");
            Seed(t, "TC1", Earlier(10), "125", 10, "7");
            Seed(t, "TC1", Earlier(5), "125", 10, "5").Claimed = true;
            Ticket old = Seed(t, "TC1", Yesterday(), "125", 20, "25");
            OpenInfo(t);
            t.Cmd("click UnclaimedBtn");
            Loaded(t, Unclaimed);
            // Only today's drawn, winning, unclaimed ticket lists; the loser, the claimed ticket
            // and yesterday's winner do not.
            Assert.Equal(new[] { Id(pending) }, Rows(Unclaimed));
            // Details shows nothing before a row is picked.
            t.Cmd("click " + Unclaimed + "/Details");
            Assert.False(Terminal.Active(Unclaimed + "/BetDetails"));
            // 10 on single 5 wins 90 and 10 on triple 125 wins 9000, together 9090.
            Assert.Equal("9090", Cell(Unclaimed, pending, "WonTxt"));
            Assert.Equal("PENDING", Cell(Unclaimed, pending, "ClaimTxt"));
            // End total is play minus won: 2 seats × 10 = 20, and 20 − 9090 = −9070.
            Assert.Equal("-9070", Terminal.Text("InfoPanel/Totals/EndTotal"));

            // From moves back a day while To stays on today, and View reloads with both days.
            PickDay(t, Unclaimed + "/From", -1);
            t.Cmd("click " + Unclaimed + "/View");
            Assert.False(Terminal.Active(Unclaimed + "/From/Popup"));
            Loaded(t, Unclaimed);
            // Yesterday's ticket was seeded last and lists first, the same later-seed-first order
            // as the history tab.
            Assert.Equal(new[] { Id(old), Id(pending) }, Rows(Unclaimed));

            t.Cmd("click " + Id(old));
            Assert.True(Enabled(t, Unclaimed + "/Claim"));
            t.Cmd("click " + Unclaimed + "/Details");
            Assert.True(Terminal.Active(Unclaimed + "/BetDetails"));
            // Unclaimed detail cells hold their text themselves, with no Value child, unlike
            // History's bet details.
            Assert.Equal("Double : 25", Terminal.Text(Unclaimed + "/BetDetails/Bets/Viewport/Content/25D/Seat"));
            Assert.Equal("20", Terminal.Text(Unclaimed + "/BetDetails/Bets/Viewport/Content/25D/Chips"));
            // Prize is that seat's win: 20 chips on double 25 with 125 drawn at 90 times, 1800.
            Assert.Equal("1800", Terminal.Text(Unclaimed + "/BetDetails/Bets/Viewport/Content/25D/Prize"));
        }
    }

    [Fact]
    public void UnclaimedClaimAllClaimsAndPrintsThePendingTickets()
    {
        using (var t = new Terminal())
        {
            Ticket first = Seed(t, "TC1", Earlier(15), "125", 10, "5");
            Ticket second = Seed(t, "TC1", Earlier(10), "125", 10, "25");
            OpenInfo(t);
            t.Cmd("click UnclaimedBtn");
            Loaded(t, Unclaimed);
            Assert.True(Enabled(t, Unclaimed + "/AllClaim"));
            // Counting the PDFs first lets Printed return only the two slips this claim makes.
            int before = Terminal.Pdfs().Length;
            t.Cmd("click " + Unclaimed + "/AllClaim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == Constants.ALL_TICKETS_CLAIMED));
            // Balance after both claims: 10000 + 90 + 900 = 10990, formatted with F.
            Assert.Equal((10000 + 90 + 900).ToString("F"), Terminal.Text("BalanceTxt"));
            string[] slips = t.Printed(before, 2);
            // Each slip names its ticket and its claim points, and the first also shows its draw
            // time as yyyy-MM-dd HH:mm:ss.
            Assert.Contains(slips, p => p.Contains("TICKET ID: " + Id(first)) && p.Contains("Claim Points : 90") && p.Contains("Draw Time : " + first.DrawTime.ToString("yyyy-MM-dd HH:mm:ss")));
            Assert.Contains(slips, p => p.Contains("TICKET ID: " + Id(second)) && p.Contains("Claim Points : 900"));
        }
    }

    [Fact]
    public void ResultsShowTheDrawsOfTheCalendarsDay()
    {
        using (var t = new Terminal(bettingSeconds: 60))
        {
            DateTime drawn = Earlier(10);
            // Draws go straight into the store under Sync; the TC1 draw checks that another room's
            // draws stay out of DC1's results.
            lock (t.Server.Sync)
            {
                Tickets.Of(t.Server).Draws.Add(new DrawResult { Room = "DC1", LuckyNo = "42", Psv = 1, Time = Yesterday() });
                Tickets.Of(t.Server).Draws.Add(new DrawResult { Room = "DC1", LuckyNo = "07", Psv = 2, Time = drawn });
                Tickets.Of(t.Server).Draws.Add(new DrawResult { Room = "TC1", LuckyNo = "123", Psv = 1, Time = Earlier(5) });
            }
            t.Login();
            t.Join("DC1", "GameDC");
            t.Cmd("click Info");
            Loaded(t, "ResultTab");
            // Only today's DC1 draw shows; result rows are named by position plus R, so the first
            // is 0R.
            Assert.Equal(new[] { "0R" }, Rows("ResultTab", "Results"));
            Assert.Equal("07", Terminal.Text("Results/Viewport/Content/0R/Result/Value"));
            Assert.Equal(Tickets.Format(drawn), Terminal.Text("Results/Viewport/Content/0R/Time/Value"));

            // Results have a single Day calendar, not a range: one day back shows only yesterday's
            // 42.
            PickDay(t, "ResultTab/Day", -1);
            t.Cmd("click ResultTab/View");
            Loaded(t, "ResultTab");
            Assert.False(Terminal.Active("ResultTab/Day/Popup"));
            Assert.Equal(new[] { "0R" }, Rows("ResultTab", "Results"));
            Assert.Equal("42", Terminal.Text("Results/Viewport/Content/0R/Result/Value"));

            // Opening the tab again through ResultBtn keeps the picked day, so 42 still shows.
            t.Cmd("click ResultBtn");
            Loaded(t, "ResultTab");
            Assert.Equal("42", Terminal.Text("Results/Viewport/Content/0R/Result/Value"));
        }
    }

    [Fact]
    public void RulesShowWhatTheGameSentAndPayCheckTheBoardsBets()
    {
        using (var t = new Terminal())
        {
            t.Login();
            // Roulette's init sent its own prizes first; TC1's own prizes stand in its pay check.
            t.Join("RT1", "GameR");
            // Leaving Roulette through ExitBox and waiting for the Lobby with GameR gone comes
            // before TC1 is joined.
            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Lobby") && !Terminal.Active("GameR")));
            t.Join("TC1", G);
            t.WaitBetting(G);
            t.Cmd("click Chip10");
            t.Cmd("click " + G + "/Singles/9");
            t.Cmd("click Chip20");
            t.Cmd("click " + G + "/Doubles/47");
            // 10 on single 9 plus 20 on double 47 put 30 in play.
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "30"));
            t.Cmd("click Info");
            Loaded(t, History);
            // RulesBtn replaces the history tab with the text Rules.Text gives for TC1.
            t.Cmd("click RulesBtn");
            Assert.True(Terminal.Active("InfoPanel/RulesBox"));
            Assert.False(Terminal.Active(History));
            Assert.Equal(Rules.Text("TC1"), Terminal.Text("RulesBox/Rules"));
            // PayBtn replaces RulesBox with the pay check of the bets on the board.
            t.Cmd("click PayBtn");
            Assert.True(Terminal.Active("InfoPanel/PayCheckTab"));
            Assert.False(Terminal.Active("RulesBox"));
            // Each board bet is one clone of the payslip slot under its section's list.
            const string Slot = "/Viewport/Content/PayslipSlot(Clone)/";
            // Single 9 with 10 chips pays 90 and double 47 with 20 pays 1800; no triple was bet,
            // so Triples has no rows.
            Assert.Equal(new[] { "9", "10", "90" }, new[] { "NumberTxt", "BetTxt", "PrizeTxt" }.Select(c => Terminal.Text("PayCheckTab/Singles" + Slot + c)));
            Assert.Equal(new[] { "47", "20", "1800" }, new[] { "NumberTxt", "BetTxt", "PrizeTxt" }.Select(c => Terminal.Text("PayCheckTab/Doubles" + Slot + c)));
            Assert.Empty(Rows("PayCheckTab", "Triples"));
        }
    }

    [Fact]
    public void ReportShowsThePickedDaysTotalsAndPrintsThem()
    {
        using (var t = new Terminal())
        {
            // The cancelled ticket and yesterday's STW1 ticket stay out of today's figures, so
            // today plays 200 + 100 + 50 = 350.
            Seed(t, "TC1", Earlier(20), "125", 200, "7");
            Seed(t, "DC1", Earlier(15), "25", 100, "5");
            Seed(t, "TC1", Earlier(10), "125", 50, "5").Claimed = true;
            Seed(t, "TC1", Earlier(5), "", 100, "5").Cancelled = true;
            Seed(t, "STW1", Yesterday(), "3", 400, "9");
            OpenInfo(t);
            t.Cmd("click ReportBtn");
            Assert.True(t.Until(() => Terminal.Active("ReportTab/Figures")));
            Assert.True(Enabled(t, "ReportTab/Print"));
            Assert.True(Enabled(t, "ReportBtn"));
            string today = DateTime.Today.ToString("dd-MM-yyyy"), yesterday = DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy");
            // played 350, won 900 + 450, claimed 450, commission 2.5% of 350 rounded down
            var figures = new[] { "Agent", "agent1", "FromDate", today, "ToDate", today, "Bet", 350.ToString("F"), "Win", 1350.ToString("F"),
                "EndPoint", (-100).ToString("F"), "Commission", 8.ToString("F"), "Claim", 450.ToString("F"), "Unclaim", 900.ToString("F"),
                "Ntp", (-108).ToString("F"), "NtpPercent", (-108 * 100 / 350.0).ToString("F") };
            // Names and expected texts alternate in figures; EndPoint is Bet minus Claim, 350 −
            // 450 = −100, and Ntp takes commission off that, −100 − 8 = −108, with NtpPercent at
            // −108 × 100 / 350.
            for (int i = 0; i < figures.Length; i += 2)
            {
                Assert.Equal(figures[i + 1], Terminal.Text("ReportTab/Figures/" + figures[i]));
            }

            // Moving the From day clears the figures to 0 and turns Print off until View reloads
            // them.
            PickDay(t, "ReportTab/From", -1);
            Assert.Equal("0", Terminal.Text("ReportTab/Figures/Bet"));
            Assert.Equal("0", Terminal.Text("ReportTab/Figures/Ntp"));
            Assert.False(Enabled(t, "ReportTab/Print"));

            // View covers yesterday to today, so 400 from yesterday brings the bet to 750, and
            // commission is 2.5% of 750 = 18.75, rounded down to 18.
            t.Cmd("click ReportTab/View");
            Assert.False(Terminal.Active("ReportTab/From/Popup"));
            Assert.True(t.Until(() => Enabled(t, "ReportTab/Print")));
            Assert.Equal(yesterday, Terminal.Text("ReportTab/Figures/FromDate"));
            Assert.Equal(750.ToString("F"), Terminal.Text("ReportTab/Figures/Bet"));
            Assert.Equal(18.ToString("F"), Terminal.Text("ReportTab/Figures/Commission"));

            int before = Terminal.Pdfs().Length;
            t.Cmd("click ReportTab/Print");
            // Printed returns the text of the new PDFs; the first is this report.
            string report = t.Printed(before)[0];

            // A failed view keeps the figures, not printable, and lets the user view again.
            Environment.SetEnvironmentVariable("WEB_HOST", "127.0.0.1:1");
            t.Cmd("click ReportTab/View");
            Assert.True(t.Until(() => Enabled(t, "ReportTab/View")));
            Assert.True(Enabled(t, "ReportBtn"));
            Assert.False(Enabled(t, "ReportTab/Print"));
            // The bet figure stays at 750 from the last view that worked, and the report time
            // stays filled.
            Assert.Equal(750.ToString("F"), Terminal.Text("ReportTab/Figures/Bet"));
            Assert.NotEqual(string.Empty, Terminal.Text("ReportTab/ReportTime"));
            // The report printed before the failure carries the two-day figures: NTP is sale 750 −
            // claim 450 − commission 18 = 282.
            foreach (string line in new[] { "RETAILER SALE REPORT", "Agent : agent1", "From Date : " + yesterday, "To Date : " + today,
                "Sale Point : 750", "Win Point : 1350", "Claim Point : 450", "Commi Point : 18", "NTP Point : 282" })
            {
                Assert.Contains(line, report);
            }
        }
    }

    [Fact]
    public void HistoryPagerStepsThroughThePickedDaysTwoHundredTicketsAPage()
    {
        using (var t = new Terminal())
        {
            // All 250 tickets are drawn yesterday, so today's default list is empty until both
            // calendars move back a day.
            for (int i = 0; i < 250; i++)
            {
                Seed(t, "TC1", Yesterday(), "125", 10, "5");
            }
            OpenInfo(t);
            Assert.Empty(Rows(History));
            PickDay(t, History + "/From", -1);
            PickDay(t, History + "/To", -1);
            t.Cmd("click " + History + "/View");
            Loaded(t, History);
            // A page holds 200 rows, and Prev is off on page one.
            Assert.Equal(200, Rows(History).Length);
            Assert.Equal("1", Terminal.Text(History + "/Pager/Page"));
            Assert.False(Enabled(t, History + "/Pager/Prev"));
            t.Cmd("click " + History + "/Pager/Next");
            Loaded(t, History);
            Assert.Equal(50, Rows(History).Length);
            // Page two holds the other 50 rows; it starts at 1000050 while page one starts at
            // 1000250, so rows run from the highest id down.
            Assert.Equal("1000050", Rows(History).First());
            Assert.Equal("2", Terminal.Text(History + "/Pager/Page"));
            Assert.False(Enabled(t, History + "/Pager/Next"));
            t.Cmd("click " + History + "/Pager/Prev");
            Loaded(t, History);
            Assert.Equal(200, Rows(History).Length);
            Assert.Equal("1000250", Rows(History).First());
            Assert.Equal("1", Terminal.Text(History + "/Pager/Page"));
        }
    }

    [Fact]
    public void ResultPagerStepsThroughTheDaysDrawsTwoHundredAPage()
    {
        using (var t = new Terminal())
        {
            lock (t.Server.Sync)
            {
                for (int i = 0; i < 250; i++)
                {
                    // Draw i is 300 − i minutes old, so 249 is the newest and 000 the oldest;
                    // LuckyNo is i in three digits.
                    Tickets.Of(t.Server).Draws.Add(new DrawResult { Room = "TC1", LuckyNo = i.ToString("000"), Psv = 1, Time = Earlier(300 - i) });
                }
            }
            OpenInfo(t);
            t.Cmd("click ResultBtn");
            Loaded(t, "ResultTab");
            Assert.Equal(200, Rows("ResultTab", "Results").Length);
            Assert.False(Enabled(t, "ResultTab/Pager/Prev"));
            t.Cmd("click ResultTab/Pager/Next");
            Loaded(t, "ResultTab");
            Assert.Equal(50, Rows("ResultTab", "Results").Length);
            // Page two opens on 049, the newest of the oldest 50 draws, so results list newest
            // first.
            Assert.Equal("049", Terminal.Text("Results/Viewport/Content/0R/Result/Value"));
            Assert.Equal("2", Terminal.Text("ResultTab/Pager/Page"));
            Assert.False(Enabled(t, "ResultTab/Pager/Next"));
            t.Cmd("click ResultTab/Pager/Prev");
            Loaded(t, "ResultTab");
            // Page one opens again on 249, the newest draw.
            Assert.Equal("249", Terminal.Text("Results/Viewport/Content/0R/Result/Value"));
            Assert.Equal("1", Terminal.Text("ResultTab/Pager/Page"));
        }
    }

    [Fact]
    public void PagersOfAndarBaharPageItsOwnTicketsAndDraws()
    {
        using (var t = new Terminal())
        {
            lock (t.Server.Sync)
            {
                for (int i = 0; i < 250; i++)
                {
                    Tickets.Of(t.Server).Draws.Add(new DrawResult { Room = "AB1", LuckyNo = "25", Psv = 1, Time = Earlier(300 - i) });
                }
            }
            for (int i = 0; i < 250; i++)
            {
                // Every ticket bets on 25 with 25 drawn and none is claimed, so all 250 are
                // expected in both ticket tabs.
                Seed(t, "AB1", Earlier(30), "25", 10, "25");
            }
            t.Login();
            t.Join("AB1", "GameAB");
            t.Cmd("click Info");
            // Each entry holds the tab's button, the tab and its list; every list must page 200
            // then 50 with Andar Bahar's own tickets and draws.
            foreach (string[] tab in new[] { new[] { "HistoryBtn", History, "Tickets" }, new[] { "UnclaimedBtn", Unclaimed, "Tickets" }, new[] { "ResultBtn", "ResultTab", "Results" } })
            {
                t.Cmd("click " + tab[0]);
                Loaded(t, tab[1]);
                Assert.Equal(200, Rows(tab[1], tab[2]).Length);
                t.Cmd("click " + tab[1] + "/Pager/Next");
                Loaded(t, tab[1]);
                Assert.Equal(50, Rows(tab[1], tab[2]).Length);
            }
        }
    }

    [Fact]
    public void UnclaimedPagerKeepsTheUnclaimedCalendarsDays()
    {
        using (var t = new Terminal())
        {
            for (int i = 0; i < 250; i++)
            {
                Seed(t, "TC1", Yesterday(), "125", 10, "5");
            }
            OpenInfo(t);
            t.Cmd("click UnclaimedBtn");
            Loaded(t, Unclaimed);
            // Yesterday's winners lie outside today's default days.
            Assert.Empty(Rows(Unclaimed));
            PickDay(t, Unclaimed + "/From", -1);
            PickDay(t, Unclaimed + "/To", -1);
            t.Cmd("click " + Unclaimed + "/View");
            Loaded(t, Unclaimed);
            Assert.Equal(200, Rows(Unclaimed).Length);
            // Next keeps From and To on yesterday, so page two holds the other 50.
            t.Cmd("click " + Unclaimed + "/Pager/Next");
            Loaded(t, Unclaimed);
            Assert.Equal(50, Rows(Unclaimed).Length);
            Assert.Equal("2", Terminal.Text(Unclaimed + "/Pager/Page"));
        }
    }

    [Fact]
    public void HistoryViewReadsThePickedDaysUntilThePanelCloses()
    {
        using (var t = new Terminal())
        {
            Ticket today = Seed(t, "TC1", Earlier(10), "125", 10, "5");
            Ticket yesterday = Seed(t, "TC1", Yesterday(), "125", 10, "5");
            // Two days back lies outside every range this test picks.
            Ticket before = Seed(t, "TC1", DateTime.Now.AddDays(-2), "125", 10, "5");
            OpenInfo(t);
            Assert.Equal(new[] { Id(today) }, Rows(History));

            PickDay(t, History + "/From", -1);
            // The From label shows the picked day as dd-MM-yyyy before View is clicked.
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy"), Terminal.Text(History + "/From/Date"));
            t.Cmd("click " + History + "/View");
            Assert.False(Terminal.Active(History + "/From/Popup"));
            Loaded(t, History);
            // From yesterday to today brings in both, the later seed first.
            Assert.Equal(new[] { Id(yesterday), Id(today) }, Rows(History));

            // Moving To back a day as well leaves only yesterday's ticket.
            PickDay(t, History + "/To", -1);
            t.Cmd("click " + History + "/View");
            Loaded(t, History);
            Assert.Equal(new[] { Id(yesterday) }, Rows(History));

            // Closing and reopening sets both calendars back to today, so only today's ticket
            // lists.
            t.Cmd("click CloseInfo");
            t.Cmd("click Info");
            Loaded(t, History);
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy"), Terminal.Text(History + "/From/Date"));
            Assert.Equal(new[] { Id(today) }, Rows(History));
            Assert.DoesNotContain(Id(before), Rows(History));
        }
    }
}
