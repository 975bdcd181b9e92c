using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jeeto Joker: twelve cards (J, Q, K of four suits) and group buttons for a rank or a suit.
/// </summary>
public class GameJoker : GameBase
{
    public Button doubleButton;
    /// <summary>The group buttons (GroupButtonJJ): each bets on all the cards it connects.</summary>
    public Transform groupCont;

    protected override List<string>[] SectionSlots()
    {
        return new[] { GameController.Instance.section4Slots };
    }

    protected override int SectionOf(string seat)
    {
        return 1;
    }

    public override void Init(string roomId)
    {
        base.Init(roomId);
        foreach (Transform child in groupCont)
        {
            GroupButtonJJ group = child.GetComponent<GroupButtonJJ>();
            RegisterSeat(string.Join(",", group.ConnectButtons), child.gameObject, group.seat);
        }
    }

    protected override string ResultLabel(string luckyNumber)
    {
        return "JQK".Substring(int.Parse(luckyNumber.Substring(0, 1)), 1) + "HSDC".Substring(int.Parse(luckyNumber.Substring(1, 1)), 1);
    }

    public void HighlightWonNumber(string number, int totalWon)
    {
        GameObject card = GetSeatBySeatNo(number);
        highlight.GetComponent<HighLightJJ>().Mark(card, null);
        if (totalWon > 0)
        {
            UIManager.Instance.PlayWinPS(card.transform, 1);
        }
    }

    public void SwitchDoubleBtn(bool enable)
    {
        doubleButton.interactable = enable;
    }
}
