/*
 * Drives the retailer report panel. Opening it clears the old figures, wires both calendars and
 * requests today's totals; picking a date zeroes the figures until View requests the chosen range.
 * The loadData coroutine waits for the reply, reads totals from the JSON and hands them to
 * PopulateGameHistory, which derives figures and fills the texts that PrintReport later formats.
 * loadDataGH fetches per-room game lists into gameSummary, which OnUnclaimedClicked turns into
 * rows. The view and print buttons are disabled while a request runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SFSLitJson;
using UnityEngine;
using UnityEngine.UI;

public class Report : MonoBehaviour
{
    /// <summary>
    /// gameHistory0 supplies the start date and gameHistory1 the end date, both for the request and
    /// for the printed range.
    /// </summary>
    [Header("Calendars")] public CalendarController gameHistory0;
    public CalendarController gameHistory1;

    [Space] public Button reportViewBtn;
    public Button reportPrintBtn;

    /// <summary>
    /// Raw reply text, overwritten by each request in loadData and loadDataGH.
    /// </summary>
    private string data;
    public GameObject reportHistoryPrefab;
    public Transform reportHistoryCont;

    public GameObject reportHistoryTab;
    public GameObject reportObject;
    /// <summary>
    /// Cleared each time the panel opens, appended to by loadDataGH and read by OnUnclaimedClicked.
    /// </summary>
    public List<GameSummaryC> gameSummary = new List<GameSummaryC>();
    public Text reportTimeTxt;

    public Sprite[] resultImages;

    /// <summary>
    /// The totals fields keep the last shown figures, so PrintReport can print them without another
    /// request.
    /// </summary>
    private double playTotal;

    private double wonTotal;

    private double endPTotal;

    private double totalClaim;

    private double totalUnclaim;
    private double totalNtpPer;
    public Text toDate;

    public Text fromDate;
    public Text userName;
    public Text bet;
    public Text win;
    public Text endPoint;
    public Text commi;
    public Text claim;
    public Text unclaim;
    public Text ntp;
    public Text ntpPer;

    public string dateF;
    public string dateT;

    private double commiTotal;

    private double totalNtp;

    private string reportData;

    private void Start()
    {
    }

    public void OnReportPressed()
    {
        reportTimeTxt.text = string.Empty;
        reportObject.SetActive(false);
        // Clearing before adding leaves exactly one CalendarClicked handler per calendar, however
        // many times the panel is opened.
        gameHistory0.calendarClicked = null;
        gameHistory1.calendarClicked = null;
        gameHistory0.calendarClicked += CalendarClicked;
        gameHistory1.calendarClicked += CalendarClicked;
        // Both buttons stay off until loadData finishes, so another request can't be started from
        // them while one is pending.
        reportViewBtn.interactable = false;
        reportPrintBtn.interactable = false;
        gameObject.SetActive(true);
        gameSummary.Clear();
        // The info panel's report button is locked here too. PopulateGameHistory or the error path
        // in loadData turns it back on.
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().ReportBtn.interactable = false;

        // Local midnight today, as milliseconds since 1970. A day after the start gives 86400000,
        // and the "####" format writes it without decimals or separators.
        var start = new DateTime(1970, 1, 1);
        var end = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        var timeSpan = end - start;
        var todayMillis = timeSpan.TotalMilliseconds.ToString("####");

        // Sending the same value as fromDate and toDate asks for today's figures only.
        var url = "http://reports.example/api/playerGames.php?username="
                  + Aptitude.GameController.Instance.userName + "&fromDate=" + todayMillis + "&toDate=" + todayMillis;
        // WWW starts the request when it is constructed; loadData only waits for it.
        StartCoroutine(loadData(new WWW(url)));
        reportPrintBtn.interactable = false;
    }

    /// <summary>
    /// Runs when either calendar is clicked. It zeroes every figure and disables printing, so
    /// totals from the old range can't be printed before View loads the new one. The from and to
    /// date texts stay as they were.
    /// </summary>
    private void CalendarClicked()
    {
        userName.text = Aptitude.GameController.Instance.userName;
        bet.text = "0";
        win.text = "0";
        endPoint.text = "0";
        commi.text = "0";
        claim.text = "0";
        unclaim.text = "0";
        ntp.text = "0";
        ntpPer.text = "0";
        reportPrintBtn.interactable = false;
    }

    /// <summary>
    /// Shows one row for each game in gameSummary that is the current spin or has an unclaimed,
    /// uncancelled nonzero win. It also adds up bet, win and end-point totals over those rows.
    /// </summary>
    public void OnUnclaimedClicked()
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
        // while this loop runs.
        for (var i = 0; i < reportHistoryCont.childCount; i++)
        {
            Destroy(reportHistoryCont.GetChild(i).gameObject);
        }


        int counter = 0, endPoints = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;

        var prefabSize = new Vector2(743, 70);

        // The content height is sized for every entry in gameSummary at 70 units each, not just
        // for the rows that pass the filter below.
        reportHistoryCont.GetComponent<RectTransform>().sizeDelta
            = new Vector2(prefabSize.x, prefabSize.y * gameSummary.Count);
        reportHistoryCont.GetComponent<RectTransform>().localPosition =
            Vector3.zero;

        foreach (var game in gameSummary)
        {
            // && binds tighter than ||, so a game matching spinID is listed whatever its claim or
            // win state, unless it is cancelled.
            if (game.gameId == Aptitude.GameController.Instance.spinID
                || !game.claimed && !game.cancelled && game.winChips != 0)
            {
                if (!game.cancelled)
                {
                    Debug.Log(game.claimed + " claimed");
                    var gameOBJ = Instantiate(reportHistoryPrefab);
                    // Passing false keeps the prefab's local layout instead of preserving its
                    // world position under the new parent.
                    gameOBJ.transform.SetParent(reportHistoryCont, false);
                    gameOBJ.transform.Find("TicketID").GetComponent<Text>().text = game.ticketId.ToString();
                    gameOBJ.transform.Find("BetTxt").GetComponent<Text>().text = game.playedChips.ToString();
                    gameOBJ.transform.Find("GameIdTxt").GetComponent<Text>().text = game.gameId;
                    gameOBJ.transform.Find("WonTxt").GetComponent<Text>().text = game.winChips.ToString();
                    if (!game.cancelled)
                    {
                        playTotal += game.playedChips;
                    }
                    if (game.winChips > 0 && !game.cancelled)
                    {
                        wonTotal += game.winChips;
                    }
                    if (!game.cancelled)
                    {
                        // End points are stake minus win: 100 played and 40 won gives 60. A win
                        // larger than the stake gives a negative value.
                        endPoints = game.playedChips - game.winChips;
                        endPTotal += endPoints;
                        Debug.Log(endPoints + " " + endPTotal);
                        gameOBJ.transform.Find("EndPTxt").GetComponent<Text>().text = endPoints.ToString();


                        // Status text: no win shows in yellow, a claimed win as "DONE" in green,
                        // and an unclaimed win as "PENDING" in blue.
                        if (game.winChips == 0)
                        {
                            gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else
                        {
                            if (game.claimed)
                            {
                                gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            }
                        }
                    }
                    else
                    {
                        gameOBJ.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameOBJ.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    // For this one game the result is a card image from JJResultProcess plus a
                    // multiplier label in the two children, and the parent text is cleared. Other
                    // games hide both children and show luckyNo with the multiplier as text.
                    if (game.gameName == "Jeeto Joker")
                    {
                        gameOBJ.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                        gameOBJ.transform.Find("ResultTxt").GetChild(1).gameObject.SetActive(true);
                        gameOBJ.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite
                            = JJResultProcess(game.luckyNo);
                        gameOBJ.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;

                        // A bonus value of 1 shows " -N"; any other value n shows " -nX", so 3
                        // gives " -3X".
                        if (game.bonusSpinVal == 1)
                        {
                            gameOBJ.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text =
                                " -N";
                        }
                        else
                        {
                            gameOBJ.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text =
                                " -" + game.bonusSpinVal + "X";
                        }

                    }
                    else
                    {
                        gameOBJ.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                        gameOBJ.transform.Find("ResultTxt").GetChild(1).gameObject.SetActive(false);
                        if (game.bonusSpinVal == 1)
                        {
                            gameOBJ.transform.Find("ResultTxt").GetComponent<Text>().text =
                                game.luckyNo + " -N";
                        }
                        else
                        {
                            gameOBJ.transform.Find("ResultTxt").GetComponent<Text>().text =
                                game.luckyNo + " -" + game.bonusSpinVal + "X";
                        }
                    }
                    gameOBJ.transform.Find("DrawTimeTxt").GetComponent<Text>().text = game.DrawTime;
                    gameOBJ.transform.Find("TicketTimeTxt").GetComponent<Text>().text = game.ticketTime;
                    // counter counts only the rows actually shown, so names run "0H", "1H" and so
                    // on without gaps.
                    gameOBJ.name = counter + "H";
                    gameOBJ.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    // Rows stack downward with a 10 unit gap. With a 70 unit row height, the third
                    // row (counter 2) sits at y = -(2*70 + 2*10) = -160.
                    gameOBJ.transform.localPosition = new Vector3(0, -(counter * gameOBJ.GetComponent<RectTransform>().sizeDelta.y + (counter * 10)), 0);
                    counter++;
                }
            }
        }
    }

    /// <summary>
    /// Maps a two-character code to a sprite named rank plus suit. The first digit 0, 1 or 2 gives
    /// J, Q or K, and the second digit 0 to 3 gives H, S, D or C, so "12" looks up "QD". Any other
    /// length returns null, and an unknown digit leaves that part empty.
    /// </summary>
    private Sprite JJResultProcess(string resultData)
    {
        Sprite resultSprite = null;
        if (resultData.Length == 2)
        {
            var number = string.Empty;
            switch (resultData.Substring(0, 1))
            {
                case "0":
                    number = "J";
                    break;
                case "1":
                    number = "Q";
                    break;
                case "2":
                    number = "K";
                    break;
            }

            var suit = string.Empty;
            switch (resultData.Substring(1, 1))
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }

            // If several sprites share the name, the last one in resultImages wins.
            foreach (var img in resultImages)
            {
                if (img.name == number + suit)
                {
                    resultSprite = img;
                }
            }
        }

        return resultSprite;
    }

    /// <summary>
    /// Returns the reply text once the request is done. Callers here only reach it after waiting on
    /// isDone.
    /// </summary>
    private string jsonDataParse(WWW www)
    {
        if (www.isDone)
            return www.text;
        return "not loaded";
    }

    private IEnumerator loadData(WWW www)
    {
        reportPrintBtn.interactable = false;
        // Polls once per frame until the request completes.
        while (!www.isDone)
        {
            yield return null;
        }
        // A failed request keeps the figures shown, not printable, and lets the user view again.
        if (www.error != null)
        {
            reportViewBtn.interactable = true;
            UIManager.Instance.infoPanel.GetComponent<InfoPanel>().ReportBtn.interactable = true;
            yield break;
        }
        data = jsonDataParse(www);
        Debug.Log(www.url);
        // Dispose comes after the text has been copied into data, which is all that is read from
        // the request afterwards.
        www.Dispose();
        var json = JsonMapper.ToObject(data);

        // The reply is one JSON object of whole-number totals. "stokezPoints" is taken as the
        // commission and "ntp" as the net figure.
        var playedChips = (int) json["playedChips"];
        var winChips = (int) json["winChips"];
        var claimedChips = (int) json["claimedChips"];
        var unclaimedChips = (int) json["unClaimedChips"];
        var commission = (int) json["stokezPoints"];
        var ntpChips = (int) json["ntp"];
        PopulateGameHistory(playedChips, winChips, claimedChips, unclaimedChips, commission, ntpChips);
        // Print is enabled only on this success path, after PopulateGameHistory has stored the
        // totals that PrintReport reads.
        reportViewBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }

    /// <summary>
    /// Room codes for the four history requests; any index outside 0 to 3 gives an empty string.
    /// </summary>
    private string GameRoomName(int index)
    {
        var gameRoomName = string.Empty;
        switch (index)
        {
            case 0:
                gameRoomName = "TC1";
                break;
            case 1:
                gameRoomName = "DC1";
                break;
            case 2:
                gameRoomName = "STW1";
                break;
            case 3:
                gameRoomName = "JJ1";
                break;
        }

        return gameRoomName;
    }

    /// <summary>
    /// Requests the history list for each of the four rooms in turn, waiting for each reply before
    /// starting the next. It appends one GameSummaryC per JSON array element to gameSummary, then
    /// sums them all with the list overload of PopulateGameHistory.
    /// </summary>
    private IEnumerator loadDataGH()
    {
        for (var i = 0; i < 4; i++)
        {
            var url = "http://reports.example/api/gameHistory.php?username="
                      + Aptitude.GameController.Instance.userName + "&gameName=" + GameRoomName(i);
            Debug.Log(url);
            var www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            data = jsonDataParse(www);
            var json = JsonMapper.ToObject(data);
            Debug.Log("count : " + json.Count);
            for (var k = 0; k < json.Count; k++)
            {
                var playedChips = (int) json[k]["playedChips"];
                var winChips = (int) json[k]["winChips"];
                var gameIdNumber = (int) json[k]["gameId"];
                var S = new List<Bets>();
                var D = new List<Bets>();
                var T = new List<Bets>();
                var gameId = gameIdNumber.ToString();
                // The numeric game id is split at half its digit count and a code for the current
                // game type is inserted. For example, 123456 under JEETO becomes "123TC456", and
                // 12345 splits after two digits into "12TC345". GameJJ inserts nothing, and
                // unlisted types keep the plain number.
                var half = gameId.Length / 2;
                var firstHalf = gameId.Substring(0, half);
                var secondHalf = gameId.Substring(half, gameId.Length - half);
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.JEETO:
                        gameId = firstHalf + "TC" + secondHalf;
                        break;
                    case UIManager.GameType.GameS2W2_P:
                    case UIManager.GameType.GameS2W_P:
                        gameId = firstHalf + "SW" + secondHalf;
                        break;
                    case UIManager.GameType.DOUBLE_CHANCE_P:
                        gameId = firstHalf + "DC" + secondHalf;
                        break;
                    case UIManager.GameType.GameJJ:
                        gameId = firstHalf + string.Empty + secondHalf;
                        break;
                }

                // Only the id, stake and win come from the reply. Each entry is built unclaimed
                // and uncancelled, with ticket 0, bonus value 1, zero commission and empty bet
                // lists.
                var game = new GameSummaryC("gameName", "deviceType", gameId,
                    playedChips, winChips, false, 0, S, D, T, "LN", 1, "drawTime", "ticketTime", false, 0);
                gameSummary.Add(game);
            }
        }

        PopulateGameHistory(gameSummary);
        reportViewBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }

    /// <summary>
    /// Shows totals the server already computed. Only the end points (stake minus claimed) and the
    /// net percentage are derived here.
    /// </summary>
    private void PopulateGameHistory(double playC, double winC, double claimedC, double unclaimedC, double commC,double ntpC)
    {
        playTotal = playC;
        wonTotal = winC;
        endPTotal = 0;
        commiTotal = commC;
        totalClaim = claimedC;
        totalUnclaim = unclaimedC;
        totalNtp = ntpC;
        totalNtpPer = 0;

        reportObject.SetActive(true);
        endPTotal = playTotal - totalClaim;
        // Net as a percentage of stake, guarded against a zero stake: stake 1000 and net 80 give
        // 8.
        totalNtpPer = playTotal > 0 ? totalNtp * 100 / playTotal : 0;

        userName.text = Aptitude.GameController.Instance.userName;
        // Only this overload fills the from and to date texts, from the calendars' dateM strings.
        fromDate.text = gameHistory0.dateM;
        toDate.text = gameHistory1.dateM;
        // "F" writes fixed-point text with the culture's default decimal count, so 1000 becomes
        // for example "1000.00".
        bet.text = playTotal.ToString("F");
        win.text = wonTotal.ToString("F");
        endPoint.text = endPTotal.ToString("F");
        commi.text = commiTotal.ToString("F");
        claim.text = totalClaim.ToString("F");
        unclaim.text = totalUnclaim.ToString("F");
        ntp.text = totalNtp.ToString("F");
        ntpPer.text = totalNtpPer.ToString("F");
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().ReportBtn.interactable = true;
    }

    /// <summary>
    /// Builds the totals from a list of games instead of from server totals. Cancelled games add
    /// nothing, and each win goes to claimed or unclaimed by its claimed flag; a zero win adds 0 to
    /// unclaimed.
    /// </summary>
    private void PopulateGameHistory(List<GameSummaryC> gameHistoryList)
    {
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commiTotal = 0;
        totalClaim = 0;
        totalUnclaim = 0;
        totalNtp = 0;
        totalNtpPer = 0;
        foreach (var game in gameHistoryList)
        {
            if (!game.cancelled)
            {
                playTotal += game.playedChips;
                wonTotal += game.winChips;
                commiTotal += game.stockzPoint;

                if (game.claimed)
                {
                    totalClaim += game.winChips;
                }
                else
                {
                    totalUnclaim += game.winChips;
                }
            }
        }
        
        // Here net is end points minus commission. Stake 1000, claimed 300 and commission 50 give
        // end points 700, net 650 and 65 percent.
        endPTotal = playTotal - totalClaim;
        totalNtp = endPTotal - commiTotal;
        totalNtpPer = playTotal > 0 ? totalNtp * 100 / playTotal : 0;
        
        userName.text = Aptitude.GameController.Instance.userName;
        bet.text = playTotal.ToString("F");
        win.text = wonTotal.ToString("F");
        endPoint.text = endPTotal.ToString("F");
        commi.text = commiTotal.ToString("F");
        claim.text = totalClaim.ToString("F");
        // A non-empty list wraps the unclaimed figure in a rich-text blue colour tag.
        if (gameHistoryList.Count > 0)
        {
            unclaim.text = "<color=blue>" + totalUnclaim.ToString("F") + "</color>";
        }
        else
        {
            unclaim.text = totalUnclaim.ToString("F");
        }
        ntp.text = totalNtp.ToString("F");
        ntpPer.text = totalNtpPer.ToString("F");
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().ReportBtn.interactable = true;
        reportPrintBtn.interactable = true;
    }

    /// <summary>
    /// Closes each calendar's first child and requests totals for the range between the two
    /// selected dates, reusing loadData.
    /// </summary>
    public void OnViewResultPressed()
    {
        reportViewBtn.interactable =false;
        reportPrintBtn.interactable = false;
        gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
        gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
        // The calendars' date values go into the query string as they are, with no conversion
        // here.
        var fromMillis = gameHistory0.date;
        var toMillis = gameHistory1.date;
        var url = "http://reports.example/api/playerGames.php?username="
            + Aptitude.GameController.Instance.userName + "&fromDate=" + fromMillis + "&toDate=" + toMillis;
        StartCoroutine(loadData(new WWW(url)));
    }

    /// <summary>
    /// Builds a plain-text report from the stored totals and the user name, and passes it with a
    /// fixed header to the print job.
    /// </summary>
    public void PrintReport()
    {
        dateF = gameHistory0.dateM;
        dateT = gameHistory1.dateM;
        // Totals are joined as raw doubles, not "F"-formatted, so a stake of 1000 prints "1000"
        // while the panel shows decimals. End points and unclaimed are not printed.
        reportData = "      RETAILER SALE REPORT\n" +
                     "Agent : " +
                     Aptitude.GameController.Instance.userName
                     + "\nFrom Date : " + dateF + "\nTo Date : " + dateT +
                     "\nSale Point : " + playTotal + "\nWin Point : " + wonTotal + "\nClaim Point : " + totalClaim
                     + "\nCommi Point : " + commiTotal + "\nNTP Point : " + totalNtp
                     + "\n\nReport As On : " + DateTime.Now.ToString("G");

        // The panel's report time comes from a second DateTime.Now read, formatted with the
        // culture's general date and time pattern.
        reportTimeTxt.text = DateTime.Now.ToString("G");
        UIManager.Instance.printJob.CreateReportData(
            "            For Amusement Only\n★  PLAY WIN  ★\nKHELO INDIA KHELO\n"
            + reportData);
    }

    /// <summary>
    /// Bubble sort in place by numeric seatNo, ascending; it returns the same list it was given.
    /// Pass i makes Count - i comparisons. Seat numbers that don't parse count as 0, so "10", "2",
    /// "x" ends as "x", "2", "10".
    /// </summary>
    public List<Bets> Sort(List<Bets> bets)
    {
        for (var i = 1; i <= bets.Count; i++)
        for (var j = 0; j < bets.Count - i; j++)
            if (ParseString(bets[j].seatNo) > ParseString(bets[j + 1].seatNo))
            {
                var swap = bets[j];
                bets[j] = bets[j + 1];
                bets[j + 1] = swap;
            }

        return bets;
    }

    /// <summary>
    /// TryParse leaves value at 0 on failure, so null, empty or non-numeric text counts as 0.
    /// </summary>
    private int ParseString(string parseData)
    {
        int.TryParse(parseData, out var value);
        return value;
    }
}
