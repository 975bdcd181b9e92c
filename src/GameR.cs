using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Roulette: 0 to 36 and 00 (37); every bet is a group bet on the numbers it covers. Bet chips
/// sit on the board's buttons; the win marker shows the lucky number.
/// </summary>
public class GameR : GameBase
{
    public GameObject betChipPrefab;
    /// <summary>The numbers' container; left holds the dozens, mid the rows, right the outside bets.</summary>
    public Transform buttonContainer, leftButtonContainer, midButtonContainer, rightButtonContainer;
    public GameObject winMarker;
    public Transform chipHighlight;
    public Text splitIndicatorTxt;
    public InputField splitInput;

    private static readonly List<string> numbers = new List<string>();

    static GameR()
    {
        for (int i = 0; i <= 37; i++)
        {
            numbers.Add(i.ToString());
        }
    }

    protected override List<string>[] SectionSlots()
    {
        return new[] { numbers };
    }

    protected override int SectionOf(string seat)
    {
        return 1;
    }

    /// <summary>The numbers are straight bets.</summary>
    protected override string SlotGroupId
    {
        get { return "R_GRP1"; }
    }

    /// <summary>
    /// The dozens, rows and outside bets are the scene's ButtonConnecter buttons, each betting on
    /// its numbers; an outside button is named after its group id.
    /// </summary>
    public override void Init(string roomId)
    {
        base.Init(roomId);
        foreach (Transform child in leftButtonContainer)
        {
            RegisterSeat(string.Join(",", child.GetComponent<ButtonConnecter>().ConnectButtons), child.gameObject, "R_GRPC12");
        }
        foreach (Transform child in midButtonContainer)
        {
            RegisterSeat(string.Join(",", child.GetComponent<ButtonConnecter>().ConnectButtons), child.gameObject, "R_GRPR12");
        }
        foreach (Transform child in rightButtonContainer)
        {
            RegisterSeat(string.Join(",", child.GetComponent<ButtonConnecter>().ConnectButtons), child.gameObject, child.name);
        }
    }

    /// <summary>A split, street, corner or line: the numbers typed in the split field, 2 to 6 of them.</summary>
    public void OnSplitBet()
    {
        string split = splitInput.text.Replace(" ", string.Empty);
        int count = split.Split(',').Length;
        if (count < 2 || count > 6)
        {
            UpdateStatusMsg("A SPLIT TAKES 2 TO 6 NUMBERS");
            return;
        }
        SplitIndicatorTxtUpdate(split);
        PlaceBet(split, "R_GRP" + count);
    }

    public void SplitIndicatorTxtUpdate(string split)
    {
        splitIndicatorTxt.text = split;
    }

    /// <summary>A seat's bet shows as a chip on its button; a seat with no bet has none.</summary>
    protected override void ShowSeatBet(string seat, int chips)
    {
        GameObject seatObj = GetSeatBySeatNo(seat);
        if (seatObj == null)
        {
            return;
        }
        Transform chip = seatObj.transform.Find("BetChip");
        if (chips > 0)
        {
            if (chip == null)
            {
                chip = Instantiate(betChipPrefab).transform;
                chip.name = "BetChip";
                chip.SetParent(seatObj.transform, false);
                chip.gameObject.SetActive(true);
            }
            chip.GetComponent<Text>().text = chips.ToString();
        }
        else if (chip != null)
        {
            Destroy(chip.gameObject);
        }
    }

    public void SetChipHighLightPos(Transform chip)
    {
        chipHighlight.gameObject.SetActive(true);
        chipHighlight.localPosition = chip.localPosition;
    }

    public void HighlightWonNumber(string number, int totalWon, int s, int d, int t)
    {
        GameObject seat = GetSeatBySeatNo(number);
        winMarker.transform.SetParent(seat.transform, false);
        winMarker.SetActive(true);
        if (totalWon > 0)
        {
            UIManager.Instance.PlayWinPS(seat.transform, 1);
        }
    }

    protected override string ResultLabel(string luckyNumber)
    {
        return luckyNumber == "37" ? "00" : luckyNumber;
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        winMarker.SetActive(false);
    }
}
