/*
 * Serializable record of one played game ticket as the report screen uses it. It holds stake and
 * win amounts, claim and cancel flags, identifiers, the drawn result, a bonus value, times, a
 * commission amount and three lists of bets. The constructor assigns every field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameSummaryC
{
    public string gameName;
    public string deviceType;
    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public string gameId;
    public string luckyNo;
    /// <summary>
    /// Report shows a value of 1 as "-N" and any other value n as "-nX".
    /// </summary>
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    /// <summary>
    /// Summed into the commission total in Report.
    /// </summary>
    public double stockzPoint;
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();

    public GameSummaryC(string game, string device, string gId, int playedChips, int winChips, bool claimed,
        int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT, string luckyNo, int bonusSpinVal,
        string drawTime, string ticketTime, bool cancelled, double stockzPoint)
    {
        this.stockzPoint = stockzPoint;
        gameName = game;
        deviceType = device;
        this.cancelled = cancelled;
        this.ticketTime = ticketTime;
        gameId = gId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claimed;
        this.ticketId = ticketId;
        // The caller's list objects are stored as they are, replacing the initializer lists. Later
        // changes to the caller's lists show up here.
        BetS = betS;
        BetD = betD;
        BetT = betT;
        this.luckyNo = luckyNo;
        this.bonusSpinVal = bonusSpinVal;
        DrawTime = drawTime;
    }
}
