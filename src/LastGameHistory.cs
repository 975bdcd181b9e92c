/*
 * Serializable data holders for a played ticket and for past results, plus a small panel that
 * shows one past game. GameHistory bundles three Bets lists and a GroupBets list with chip totals,
 * flags and time strings. Bets and GroupBets each describe one seat wager and its prize, and
 * GroupBets adds a group id. LastGameHistory.SetData reformats a server time string and writes the
 * amounts into its four Text fields, and OnClose removes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using System.Globalization;

[System.Serializable]
public class GameHistory
{

    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public string gameId;
    public string luckyNo;
    /// <summary>
    /// These initializers are overwritten by the only constructor, so the lists hold whatever the
    /// caller passes, null included.
    /// </summary>
    public List<Bets> BetS = new List<Bets>();
    public List<Bets> BetD = new List<Bets>();
    public List<Bets> BetT = new List<Bets>();
    public int bonusSpinVal;
    public string DrawTime;
    public string ticketTime;
    public bool cancelled;
    public double comm;
    /// <summary>
    /// There is no initializer here, so this list is exactly what the constructor receives.
    /// </summary>
    public List<GroupBets> GroupBs;
    public bool hasBonus;
    public int startChip;
    public int endChip;

    /// <summary>
    /// Parameter order differs from field order. Each parameter fills the field of the same or a
    /// similar name; commission fills comm.
    /// </summary>
    public GameHistory(string gId, int playedChips, int winChips, bool claim, int ticketID,
                       List<Bets> betS, List<Bets> betD, List<Bets> betT ,string luckyNo, int bonusSpinVal, string drawTime, string ticketTime,
                       bool cancelled, double commission, List<GroupBets> groupB, bool hasBonus, int startChip, int endChip)
    {
        this.startChip = startChip;
        this.endChip = endChip;
        this.hasBonus = hasBonus;
        this.GroupBs = groupB;
        this.comm = commission;
        this.cancelled = cancelled;
        this.ticketTime = ticketTime;
        this.gameId = gId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claim;
        this.ticketId = ticketID;
        this.BetS = betS;
        this.BetD = betD;
        this.BetT = betT;
        this.luckyNo = luckyNo;
        this.bonusSpinVal = bonusSpinVal;
        this.DrawTime = drawTime;
    }
}

[System.Serializable]
public class Bets
{
    public string seatNo;
    public int chips;
    public double prize;

    public Bets(string seatN, int chips, double pri)
    {
        this.seatNo = seatN;
        this.chips = chips;
        this.prize = pri;
    }
}

[System.Serializable]
public class GroupBets
{
    public string groupID;
    public string seatNo;
    public int chips;
    public double prize;

    public GroupBets(string grpID, string seatN, int chips, double pri)
    {
        this.groupID = grpID;
        this.seatNo = seatN;
        this.chips = chips;
        this.prize = pri;
    }
}

[System.Serializable]
public class ResultHistory
{
    public string date;
    public string result;
    public string lucky;

    public ResultHistory(string date, string result, string lucky)
    {
        this.date = date;
        this.result = result;
        this.lucky = lucky;
    }
}

public class LastGameHistory : MonoBehaviour
{
    public Text timeTxt;
    public Text betAmtTxt;
    public Text winAmtTxt;
    public Text spinTxt;

    public void SetData(string time, int betAmt, int winAmt, string spin) {
        // CEST is matched as literal text because none of its letters is a format specifier. A
        // time string with another zone suffix or a different layout makes ParseExact throw
        // FormatException before any Text is set.
        string inputFormat = "ddd MMM dd HH:mm:ss CEST yyyy";
        // The output is month/day/year with 24-hour time. InvariantCulture keeps English day and
        // month names parseable whatever the device culture is.
        timeTxt.text = DateTime.ParseExact(time, inputFormat, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy HH:mm:ss");
        // Concatenating with an empty string turns the int into its decimal text.
        betAmtTxt.text = betAmt + "";
        winAmtTxt.text = winAmt + "";
        spinTxt.text = spin;
    }

    public void OnClose() {
        // This destroys the whole panel object, not just this component.
        Destroy(this.gameObject);
    }
}
