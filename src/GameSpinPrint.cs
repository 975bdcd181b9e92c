/*
 * Runs the Spin 2 Win screen on GameBase with one section of single seats. It keeps the server's
 * power spin mode and value and passes them to WheelSTW at three points: before a spin at init,
 * after each result and again on reset. Wins open WindialogSTW with the amount and power value,
 * and an insufficient balance message opens PopupSTW.
 */
using System.Collections.Generic;
using Aptitude;
using UnityEngine;

/// <summary>
/// Spin 2 Win (1 and 2): ten single seats on a wheel, with power spins shown by the wheel.
/// </summary>
public class GameSpinPrint : GameBase
{
    public GameObject chipHighLight;
    public WheelSTW wheel;
    public WindialogSTW winDialog;
    public PopupSTW popup;

    public int powerSpinValue { get; set; }
    public bool powerSpinMode { get; set; }

    protected override List<string>[] SectionSlots()
    {
        return new[] { GameController.Instance.section1Slots };
    }

    public void HighlightWonNumber(string number, int totalWon)
    {
        GameObject seat = GetSeatBySeatNo(number);
        // The winning seat is always marked; the particle effect plays only when something was
        // won.
        highlight.GetComponent<Highlight>().Mark(seat, null);
        if (totalWon > 0)
        {
            UIManager.Instance.PlayWinPS(seat.transform, 1);
        }
    }

    public override void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        base.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, nextSpin);
        // Kept so UpdateResetResponse can redraw the power display without new server data.
        this.powerSpinMode = powerSpinMode;
        this.powerSpinValue = powerSpinValue;
        wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// The wheel spins to the lucky number; its clip's end (InnerWheelSTW) shows the power spin.
    /// </summary>
    public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Stored first so the following reset shows this round's power values.
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;
        // The wheel starts before base handling, and the power display after the spin is requested
        // last.
        wheel.StartCenterWheelRotation("Spin");
        base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
        wheel.ShowPowerModeAfterSpin(powerSpinV, powerSpinM);
    }

    protected override void ShowWin(int winAmount, int powerSpinValue)
    {
        winDialog.gameObject.SetActive(true);
        // The dialog is activated before its data is set, and the amount goes in as text along
        // with the power spin value.
        winDialog.SetWinData(winAmount.ToString(), powerSpinValue);
    }

    public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
    {
        base.UpdateResetResponse(rData, spinID);
        // The wheel goes back to its "Idle" state before the stored power values are redrawn.
        wheel.StopCenterWheelRotation("Idle");
        wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        wheel.CancelTweens();
    }

    protected override void ShowInsufficient(string msg)
    {
        base.ShowInsufficient(msg);
        // Base handling runs first, then the popup shows the same message.
        popup.EnablePopup(msg);
    }

    public void CloseWinDialog()
    {
        winDialog.DisableDia();
    }
}
