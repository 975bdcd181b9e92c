/*
 * Tests that play Triple Chance rounds on TC1 in the Game90 scene. Each test logs in, joins TC1,
 * waits through `WaitBetting` for enough betting time, then clicks a chip and seat buttons.
 * Results are read from the InPlay, Balance and Status labels and from the seat chip labels
 * through `Seat`. `Server.Command("draw TC1 125")` is issued before saving whenever a test needs a
 * known result. Bet amounts are traced through to the balance: saving a ticket charges its stake,
 * while winnings only show up in the win display and the last-game history.
 */
using UnityEngine;
using Xunit;

/// <summary>Triple Chance round after round: bets and their commands, the ticket, the draw and the next round.</summary>
public class RoundTests
{
    /// <summary>
    /// Name of the Triple Chance scene object; every game path starts with it.
    /// </summary>
    const string G = "Game90";

    /// <summary>
    /// Reads a seat's chip label at Game90/section/seat/ChipTxt. It is empty when the seat has no
    /// chip, and the test fails if the object is not shown.
    /// </summary>
    static string Seat(string section, string seat)
    {
        return Terminal.Text(G + "/" + section + "/" + seat + "/ChipTxt");
    }

    [Fact]
    public void TripleChanceRoundPaysTheWonSeats()
    {
        using (var t = new Terminal())
        {
            t.Login();
            t.Join("TC1", G);
            Assert.NotEqual(string.Empty, Terminal.Text(G + "/NextDraw"));
            t.WaitBetting(G);
            // Kept as text so the round number can be checked later to have gone up by exactly
            // one.
            string round = Terminal.Text(G + "/Round");
            // Four seats with a 50 chip each give InPlay 200 and a balance of 10000 - 200 = 9800.
            t.Cmd("click Chip50");
            t.Cmd("click " + G + "/Singles/5");
            t.Cmd("click " + G + "/Doubles/25");
            t.Cmd("click " + G + "/Triples/125");
            t.Cmd("click " + G + "/Triples/999");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "200"));
            Assert.Equal(9800.ToString("F"), Terminal.Text(G + "/Balance"));
            Assert.Equal("50", Seat("Triples", "125"));

            // Set before saving, so this round draws 125.
            t.Server.Command("draw TC1 125");
            // Saving turns the board into a ticket: InPlay drops to 0, the seat labels clear, and
            // the status starts with TICKET.
            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/Status").StartsWith("TICKET")));
            Assert.Equal("0", Terminal.Text(G + "/InPlay"));
            Assert.Equal(string.Empty, Seat("Triples", "125"));

            // Allows up to 15 seconds for the draw, since the 6-second betting time may still be
            // running.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == "125", 15));
            // Per the claim tests, 50 on Singles/5 pays 450, on Doubles/25 pays 4500 and on
            // Triples/125 pays 45000. That sums to 49950, while Triples/999 loses.
            Assert.Equal("49950", Terminal.Text("WinAmount"));
            Assert.Equal("YOU WON 49950", Terminal.Text("WinDialogTxt"));
            // The win is shown but not credited, so the balance stays at 9800.
            Assert.Equal(9800.ToString("F"), Terminal.Text(G + "/Balance"));
            Assert.StartsWith("125", Terminal.Text(G + "/LastResults"));
            Assert.True(Terminal.Active("WinParticle(Clone)"));

            t.Cmd("click LastGame");
            Assert.Equal("125", Terminal.Text("LastGameHistory/Spin"));
            Assert.Equal("200", Terminal.Text("LastGameHistory/Bet"));
            Assert.Equal("49950", Terminal.Text("LastGameHistory/Win"));

            // The result clears when the next round starts. At that point the round number has
            // gone up, the win display is hidden and Save is an enabled button again.
            Assert.True(t.Until(() => Terminal.Text(G + "/Result") == string.Empty));
            Assert.Equal((int.Parse(round) + 1).ToString(), Terminal.Text(G + "/Round"));
            Assert.False(Terminal.Active("WinLabel") || Terminal.Active("WinDialog"));
            Assert.Contains("button", t.Cmd("show " + G + "/Save"));
            Assert.DoesNotContain("disabled", t.Cmd("show " + G + "/Save"));
        }
    }

    [Fact]
    public void BetCommandsChangeTheBoard()
    {
        // Thirty seconds of betting, with at least 20 left before starting, so every command lands
        // in the same round.
        using (var t = new Terminal(bettingSeconds: 30))
        {
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G, 20);
            t.Cmd("click Chip10");
            t.Cmd("click " + G + "/Singles/3");
            t.Cmd("click " + G + "/Singles/3");
            t.Cmd("click " + G + "/Doubles/42");
            Assert.True(t.Until(() => Seat("Doubles", "42") == "10"));
            Assert.Equal("20", Seat("Singles", "3"));

            // Double doubles every seat: Singles/3 goes from 20 to 40 and Doubles/42 from 10 to
            // 20, for an InPlay of 60.
            t.Cmd("click Double");
            Assert.True(t.Until(() => Seat("Doubles", "42") == "20"));
            Assert.Equal("40", Seat("Singles", "3"));
            Assert.Equal("60", Terminal.Text(G + "/InPlay"));

            // In remove mode, clicking Singles/3 takes it from 40 back to 20 and InPlay from 60 to
            // 40.
            t.Cmd("click Remove");
            t.Cmd("click " + G + "/Singles/3");
            Assert.True(t.Until(() => Seat("Singles", "3") == "20"));
            Assert.Equal("40", Terminal.Text(G + "/InPlay"));

            // EvenSingles adds 50 to InPlay (40 to 90), with 10 landing on Singles/8.
            t.Cmd("click EvenSingles");
            Assert.True(t.Until(() => Seat("Singles", "8") == "10"));
            Assert.Equal("90", Terminal.Text(G + "/InPlay"));

            // RandomLeft5 adds 50 (90 to 140), and ClearLeftRandom takes exactly those 50 off
            // again while leaving Doubles/42 at 20.
            t.Cmd("click RandomLeft5");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "140"));
            t.Cmd("click ClearLeftRandom");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "90"));
            Assert.Equal("20", Seat("Doubles", "42"));

            t.Cmd("click Save");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "0"));
            Assert.Equal(string.Empty, Seat("Singles", "3"));
            // Rebet restores the board just saved, 90 in total with Singles/3 at 20.
            t.Cmd("click Rebet");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "90"));
            Assert.Equal("20", Seat("Singles", "3"));

            // Clear drops the rebet without charging it, so only the saved ticket's 90 has left
            // the balance.
            t.Cmd("click Clear");
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "0"));
            Assert.Equal(string.Empty, Seat("Doubles", "42"));
            Assert.Equal((10000 - 90).ToString("F"), Terminal.Text(G + "/Balance"));
        }
    }

    [Fact]
    public void BetsOverTheLimitOrTheBalanceAreRefused()
    {
        using (var t = new Terminal(bettingSeconds: 30))
        {
            t.Login();
            t.Join("TC1", G);
            t.WaitBetting(G, 20);
            // Five 1000 singles reach 5000. The sixth single is refused with BetLimitReached.
            t.Cmd("click Chip1000");
            for (int i = 0; i < 5; i++)
            {
                t.Cmd("click " + G + "/Singles/" + i);
            }
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "5000"));
            t.Cmd("click " + G + "/Singles/5");
            Assert.True(Terminal.Active("BetLimitReached"));
            t.Cmd("click BetLimitReached/OK");

            // Five 1000 doubles bring InPlay to 10000, the whole balance. A triple on top is
            // refused with InsufficientBalance.
            for (int i = 10; i < 15; i++)
            {
                t.Cmd("click " + G + "/Doubles/" + i);
            }
            Assert.True(t.Until(() => Terminal.Text(G + "/InPlay") == "10000"));
            t.Cmd("click " + G + "/Triples/100");
            Assert.True(Terminal.Active("InsufficientBalance"));
            // Waits half a second so that any late change to InPlay or the seat would show up
            // before checking.
            t.Wait(0.5f);
            Assert.Equal("10000", Terminal.Text(G + "/InPlay"));
            Assert.Equal(string.Empty, Seat("Triples", "100"));
        }
    }

    [Fact]
    public void StopBettingTurnsTheBetButtonsOff()
    {
        using (var t = new Terminal(bettingSeconds: 3))
        {
            t.Login();
            t.Join("TC1", G);
            // Only 3 seconds of betting. Once the timer reaches 0 the Save button turns disabled,
            // and a chip placed afterwards is ignored.
            t.WaitBetting(G, 1);
            Assert.True(t.Until(() => t.Cmd("show " + G + "/Save").Contains("disabled")));
            Assert.Equal("0", Terminal.Text(G + "/Timer"));
            t.Cmd("click Chip10");
            t.Cmd("click " + G + "/Singles/1");
            t.Wait(0.5f);
            Assert.Equal("0", Terminal.Text(G + "/InPlay"));
        }
    }

    [Fact]
    public void MessagePopupHidesAfterTwoSeconds()
    {
        using (var t = new Terminal())
        {
            // The popup is still shown after 1.5 seconds and is gone within the next second, so it
            // hides at around 2 seconds.
            UIManager.Instance.ShowMsgPopUp("HELLO");
            Assert.Equal("HELLO", Terminal.Text("PopUpMsg/Msg"));
            t.Wait(1.5f);
            Assert.True(Terminal.Active("PopUpMsg"));
            Assert.True(t.Until(() => !Terminal.Active("PopUpMsg"), 1));
        }
    }
}
