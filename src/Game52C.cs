/*
 * Lays out the 52 card seats from one slot list in one section, so every card shares the single
 * bet limit. Results are shown as card names, and the drawn card stays marked until the round
 * resets.
 */
using System.Collections.Generic;
using Aptitude;
using UnityEngine;

/// <summary>
/// 52 Joker: the 52 cards of a deck, coded suit digit then rank 0..12.
/// </summary>
public class Game52C : GameBase
{

    private static readonly string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

    protected override List<string>[] SectionSlots()
    {
        return new[] { GameController.Instance.section6Slots };
    }

    protected override int SectionOf(string seat)
    {
        return 1;
    }

    protected override string ResultLabel(string luckyNumber)
    {
        // The first digit picks the suit letter and the rest picks the rank, so "312" reads "CK".
        return "HSDC".Substring(int.Parse(luckyNumber.Substring(0, 1)), 1) + ranks[int.Parse(luckyNumber.Substring(1))];
    }

    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
        // The card is marked after the base call has shown the result.
        highlight.GetComponent<Highlight>().Mark(GetSeatBySeatNo(luckyNumber), null);
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        highlight.GetComponent<Highlight>().Reset();
    }
}
