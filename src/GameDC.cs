/*
 * Drives the Double Chance screen on top of GameBase. It supplies two seat sections and keeps the
 * power spin mode and value that the server sends. It passes those values to WheelDC so the wheel
 * can show them after a spin and on reset. The betting prompt follows the betting state: it is set
 * at init when betting is open, turned on after each reset and cleared when betting stops. On a
 * result the wheel starts first, then base handling runs, then the power display is requested.
 */
using System.Collections.Generic;
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Double Chance: single and double seats of a two-digit draw, with a wheel and power spins.
/// </summary>
public class GameDC : GameBase
{
    public GameObject insuffBalanceBox, insuffBalanceBoxR;
    public GameObject betSlotInfoUI, betSlotInfoRUI;
    public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg;
    public GameObject totalPlayInfoUI, totalPlayInfoRUI;
    public GameObject lastGameHistory;
    public GameObject chipHighLight;
    public GameObject winDialog;
    public Text winDialogTxt;
    public Text infoTextMsg;
    public WheelDC wheel;

    public int powerSpinValue { get; set; }
    public bool powerSpinMode { get; set; }

    protected override List<string>[] SectionSlots()
    {
        GameController gc = GameController.Instance;
        // Two sections, taken in this order from the controller's slot lists.
        return new[] { gc.section1Slots, gc.section2Slots };
    }

    protected override void ShowInsufficient(string msg)
    {
        base.ShowInsufficient(msg);
        ShowBox(insuffBalanceBox, insuffBalanceBoxR, msg);
    }

    public override void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        base.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin);
        // Stored after the base call so UpdateResetResponse can later redraw the wheel's power
        // display from them.
        this.powerSpinMode = powerSpinMode;
        this.powerSpinValue = powerSpinValue;
        // Called only after base.UpdateInitResponse returns, since it reads sectionLimits.
        InitSlotInfo();
        EnableInfoAnimation(bettingOpen);
    }

    public void InitSlotInfo()
    {
        betSlotInfoUI.GetComponent<Text>().text = "SINGLE " + sectionLimits[1];
        betSlotInfoRUI.GetComponent<Text>().text = "DOUBLE " + sectionLimits[2];
    }

    public void EnableInfoAnimation(bool enable)
    {
        // Only the prompt text is set or cleared here; an empty string hides it.
        infoTextMsg.text = enable ? "PLACE YOUR BETS" : string.Empty;
    }

    public void HighlightWonNumber(string number, int totalWon)
    {
        Highlight marker = highlight.GetComponent<Highlight>();
        GameObject doubleSeat = GetSeatBySeatNo(number);
        // The full number names the double seat and the string without its first character names
        // the single seat: for "47" the seats are "47" and "7".
        GameObject single = GetSeatBySeatNo(number.Substring(1));
        marker.Mark(doubleSeat, greenSelectedImg);
        marker.Mark(single, redSelectedImg);
        // Both seats are marked either way; the win particles play only when the round paid out.
        if (totalWon > 0)
        {
            UIManager.Instance.PlayWinPS(single.transform, 1);
            UIManager.Instance.PlayWinPS(doubleSeat.transform, 2);
        }
    }

    /// <summary>
    /// The centre wheel plays the lucky number's clip; its end (InnerWheelDC) shows the power spin.
    /// </summary>
    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Stored first so the next reset redraws the power display with this round's values.
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        wheel.StartCenterWheelRotation("Spin");
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
        wheel.ShowPowerModeAfterSpin(powerSpinV, powerSpinM);
    }

    protected override void ShowWin(int winAmount, int powerSpinValue)
    {
        // Only the amount is shown; the power spin value passed in is not displayed.
        winDialogTxt.text = "YOU WON " + winAmount;
        winDialog.SetActive(true);
        wheel.ThrowCoins();
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        // The wheel returns to its "DoubleChance" state, then the power display is restored from
        // the stored fields.
        wheel.StopCenterWheelRotation("DoubleChance");
        wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        wheel.CancelTweens();
        // Betting reopens after a reset, so the prompt comes back.
        EnableInfoAnimation(true);
    }

    public override void UpdateStopBettingResponse()
    {
        base.UpdateStopBettingResponse();
        EnableInfoAnimation(false);
    }

    public void CloseWinDialog()
    {
        winDialog.SetActive(false);
    }
}
