/*
 * Plays single rounds of several game types end to end through a Terminal. Open logs in, joins the
 * room's scene and waits for betting. PlayRound picks a chip, bets it on each given seat, forces
 * the draw on the server, saves the ticket and checks that the stake left the balance. NextRound
 * checks that the following round cleared the result and the win and enabled Save again. The tests
 * assert each game's result text and win amount, and some also cover bet limits, chips on the
 * roulette board, popups and icons.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A round of each game type other than Triple Chance: bets on two seats, a saved ticket, a forced
/// draw, the shown result, the win and the balance, and the next round.
/// </summary>
public class GameTypeTests
{
    /// <summary>
    /// Login and join must run before waiting for betting, because the scene path exists only after
    /// the join.
    /// </summary>
    static void Open(Terminal t, string room, string scene)
    {
        t.Login();
        t.Join(room, scene);
        t.WaitBetting(scene);
    }

    /// <summary>Bets chip on each seat (paths under the scene), saves the ticket and waits for the forced draw.</summary>
    static void PlayRound(Terminal t, string room, string scene, int chip, string draw, params string[] seats)
    {
        // Chip buttons are named Chip plus their value, so the chip must be one that has a button,
        // such as 10, 20, 50, 100 or 1000.
        t.Cmd("click Chip" + chip);
        foreach (string seat in seats)
        {
            // Seat paths are relative to the scene, as in GameDC/Singles/7.
            t.Cmd("click " + scene + "/" + seat);
        }
        // In-play must equal chip times seat count before the draw; for example 10 on two seats
        // reads "20".
        Assert.True(t.Until(() => Terminal.Text(scene + "/InPlay") == (chip * seats.Length).ToString()));
        // The draw is forced before Save is clicked, so the round's result is fixed when the
        // ticket goes in.
        t.Server.Command("draw " + room + " " + draw);
        t.Cmd("click Save");
        // A saved ticket shows a status starting with TICKET; the result must then appear within
        // 15.
        Assert.True(t.Until(() => Terminal.Text(scene + "/Status").StartsWith("TICKET")));
        Assert.True(t.Until(() => Terminal.Text(scene + "/Result") != string.Empty, 15));
        // The balance is the 10000 start minus the stake, formatted with "F", which gives two
        // decimals; 10 on two seats gives 9980.00 under a culture that uses a decimal point.
        Assert.Equal((10000 - chip * seats.Length).ToString("F"), Terminal.Text(scene + "/Balance"));
        // Once saved, Save is shown as disabled for the rest of the round.
        Assert.Contains("disabled", t.Cmd("show " + scene + "/Save"));
    }

    /// <summary>The next round clears the result and the win and opens betting.</summary>
    static void NextRound(Terminal t, string scene)
    {
        // The next round starts when the result text clears; the win label must be hidden by then
        // and Save enabled.
        Assert.True(t.Until(() => Terminal.Text(scene + "/Result") == string.Empty));
        Assert.False(Terminal.Active("WinLabel"));
        Assert.DoesNotContain("disabled", t.Cmd("show " + scene + "/Save"));
    }

    [Fact]
    public void DoubleChancePaysTheSingleAndTheDouble()
    {
        using (var t = new Terminal())
        {
            Open(t, "DC1", "GameDC");
            // Both seats match the draw 07, the single on 7 and the double on 07, and the win
            // shown is 990.
            PlayRound(t, "DC1", "GameDC", 10, "07", "Singles/7", "Doubles/07");
            Assert.Equal("07", Terminal.Text("GameDC/Result"));
            Assert.Equal("990", Terminal.Text("WinLabel/WinAmount"));
            Assert.Equal("YOU WON 990", Terminal.Text("WinDialogTxt"));
            // The last-game history must repeat the same win.
            t.Cmd("click LastGame");
            Assert.Equal("990", Terminal.Text("LastGameHistory/Win"));
            NextRound(t, "GameDC");
            // A power spin's result pulses at the reset; the next spin shows the result full size.
            t.Server.Settings.resultSeconds = 3;
            t.Server.Command("draw DC1 07 2");
            // Result shown, then cleared at the reset, then shown again for the next spin, whose
            // result must be at scale 1.
            Assert.True(t.Until(() => Terminal.Text("GameDC/Result") != string.Empty, 15));
            Assert.True(t.Until(() => Terminal.Text("GameDC/Result") == string.Empty));
            Assert.True(t.Until(() => Terminal.Text("GameDC/Result") != string.Empty, 15));
            Assert.Equal(1f, GameObject.Find("GameDC/Result").transform.localScale.x);
        }
    }

    [Fact]
    public void SpinToWinPowerSpinMultipliesTheWin()
    {
        using (var t = new Terminal())
        {
            // The shorter result time is set before Open so the first round uses it.
            t.Server.Settings.resultSeconds = 3;
            Open(t, "STW1", "GameS2WPrint");
            // Draw "4 3" hits Singles/4; the power spin win of 90.00 times the 3 shown as "4 3X"
            // gives the total of 270.
            PlayRound(t, "STW1", "GameS2WPrint", 10, "4 3", "Singles/4", "Singles/5");
            Assert.Equal("270", Terminal.Text("WinLabel/WinAmount"));
            Assert.Equal("90.00", Terminal.Text("WinDialog/PowerSpin/WinAmount"));
            Assert.Equal("270.00", Terminal.Text("WinDialog/PowerSpin/TotalWinAmount"));
            Assert.StartsWith("4 3X", Terminal.Text("GameS2WPrint/LastResults"));
            // The wheel's spin clip ends (InnerWheelSTW) and shows the power spin.
            Assert.True(t.Until(() => Terminal.Active("GameS2WPrint/Wheel/PowerSpin"), 2));
            NextRound(t, "GameS2WPrint");
        }
    }

    [Fact]
    public void SpinToWin2ShowsThePlainWin()
    {
        using (var t = new Terminal())
        {
            Open(t, "STW2", "GameS2W2Print");
            // 20 on seats 1 and 2 with the draw 1 gives a win of 180.00 in the normal dialog.
            PlayRound(t, "STW2", "GameS2W2Print", 20, "1", "Singles/1", "Singles/2");
            Assert.Equal("1", Terminal.Text("GameS2W2Print/Result"));
            Assert.Equal("180.00", Terminal.Text("WinDialog/Normal/WinTxt"));
            NextRound(t, "GameS2W2Print");
            // By the next round the win dialog must be closed.
            Assert.False(Terminal.Active("WinDialog"));
        }
    }

    [Fact]
    public void JeetoJokerPaysTheCardAndTheGroupShare()
    {
        using (var t = new Terminal())
        {
            Open(t, "JJ1", "GameJJ_PS");
            // Draw 21 shows as the card KS, and the card bet plus the GroupK bet give a win of
            // 1250.
            PlayRound(t, "JJ1", "GameJJ_PS", 100, "21", "Cards/21", "Groups/GroupK");
            Assert.Equal("KS", Terminal.Text("GameJJ_PS/Result"));
            Assert.Equal("1250", Terminal.Text("WinLabel/WinAmount"));
            NextRound(t, "GameJJ_PS");
        }
    }

    [Fact]
    public void BadaJokerShowsTheCard()
    {
        using (var t = new Terminal())
        {
            Open(t, "SC1", "Game16C");
            // Draw 32 shows as KD, and 50 on 32 and on 00 gives a win of 700.
            PlayRound(t, "SC1", "Game16C", 50, "32", "Cards/32", "Cards/00");
            Assert.Equal("KD", Terminal.Text("Game16C/Result"));
            Assert.Equal("700", Terminal.Text("WinLabel/WinAmount"));
            NextRound(t, "Game16C");
        }
    }

    [Fact]
    public void FiftyTwoJokerShowsTheCard()
    {
        using (var t = new Terminal())
        {
            Open(t, "FC1", "Game52C");
            // Draw 311 shows as CQ, and 10 on 311 and 010 gives 480.
            PlayRound(t, "FC1", "Game52C", 10, "311", "Cards/311", "Cards/010");
            Assert.Equal("CQ", Terminal.Text("Game52C/Result"));
            Assert.Equal("480", Terminal.Text("WinLabel/WinAmount"));
            NextRound(t, "Game52C");
        }
    }

    [Fact]
    public void RoulettePaysTheStraightSplitAndDozenOnDoubleZero()
    {
        using (var t = new Terminal())
        {
            Open(t, "RT1", "GameR");
            // The split's numbers are typed before SplitBet is clicked, so that bet covers 0 and
            // 37.
            t.Cmd("type SplitNumbers 0,37");
            // Numbers/37 is the seat for the draw 00: the result reads 00 and 37 gets the win
            // marker; three bets of 10 put 30 in play and win 540.
            PlayRound(t, "RT1", "GameR", 10, "00", "Numbers/37", "SplitBet", "Dozens/C1");
            Assert.Equal("00", Terminal.Text("GameR/Result"));
            Assert.StartsWith("00", Terminal.Text("GameR/LastResults"));
            Assert.Equal("540", Terminal.Text("WinLabel/WinAmount"));
            Assert.True(Terminal.Active("GameR/Numbers/37/WinMarker"));
            Assert.True(Terminal.Active("ChipHighlight"));
            NextRound(t, "GameR");
            Assert.False(Terminal.Active("WinMarker"));
        }
    }

    [Fact]
    public void RouletteBetsShowAsChipsOnTheBoard()
    {
        using (var t = new Terminal())
        {
            Open(t, "RT1", "GameR");
            t.Cmd("click Chip50");
            // A 50 bet on row R1 puts a chip on the board; Double makes its text 100, and Clear
            // removes it and restores the full 10000.00 balance.
            t.Cmd("click GameR/Rows/R1");
            Assert.True(t.Until(() => Terminal.Active("GameR/Rows/R1/BetChip")));
            t.Cmd("click Double");
            Assert.True(t.Until(() => Terminal.Text("GameR/Rows/R1/BetChip") == "100"));
            t.Cmd("click Clear");
            Assert.True(t.Until(() => !Terminal.Active("GameR/Rows/R1/BetChip")));
            Assert.Equal(10000.ToString("F"), Terminal.Text("GameR/Balance"));
            // The highlight stays on the chip picked last.
            t.Cmd("click Chip10");
            // A short wait lets the highlight settle before its local x must read 10 for Chip10.
            t.Wait(0.2f);
            Assert.Equal(10f, GameObject.Find("ChipHighlight").transform.localPosition.x);
        }
    }

    [Fact]
    public void AndarBaharPaysAndarBaharAndDouble()
    {
        using (var t = new Terminal())
        {
            Open(t, "AB1", "GameAB");
            // Three seats put 30 in play, and the win is 1080.
            PlayRound(t, "AB1", "GameAB", 10, "47", "Andar/A4", "Bahar/B7", "Doubles/47");
            Assert.Equal("1080", Terminal.Text("WinLabel/WinAmount"));
            Assert.Equal("YOU WON 1080", Terminal.Text("WinDialogTxt"));
            NextRound(t, "GameAB");
        }
    }

    [Fact]
    public void AndarAndBaharShareTheSingleLimit()
    {
        using (var t = new Terminal())
        {
            Open(t, "AB1", "GameAB");
            t.Cmd("click Chip1000");
            // Five 1000 bets split over Andar and Bahar fill the 5000 limit, so a sixth bet on a
            // new Bahar seat is refused with the limit status.
            foreach (string seat in new[] { "Andar/A0", "Andar/A1", "Andar/A2", "Bahar/B0", "Bahar/B1" })
            {
                t.Cmd("click GameAB/" + seat);
            }
            Assert.True(t.Until(() => Terminal.Text("GameAB/InPlay") == "5000"));
            t.Cmd("click GameAB/Bahar/B2");
            Assert.Equal("BET LIMIT 5000 REACHED", Terminal.Text("GameAB/Status"));
        }
    }

    [Fact]
    public void SpinToWinShowsTheLimitInItsPopup()
    {
        using (var t = new Terminal())
        {
            Open(t, "STW1", "GameS2WPrint");
            t.Cmd("click Chip1000");
            // Five 1000 bets on Singles/1 reach 5000, and the sixth brings up the popup with the
            // limit message.
            for (int i = 0; i < 5; i++)
            {
                t.Cmd("click GameS2WPrint/Singles/1");
            }
            Assert.True(t.Until(() => Terminal.Text("GameS2WPrint/InPlay") == "5000"));
            t.Cmd("click GameS2WPrint/Singles/1");
            Assert.Equal("BET LIMIT 5000 REACHED", Terminal.Text("GameS2WPrint/Popup/PopUpBox/Msg"));
            // Opened again while it closes, it stays open.
            t.Cmd("click ClosePopup");
            // Clicking the seat 0.2 after closing reopens the popup while it is still closing; 0.6
            // later it must still be active.
            t.Wait(0.2f);
            t.Cmd("click GameS2WPrint/Singles/1");
            t.Wait(0.6f);
            Assert.True(Terminal.Active("GameS2WPrint/Popup"));
        }
    }

    [Fact]
    public void DasKaDumShowsTheNumberAndItsIcon()
    {
        using (var t = new Terminal())
        {
            Open(t, "LC12_1", "GameLC12");
            // 20 on 12 and on 1 with the draw 12 gives a win of 200 and shows the result icon,
            // which the next round hides.
            PlayRound(t, "LC12_1", "GameLC12", 20, "12", "Numbers/12", "Numbers/1");
            Assert.Equal("12", Terminal.Text("GameLC12/Result"));
            Assert.Equal("200", Terminal.Text("WinLabel/WinAmount"));
            Assert.True(Terminal.Active("ResultIcon"));
            NextRound(t, "GameLC12");
            Assert.False(Terminal.Active("ResultIcon"));
        }
    }
}
