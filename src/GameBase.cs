using System;
using System.Collections.Generic;
using System.Globalization;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every game type does the same way: the seats built from GameController's section slots,
/// the chips, the bet requests and their replies, the round timer, the result and the tickets.
/// Each game class adds its own seats, sections and win display.
/// </summary>
public abstract class GameBase : MonoBehaviour, GameCentre
{
    public GameObject infoPanel;
    public Text balanceTxt, inPlayTxt, roundTxt, timerTxt, nextDrawTxt, rulesTxt, statusTxt, lastResultsTxt, winTxt;
    public Text Result;
    public GameObject winLabel;
    /// <summary>Carries the game's Highlight, which marks the won seats until the next round.</summary>
    public GameObject highlight;
    public Toggle autoClaimToggle, printToggle;
    public Button[] playButtons;
    public Button removeButton;

    /// <summary>A seat: a Button with a child "ChipTxt" showing the chips on it.</summary>
    public GameObject seatPrefab;
    /// <summary>One container per section; a section's seats are its children, named by seat.</summary>
    public Transform[] sectionConts;

    public Button[] leftRandomButtons, rightRandomButtons;
    public int[] randomChips;
    public int leftRandomSection = 1, rightRandomSection = 2;

    protected int balance, inplay;
    protected float timer;
    protected int[] sectionLimits = new int[4];
    protected bool removeMode;
    protected bool bettingOpen;
    protected string lastLucky = string.Empty;
    protected DateTime lastDrawTime;
    protected int lastBetTotal, lastWin;
    private int roundStake;
    private string nextDraw = string.Empty;

    private int chip;
    private Dictionary<string, int> seatBets = new Dictionary<string, int>();
    private Dictionary<string, GameObject> seatObjects = new Dictionary<string, GameObject>();
    private Dictionary<string, string> seatGroups = new Dictionary<string, string>();
    protected List<ISFSObject> lastBets = new List<ISFSObject>();
    protected Dictionary<int, List<ISFSObject>> randomBets = new Dictionary<int, List<ISFSObject>>();

    public Toggle autoClaimT { get { return autoClaimToggle; } }
    public Toggle printT { get { return printToggle; } }
    public int curChip { get { return chip; } set { chip = value; } }
    public Dictionary<string, int> seatBetDict { get { return seatBets; } }
    public int gameTimeR { get { return Mathf.CeilToInt(timer); } }

    /// <summary>The seat slots of each section, in the order of sectionConts.</summary>
    protected abstract List<string>[] SectionSlots();

    /// <summary>The group id of the seats built from the slots.</summary>
    protected virtual string SlotGroupId
    {
        get { return string.Empty; }
    }

    /// <summary>The section a seat is in (1-based), which also picks its bet limit.</summary>
    protected virtual int SectionOf(string seat)
    {
        return seat.Length;
    }

    protected virtual int LimitOf(string seat)
    {
        return sectionLimits[Mathf.Clamp(SectionOf(seat), 1, 3)];
    }

    public virtual void Init(string roomId)
    {
        List<string>[] slots = SectionSlots();
        for (int s = 0; s < slots.Length; s++)
        {
            foreach (string seat in slots[s])
            {
                GameObject seatObj = Instantiate(seatPrefab);
                seatObj.name = seat;
                seatObj.transform.SetParent(sectionConts[s], false);
                seatObj.SetActive(true);
                RegisterSeat(seat, seatObj, SlotGroupId);
            }
        }
        UIManager uiMgr = UIManager.Instance;
        if (leftRandomButtons != null && leftRandomButtons.Length > 0)
        {
            uiMgr.initRandomBetUI(leftRandomButtons, randomChips, leftRandomSection);
        }
        if (rightRandomButtons != null && rightRandomButtons.Length > 0)
        {
            uiMgr.initRandomBetUI(rightRandomButtons, randomChips, rightRandomSection);
        }
        UpdateStatusMsg(string.Empty);
    }

    /// <summary>
    /// A seat object bets on seat (a seat number, or a comma list for a group) when clicked.
    /// </summary>
    protected void RegisterSeat(string seat, GameObject seatObj, string groupId)
    {
        seatObjects[seat] = seatObj;
        seatGroups[seat] = groupId;
        seatObj.GetComponent<Button>().onClick.AddListener(() => { OnSeatClick(seat); });
    }

    protected virtual void Update()
    {
        if (timer > 0)
        {
            timer = Mathf.Max(0, timer - Time.deltaTime);
            timerTxt.text = gameTimeR.ToString();
        }
    }

    public GameObject GetSeatBySeatNo(string seatNo)
    {
        GameObject seat;
        seatObjects.TryGetValue(seatNo, out seat);
        return seat;
    }

    #region Requests
    protected void Send(string extCmd, string cmd, SFSObject obj)
    {
        obj.PutUtfString("cmd", cmd);
        SFSConnect.Instance.SendExtensionRequest(extCmd, obj);
    }

    /// <summary>
    /// A seat click bets the current chip on it, or removes its last bet in remove mode. The bet
    /// is refused here when it passes the section's limit or the balance.
    /// </summary>
    public virtual void OnSeatClick(string seat)
    {
        if (removeMode)
        {
            removeMode = false;
            SFSObject obj = new SFSObject();
            obj.PutUtfString("seat", seat);
            Send("PRINTER_CLRSB", "clrsb", obj);
            return;
        }
        PlaceBet(seat, seatGroups[seat]);
    }

    protected void PlaceBet(string seat, string groupId)
    {
        if (!bettingOpen)
        {
            return;
        }
        if (curChip <= 0)
        {
            UpdateStatusMsg("SELECT A CHIP");
            return;
        }
        if (!CanBet(new[] { seat }, curChip))
        {
            return;
        }
        seatGroups[seat] = groupId;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("seat", seat);
        obj.PutInt("chips", curChip);
        obj.PutUtfString("groupId", groupId);
        Send("PRINTER_BET", "betting", obj);
    }

    /// <summary>
    /// Checks chips on each seat against the balance and each seat's section limit, and shows
    /// the insufficient-balance box when a bet can't be placed.
    /// </summary>
    protected bool CanBet(IEnumerable<string> seats, int chips)
    {
        int total = 0;
        Dictionary<int, int> sectionAdd = new Dictionary<int, int>();
        foreach (string seat in seats)
        {
            total += chips;
            int section = SectionOf(seat);
            sectionAdd[section] = (sectionAdd.ContainsKey(section) ? sectionAdd[section] : 0) + chips;
            if (SectionTotal(section) + sectionAdd[section] > LimitOf(seat))
            {
                ShowInsufficient("BET LIMIT " + LimitOf(seat) + " REACHED");
                return false;
            }
        }
        if (total > balance)
        {
            ShowInsufficient("INSUFFICIENT BALANCE");
            return false;
        }
        return true;
    }

    protected int SectionTotal(int section)
    {
        int total = 0;
        foreach (KeyValuePair<string, int> bet in seatBets)
        {
            if (SectionOf(bet.Key) == section)
            {
                total += bet.Value;
            }
        }
        return total;
    }

    protected virtual void ShowInsufficient(string msg)
    {
        UpdateStatusMsg(msg);
    }

    /// <summary>Shows the balance box, or the limit box when a bet limit was reached.</summary>
    protected static void ShowBox(GameObject balanceBox, GameObject limitBox, string msg)
    {
        (msg.StartsWith("BET LIMIT") ? limitBox : balanceBox).SetActive(true);
    }

    public void OnDouble()
    {
        if (bettingOpen && seatBets.Count > 0)
        {
            Send("PRINTER_DOUBLE", "double", new SFSObject());
        }
    }

    public void OnClear()
    {
        if (seatBets.Count > 0)
        {
            Send("PRINTER_CLEAR", "clear", new SFSObject());
        }
    }

    public void OnRebet()
    {
        if (!bettingOpen || lastBets.Count == 0)
        {
            return;
        }
        SFSArray seats = new SFSArray();
        foreach (ISFSObject bet in lastBets)
        {
            seats.AddSFSObject(bet);
        }
        SFSObject obj = new SFSObject();
        obj.PutSFSArray("seats", seats);
        Send("PRINTER_REBET", "reBet", obj);
    }

    /// <summary>The next seat clicked loses its last bet.</summary>
    public void OnRemove()
    {
        removeMode = true;
        UpdateStatusMsg("SELECT A SEAT TO REMOVE ITS LAST BET");
    }

    public void OnSaveTicket()
    {
        if (bettingOpen && seatBets.Count > 0)
        {
            Send("PRINTER_SAVE_BET", "bet_saved", new SFSObject());
        }
    }

    /// <summary>Bets the current chip on every seat of a comma-separated list at once.</summary>
    public void BetArr(string seatList)
    {
        string[] seats = seatList.Split(',');
        if (!bettingOpen || curChip <= 0 || !CanBet(seats, curChip))
        {
            return;
        }
        SFSArray bets = new SFSArray();
        foreach (string seat in seats)
        {
            SFSObject bet = new SFSObject();
            bet.PutUtfString("seat", seat);
            bet.PutInt("chips", curChip);
            bet.PutUtfString("groupId", seatGroups[seat]);
            bets.AddSFSObject(bet);
        }
        SFSObject obj = new SFSObject();
        obj.PutSFSArray("bets", bets);
        Send("PRINTER_BETARR", "betarr", obj);
    }

    /// <summary>Asks the server for count random seats of a section, the current chip on each.</summary>
    public void RandBet(int section, int count, Button button)
    {
        if (!bettingOpen || curChip <= 0)
        {
            return;
        }
        SFSObject obj = new SFSObject();
        obj.PutInt("section", section);
        obj.PutInt("count", count);
        obj.PutInt("chips", curChip);
        Send("PRINTER_RANDOM_BET", "randomBet", obj);
    }

    public void OnClearLeftRandom()
    {
        ClearRandom(leftRandomSection);
    }

    public void OnClearRightRandom()
    {
        ClearRandom(rightRandomSection);
    }

    void ClearRandom(int section)
    {
        if (!randomBets.ContainsKey(section) || randomBets[section].Count == 0)
        {
            return;
        }
        SFSArray bets = new SFSArray();
        foreach (ISFSObject bet in randomBets[section])
        {
            bets.AddSFSObject(bet);
        }
        randomBets[section].Clear();
        SFSObject obj = new SFSObject();
        obj.PutSFSArray("bets", bets);
        Send("PRINTER_CLRMB", "clrmb", obj);
    }
    #endregion

    #region Board
    protected void SetSeatBet(string seat, int chips)
    {
        if (chips > 0)
        {
            seatBets[seat] = chips;
        }
        else
        {
            seatBets.Remove(seat);
        }
        ShowSeatBet(seat, chips);
    }

    protected virtual void ShowSeatBet(string seat, int chips)
    {
        GameObject seatObj = GetSeatBySeatNo(seat);
        if (seatObj != null)
        {
            seatObj.transform.Find("ChipTxt").GetComponent<Text>().text = chips > 0 ? chips.ToString() : string.Empty;
        }
    }

    protected void ClearBoard()
    {
        foreach (string seat in new List<string>(seatBets.Keys))
        {
            SetSeatBet(seat, 0);
        }
        foreach (List<ISFSObject> bets in randomBets.Values)
        {
            bets.Clear();
        }
    }

    protected void UpdatePoints(int bal, int betInplay)
    {
        balance = bal;
        inplay = betInplay;
        GameController.Instance.balance = bal;
        balanceTxt.text = bal.ToString("F");
        inPlayTxt.text = betInplay.ToString();
        UIManager.Instance.UpdateBalance(bal);
        EnablePlayButton(ButtonType.REMOVE, seatBets.Count > 0);
    }

    public virtual void EnablePlayButton(ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case ButtonType.PLAY:
                foreach (Button button in playButtons)
                {
                    button.interactable = enable;
                }
                break;
            case ButtonType.REMOVE:
                removeButton.interactable = enable;
                break;
        }
    }

    public virtual void EnableWinLabel(bool enable)
    {
        winLabel.SetActive(enable);
    }

    public void UpdateNextSpinTxt(string nextSpin)
    {
        nextDraw = nextSpin;
        nextDrawTxt.text = nextSpin;
    }

    protected void ShowLastResults(List<SpinHistory> spinHistory)
    {
        List<string> results = new List<string>();
        foreach (SpinHistory spin in spinHistory)
        {
            results.Add(spin.bonusSpin > 1 ? ResultLabel(spin.luckyNo) + " " + spin.bonusSpin + "X" : ResultLabel(spin.luckyNo));
        }
        lastResultsTxt.text = string.Join("  ", results.ToArray());
    }

    /// <summary>Opens the last round's summary (time, bet, win, result).</summary>
    public void OnPreviousGame()
    {
        if (lastLucky != string.Empty)
        {
            UIManager.Instance.ShowPreviousGameHistory(lastDrawTime.ToString("ddd MMM dd HH:mm:ss 'CEST' yyyy", CultureInfo.InvariantCulture), lastBetTotal, lastWin, lastLucky);
        }
    }
    #endregion

    #region Responses
    public void UpdateStatusMsg(string msg)
    {
        statusTxt.text = msg;
    }

    public void UpdateAdjustPointResponse(int aPoint)
    {
        UpdateStatusMsg("POINTS ADJUSTED : " + aPoint);
    }

    public void UpdateTransferPointResponse(int tPoint)
    {
        UpdateStatusMsg("POINTS TRANSFERRED : " + tPoint);
    }

    public virtual void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin)
    {
        sectionLimits[1] = singleBetLimit;
        sectionLimits[2] = doubleBetLimit;
        sectionLimits[3] = tripleBetLimit;
        UpdatePoints(balance, inplay);
        roundTxt.text = roomID;
        rulesTxt.text = rules;
        timer = gameTime;
        timerTxt.text = gameTime.ToString();
        UpdateNextSpinTxt(nextSpin);
        ShowLastResults(spinHistory);
        bettingOpen = gameTime > 0;
        EnablePlayButton(ButtonType.PLAY, bettingOpen);
    }

    public virtual void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinAmount, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        UIManager uiMgr = UIManager.Instance;
        Result.text = ResultLabel(luckyNumber);
        uiMgr.HighlightWonNumber(luckyNumber, winAmount, totalWinAmount.singleWin, totalWinAmount.doubleWin, totalWinAmount.tripleWin);
        ShowLastResults(spinHistory);
        lastLucky = luckyNumber;
        lastWin = winAmount;
        // The last game's bet is the stake of all tickets saved in the round just drawn.
        lastBetTotal = roundStake;
        roundStake = 0;
        lastDrawTime = ParseTime(nextDraw);
        if (hasWin)
        {
            winTxt.text = winAmount.ToString();
            EnableWinLabel(true);
            UpdatePoints(bal, inplay);
            ShowWin(winAmount, powerSpinV);
            // With auto claim on, the draw claimed the won tickets: print their claim slips.
            if (uiMgr.AutoClaim && uiMgr.printTicket && uiMgr.claimPrint)
            {
                GameController.Instance.loadHistory(PrintType.AUTO_CLAIM);
            }
        }
    }

    /// <summary>How a lucky number reads on the board (a card game shows the card).</summary>
    protected virtual string ResultLabel(string luckyNumber)
    {
        return luckyNumber;
    }

    protected static DateTime ParseTime(string time)
    {
        DateTime parsed;
        DateTime.TryParseExact(time, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed);
        return parsed;
    }

    /// <summary>Shows the win of the draw; the game types differ in their win dialogs.</summary>
    protected virtual void ShowWin(int winAmount, int powerSpinValue)
    {
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
        Debug.Log(cmd);
    }

    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        SetSeatBet(dt.GetText("seat"), dt.GetInt("chips"));
        UpdatePoints(bal, betInplay);
    }

    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubleArr)
    {
        UpdateSeats(seatsChipsDoubleArr);
        UpdatePoints(bal, betInplay);
    }

    void UpdateSeats(ISFSArray seats)
    {
        foreach (ISFSObject seat in seats)
        {
            SetSeatBet(seat.GetText("seat"), seat.GetInt("chips"));
        }
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        ClearBoard();
        UpdatePoints(bal, betInplay);
    }

    public void UpdateStopResponse(string cmd, SFSObject obj)
    {
        StopGame();
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        Debug.Log("power spin " + powerMode + " " + powerValue);
    }

    public virtual void UpdateResetResponse(ResetData rData, string spinID)
    {
        UIManager uiMgr = UIManager.Instance;
        timer = rData.gameTime;
        timerTxt.text = rData.gameTime.ToString();
        roundTxt.text = rData.spinNo;
        UpdateNextSpinTxt(rData.nextSpin);
        Result.text = string.Empty;
        bettingOpen = true;
        EnableWinLabel(false);
        uiMgr.CloseWinDialog();
        uiMgr.ResetHighlight();
        EnablePlayButton(ButtonType.PLAY, true);
        UpdateStatusMsg(string.Empty);
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        Debug.Log(cmd);
    }

    /// <summary>
    /// The ticket is saved: the board is cleared, its bets are kept for rebet and the ticket is
    /// printed when printing is on.
    /// </summary>
    public void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpinHis)
    {
        lastBets.Clear();
        foreach (KeyValuePair<string, int> bet in seatBets)
        {
            SFSObject seat = new SFSObject();
            seat.PutUtfString("seat", bet.Key);
            seat.PutInt("chips", bet.Value);
            seat.PutUtfString("groupId", seatGroups[bet.Key]);
            lastBets.Add(seat);
        }
        roundStake += tickData.playedChips;
        ClearBoard();
        UpdatePoints(balance, 0);
        UpdateStatusMsg("TICKET " + ticketID + " SAVED");
        if (UIManager.Instance.printTicket)
        {
            GameController.Instance.loadHistory(PrintType.BETSAVED);
        }
    }

    /// <summary>
    /// A claim by ticket id: a refused claim comes back with ticket id 0. The claim slip is
    /// printed from the day's tickets, read again for their new state, when claim printing is on.
    /// </summary>
    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
            return;
        }
        UpdatePoints(bal, inplay);
        UpdateStatusMsg("TICKET " + ticketID + " CLAIMED");
        UIManager uiMgr = UIManager.Instance;
        if (uiMgr.printTicket && uiMgr.claimPrint)
        {
            GameController.Instance.allClaimTickets.Clear();
            GameController.Instance.allClaimTickets.Add(int.Parse(ticketID));
            GameController.Instance.loadHistory(PrintType.ALL_CLAIM);
        }
        RefreshInfoPanel();
    }

    protected GameHistory FindTicket(string ticketID)
    {
        foreach (GameHistory ticket in GameController.Instance.gameHistory)
        {
            if (ticket.ticketId.ToString() == ticketID)
            {
                return ticket;
            }
        }
        return null;
    }

    /// <summary>An open history or unclaimed list is read again to show the ticket's new state.</summary>
    void RefreshInfoPanel()
    {
        if (infoPanel.activeSelf)
        {
            InfoPanel panel = infoPanel.GetComponent<InfoPanel>();
            switch (panel.infoState)
            {
                case InfoPanelState.HISTORY: panel.OnHistoryPressed(true); break;
                case InfoPanelState.UNCLAIM: panel.OnUnclaimedPressed(true); break;
            }
        }
    }

    public void UpdateAutoClaimResponse(bool autoC)
    {
        autoClaimToggle.isOn = autoC;
    }

    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        foreach (ISFSObject bet in undobets)
        {
            string seat = bet.GetText("seat");
            int left = (seatBets.ContainsKey(seat) ? seatBets[seat] : 0) - bet.GetInt("chips");
            SetSeatBet(seat, left);
        }
        UpdatePoints(bal, betInplay);
    }

    public void UpdateClaimTodayTicketResponse(string tid, int balance)
    {
        UpdatePoints(balance, inplay);
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
        Debug.Log(cmd);
    }

    /// <summary>A cancelled ticket is refunded and its cancel slip printed when cancel printing is on.</summary>
    public void UpdateDeleteResponse(string tid, int balance)
    {
        if (tid == "0")
        {
            UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
            return;
        }
        UpdatePoints(balance, inplay);
        UpdateStatusMsg("TICKET " + tid + " CANCELLED");
        UIManager uiMgr = UIManager.Instance;
        GameHistory ticket = FindTicket(tid);
        if (ticket != null)
        {
            roundStake -= ticket.playedChips;
        }
        if (uiMgr.printTicket && uiMgr.cancelPrint && ticket != null)
        {
            uiMgr.printJob.CreateData(ticket, PrintType.CANCEL);
        }
        RefreshInfoPanel();
    }

    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        UpdateSeats(seatsChipsArr);
        UpdatePoints(bal, betInplay);
    }

    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        int left = (seatBets.ContainsKey(seatNo) ? seatBets[seatNo] : 0) - lastBet;
        SetSeatBet(seatNo, left);
        UpdatePoints(bal, betInplay);
    }

    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        UpdateSeats(bets);
        UpdatePoints(bal, betInplay);
    }

    public void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay)
    {
        foreach (ISFSObject bet in betsArray)
        {
            string seat = bet.GetText("seat");
            int section = SectionOf(seat);
            if (!randomBets.ContainsKey(section))
            {
                randomBets[section] = new List<ISFSObject>();
            }
            randomBets[section].Add(bet);
            SetSeatBet(seat, (seatBets.ContainsKey(seat) ? seatBets[seat] : 0) + bet.GetInt("chips"));
        }
        UpdatePoints(bal, betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
        Debug.Log(cmd);
    }

    public void UpdateBetResponse(int bal, int betInplay)
    {
        UpdatePoints(bal, betInplay);
    }

    /// <summary>
    /// Betting time is over: the bet buttons turn off, and bets that were not saved as a ticket
    /// are cleared (the server gives them back).
    /// </summary>
    public virtual void UpdateStopBettingResponse()
    {
        bettingOpen = false;
        timer = 0;
        timerTxt.text = "0";
        removeMode = false;
        EnablePlayButton(ButtonType.PLAY, false);
        if (seatBets.Count > 0)
        {
            Send("PRINTER_CLEAR", "clear", new SFSObject());
        }
    }

    /// <summary>A late ping takes its delay in seconds off the timer; otherwise the timer is set to seconds.</summary>
    public void UpdateGameTimer(int seconds, bool latePing)
    {
        timer = latePing ? Mathf.Max(0, timer - seconds) : seconds;
    }

    public void StopGame()
    {
        timer = 0;
        bettingOpen = false;
    }

    public void ClearGame()
    {
        ClearBoard();
        lastBets.Clear();
        Result.text = string.Empty;
    }

    public void GameHistoryItemClicked(string itemId)
    {
        infoPanel.GetComponent<InfoPanel>().GHClicked(itemId);
    }
    #endregion
}
