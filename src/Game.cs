/*
 * Builds the Triple Chance board from three of GameController's slot lists. It keeps GameBase's
 * default SectionOf, so a seat's length is its section: "7" is a single, "47" a double and "347" a
 * triple, and each is held to its own limit. GameBase runs the bets and rounds. This class adds
 * the limit labels, the PLACE YOUR BETS line, the power spin label, the win dialog and the marking
 * of the three won seats.
 */
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Triple Chance: single, double and triple seats of a three-digit draw, with power spins.
/// </summary>
public class Game : GameBase
{
    public GameObject insuffBalanceBox, insuffBalanceBoxR;
    public GameObject betSlotInfoUI, betSlotInfoRUI;
    public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg;
    public GameObject totalPlayInfoUI, totalPlayInfoRUI;
    public GameObject winDialog;
    public Text winDialogTxt;
    public GameObject lastGameHistory;
    public Text infoTextMsg;
    public Button doubleButton;
    public Text powerSpinTxt;

    protected override List<string>[] SectionSlots()
    {
        GameController gc = GameController.Instance;
        // The order matters: these lists fill sectionConts 0, 1 and 2.
        return new[] { gc.section1Slots, gc.section2Slots, gc.section3Slots };
    }

    /// <summary>The balance box tells of a short balance, the R box of a reached bet limit.</summary>
    protected override void ShowInsufficient(string msg)
    {
        // The base shows the message in the status line. ShowBox then opens the limit box for a
        // BET LIMIT message and the balance box for any other.
        base.ShowInsufficient(msg);
        ShowBox(insuffBalanceBox, insuffBalanceBoxR, msg);
    }

    public override void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        // The base call runs first because it sets sectionLimits and bettingOpen, which the two
        // calls below read.
        base.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin);
        InitSlotInfo();
        EnableInfoAnimation(bettingOpen);
    }

    /// <summary>Shows each section's bet limit beside its seats.</summary>
    public void InitSlotInfo()
    {
        // sectionLimits is indexed by section number, 1 to 3, so index 0 is unused.
        betSlotInfoUI.GetComponent<Text>().text = "SINGLE " + sectionLimits[1] + "  DOUBLE " + sectionLimits[2];
        betSlotInfoRUI.GetComponent<Text>().text = "TRIPLE " + sectionLimits[3];
    }

    public void EnableInfoAnimation(bool enable)
    {
        infoTextMsg.text = enable ? "PLACE YOUR BETS" : string.Empty;
    }

    public void SwitchDoubleBtn(bool enable)
    {
        doubleButton.interactable = enable;
    }

    /// <summary>
    /// Marks the won triple, double and single seats; a section with a win also gets its win
    /// particles.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWon, int t, int d, int s)
    {
        Highlight marker = highlight.GetComponent<Highlight>();
        GameObject triple = GetSeatBySeatNo(number);
        // For number "347", the triple, double and single seats are "347", "47" and "7".
        GameObject doubleSeat = GetSeatBySeatNo(number.Substring(1));
        GameObject single = GetSeatBySeatNo(number.Substring(2));
        marker.Mark(triple, redSelectedImg);
        marker.Mark(doubleSeat, greenSelectedImg);
        marker.Mark(single, redSelectedImg);
        // Each positive win value plays particles on its seat: s on the single seat with level 1,
        // d on the double with 2, t on the triple with 3.
        if (s > 0)
        {
            UIManager.Instance.PlayWinPS(single.transform, 1);
        }
        if (d > 0)
        {
            UIManager.Instance.PlayWinPS(doubleSeat.transform, 2);
        }
        if (t > 0)
        {
            UIManager.Instance.PlayWinPS(triple.transform, 3);
        }
    }

    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Set before the base call, because the base shows the win. A power value of 2 reads
        // "POWER SPIN 2X".
        powerSpinTxt.text = powerSpinM ? "POWER SPIN " + powerSpinV + "X" : string.Empty;
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }

    protected override void ShowWin(int winAmount, int powerSpinValue)
    {
        // ShowWinDialog below reads lastWin. The base sets lastWin to this draw's win before it
        // calls ShowWin.
        UIManager.Instance.ShowWinDialog();
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        // The new round clears the power spin label and brings the betting prompt back.
        powerSpinTxt.text = string.Empty;
        EnableInfoAnimation(true);
    }

    public override void UpdateStopBettingResponse()
    {
        base.UpdateStopBettingResponse();
        EnableInfoAnimation(false);
    }

    public void ShowWinDialog()
    {
        winDialogTxt.text = "YOU WON " + lastWin;
        winDialog.SetActive(true);
    }

    public void CloseWinDialog()
    {
        winDialog.SetActive(false);
    }
}
