/*
 * Tests for ticket handling on Triple Chance and on the card and roulette games. `Open` logs in as
 * agent1 and joins TC1. `SaveTicket` bets a 50 chip on the given seats, saves, waits for the SAVED
 * status and for the printout when printing is on, and returns the ticket id. Printed output is
 * checked by counting the PDFs before an action and then reading the new ones through `Printed`
 * and `Barcode`. Balances are traced through stake, refund and claim: winnings reach the balance
 * only through a claim, an auto claim or claim-all.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tickets: the printed bet ticket, the print toggle, claims by ticket id and auto claim.</summary>
public class TicketTests
{
    const string G = "Game90";

    /// <summary>Bets chip 50 on the seats, saves the ticket and gives its id.</summary>
    static string SaveTicket(Terminal t, params string[] seats)
    {
        // Needs at least 3 seconds of betting left, so every click and the save fall in the same
        // round.
        t.WaitBetting(G, 3);
        t.Cmd("click Chip50");
        foreach (string seat in seats)
        {
            t.Cmd("click " + G + "/" + seat);
        }
        // InPlay must equal 50 per seat; for example, three seats give "150".
        Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == (50 * seats.Length).ToString()));
        // Clears the status first, so the SAVED check below cannot match a message left over from
        // an earlier save.
        UIManager.Instance.UpdateStatusMsg(string.Empty);
        // The PDF count is taken before Save, so `Printed` waits for this ticket's own printout.
        int before = Terminal.Pdfs().Length;
        t.Cmd("click Save");
        Assert.True(t.Until(() => Terminal.Text(G + "/Status").EndsWith("SAVED")));
        // With printing off no PDF ever appears, so waiting here would time out.
        if (UIManager.Instance.printTicket)
        {
            t.Printed(before);
        }
        // The status reads "TICKET <id> ... SAVED", and the second space-separated word is the id.
        return Terminal.Text(G + "/Status").Split(' ')[1];
    }

    static Terminal Open(int bettingSeconds = 6)
    {
        var t = new Terminal(bettingSeconds);
        t.Login();
        t.Join("TC1", G);
        return t;
    }

    [Fact]
    public void SavedTicketPrintsWithItsBarcode()
    {
        using (var t = Open())
        {
            // The round id is read before saving, because the printed ticket must carry the round
            // it was bet in.
            int before = Terminal.Pdfs().Length;
            string round = Aptitude.GameController.Instance.spinID;
            string id = SaveTicket(t, "Singles/5", "Doubles/25", "Triples/125");
            string ticket = t.Printed(before)[0];
            Assert.Contains("Agent : agent1", ticket);
            Assert.Contains("Game ID : " + round, ticket);
            Assert.Contains("TC", round);
            Assert.Contains("Triple Chance", ticket);
            // 150 is three seats times 50.
            Assert.Contains("Total Point : 150", ticket);
            Assert.Matches(@"Draw Time : \d{4}-\d\d-\d\d \d\d:\d\d:\d\d", ticket);
            // Each seat is printed next to its 50 stake on one line of the layout.
            Assert.Matches(@"5 +50 +25 +50 +125 +50", ticket);
            // On paper the id has TC inserted after its third character; for example, 12345 would
            // print as 123TC45.
            Assert.Contains(id.Substring(0, 3) + "TC" + id.Substring(3), ticket);
            // The barcode on the new PDF decodes to the plain id, without the TC.
            Assert.Equal(id, Terminal.Barcode(Terminal.Pdfs()[before]));
        }
    }

    [Fact]
    public void PrintToggleIsKeptAndStopsPrinting()
    {
        using (var t = Open())
        {
            // Clicking Print turns printing off and stores 0 in PlayerPrefs, so the setting
            // survives a restart.
            t.Cmd("click Print");
            Assert.Equal(0, PlayerPrefs.GetInt("PJPGDP"));
            int before = Terminal.Pdfs().Length;
            SaveTicket(t, "Singles/1");
            // Waits 3 seconds to give a late print time to appear before checking that the PDF
            // count is unchanged.
            t.Wait(3);
            Assert.Equal(before, Terminal.Pdfs().Length);

            t.Boot();
            t.Login();
            t.Join("TC1", G);
            Assert.Contains("toggle=off", t.Cmd("show " + G + "/Print"));
        }
    }

    [Fact]
    public void ClaimByTicketIdPaysAWinOnce()
    {
        using (var t = Open())
        {
            // Sets the draw to 125, so the ticket on Singles/5 wins and the one on Singles/4
            // loses.
            t.Server.Command("draw TC1 125");
            string win = SaveTicket(t, "Singles/5");
            string lose = SaveTicket(t, "Singles/4");
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "125", 15));
            // Both stakes are charged and nothing is credited yet: 10000 - 2 × 50 = 9900.
            Assert.Equal(9900.ToString("F"), Terminal.Text(G + "/Balance"));

            int before = Terminal.Pdfs().Length;
            t.Cmd("type ClaimTicketId " + win);
            t.Cmd("click Header/Claim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "TICKET " + win + " CLAIMED"));
            // The claim credits 450 for 50 on Singles/5: 9900 + 450 = 10350.
            Assert.Equal(10350.ToString("F"), Terminal.Text(G + "/Balance"));
            string slip = t.Printed(before)[0];
            Assert.Contains("CLAIM TICKET", slip);
            Assert.Contains("TICKET ID: " + win, slip);
            Assert.Contains("Claim Points : 450", slip);

            // A ticket already claimed, a losing ticket, an unknown id and a non-numeric id must
            // each give INVALID_CLAIM. The status is cleared after each one so the next wait sees
            // a fresh message.
            foreach (string refused in new[] { win, lose, "999", "12a" })
            {
                t.Cmd("type ClaimTicketId " + refused);
                t.Cmd("click Header/Claim");
                Assert.True(t.Until(() => Terminal.Text(G + "/Status") == Constants.INVALID_CLAIM), refused);
                UIManager.Instance.UpdateStatusMsg(string.Empty);
            }
            Assert.DoesNotContain("disabled", t.Cmd("show Header/Claim"));
            // An empty id is refused at once; the check is made without waiting. The balance stays
            // at 10350.
            t.Cmd("type ClaimTicketId");
            t.Cmd("click Header/Claim");
            Assert.Equal(Constants.INVALID_CLAIM, Terminal.Text(G + "/Status"));
            Assert.Equal(10350.ToString("F"), Terminal.Text(G + "/Balance"));
        }
    }

    [Fact]
    public void AutoClaimPaysAndPrintsAtTheDraw()
    {
        using (var t = Open())
        {
            // AutoClaim starts disabled and becomes clickable after joining. It starts switched
            // off.
            Assert.True(t.Until(() => !t.Cmd("show AutoClaim").Contains("disabled")));
            Assert.Contains("toggle=off", t.Cmd("show AutoClaim"));
            t.Cmd("click AutoClaim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "AUTO CLAIM ENABLED"));
            Assert.DoesNotContain("disabled", t.Cmd("show AutoClaim"));

            t.Server.Command("draw TC1 125");
            // The PDF count is taken after the ticket's own printout, so only the slip printed at
            // the draw is counted.
            string id = SaveTicket(t, "Doubles/25");
            int before = Terminal.Pdfs().Length;
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "125", 15));
            // 10000 - 50 stake + 4500 for 50 on Doubles/25 = 14450, credited at the draw without
            // any claim.
            Assert.Equal(14450.ToString("F"), Terminal.Text(G + "/Balance"));
            Assert.Contains(t.Printed(before, 1), p => p.Contains("CLAIM TICKET") && p.Contains("TICKET ID: " + id) && p.Contains("Claim Points : 4500"));

            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Lobby") && !Terminal.Active(G)));
            t.Join("TC1", G);
            // Leaving and rejoining the game keeps auto claim on. Clicking it again switches it
            // off.
            Assert.Contains("toggle=on", t.Cmd("show AutoClaim"));
            t.Cmd("click AutoClaim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "AUTO CLAIM DISABLED"));
        }
    }

    [Fact]
    public void CardAndRouletteTicketsPrintTheirLayouts()
    {
        using (var t = new Terminal())
        {
            t.Login();
            t.Join("JJ1", "GameJJ_PS");
            t.WaitBetting("GameJJ_PS");
            t.Cmd("click Chip100");
            // One 100 chip on a card seat and one on a group seat give InPlay 200. The ticket
            // lists both on one line.
            t.Cmd("click GameJJ_PS/Cards/21");
            t.Cmd("click GameJJ_PS/Groups/GroupH");
            Assert.True(t.Until(() => Terminal.Text("GameJJ_PS/InPlay") == "200"));
            int before = Terminal.Pdfs().Length;
            t.Cmd("click Save");
            string cards = t.Printed(before)[0];
            Assert.Contains("Chota Joker", cards);
            Assert.Matches(@"KS +100 +H ?100", cards);

            t.Cmd("click Exit");
            t.Cmd("click ExitBox/Yes");
            Assert.True(t.Until(() => Terminal.Active("Lobby")));
            // Lets the lobby settle for a tenth of a second before joining the roulette game.
            t.Wait(0.1f);
            t.Join("RT1", "GameR");
            t.WaitBetting("GameR");
            t.Cmd("click Chip10");
            // Three 10 bets: a number, an outside bet and a dozen. Each is printed with its own
            // label followed by 10.
            t.Cmd("click GameR/Numbers/37");
            t.Cmd("click GameR/Outside/R_GRPR");
            t.Cmd("click GameR/Dozens/C1");
            Assert.True(t.Until(() => Terminal.Text("GameR/InPlay") == "30"));
            before = Terminal.Pdfs().Length;
            t.Cmd("click Save");
            string roulette = t.Printed(before)[0];
            Assert.Contains("Roulette", roulette);
            Assert.Matches(@"00 +10", roulette);
            Assert.Matches(@"Red +10", roulette);
            Assert.Matches(@"1st 12 +10", roulette);
        }
    }

    /// <summary>Opens the info panel's history and selects the ticket's row.</summary>
    static void SelectInHistory(Terminal t, string id)
    {
        t.Cmd("click Info");
        Assert.True(t.Until(() => Terminal.Active("HistoryTab/Tickets/Viewport/Content/" + id)));
        t.Cmd("click HistoryTab/Tickets/Viewport/Content/" + id);
    }

    [Fact]
    public void CancelRefundsATicketOfTheRunningRoundOnly()
    {
        using (var t = Open())
        {
            // Two 50 seats make a 100 ticket. Cancelling it in the same round returns the balance
            // to 10000 and prints a cancel slip.
            string id = SaveTicket(t, "Singles/7", "Doubles/70");
            SelectInHistory(t, id);
            int before = Terminal.Pdfs().Length;
            t.Cmd("click HistoryTab/Cancel");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "TICKET " + id + " CANCELLED"));
            Assert.Equal(10000.ToString("F"), Terminal.Text(G + "/Balance"));
            string slip = t.Printed(before)[0];
            Assert.Contains("CANCEL TICKET", slip);
            Assert.Contains("Ticket ID: " + id, slip);
            Assert.Contains("Total Point : 100", slip);

            string old = SaveTicket(t, "Singles/1");
            // After the draw the ticket belongs to a finished round, so the server refuses its
            // cancel.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") != string.Empty, 15));
            t.Cmd("click CloseInfo");
            SelectInHistory(t, old);
            // `DeleteTicket` is called directly, the same cancel the panel would start, so the
            // ticket selected in the history is used.
            UIManager.Instance.infoPanel.GetComponent<InfoPanel>().DeleteTicket();
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == Constants.TICKET_CANCEL_FAILED));

            // Once the next round runs, the terminal refuses it itself and sends no cancel.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == string.Empty));
            UIManager.Instance.infoPanel.GetComponent<InfoPanel>().DeleteTicket();
            Assert.Equal(Constants.TICKET_CANCEL_FAILED, Terminal.Text(G + "/Status"));
            // Clears the status and waits a second to check that no late reply sets a new message.
            UIManager.Instance.UpdateStatusMsg(string.Empty);
            t.Wait(1);
            Assert.Equal(string.Empty, Terminal.Text(G + "/Status"));
            // The refused ticket's 50 stays charged: 10000 - 50 = 9950.
            Assert.Equal(9950.ToString("F"), Terminal.Text(G + "/Balance"));
        }
    }

    [Fact]
    public void LastGameClaimAllAndReprintOfTheRoundsTickets()
    {
        // Fifteen seconds of betting, with at least 12 left, so three saves and a cancel fit in
        // one round.
        using (var t = Open(15))
        {
            t.Server.Command("draw TC1 125");
            t.WaitBetting(G, 12);
            string first = SaveTicket(t, "Singles/5");
            string second = SaveTicket(t, "Triples/125");
            // A cancelled ticket is refunded and is no part of the round's stake.
            string cancelled = SaveTicket(t, "Singles/2");
            SelectInHistory(t, cancelled);
            t.Cmd("click HistoryTab/Cancel");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == "TICKET " + cancelled + " CANCELLED"));
            t.Cmd("click CloseInfo");
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "125", 20));
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == string.Empty));
            // The next round's ticket leaves the last game as it was drawn: the two kept tickets' stake.
            SaveTicket(t, "Singles/1");
            t.Cmd("click LastGame");
            // The stake is 50 + 50 from first and second, and the win is 450 + 45000 from
            // Singles/5 and Triples/125 with the draw at 125.
            Assert.Equal("100", Terminal.Text("LastGameHistory/Bet"));
            Assert.Equal("45450", Terminal.Text("LastGameHistory/Win"));
            SelectInHistory(t, first);

            int before = Terminal.Pdfs().Length;
            // A reprint of the selected first ticket shows its own 50 and the same barcode id.
            t.Cmd("click HistoryTab/Reprint");
            string reprint = t.Printed(before)[0];
            Assert.Contains("Total Point : 50", reprint);
            Assert.Equal(first, Terminal.Barcode(Terminal.Pdfs()[before]));

            before = Terminal.Pdfs().Length;
            t.Cmd("click HistoryTab/AllClaim");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status") == Constants.ALL_TICKETS_CLAIMED));
            // Four saves of 50 with one refunded leave 10000 - 150 = 9850. Claiming all adds 450 +
            // 45000, shown both in the header and in the game.
            Assert.Equal((9850 + 450 + 45000).ToString("F"), Terminal.Text("BalanceTxt"));
            Assert.Equal((9850 + 450 + 45000).ToString("F"), Terminal.Text(G + "/Balance"));
            // Exactly two claim slips are expected: one each for first and second, the only
            // winning tickets.
            string[] slips = t.Printed(before, 2);
            Assert.Contains(slips, p => p.Contains("CLAIM TICKET") && p.Contains("TICKET ID: " + first) && p.Contains("Claim Points : 450"));
            Assert.Contains(slips, p => p.Contains("TICKET ID: " + second) && p.Contains("Claim Points : 45000"));
        }
    }
}
