/*
 * Runs the Bada Joker screen with one section of card seats, all counted as section 1. It marks
 * the winning card after base result handling and clears the mark on reset.
 */
using System.Collections.Generic;
using Aptitude;
using UnityEngine;

/// <summary>
/// Bada Joker: sixteen cards (A, J, Q, K of four suits).
/// </summary>
public class GameJoker16C : GameBase
{

    protected override List<string>[] SectionSlots()
    {
        return new[] { GameController.Instance.section5Slots };
    }

    protected override int SectionOf(string seat)
    {
        return 1;
    }

    protected override string ResultLabel(string luckyNumber)
    {
        // The first digit indexes the rank letters and the second the suit letters: "23" gives "Q"
        // and "C", so the label is "QC".
        return "AJQK".Substring(int.Parse(luckyNumber.Substring(0, 1)), 1) + "HSDC".Substring(int.Parse(luckyNumber.Substring(1, 1)), 1);
    }

    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
        // Marking runs after the base call finishes its result handling.
        highlight.GetComponent<Highlight>().Mark(GetSeatBySeatNo(luckyNumber), null);
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        highlight.GetComponent<Highlight>().Reset();
    }
}
