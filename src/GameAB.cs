/*
 * Builds the board from fixed andar and bahar seat lists plus GameController's double slots. Andar
 * and bahar seats count toward the single limit, and the doubles toward the double limit. A drawn
 * number marks three seats: the andar seat of its first digit, the bahar seat of its last digit,
 * and the number itself. A win opens this class's own dialog with the draw's amount, and the next
 * round hides it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AB1: a two-digit draw with andar seats (A0..A9, the first digit), bahar seats (B0..B9, the
/// last digit) and the hundred double seats.
/// </summary>
public class GameAB : GameBase
{
    public GameObject totalPlayInfoUI, totalPlayInfoRUI;
    public GameObject winDialog;
    public UnityEngine.UI.Text winDialogTxt;

    private static readonly List<string> andar = new List<string>();
    private static readonly List<string> bahar = new List<string>();

    static GameAB()
    {
        // Runs once for the type, so every GameAB shares these twenty seat names.
        for (int i = 0; i < 10; i++)
        {
            andar.Add("A" + i);
            bahar.Add("B" + i);
        }
    }

    protected override List<string>[] SectionSlots()
    {
        return new[] { andar, bahar, Aptitude.GameController.Instance.section2Slots };
    }

    /// <summary>Andar and bahar together are section 1 (the single limit), the doubles 2.</summary>
    protected override int SectionOf(string seat)
    {
        return seat.StartsWith("A") || seat.StartsWith("B") ? 1 : 2;
    }

    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
        HighlightAB marker = highlight.GetComponent<HighlightAB>();
        // For lucky number "47", the seats marked are "A4", "B7" and "47".
        marker.Mark(GetSeatBySeatNo("A" + luckyNumber.Substring(0, 1)), null);
        marker.Mark(GetSeatBySeatNo("B" + luckyNumber.Substring(1, 1)), null);
        marker.Mark(GetSeatBySeatNo(luckyNumber), null);
    }

    protected override void ShowWin(int winAmount, int powerSpinValue)
    {
        // Shows the amount passed in, not lastWin.
        winDialogTxt.text = "YOU WON " + winAmount;
        winDialog.SetActive(true);
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        winDialog.SetActive(false);
    }
}
