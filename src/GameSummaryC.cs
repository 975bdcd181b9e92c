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
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double stockzPoint;
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();

    public GameSummaryC(string game, string device, string gId, int playerChip, int winChips, bool claim,
        int ticketID, List<Bets> betS, List<Bets> betD, List<Bets> betT, string LNum, int powerS,
        string drawTime, string tickTime, bool cancelledd, double stockez)
    {
        stockzPoint = stockez;
        gameName = game;
        deviceType = device;
        cancelled = cancelledd;
        ticketTime = tickTime;
        gameId = gId;
        playedChips = playerChip;
        this.winChips = winChips;
        claimed = claim;
        ticketId = ticketID;
        BetS = betS;
        BetD = betD;
        BetT = betT;
        luckyNo = LNum;
        bonusSpinVal = powerS;
        DrawTime = drawTime;
    }
}
