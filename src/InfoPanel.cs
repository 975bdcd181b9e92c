/*
 * Runs the info panel of a betting terminal as a Unity component with six tabs: rules, pay slip,
 * history, unclaimed, results and report. Each tab handler builds a query URL for the current game
 * type, and a WWW coroutine waits for the response. The coroutine parses the JSON with LitJson
 * into GameHistory or ResultHistory items, recomputes the page count and calls a Populate method,
 * which instantiates one prefab row per item. The history and unclaimed loaders both refill
 * GameController.Instance.gameHistory, so claim, cancel, print and details act on whichever list
 * loaded last. All three lists share one set of paging fields, 200 entries per page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Aptitude;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

/// <summary>
/// Lives on the panel's root GameObject. Init, EnablePanel(false) and OnCloseInfoDialog hide the
/// panel by deactivating that object. Deactivating also fires OnDisable below, which resets the two
/// history calendars, so hiding and reopening the panel starts the history tab from fresh calendar
/// state.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Records the tab opened last. DetailsPressed switches on it to choose between the history and
    /// unclaimed detail overlays. RULES, PAYSLIP, RESULT and REPORT have no branch there, so
    /// pressing Details on those tabs does nothing after the ticket check.
    /// </summary>
    public InfoPanelState infoState;

    /// <summary>
    /// Assigned in Start, so it stays null until this component has run Start once. Anything that
    /// reads InfoPanel.instance earlier gets null.
    /// </summary>
    public static InfoPanel instance;

    /// <summary>
    /// Tab roots that TabsActivate turns on and off. betDetailsTab and betDetailsTabUN are separate
    /// overlays opened by DetailsPressed. TabsActivate never touches those two, and only
    /// OnInfoPressed closes betDetailsTab.
    /// </summary>
    public GameObject rulesTab,  payCheckTab,  historyTab, unclaimTab, reportTab, ResultTab, betDetailsTab, betDetailsTabUN;

    [Header("Calendars")]
    public CalendarController resultCalendar;
    /// <summary>
    /// From and to dates for the history query. ChangeReportPage, viewResultPressed(true) and
    /// OnHistoryPressed(true) read their date strings, and OnDisable resets both.
    /// </summary>
    public CalendarController gameHistory0, gameHistory1;

    [Space]
    public CalendarController unclaimed0, unclaimed1;

    [Space]
    public Button resultViewBtn, historyViewBtn,unclaimedViewButton;
    

    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    /// <summary>
    /// gameHistoryPrefab is used by both the history and the unclaimed lists. The two Populate
    /// methods address its texts differently: Find(name).GetChild(0) in most history cases, plain
    /// Find(name) in the unclaimed list. The assigned prefab must therefore have the layout the
    /// drawing list expects.
    /// </summary>
    public GameObject gameHistoryPrefab, resultPrefab,BetDetailsItem;
    
    
    [Space]
    [Header("Containers")]
    public GameObject singlePaySlipCont, doublePaySlipCont, triplePaySlipCont, resultCont, gameHistoryCont,unclaimedCont,betDetailsCont,betDetailsContUN;

    [Space]
    [Header("Buttons")]
    public Button rulesBtn, historyBtn, unclaimedBtn, payBtn, ReportBtn,ResultBtn;
    
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH, cancelButtonGH, allClaimButtonGH,detailsButtonGH;
   
    [Space]
    [Header("Unclaim History Buttons")]
    public Button claimButton_UC_GH, cancelButton_UC_GH, allClaimButton_UC_GH, detailsButton_UC_GH;

    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel, gameHistoryLoadingPanel, unclaimedLoadingPanel;
   

    [Space]
    public Sprite TabPressedSprite, TabNormalSprite;

    /// <summary>
    /// Ticket id string of the row last picked through GHClicked. ClaimTicket, PrintTicket,
    /// DeleteTicket and DetailsPressed compare it with int.Parse, so any non-empty value must be
    /// numeric or those methods throw FormatException.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// Raw text of the last history or result response, which is then handed to JsonMapper.
    /// </summary>
    private string data;

    /// <summary>
    /// The claim and cancel print toggles mirror UIManager.Instance.claimPrint and cancelPrint.
    /// OnHistoryPressed copies the flags into the toggles, and ClaimPrint and CancelPrint copy the
    /// toggles back.
    /// </summary>
    public Toggle claimPrintT, cancelPrintT, allHistory;

    [Space]
    public Toggle unclaimClaimPrintT, unclaimCancelPrintT, unclaimAllHistory;

    [Space]
    public bool showAllHistory = false;


    [Space]
    public int totalPages=0;
    /// <summary>
    /// One-based number of the page on screen. Every fresh open of a tab or View press resets it to
    /// 1 with currentOffset 0.
    /// </summary>
    public int currentpageNumber;
    /// <summary>
    /// Reset to zero at the start of each load and only logged.
    /// </summary>
    public int totalCurrentEntry=0;
    /// <summary>
    /// Offset sent with each query. It moves in steps of 200, one page, so reaching page n by
    /// paging from page 1 sends offset (n-1) × 200: page 3 sends 400.
    /// </summary>
    public int currentOffset = 0;

    [Space]
    public PageControl hisPageControl;
    public PageControl resPageControl,unclaimPageControl;

    public int[] tempI;

    /// <summary>
    /// Filled by loadResult and drawn by PopulateResultHistory. It is cleared only after a response
    /// arrives without error, so a failed request leaves the previous results in place.
    /// </summary>
    private List<ResultHistory> resultHistory = new List<ResultHistory>();

    /// <summary>
    /// Ticket id that DeleteTicket sends. It is assigned only when the chosen ticket's gameId
    /// equals GameController.Instance.spinID.
    /// </summary>
    private long ticketLong;
    /// <summary>
    /// Footer texts for the totals, shared by the history and unclaimed lists. They show whatever
    /// the list drawn last computed.
    /// </summary>
    public Text playTotalT,wonTotalT,endPTotalT,commTotalTxt;

    /// <summary>
    /// Running sums that each Populate pass rebuilds from zero: played chips, winnings, net (played
    /// minus won) and the comm value of tickets counted in that pass.
    /// </summary>
    private int playTotal;   
    private int wonTotal;
    private int endPTotal;
    private double commTotal;

    /// <summary>
    /// Card sprites that ResultProcess52C and JJResultProcess look up by sprite name. A code with
    /// no matching sprite name yields null.
    /// </summary>
    public Sprite[] resultImages;



    // Use this for initialization
    void Start()
    {
        // Publishes the singleton for other scripts before any pager is wired.
        instance = this;
        // Starts with the results loading panel hidden and the history pager's blocker off, so its
        // buttons take input at once.
        resultLoadingPanel.SetActive(false);
        hisPageControl.EnableBlocker(false);

        // RemoveListeners runs first so the AddListeners calls below do not stack on callbacks
        // already attached to these buttons. Without it, one click could trigger two page moves.
        hisPageControl.RemoveListeners();
        // The bool after each callback picks the button. true goes to the next button and moves
        // forward, false goes to the previous button and moves back.
        hisPageControl.AddListeners(() => { ChangeReportPage(true); }, true);
        hisPageControl.AddListeners(() => { ChangeReportPage(false); }, false);

        // The results pager is set up the same way and drives ChangeResultPage.
        resPageControl.EnableBlocker(false);

        resPageControl.RemoveListeners();
        resPageControl.AddListeners(() => { ChangeResultPage(true); }, true);
        resPageControl.AddListeners(() => { ChangeResultPage(false); }, false);

        // The unclaimed pager follows the same pattern and drives ChangeUnclaimedPage.
        unclaimPageControl.EnableBlocker(false);

        unclaimPageControl.RemoveListeners();
        unclaimPageControl.AddListeners(() => { ChangeUnclaimedPage(true); }, true);
        unclaimPageControl.AddListeners(() => { ChangeUnclaimedPage(false); }, false);

    }

    /// <summary>
    /// Moves the history list one page and reloads it. It disables the View button, adjusts
    /// currentOffset and currentpageNumber, builds a printerGameResult query for the current game
    /// type and starts loadData. The pager stays blocked until loadData finishes or fails.
    /// </summary>
    public  void ChangeReportPage(bool increase)
    {
        historyViewBtn.interactable = false;
        // Builds today's local midnight as a count since the Unix epoch, with no time-zone
        // conversion. Two days after the epoch would give 172,800,000 ms. The same value is sent
        // as the time parameter.
        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;

        // Takes the history calendars' date strings as they stand. Empty strings are sent
        // unchanged; OnHistoryPressed, by contrast, replaces them with today.
        string fDate = gameHistory0.date;
        string tDate = gameHistory1.date;
        Debug.Log(fDate + " " + tDate);
        if (increase)
        {
            // Forward moves only when a later page exists. On page 2 of 3 the offset goes from 200
            // to 400 and the page from 2 to 3. On page 3 of 3 nothing changes, and the same page
            // is fetched again.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 200;
                currentpageNumber++;
            }
        }
        else
        {
            // Backward moves for any page from 1 up to totalPages. On page 3 the offset goes from
            // 400 to 200 and the page from 3 to 2.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 200;
                currentpageNumber--;
            }
        }

        // The "####" custom format prints the millisecond count as whole digits without group
        // separators. Midnight values are whole numbers, so nothing is rounded.
        string _t = t.TotalMilliseconds.ToString("####");
        string url = string.Empty;
       
        // Only the game code differs between cases. TEZ1 sends HR1, LC12_1 sends STW12, GameS2W_P
        // sends STW1, GameS2W2_P sends STW2, and each other listed type sends its own name with a
        // 1. Any type not listed, JEETO included, falls to default and sends TC1.
        switch (UIManager.Instance.gameType)
        {
            default:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(url);
        // Constructing WWW starts the download. loadData polls isDone each frame rather than
        // blocking here.
        WWW w = new WWW(url);
        StartCoroutine(loadData(w));
        // The blocker goes on after the coroutine has started. loadData turns it off on both the
        // success and the error path.
        hisPageControl.EnableBlocker(true);
    }

    /// <summary>
    /// Same paging rules as ChangeReportPage, applied to the results list. It reads a single date,
    /// queries listTodayGames and hands the response to loadResult.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        resultViewBtn.interactable = false;
        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;

     
        // One calendar supplies both ends of the range, so every results page is for a single day.
        string fDate = resultCalendar.date;
        string tDate = resultCalendar.date;
        Debug.Log(fDate+" "+tDate);
        if (increase)
        {
            // These paging fields are the same ones the history and unclaimed pagers use, so their
            // values reflect the list that loaded last.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 200;
                currentpageNumber++;              
            }
        }
        else
        {
            if (currentpageNumber > 0&& currentpageNumber <=totalPages)
            {
                Debug.Log(currentpageNumber + " page no "+ totalCurrentEntry);
                currentOffset -= 200;
                currentpageNumber--;
              
            }
        }

        string _t = t.TotalMilliseconds.ToString("####");

        string url= string.Empty;
        // Game codes match the history pager's switch, with default sending TC1.
        switch (UIManager.Instance.gameType)
        {
            default:
                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(url);
        WWW w = new WWW(url);
        StartCoroutine(loadResult(w));
        // Blocks the results pager until loadResult finishes or fails.
        resPageControl.EnableBlocker(true);
    }

    /// <summary>
    /// Pages the unclaimed list with the same offset rules as the history pager and hands the
    /// response to loadUnclaimedData.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        unclaimedViewButton.interactable = false;
        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;


        // Reads the unclaimed calendars directly, with no fallback for empty dates.
        string fDate = unclaimed0.date;
        string tDate = unclaimed1.date;
        Debug.Log(fDate + " " + tDate);
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 200;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 200;
                currentpageNumber--;
            }
        }

        string _t = t.TotalMilliseconds.ToString("####");
        string url = string.Empty;
        // This switch has no default. JEETO is listed explicitly as TC1, and a game type with no
        // case leaves url as string.Empty.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.JEETO:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }

        Debug.Log(url);
        WWW w = new WWW(url);
        StartCoroutine(loadUnclaimedData(w));
        // Blocks the unclaimed pager until loadUnclaimedData finishes or fails.
        unclaimPageControl.EnableBlocker(true);
    }


    /// <summary>
    /// Starts the panel hidden. Deactivating also runs OnDisable, which resets the history
    /// calendars.
    /// </summary>
    public  void Init()
    {       
        gameObject.SetActive(false);       
    }

   

    /// <summary>
    /// Row click handler. It records the ticket id, then sets the claim and cancel buttons from
    /// that ticket's state in GameController.Instance.gameHistory. The historyTab check decides
    /// whether the history buttons or the unclaimed buttons are updated.
    /// </summary>
    internal void GHClicked(string ticketId)
    {
        selectedTicket = ticketId;
        // Details is enabled before the id is checked, so it turns on even for an empty id.
        // DetailsPressed then guards itself by looking the id up.
        detailsButtonGH.interactable = true;
      
        // An empty or null id stops here, and the claim and cancel buttons keep their previous
        // state.
        if (ticketId != string.Empty && ticketId != null)
        {

            GameController gc = GameController.Instance;

                // The list is the same in both branches. Only the button set written to differs,
                // chosen by which tab is showing.
                if (historyTab.activeSelf)
                {
                    foreach (GameHistory tempTicket in gc.gameHistory)
                    {
                        // int.Parse runs on every iteration and throws FormatException on a
                        // non-numeric id.
                        if (tempTicket.ticketId == int.Parse(ticketId))
                        {

                            // Rules apply in two steps. First, an empty luckyNo (no result yet)
                            // allows cancel only, and any result disables both. Second, a win that
                            // is neither claimed nor cancelled switches to claim only, and a
                            // claimed win forces both off. For luckyNo "5", winChips 20 and not
                            // claimed, step one turns both off and step two turns claim on.
                            if (tempTicket.luckyNo == string.Empty)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = true;
                            }
                            else
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;
                            }

                            if (tempTicket.winChips > 0 && !tempTicket.claimed && !tempTicket.cancelled)
                            {
                                claimButtonGH.interactable = true;
                                cancelButtonGH.interactable = false;
                            }
                            else if (tempTicket.winChips > 0 && tempTicket.claimed && !tempTicket.cancelled)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;

                            }
                        }
                    }
                }
                else
                {

                    // The same two-step rules, applied to the unclaimed buttons.
                    foreach (GameHistory tempTicket in gc.gameHistory)
                    {
                        if (tempTicket.ticketId == int.Parse(ticketId))
                        {
                            if (tempTicket.luckyNo == string.Empty)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = true;
                            }
                            else
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }

                            if (tempTicket.winChips > 0 && !tempTicket.claimed && !tempTicket.cancelled)
                            {
                                claimButton_UC_GH.interactable = true;
                                cancelButton_UC_GH.interactable = false;
                            }
                            else if (tempTicket.winChips > 0 && tempTicket.claimed && !tempTicket.cancelled)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }

                        }
                    }
                }
        }
    }


    /// <summary>
    /// Shows the rules tab. No request is made.
    /// </summary>
    public void OnRulesPressed()
    {
        infoState = InfoPanelState.RULES;

        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        // This handler also resets the unclaimed tab button, which OnPayCheckPressed does not.
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;

      
        gameObject.SetActive(true);

        // Shows only the rules tab root; the other five go inactive.
        TabsActivate(true, false, false, false, false, false);

    }

    /// <summary>
    /// Toggle callback that copies the claim-print toggle into UIManager, where OnCloseInfoDialog
    /// later persists it.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
   
    }

    /// <summary>
    /// Toggle callback for cancel printing, persisted by OnCloseInfoDialog in the same way.
    /// </summary>
    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
      
    }

    /// <summary>
    /// Makes the history list show every loaded ticket and redraws from the data already held,
    /// without sending a new request.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = true;
        PrepareGameHistory();       
    }

    /// <summary>
    /// Shows the pay slip tab and rebuilds it from the bets on the table in
    /// UIManager.Instance.seatBetDict rather than from server data.
    /// </summary>
    public void OnPayCheckPressed()
    {
        infoState = InfoPanelState.PAYSLIP;

        ReportBtn.interactable = true;
        payBtn.GetComponent<Image>().sprite = TabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);

        TabsActivate(false, true, false, false, false, false);
        PreparePayslip();
    }

    /// <summary>
    /// Returns the response body once the request is done, otherwise the literal "not loaded".
    /// Every caller in this class waits for isDone first, so they receive the body.
    /// </summary>
    string jsonData(WWW www)
    {
        if (www.isDone)
        {
            return www.text;
        }
        else
        {
            return "not loaded";
        }
    }

    
   

    /// <summary>
    /// Coroutine for history responses. It waits for the download, replaces
    /// GameController.Instance.gameHistory with the parsed tickets, sets totalPages, updates the
    /// pager and redraws through PrepareGameHistory. The list is cleared only after a response
    /// without error.
    /// </summary>
    IEnumerator loadData(WWW www)
    {

        Debug.Log(www.url);
        // Yields one frame at a time until the download finishes, so the frame loop keeps running
        // meanwhile.
        while (!www.isDone) { yield return null; }
        // A failed request keeps the list shown and lets the user load it again.
        if (www.error != null)
        {
            gameHistoryLoadingPanel.SetActive(false);
            hisPageControl.EnableBlocker(false);
            historyViewBtn.interactable = true;
            yield break;
        }

        data = jsonData(www);
        

       
        // The expected shape is an object holding a data array of tickets and an integer
        // totalCount.
        JsonData response = JsonMapper.ToObject(data);
      

        // Cleared here because this one list is shared with the unclaimed tab and with claim,
        // print, delete and details.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;

        JsonData _data = response["data"];        
        // The explicit int cast from JsonData requires totalCount to be a JSON integer.
        int totalEntries = (int)response["totalCount"];
       
        totalPages = 0;
        Debug.Log(totalEntries + " total entrys");
        // Ceiling division by 200 done by repeated subtraction. 450 loops twice, leaving 50, which
        // adds a third page. Exactly 400 loops once, leaving 200, which adds a second page. 0
        // gives 0 pages.
        while (totalEntries > 200)
        {
            totalPages++;
            totalEntries -= 200;
        }

        if (totalEntries > 0)
        {
            totalPages++;
        }


        for (int i = 0; i < _data.Count; i++)
        {
            // Each field is cast straight from JsonData. LitJson's explicit casts require the
            // matching JSON type, for example an integer for ticketId and a boolean for claimed.
            int ticketId = (int)_data[i]["ticketId"];
            int playedChips = (int)_data[i]["playedChips"];
            int winChips = (int)_data[i]["winChips"];
            bool claimed = (bool)_data[i]["claimed"];
            int gameIdNumber = (int)_data[i]["gameId"];
            // The double cast needs this field to arrive as a JSON number with a fractional form.
            // LitJson will not convert an integer node to double through this cast.
            double comm = (double)_data[i]["stokezPoints"];
            string luckyNo = (string)_data[i]["luckyNo"];
            int bonusSpinVal = (int)_data[i]["bonusSpinVal"];
            string drawTime = (string)_data[i]["spinTime"];
            string ticketTime = (string)_data[i]["ticketTime"];
            bool canceled = (bool)_data[i]["cancelled"];
            bool hasBonus = (bool)_data[i]["bonusSpin"];
            int startChips = (int)_data[i]["startChips"];
            int endChips = (int)_data[i]["endChips"];

            List<Bets> singleBets = new List<Bets>();
            List<Bets> doubleBets = new List<Bets>();
            List<Bets> tripleBets = new List<Bets>();

            // Turns the numeric gameId into the display id used everywhere else, including
            // comparisons with GameController.Instance.spinID.
            string gameId = gameIdNumber.ToString();

            // Inserts a two-letter tag in the middle of the digits. "12345" has half 2, so a is
            // "12" and b is "345", and JEETO gives "12TC345". GameJJ, SC1, FC1, AB1 and LC12_1
            // insert nothing, and a type with no case keeps the plain number.
            switch (UIManager.Instance.gameType)
            {

                case UIManager.GameType.JEETO:
                    int half = gameId.Length / 2;
                    string a = gameId.Substring(0, half);
                    string b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "TC" + b;
                    break;

                case UIManager.GameType.GameS2W_P:
                case UIManager.GameType.GameS2W2_P:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "SW" + b;
                    break;
                case UIManager.GameType.TEZ1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "HR" + b;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "DC" + b;
                    break;

                case UIManager.GameType.GameJJ:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;
                case UIManager.GameType.SC1:
                case UIManager.GameType.FC1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;
                case UIManager.GameType.AB1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;
                case UIManager.GameType.RT1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "RT" +  b;
                    break;
                case UIManager.GameType.LC12_1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;

            }

            // Bets are split by the length of their seat string: 1 into singles, 2 into doubles, 3
            // into triples. A seat of any other length is dropped from the ticket.
            for (int d = 0; d < _data[i]["bets"].Count; d++)
            {
                string seatNo = (string)_data[i]["bets"][d]["seatNo"];
                int chips = (int)_data[i]["bets"][d]["chips"];
                // prize is read through an int cast and widened to double. loadUnclaimedData reads
                // the same field with a double cast.
                double prize = (int)_data[i]["bets"][d]["prize"];

                Bets bet = new Bets(seatNo, chips, prize);

                if (seatNo.Length == 1)
                {
                    singleBets.Add(bet);
                }
                else if (seatNo.Length == 2)
                {
                    doubleBets.Add(bet);
                }
                else if (seatNo.Length == 3)
                {
                    tripleBets.Add(bet);
                }

            }
            // Sorting compares seat strings, not numbers, so "10" comes before "9". For AB1 the
            // singles compare by their second character; every other list compares whole strings.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    singleBets.Sort((Bets x, Bets y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                    doubleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    tripleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    break;

                default:
                    singleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    doubleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    tripleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    break;
            }


            // Group bets keep their group name next to the seat string. DetailsPressed turns them
            // into labels per game type.
            List<GroupBets> groupBets = new List<GroupBets>();
            for (int d = 0; d < _data[i]["groupBets"].Count; d++)
            {
                string group = (string)_data[i]["groupBets"][d]["group"];
                string seatNo = (string)_data[i]["groupBets"][d]["seatNo"];
                int chips = (int)_data[i]["groupBets"][d]["chips"];
                double prize = (int)_data[i]["groupBets"][d]["prize"];

                GroupBets groupBet = new GroupBets(group, seatNo, chips, prize);

                groupBets.Add(groupBet);
            }


            // The argument order must match the GameHistory constructor.
            GameHistory gameHistoryItem = new GameHistory(gameId, playedChips, winChips, claimed, ticketId,
                singleBets, doubleBets, tripleBets, luckyNo, bonusSpinVal, drawTime, ticketTime, canceled, comm, groupBets, hasBonus, startChips, endChips);

            // Items are appended in server order. Only the bets inside each ticket were sorted.
            GameController.Instance.gameHistory.Add(gameHistoryItem);
        }
        // Sets the pager from the page position. Page 1 of 3 enables next only, page 1 of 1
        // disables both, page 3 of 3 enables previous only, and a middle page such as 2 of 3
        // enables both. With zero or one ticket both buttons go off.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = false;
            }
            else
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            hisPageControl.decreaseBtn.interactable = false;
            hisPageControl.increaseBtn.interactable = false;
            hisPageControl.pageNumberTxt.text = "0";
        }

        // In every case the page text ends as currentpageNumber, replacing the "0" set in the
        // branch above.
        hisPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        hisPageControl.EnableBlocker(false);
        // Draws after the pager is updated. The View button comes back only after the rows exist.
        PrepareGameHistory();
        historyViewBtn.interactable = true;        
    }

    

    /// <summary>
    /// Same flow as loadData for the unclaimed list, ending in PrepareUnclaimTickets. It also
    /// overwrites GameController.Instance.gameHistory, so after it runs, claim, print and delete
    /// act on the unclaimed set.
    /// </summary>
    IEnumerator loadUnclaimedData(WWW www)
    {

        Debug.Log(www.url);
        while (!www.isDone) { yield return null; }
        // An error keeps the previous list and re-enables the View button so the user can retry.
        if (www.error != null)
        {
            unclaimedLoadingPanel.SetActive(false);
            unclaimPageControl.EnableBlocker(false);
            unclaimedViewButton.interactable = true;
            yield break;
        }


        JsonData response = JsonMapper.ToObject(jsonData(www));
       

        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;

        JsonData _data = response["data"];

        int totalEntries = (int)response["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntries + " total entrys");
        while (totalEntries > 200)
        {
            totalPages++;
            totalEntries -= 200;
        }

        if (totalEntries > 0)
        {
            totalPages++;
        }


        for (int i = 0; i < _data.Count; i++)
        {
            int ticketId = (int)_data[i]["ticketId"];
            int playedChips = (int)_data[i]["playedChips"];
            int winChips = (int)_data[i]["winChips"];
            bool claimed = (bool)_data[i]["claimed"];
            int gameIdNumber = (int)_data[i]["gameId"];
            double comm = (double)_data[i]["stokezPoints"];
            string luckyNo = (string)_data[i]["luckyNo"];
            int bonusSpinVal = (int)_data[i]["bonusSpinVal"];
            string drawTime = (string)_data[i]["spinTime"];
            string ticketTime = (string)_data[i]["ticketTime"];
            bool canceled = (bool)_data[i]["cancelled"];
            bool hasBonus = (bool)_data[i]["bonusSpin"];
            int startChips = (int)_data[i]["startChips"];
            int endChips = (int)_data[i]["endChips"];
            
            List<Bets> singleBets = new List<Bets>();
            List<Bets> doubleBets = new List<Bets>();
            List<Bets> tripleBets = new List<Bets>();

            string gameId = gameIdNumber.ToString();
            // Same middle insertion as loadData, but here default gives "TC". SC1, FC1 and AB1
            // have no case in this switch, so they get "TC" as well: "4321" becomes "43TC21".
            switch (UIManager.Instance.gameType)
            {

                default:
                    int half = gameId.Length / 2;
                    string a = gameId.Substring(0, half);
                    string b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "TC" + b;
                    break;

                case UIManager.GameType.GameS2W_P:
                case UIManager.GameType.GameS2W2_P:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "SW" + b;
                    break;
                case UIManager.GameType.TEZ1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "HR" + b;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "DC" + b;
                    break;

                case UIManager.GameType.GameJJ:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;
                case UIManager.GameType.RT1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "RT" + b;
                    break;
                case UIManager.GameType.LC12_1:
                    half = gameId.Length / 2;
                    a = gameId.Substring(0, half);
                    b = gameId.Substring(half, gameId.Length - half);
                    gameId = a + "" + b;
                    break;
            }

            // Bets are split by seat length exactly as in loadData.
            for (int d = 0; d < _data[i]["bets"].Count; d++)
            {
                string seatNo = (string)_data[i]["bets"][d]["seatNo"];
                int chips = (int)_data[i]["bets"][d]["chips"];
                // Here prize uses a double cast, so these values need to be JSON numbers in
                // fractional form.
                double prize = (double)_data[i]["bets"][d]["prize"];

                Bets bet = new Bets(seatNo, chips, prize);

                if (seatNo.Length == 1)
                {
                    singleBets.Add(bet);
                }
                else if (seatNo.Length == 2)
                {
                    doubleBets.Add(bet);
                }
                else if (seatNo.Length == 3)
                {
                    tripleBets.Add(bet);
                }
            }
            // Same ordering rules as loadData, with AB1 singles comparing by their second
            // character.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.AB1:
                    singleBets.Sort((Bets x, Bets y) => x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)));
                    doubleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    tripleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    break;

                default:
                    singleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    doubleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    tripleBets.Sort((Bets x, Bets y) => x.seatNo.CompareTo(y.seatNo));
                    break;
            }

            List<GroupBets> groupBets = new List<GroupBets>();
            for (int d = 0; d < _data[i]["groupBets"].Count; d++)
            {
                string group = (string)_data[i]["groupBets"][d]["group"];
                string seatNo = (string)_data[i]["groupBets"][d]["seatNo"];
                int chips = (int)_data[i]["groupBets"][d]["chips"];
                double prize = (double)_data[i]["groupBets"][d]["prize"];

                GroupBets groupBet = new GroupBets(group, seatNo, chips, prize);

                groupBets.Add(groupBet);
            }

            GameHistory gameHistoryItem = new GameHistory(gameId, playedChips, winChips, claimed, ticketId,
                 singleBets, doubleBets, tripleBets, luckyNo, bonusSpinVal, drawTime, ticketTime, canceled, comm,groupBets,hasBonus,startChips,endChips);

            GameController.Instance.gameHistory.Add(gameHistoryItem);     

        }
        // Same pager rules as the history list, applied to the unclaimed pager.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                unclaimPageControl.decreaseBtn.interactable = false;
                unclaimPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                unclaimPageControl.decreaseBtn.interactable = false;
                unclaimPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                unclaimPageControl.decreaseBtn.interactable = true;
                unclaimPageControl.increaseBtn.interactable = false;
            }
            else
            {
                unclaimPageControl.decreaseBtn.interactable = true;
                unclaimPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            unclaimPageControl.decreaseBtn.interactable = false;
            unclaimPageControl.increaseBtn.interactable = false;
            unclaimPageControl.pageNumberTxt.text = "0";
        }

        unclaimPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        unclaimPageControl.EnableBlocker(false);
        unclaimedViewButton.interactable = true;
        PrepareUnclaimTickets();       
    }

    /// <summary>
    /// Sorts the array in place in ascending order and returns the same array. Pass m carries the
    /// largest of the first Length-m+1 items to the end: {3,1,2} becomes {1,3,2} and then {1,2,3}
    /// in the first pass. The last pass runs an empty inner loop, and an empty array skips both
    /// loops.
    /// </summary>
    public int[] bubblesort(int[] a)
    {
        int k;
        for (int m = 1; m <= a.Length; m++)
        {
            for (int i = 0; i < a.Length - m; i++)
            {
                if (a[i] > a[i + 1])
                {
                    k = a[i];
                    a[i] = a[i + 1];
                    a[i + 1] = k;
                }
            }
        }

        return a;
    }

    /// <summary>
    /// Opens the unclaimed tab at page 1. It syncs the print toggles from UIManager and picks the
    /// date range: today, unless useDate is set and the calendars hold dates. It then builds an
    /// unclaimedList query and starts loadUnclaimedData.
    /// </summary>
    public void OnUnclaimedPressed(bool useDate=false)
    {
        infoState = InfoPanelState.UNCLAIM;
        currentOffset = 0;
        currentpageNumber = 1;

        ReportBtn.interactable = true;
        unclaimedViewButton.interactable = false;
        
        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;

        // Copies UIManager's print flags into this tab's toggles so they show the current setting.
        if (UIManager.Instance.claimPrint)
        {
            unclaimClaimPrintT.isOn = true;
        }
        else
        {
            unclaimClaimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            unclaimCancelPrintT.isOn = true;
        }
        else
        {
            unclaimCancelPrintT.isOn = false;
        }



        // By default both ends of the range are today's midnight in epoch milliseconds. The
        // calendar path sends the calendars' own date strings, so the endpoint receives one of two
        // formats.
        string fDate = t.TotalMilliseconds.ToString("####");
        string tDate = t.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fDate = unclaimed0.date;
            tDate = unclaimed1.date;
        }
        
        
        // An empty calendar date falls back to today's milliseconds, so one end can be a calendar
        // string while the other is a millisecond count.
        if (fDate == string.Empty)
        {
            fDate = t.TotalMilliseconds.ToString("####");
        }
        if (tDate == string.Empty)
        {
            tDate = t.TotalMilliseconds.ToString("####");
        }

       currentOffset = 0;
       currentpageNumber = 1;
       
        
        Debug.Log(fDate + " " + tDate);

        // Shown before the request and hidden by PopulateUnclaimTickets or by the error path.
        unclaimedLoadingPanel.SetActive(true);

        string url = string.Empty;

        string _t = t.TotalMilliseconds.ToString("####");

        // Game codes match the other switches, with default sending TC1.
        switch (UIManager.Instance.gameType)
        {
            default:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }

        // The panel is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        WWW w = new WWW(url); gameObject.SetActive(true);
        StartCoroutine(loadUnclaimedData(w));

        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        // Only the unclaimed tab root stays active.
        TabsActivate(false, false, false, false, false, true);

    }

    /// <summary>
    /// View button handler for the unclaimed tab. It restarts at page 1 and sends the calendar
    /// dates as they are, with no empty-date fallback.
    /// </summary>
    public void ViewUnclaimTicketPressed()
    {        
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;
        // Deactivates the first child of each unclaimed calendar before the query is built.
        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);
        string fDate = unclaimed0.date;
        string tDate = unclaimed1.date;
        string url = string.Empty;
        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;
        string _t = t.TotalMilliseconds.ToString("####");

        // Same game-code mapping as OnUnclaimedPressed, with default sending TC1.
        switch (UIManager.Instance.gameType)
        {           

            default:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/unclaimedList.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }

        WWW w = new WWW(url);

        StartCoroutine(loadUnclaimedData(w));

    }

    /// <summary>
    /// Opens the history tab at page 1. It activates the panel, syncs the print toggles and chooses
    /// the dates: today unless useDate is set, with an empty calendar date falling back to today.
    /// It then queries printerGameResult and starts loadData.
    /// </summary>
    public void OnHistoryPressed( bool useDate = false)
    {
        infoState = InfoPanelState.HISTORY;
        currentOffset = 0;
        currentpageNumber = 1;

        historyViewBtn.interactable = false;
        gameObject.SetActive(true);
        // Unity's bool test on an object is false when ReportBtn is unassigned or destroyed, so
        // the call is skipped in that case.
        if (ReportBtn)
        {
            ReportBtn.interactable = true;
        }

        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;

        // Copies UIManager's print flags into the history toggles.
        if (UIManager.Instance.claimPrint)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }



        // By default both ends are today's midnight in epoch milliseconds, as in
        // OnUnclaimedPressed.
        string fDate = t.TotalMilliseconds.ToString("####");
        string tDate = t.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fDate = gameHistory0.date;
            tDate = gameHistory1.date;
        }


        // An empty calendar date is replaced by today's millisecond count.
        if (fDate == string.Empty)
        {
            fDate = t.TotalMilliseconds.ToString("####");
        }
        if (tDate == string.Empty)
        {
            tDate = t.TotalMilliseconds.ToString("####");
        }


        Debug.Log(fDate + " " + tDate);

        // Hidden again by PopulateGameHistory or by the error path in loadData.
        gameHistoryLoadingPanel.SetActive(true);

        string url = string.Empty;

        string _t = t.TotalMilliseconds.ToString("####");

        switch (UIManager.Instance.gameType)
        {
            default:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }

        WWW w = new WWW(url);
        // Because gameObject was activated at the top, the coroutine can start here.
        StartCoroutine(loadData(w));

        historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;


        // Shows only the history tab root.
        TabsActivate(false, false, true, false, false, false);

    }

    /// <summary>
    /// View button handler shared by two tabs. With history true it reloads history from the
    /// history calendars; with false it reloads results for the single results calendar date. Both
    /// start at page 1 with offset 0.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        currentpageNumber = 1;
        currentOffset = 0;
        if (history)
        {
            historyViewBtn.interactable = false;
            gameHistoryLoadingPanel.SetActive(true);
           
            // Deactivates the first child of each history calendar before the query is built.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);


            string fDate = gameHistory0.date;
            string tDate = gameHistory1.date;
            string url = string.Empty;

            DateTime start = new DateTime(1970, 1, 1);
            DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            TimeSpan t = current - start;

            string _t = t.TotalMilliseconds.ToString("####");
            // Game codes match the history switches, with default sending TC1.
            switch (UIManager.Instance.gameType)
            {
                default:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.GameS2W_P:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.GameS2W2_P:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.TEZ1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.GameJJ:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.SC1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.FC1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.AB1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.RT1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.LC12_1:

                    url = "http://games.example/terminal/api/printerGameResult.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
            }

            WWW w = new WWW(url);
            StartCoroutine(loadData(w));
        }
        else
        {
            resultViewBtn.interactable = false;
            resultLoadingPanel.SetActive(true);
            string fDate = resultCalendar.date;



            // Deactivates the first child of the results calendar before the query is built.
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

            string url = string.Empty;
            // In this branch the time parameter carries the calendar date string, not the midnight
            // millisecond count that the other queries send.
            string _t = fDate;

            // No default here: JEETO is listed explicitly, and a type with no case leaves url
            // empty.
            switch (UIManager.Instance.gameType)
            {

                case UIManager.GameType.JEETO:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.GameS2W_P:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.GameS2W2_P:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.TEZ1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.GameJJ:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.SC1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.FC1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.AB1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
                case UIManager.GameType.RT1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;

                case UIManager.GameType.LC12_1:

                    url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + fDate + "&time=" + _t + "&offset=" + currentOffset;
                    break;
            }

            WWW w = new WWW(url);
            StartCoroutine(loadResult(w));

        }      
    }

    /// <summary>
    /// Coroutine for result responses. It waits, rebuilds resultHistory from the data array, sets
    /// totalPages, updates the results pager and redraws. Unlike the ticket loaders, it leaves
    /// GameController.Instance.gameHistory untouched.
    /// </summary>
    IEnumerator loadResult(WWW www)
    {

        while (!www.isDone) { yield return null; }
        Debug.Log(www.url);
        if (www.error != null)
        {
            resultLoadingPanel.SetActive(false);
            resPageControl.EnableBlocker(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        // Cleared only after a response without error, so a failed request keeps the previous
        // results.
        resultHistory.Clear();

        data = jsonData(www);

        JsonData response = JsonMapper.ToObject(data);
        totalCurrentEntry = 0;


        JsonData _data = response["data"];

        int totalEntries = (int)response["totalCount"];

        totalPages = 0;
        // Same ceiling division by 200 as the ticket loaders: 201 entries give 2 pages.
        while (totalEntries > 200)
        {
            totalPages++;
            totalEntries -= 200;
        }

        if (totalEntries > 0)
        {
            totalPages++;
        }


        for (int i = 0; i < _data.Count; i++)
        {

            string drawTime = (string)_data[i]["spinTime"];
            string luckyNo = (string)_data[i]["luckyNo"];
            // bonusSpinVal is cast to string here, so this endpoint must send it as a JSON string;
            // the ticket loaders read it as an int.
            string bonusSpinVal = (string)_data[i]["bonusSpinVal"];
            string bonusText;

            // Both branches give the value followed by X: "1" gives "1X" and "3" gives "3X".
            if (bonusSpinVal == "1")
            {
                bonusText = "1X";
            }
            else
            {
                bonusText = bonusSpinVal + "X";
            }


            ResultHistory entry = new ResultHistory(drawTime, luckyNo, bonusText);

            resultHistory.Add(entry);

        
        }

        // Same pager rules as the history list, applied to the results pager.
        if (resultHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                resPageControl.decreaseBtn.interactable = false;
                resPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                resPageControl.decreaseBtn.interactable = false;
                resPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                resPageControl.decreaseBtn.interactable = true;
                resPageControl.increaseBtn.interactable = false;
            }
            else
            {
                resPageControl.decreaseBtn.interactable = true;
                resPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            resPageControl.decreaseBtn.interactable = false;
            resPageControl.increaseBtn.interactable = false;
            resPageControl.pageNumberTxt.text = "0";
        }

        resPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        resPageControl.EnableBlocker(false);
        // Draws the rows before the View button comes back.
        PrepareResultHistory();
        resultViewBtn.interactable = true;
     }

    

    /// <summary>
    /// Opens the results tab at page 1 for the date in resultCalendar, queries listTodayGames and
    /// starts loadResult. The tab root is activated before the request, and the tab sprites change
    /// after the request has started.
    /// </summary>
    public  void OnResultPressed()
    {
        infoState = InfoPanelState.RESULT;
        currentOffset = 0;
        currentpageNumber = 1;
        resultViewBtn.interactable = false;

        ReportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);

        // Activates the results tab root before the request.
        TabsActivate(false, false, false, false, true,false);

        string url = string.Empty;

        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;
        string _t = t.TotalMilliseconds.ToString("####");

        string fDate = resultCalendar.date;

        string tDate = fDate;

        // No default case: JEETO is listed explicitly, and a type with no case leaves url empty.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.JEETO:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.GameS2W_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W2_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW2&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.TEZ1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=HR1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.DOUBLE_CHANCE_P:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameJJ:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.SC1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.FC1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.AB1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.RT1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.LC12_1:

                url = "http://games.example/terminal/api/listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW12&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + _t + "&offset=" + currentOffset;
                break;
        }

        WWW w = new WWW(url);
        StartCoroutine(loadResult(w));

        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabPressedSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
    }

    /// <summary>
    /// Claims the selected ticket by sending claim_ticket with its id. It first checks that the
    /// ticket is not from the current round (spinID), then that it holds a win neither claimed nor
    /// cancelled. Otherwise it shows NO_RESULT when the round has no result yet, or INVALID_CLAIM.
    /// </summary>
    public void ClaimTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            GameController gc = GameController.Instance;
            foreach (GameHistory tempTicket in gc.gameHistory)
            {
                if (tempTicket.ticketId == int.Parse(selectedTicket))
                {
                    // A plain string comparison between the display id built in the loaders and
                    // GameController.Instance.spinID. A match shows LAST_SPIN_CANT_CLAIM.
                    if (tempTicket.gameId != gc.spinID)
                    {
                        if (tempTicket.winChips > 0 && !tempTicket.claimed && !tempTicket.cancelled)
                        {
                            // Both claim buttons go off before sending, so another press cannot
                            // send the same claim again. A later GHClicked can turn them back on.
                            claimButtonGH.interactable = false;
                            claimButton_UC_GH.interactable = false;
                            SFSObject so = new SFSObject();
                            so.PutUtfString("cmd", "claim_ticket");
                            // PutLong takes the int ticket id widened to long.
                            so.PutLong("ticket_id", tempTicket.ticketId);
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", so);
                        }
                        else if (tempTicket.luckyNo == string.Empty)
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.INVALID_CLAIM);
                        }
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Collects every loaded ticket with an unclaimed, uncancelled win into
    /// GameController.Instance.allClaimTickets, then asks the server to claim today's tickets. The
    /// request carries only a day range, not the collected ids.
    /// </summary>
    public void AllClaimTicket()
    {        
        GameController gc = GameController.Instance;
        // Cleared first so ids from an earlier call do not carry over.
        gc.allClaimTickets.Clear();
        foreach (GameHistory tempTicket in gc.gameHistory)
        {
            if (tempTicket.winChips > 0 && !tempTicket.claimed && !tempTicket.cancelled)
            {
                gc.allClaimTickets.Add(tempTicket.ticketId);
            }
        }
        Debug.Log(gc.allClaimTickets.Count + " all claim length");

        DateTime start = new DateTime(1970, 1, 1);
        DateTime current = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan t = current - start;

        // Both ends are today's local midnight in epoch milliseconds, so the range names a single
        // day.
        long fromDate = (long)t.TotalMilliseconds;
        long toDate = (long)t.TotalMilliseconds;
        
        Debug.Log(fromDate + " " + toDate);
        SFSObject so = new SFSObject();
        so.PutUtfString("cmd", "claim_today_tickets");
        so.PutLong("from_date", fromDate);
        so.PutLong("to_date", toDate);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", so);
    }
    


    /// <summary>
    /// Reprints the selected ticket through UIManager.Instance.printJob when printTicket is on.
    /// Nothing happens without a selection, with printing off, or with an empty list.
    /// </summary>
    public void PrintTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            if (UIManager.Instance.printTicket && GameController.Instance.gameHistory.Count > 0)
            {
                foreach (GameHistory tempTicket in GameController.Instance.gameHistory)
                {
                    if (tempTicket.ticketId == int.Parse(selectedTicket))
                    {
                        // Each ticket whose id matches produces a print call with the REPRINT
                        // type.
                        UIManager.Instance.printJob.CreateData(tempTicket, GameUtil.PrintType.REPRINT, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps current linearly between min and max: 5 in 0..10 gives 0.5, and 15 gives 1.5 because
    /// the result is not clamped. Float division means equal min and max give infinity or NaN
    /// rather than an exception.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (current - min) / (max - min);
    }

    /// <summary>
    /// Cancels the selected ticket when it belongs to the running round, that is when its gameId
    /// equals spinID, by sending delete with ticketLong.
    /// </summary>
    public void DeleteTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            SFSObject so = new SFSObject();

            foreach (GameHistory tempTicket in GameController.Instance.gameHistory)
            {
                if (tempTicket.ticketId == int.Parse(selectedTicket))
                {
                    if (tempTicket.gameId == GameController.Instance.spinID)
                    {
                        ticketLong = tempTicket.ticketId;
                    }
                    else
                    {
                        // Only a ticket of the running round is sent to be cancelled.
                        UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                        return;
                    }

                }
            }

            so.PutLong("ticket_id", ticketLong);
            so.PutUtfString("cmd", "delete");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", so);

        }
    }
    /// <summary>
    /// Shows or hides the panel. Hiding also runs OnDisable and resets the history calendars.
    /// </summary>
    internal void EnablePanel(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Entry point when the info panel opens. It clears the all-history toggle, blocks the header
    /// buttons and opens a default tab for the current game type.
    /// </summary>
    public void OnInfoPressed()
    {
        allHistory.isOn = false;
        ReportBtn.interactable = true;
        switch (UIManager.Instance.gameType)
        {

            // Types without a case highlight the pay tab button, clear the game's info text, then
            // open and load the history tab for today.
            default:

                payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;

                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                UIManager.Instance.game.GetComponent<Game>().infoTextMsg.text = string.Empty;
                gameObject.SetActive(true);

                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed(false);

                break;

            // GameS2W_P, GameS2W2_P, TEZ1 and LC12_1 highlight the history tab button and load
            // today's history.
            case UIManager.GameType.GameS2W2_P:
            case UIManager.GameType.GameS2W_P:            
            case UIManager.GameType.TEZ1:
            case UIManager.GameType.LC12_1:

                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;

                historyBtn.GetComponent<Image>().sprite = TabPressedSprite;

                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);

                gameObject.SetActive(true);


                TabsActivate(false, false, true, false, false, false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed();


                break;

            // DOUBLE_CHANCE_P opens the results tab for the date in resultCalendar.
            case UIManager.GameType.DOUBLE_CHANCE_P:

                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;

                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true, false);
                betDetailsTab.SetActive(false);
                OnResultPressed();

                break;
            // GameJJ, AB1, FC1 and SC1 also open the results tab.
            case UIManager.GameType.GameJJ:            
            case UIManager.GameType.AB1:

            case UIManager.GameType.FC1:
            case UIManager.GameType.SC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;

                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true, false);
                betDetailsTab.SetActive(false);
                OnResultPressed();

                break;
            case UIManager.GameType.RT1:

                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;

                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;

                UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);

                TabsActivate(false, false, false, false, true, false);
                betDetailsTab.SetActive(false);
                // RT1 turns on showAllHistory before loading, so every ticket is listed. The
                // result tab is activated first, and OnHistoryPressed then switches to the history
                // tab.
                showAllHistory = true;
                OnHistoryPressed();

                break;



        }


    }

    /// <summary>
    /// Saves the claim and cancel print flags as 1 or 0 under two PlayerPrefs keys, then hides the
    /// panel, unblocks the header buttons and shows the header.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        if (UIManager.Instance.claimPrint)
        {
            PlayerPrefs.SetInt("PJPGDcl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDcl", 0);
        }

        if (UIManager.Instance.cancelPrint)
        {
            PlayerPrefs.SetInt("PJPGDccl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDccl", 0);
        }

        gameObject.SetActive(false);
        UIManager.Instance.header.headerButtonBlocker.SetActive(false);
        UIManager.Instance.header.gameObject.SetActive(true);

    }

    /// <summary>
    /// Rebuilds the three pay slip rows from UIManager.Instance.seatBetDict. For each seat, chips
    /// times the price for its seat length gives the prize shown.
    /// </summary>
    private void PreparePayslip()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<PayslipSlot> paySlipSinglePlayed = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> paySlipDoublePlayed = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> paySlipTriplePlayed = new LinkedList<PayslipSlot>();

        GameController gc = GameController.Instance;
        Dictionary<string, int> currentBets = UIManager.Instance.seatBetDict;

        foreach (string seat in currentBets.Keys)
        {
            int chips = currentBets[seat];

            // The price is keyed by seat length. Seat "12" with 4 chips and a price of 90 for
            // length 2 shows a prize of 360.
            int price = gc.betPriceMap[seat.Length];

            PayslipSlot slot = new PayslipSlot(seat, chips, chips * price);

            // A seat of any other length still gets a slot built, but it is not added to any row.
            switch (seat.Length)
            {
                case 1:

                    paySlipSinglePlayed.AddLast(slot); // single
                    break;

                case 2:

                    paySlipDoublePlayed.AddLast(slot); // double
                    break;

                case 3:
                    paySlipTriplePlayed.AddLast(slot); // triple
                    break;
            }
        }

        // Sorted by numeric value through Convert.ToInt32, so "09" comes before "10". A
        // non-numeric seat makes Convert throw FormatException.
        List<PayslipSlot> sortedSingles = paySlipSinglePlayed.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> sortedDoubles = paySlipDoublePlayed.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> sortedTriples = paySlipTriplePlayed.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        PopulatePaySlip(sortedSingles, (int)UIManager.PayslipType.SINGLE);
        PopulatePaySlip(sortedDoubles, (int)UIManager.PayslipType.DOUBLE);
        PopulatePaySlip(sortedTriples, (int)UIManager.PayslipType.TRIPLE);
    }

    /// <summary>
    /// Sets each tab root active or inactive. The flags come in the order rules, pay check,
    /// history, report, result, unclaimed, which is not the order of the SetActive calls.
    /// </summary>
    private void TabsActivate(bool rules, bool payCheck, bool history, bool report, bool result, bool unclaim)
    {
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        unclaimTab.SetActive(unclaim);
        ResultTab.SetActive(result);
        reportTab.SetActive(report);
    }

    /// <summary>
    /// Destroys every row under the container's nested content object. Unity's Destroy takes effect
    /// at the end of the frame, so old rows still sit under the parent while new rows are added in
    /// the same frame.
    /// </summary>
    private void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform t in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Clears the old result rows, then draws the current resultHistory.
    /// </summary>
    private void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resultHistory);
    }

    private void ClearResultHistory(GameObject resultContainer)
    {
        foreach (Transform t in resultContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Clears the history rows and draws the shared ticket list.
    /// </summary>
    private void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(GameController.Instance.gameHistory);
    }


    /// <summary>
    /// Clears the unclaimed rows and draws the shared ticket list.
    /// </summary>
    private void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Also used on the bet detail containers, since it only needs the same nested layout.
    /// </summary>
    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform t in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Opens a bet breakdown for the selected ticket in the history or unclaimed overlay, chosen by
    /// infoState. Each bet becomes a row with its label and chips, and the unclaimed rows also show
    /// the prize.
    /// </summary>
    public void DetailsPressed()
    {
        // Details shows the selected row's ticket: none until a row of the loaded list is picked.
        if (!GameController.Instance.gameHistory.Exists(g => g.ticketId.ToString() == selectedTicket))
        {
            return;
        }
        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                betDetailsTab.SetActive(true);
                ClearGameHistory(betDetailsCont);


                // If the id appears more than once, the last match is used.
                GameHistory ticket = null;
                foreach (GameHistory g in GameController.Instance.gameHistory)
                {
                    if (g.ticketId == int.Parse(selectedTicket))
                    {
                        ticket = g;
                    }
                }

                int i = 0;
                // A row height of 50 plus 5 spacing sets the content height at the end: 4 rows
                // give 220.
                Vector2 cellSize = new Vector2(644, 50);

                List<GameObject> items = new List<GameObject>();

                // Moves the scroll content back to the top before rows are added.
                betDetailsCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = Vector3.zero;

                foreach (Bets bt in ticket.BetS)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsCont.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    // The label follows seat length: 1 is Single, 2 Double, 3 Triple.
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    t.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bt.chips.ToString();
                    // Rows are named seat plus D, so two bets on the same seat make rows with the
                    // same name.
                    t.name = bt.seatNo + "D"; items.Add(t);
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                // Doubles and triples are built the same way as singles.
                foreach (Bets bt in ticket.BetD)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsCont.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    t.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bt.chips.ToString();
                    t.name = bt.seatNo + "D"; items.Add(t);
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                foreach (Bets bt in ticket.BetT)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsCont.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    t.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bt.chips.ToString();
                    t.name = bt.seatNo + "D"; items.Add(t);
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                foreach (GroupBets bt in ticket.GroupBs)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsCont.transform.GetChild(0).GetChild(0), false);

                    // Group bet labels depend on the game. JJ and SC1 use the rank and suit text,
                    // FC1 the card text, and RT1 the roulette group label. Other games leave the
                    // prefab's label as it is. RT1 writes to child 0 itself rather than to its
                    // first child.
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.GameJJ:
                        case UIManager.GameType.SC1:
                            t.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(bt.seatNo);
                            break;

                        case UIManager.GameType.FC1:
                            t.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(bt.seatNo);
                            break;
                        case UIManager.GameType.RT1:
                            t.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(bt.groupID,bt.seatNo);
                            break;

                    }

                    t.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bt.chips.ToString();
                    t.name = bt.seatNo + "D"; items.Add(t);
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                // Final height is (50 + 5) times the row count.
                betDetailsCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, (cellSize.y + 5) * items.Count);
                break;
            case InfoPanelState.UNCLAIM:

                betDetailsTabUN.SetActive(true);
                ClearGameHistory(betDetailsContUN);


                ticket = null;
                foreach (GameHistory g in GameController.Instance.gameHistory)
                {
                    if (g.ticketId == int.Parse(selectedTicket))
                    {
                        ticket = g;
                    }
                }

                i = 0;
                cellSize = new Vector2(644, 50);
                
                items = new List<GameObject>();

                // The content size is set first from the single and group bet counts. After the
                // rows are built it is replaced by the (50 + 5) per row size below.
                betDetailsContUN.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, cellSize.y * (ticket.BetS.Count + (ticket.BetS.Count * 35) + (ticket.GroupBs.Count + (ticket.GroupBs.Count * 35))));
                betDetailsContUN.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = Vector3.zero;
                foreach (Bets bt in ticket.BetS)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsContUN.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    // Unclaimed rows use direct children 0, 1 and 2 for label, chips and prize,
                    // unlike the nested children of the history rows.
                    t.transform.GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetComponent<Text>().text = bt.chips.ToString();

                    t.transform.GetChild(2).GetComponent<Text>().text = bt.prize.ToString();

                    t.name = bt.seatNo + "D"; items.Add(t);
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;
                }

                foreach (Bets bt in ticket.BetD)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsContUN.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    t.transform.GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetComponent<Text>().text = bt.chips.ToString();
                    t.transform.GetChild(2).GetComponent<Text>().text = bt.prize.ToString();
                    t.name = bt.seatNo + "D";
                    items.Add(t);
                    
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                foreach (Bets bt in ticket.BetT)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsContUN.transform.GetChild(0).GetChild(0), false);
                    string c = string.Empty;
                    if (bt.seatNo.Length == 1)
                    {
                        c = "Single : ";
                    }
                    else if (bt.seatNo.Length == 2)
                    {
                        c = "Double : ";
                    }
                    else if (bt.seatNo.Length == 3)
                    {
                        c = "Triple :";
                    }

                    t.transform.GetChild(0).GetComponent<Text>().text = c + bt.seatNo;
                    t.transform.GetChild(1).GetComponent<Text>().text = bt.chips.ToString();

                    t.transform.GetChild(2).GetComponent<Text>().text = bt.prize.ToString();
                    t.name = bt.seatNo + "D";
                    items.Add(t);
                    
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                foreach (GroupBets bt in ticket.GroupBs)
                {
                    GameObject t = Instantiate(BetDetailsItem);

                    t.transform.SetParent(betDetailsContUN.transform.GetChild(0).GetChild(0), false);

                    // Only GameJJ and RT1 set a label here. For GameJJ, child 0's Image gets a
                    // card sprite instead of text.
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.GameJJ:
                            t.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(bt.seatNo);
                            break;
                        case UIManager.GameType.RT1:
                            t.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(bt.groupID,bt.seatNo);
                            break;
                    }

                    t.transform.GetChild(1).GetComponent<Text>().text = bt.chips.ToString();

                    t.transform.GetChild(2).GetComponent<Text>().text = bt.prize.ToString();
                    t.name = bt.seatNo + "D";
                    items.Add(t);
                    
                    t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    i++;

                }

                // Final height is (50 + 5) times the row count, replacing the earlier estimate.
                betDetailsContUN.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, (cellSize.y + 5) * items.Count);
                
                break;
        }
    }

    /// <summary>
    /// Turns a roulette group bet into a display label. Named groups get a fixed label, the C12 and
    /// R12 groups show the seat string, and any other group shows its comma-separated numbers with
    /// 37 written as 00: "36,37" becomes "36,00".
    /// </summary>
    private string RouletteGroupsName(string groupID, string seatNo)
    {
        string label=seatNo;

        switch (groupID)
        {
            default:

                string[] splitArray = seatNo.Split(',');

                for (int j = 0; j < splitArray.Length; j++)
                {
                    if (splitArray[j] == "37")
                    {
                        splitArray[j] = "00";
                    }
                }

                label = string.Join(",",splitArray);

                break;
            case "R_GRP1":
                // A single number shows 37 as 00 and any other number unchanged.
                label = seatNo == "37" ? "00" : seatNo;
                
                break;
            case "R_GRPC12":
                label = seatNo;
               
                break;
            case "R_GRPR12":
                label = seatNo;
               
                break;
            case "R_GRP1-18":
                label = "1 - 18";
               
                break;
            case "R_GRP19-36":
                label = "19 - 36";
                
                break;
            case "R_GRPR":
                label = "RED";
               
                break;
            case "R_GRPB":
                label = "BLACK";             
                break;
            case "R_GRPO":
                label = "ODD";              
                break;
            case "R_GRPE":
                label = "EVEN";             
                break;
        }

        return label;
    }

    /// <summary>
    /// Lays out one row of pay slip slots for the given section (single, double or triple). It
    /// widens the content to 89 per slot, then places each slot by hand.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;


        // A cell width of 89 sets the content width: 5 slots give 445.
        Vector2 cellSize = new Vector2(89, 69);

        switch (section)
        {
            case (int)UIManager.PayslipType.SINGLE:

                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
                break;
            case (int)UIManager.PayslipType.DOUBLE:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
                break;
            case (int)UIManager.PayslipType.TRIPLE:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * payslipSlots.Count, cellSize.y);
                break;
        }


        foreach (PayslipSlot pss in payslipSlots)
        {
            GameObject t = null;

            switch (section)
            {
                case (int)UIManager.PayslipType.SINGLE:

                    t = Instantiate(paySlipSlotPrefab);
                    t.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case (int)UIManager.PayslipType.DOUBLE:
                    t = Instantiate(paySlipSlotPrefab);
                    t.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case (int)UIManager.PayslipType.TRIPLE:
                    t = Instantiate(paySlipSlotPrefab);
                    t.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }



            // The prefab must have NumberTxt, BetTxt and PrizeTxt children, since Find returns
            // null for a missing name.
            t.transform.Find("NumberTxt").GetComponent<Text>().text = pss.seat;
            t.transform.Find("BetTxt").GetComponent<Text>().text = pss.chip.ToString();
            t.transform.Find("PrizeTxt").GetComponent<Text>().text = pss.winPrize.ToString();

            t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Position is x = 20 + i × (slot width + 10), y = -50. With a prefab 89 wide, slot 2
            // lands at 20 + 178 + 20 = 218.
            t.transform.localPosition = new Vector3((20) + (i * t.GetComponent<RectTransform>().sizeDelta.x) + (i * 10), -50, 0);
            i++;
        }
    }

    /// <summary>
    /// Hands off to the Report component on reportTab, then marks the report tab as the active one.
    /// </summary>
    public void OnReportPressed()
    {
        infoState = InfoPanelState.REPORT;

        reportTab.GetComponent<Report>().OnReportPressed();
        
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabPressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, false, true, false, false);

    }
   
    /// <summary>
    /// Draws the history rows and totals. A row is made for a live-round ticket not cancelled, for
    /// an uncancelled win not yet claimed, or for every ticket when showAllHistory is set. Totals
    /// count drawn tickets that are not in the live round, with per-game rules for cancelled ones.
    /// </summary>
    private void PopulateGameHistory(List<GameHistory> gameHistoryList )
    {
        int i = 0;
        int endP = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        // With an empty list, all four action buttons go off.
        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;            
            cancelButtonGH.interactable = false;
        }

        // The content keeps its width. Its height is 70 per loaded ticket, including tickets the
        // filter below leaves out.
        Vector2 cellSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);


        Debug.Log("count: " + gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, cellSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = Vector3.zero;

        GameController gc = GameController.Instance;

        // Claim All starts disabled and is turned on by any drawn row with a pending win. Details
        // is enabled as soon as any ticket is loaded.
        allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }
        foreach (GameHistory gameHistoryItem in gameHistoryList )
        {

            // && binds tighter than ||, so this reads (live round and not cancelled) or (pending
            // win) or showAllHistory.
            if (gameHistoryItem.gameId == GameController.Instance.spinID && !gameHistoryItem.cancelled || (!gameHistoryItem.claimed && !gameHistoryItem.cancelled && gameHistoryItem.winChips != 0) || showAllHistory)
            {
                GameObject t = Instantiate(gameHistoryPrefab);

                t.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                t.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.ticketId.ToString();
                t.transform.Find("startPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.startChip.ToString();
                t.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.playedChips.ToString();
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.JEETO:

                        t.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.gameId;

                        // Live-round rows leave won, net and claim blank because the round has no
                        // outcome yet. A cancelled live ticket shows CANCELLED in red.
                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("EndPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().color = Color.red;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            // Only uncancelled tickets add to the played and comm totals.
                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                                commTotal += gameHistoryItem.comm;
                                t.transform.Find("CommTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }

                            if (!gameHistoryItem.cancelled)
                            {
                                // Net per ticket is played minus won: 100 played and 40 won gives
                                // 60, and a win larger than the stake gives a negative net.
                                endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                                endPTotal = endPTotal + endP;

                                t.transform.Find("EndPTxt").GetChild(0).GetComponent<Text>().text = endP.ToString();

                                // Claim status: no win shows NO WIN in yellow, a claimed win DONE
                                // in green, and an unclaimed win PENDING in blue, which also
                                // enables Claim All.
                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "NO WIN";
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().color = Color.yellow;
                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "DONE";
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "PENDING";
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().color = Color.blue;
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else 
                            {
                                t.transform.Find("EndPTxt").GetChild(0).GetComponent<Text>().text = "0";
                                
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().color = Color.red;
                               

                            }
                            // Result text: bonusSpinVal 1 shows luckyNo with -N; a bonus shows the
                            // multiplier, so 7 with bonus 2 gives "7 -2X"; otherwise -N.
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            else if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                    // DOUBLE_CHANCE_P and AB1 write claim status as yes or no, leave the draw time
                    // blank for the live round, and do not write the per-ticket net into the row.
                    case UIManager.GameType.DOUBLE_CHANCE_P:
                    case UIManager.GameType.AB1:

                        t.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;

                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                                commTotal += gameHistoryItem.comm;
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }
                            if (!gameHistoryItem.cancelled)
                            {
                                endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;

                                endPTotal = endPTotal + endP;


                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }

                            else
                            {
                                t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = "0";
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }

                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            else if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }

                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                    // For these types endP is added to endPTotal before the cancelled check, so
                    // cancelled tickets count toward the net total but not toward played or won.
                    // No comm is added.
                    case UIManager.GameType.GameS2W2_P:
                    case UIManager.GameType.GameS2W_P:
                    case UIManager.GameType.TEZ1:
                        t.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;

                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }

                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                            endPTotal += endP;
                            if (!gameHistoryItem.cancelled)
                            {
                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = "0";
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }

                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            else if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }

                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }

                        break;

                    // GameJJ and SC1 write the net to a BalTxt child found directly and switch the
                    // result text on or off. The result uses the rank and suit text from
                    // JJResultProcessTxt.
                    case UIManager.GameType.GameJJ:
                    case UIManager.GameType.SC1:
                        t.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }
                            if (!gameHistoryItem.cancelled)
                            {
                                endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;

                                endPTotal = endPTotal + endP;
                                t.transform.Find("BalTxt").GetComponent<Text>().text = endP.ToString();

                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }

                            else
                            {
                                t.transform.Find("BalTxt").GetComponent<Text>().text = "0";

                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }

                            t.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                // bonusSpinVal 1 appends " - 1X"; any other value appends " -N".
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(gameHistoryItem.luckyNo) + " - 1X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(gameHistoryItem.luckyNo) + " -N";
                            }

                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                    // FC1 shows the card text from ResultProcess52CTxt and appends -N only when
                    // bonusSpinVal is 1.
                    case UIManager.GameType.FC1:
                        t.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }
                            if (!gameHistoryItem.cancelled)
                            {
                                endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;

                                endPTotal = endPTotal + endP;

                                Debug.Log(endP + " " + endPTotal);
                                t.transform.Find("BalTxt").GetComponent<Text>().text = endP.ToString();

                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";

                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }

                            else
                            {
                                t.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                t.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }

                            t.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(gameHistoryItem.luckyNo) + " -N";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(gameHistoryItem.luckyNo);
                            }

                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                    // RT1 rows use Find(name) directly without GetChild(0), so this type needs a
                    // prefab with the Text on the named objects themselves.
                    case UIManager.GameType.RT1:
                        t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                                commTotal += gameHistoryItem.comm;
                                t.transform.Find("CommTxt").GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                            }

                            if (gameHistoryItem.winChips > 0&&!gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }

                            if (!gameHistoryItem.cancelled)
                            {
                                endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                                endPTotal = endPTotal + endP;

                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            else if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                            t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                    // LC12_1 shows the result as a number icon from LC12ResultProcess plus text,
                    // both hidden for the live round. As for the GameS2W types, the net is added
                    // before the cancelled check.
                    case UIManager.GameType.LC12_1:
                        t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                        if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                        {
                            t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                          
                            if (gameHistoryItem.cancelled)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                            t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(false);
                            t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                            t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                            if (!gameHistoryItem.cancelled)
                            {
                                playTotal += gameHistoryItem.playedChips;
                            }

                            if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                            {
                                wonTotal += gameHistoryItem.winChips;
                            }

                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                            endPTotal += endP;

                            if (!gameHistoryItem.cancelled) 
                            { 
                                if (gameHistoryItem.winChips == 0)
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                                }
                                else if (gameHistoryItem.claimed)
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                                }
                                else
                                {
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                    t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                    //IF GAMEROUND IS PENDING AND SELECTED
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                            }
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                                t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(true);
                                t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo;
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                                t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(true);
                                if (gameHistoryItem.hasBonus)
                                {
                                    t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                                    t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                                }
                                else
                                {
                                    t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                                    t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                                }
                            }
                            t.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.DrawTime;
                        }
                        break;

                }

                // Ticket time, row name and position apply to every drawn row. The row name is the
                // ticket id as a string.
                t.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryItem.ticketTime;
                t.name = gameHistoryItem.ticketId.ToString();
                t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Rows stack downward with a 10 gap: with 70-high rows, the fourth row (i = 3)
                // sits at y = -240. i counts drawn rows only, so filtered tickets leave no gaps.
                t.transform.localPosition = new Vector3(0, -((i * t.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)), 0);
                i++;

            }
        }

        // Totals are written even when no rows were drawn, in which case they show 0.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();

        // The loading panel is hidden only once drawing is complete.
        gameHistoryLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Draws every loaded ticket in the unclaimed list, with no filter. It uses the same per-game
    /// status and total rules as the history list, but plain Find lookups on the row prefab, and
    /// writes to the same totals texts as PopulateGameHistory.
    /// </summary>
    private void PopulateUnclaimTickets(List<GameHistory> gameHistoryList)
    {
        int i = 0;
        int endP = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        // With an empty list, all four unclaimed action buttons go off.
        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;           
            cancelButton_UC_GH.interactable = false;
        }

        Vector2 cellSize = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);
        // Height is 70 per ticket, which matches the row count since nothing is filtered here.
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, cellSize.y * gameHistoryList.Count);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = Vector3.zero;

        GameController gc = GameController.Instance;

        allClaimButton_UC_GH.interactable = false;
        detailsButton_UC_GH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButton_UC_GH.interactable = true;
        }
        foreach (GameHistory gameHistoryItem in gameHistoryList)
        {
            GameObject t = Instantiate(gameHistoryPrefab);

            t.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);

            // The ticket id goes to a child named TicketID here, not TicketIDTxt as in the history
            // list.
            t.transform.Find("TicketID").GetComponent<Text>().text = gameHistoryItem.ticketId.ToString();
            t.transform.Find("startPTxt").GetComponent<Text>().text = gameHistoryItem.startChip.ToString();
            t.transform.Find("BetTxt").GetComponent<Text>().text = gameHistoryItem.playedChips.ToString();
            switch (UIManager.Instance.gameType)
            {
                // JEETO: live rows stay blank. Other rows add played and comm for uncancelled
                // tickets and show a colored claim status.
                case UIManager.GameType.JEETO:

                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                            commTotal += gameHistoryItem.comm;
                            t.transform.Find("CommTxt").GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }

                        if (!gameHistoryItem.cancelled)
                        {
                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                            endPTotal = endPTotal + endP;
                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gameHistoryItem.bonusSpinVal == 1)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        else if (gameHistoryItem.hasBonus)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                        }
                        else
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    break;

                // DOUBLE_CHANCE_P follows the JEETO rules here and also writes the per-ticket net
                // to EndPTxt, with "0" for a cancelled ticket.
                case UIManager.GameType.DOUBLE_CHANCE_P:

                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                            commTotal += gameHistoryItem.comm;
                            t.transform.Find("CommTxt").GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }

                        if (!gameHistoryItem.cancelled)
                        {
                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                            endPTotal = endPTotal + endP;
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gameHistoryItem.bonusSpinVal == 1)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        else if (gameHistoryItem.hasBonus)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                        }
                        else
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    break;

                // GameS2W_P and TEZ1 add the net before the cancelled check, as in the history
                // list. GameS2W2_P has no case here, so its rows get only id, start, bet and time.
                case UIManager.GameType.GameS2W_P:
                case UIManager.GameType.TEZ1:
                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }

                        endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                        endPTotal += endP;
                        if (!gameHistoryItem.cancelled) 
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }

                        if (gameHistoryItem.bonusSpinVal == 1)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        else if (gameHistoryItem.hasBonus)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                        }
                        else
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }

                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }

                    break;

                // GameJJ shows the result as a card sprite on child 0 and the bonus text on child
                // 1, and adds comm for uncancelled tickets.
                case UIManager.GameType.GameJJ:
                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                        t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                            commTotal += gameHistoryItem.comm;
                            t.transform.Find("CommTxt").GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }

                        if (!gameHistoryItem.cancelled)
                        {
                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;

                            endPTotal = endPTotal + endP;
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;

                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                       

                            t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                            t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gameHistoryItem.luckyNo);
                            if (gameHistoryItem.bonusSpinVal == 1)
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                        
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    break;

                // RT1 follows the JEETO rules, including comm, and writes the net to EndPTxt.
                case UIManager.GameType.RT1:
                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                            commTotal += gameHistoryItem.comm;
                            t.transform.Find("CommTxt").GetComponent<Text>().text = gameHistoryItem.comm.ToString();
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }
                        if (!gameHistoryItem.cancelled)
                        {
                            endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;

                            endPTotal = endPTotal + endP;
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();
                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;

                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE"; 
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING"; 
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        if (gameHistoryItem.bonusSpinVal == 1)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        else if (gameHistoryItem.hasBonus)
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                        }
                        else
                        {
                            t.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                        }
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    break;

                // LC12_1 shows a number icon plus text, hides both for the live round, and adds
                // the net before the cancelled check.
                case UIManager.GameType.LC12_1:
                    t.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistoryItem.gameId;

                    if (gameHistoryItem.gameId == gc.spinID) //LIVE GAME ROUND
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                        if (gameHistoryItem.cancelled)
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;

                        }
                        else
                        {
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                        }
                        t.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                        t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(false);
                        t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(false);
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                    }
                    else
                    {
                        t.transform.Find("WonTxt").GetComponent<Text>().text = gameHistoryItem.winChips.ToString();

                        t.transform.Find("endPTxt").GetComponent<Text>().text = gameHistoryItem.endChip.ToString();

                        if (!gameHistoryItem.cancelled)
                        {
                            playTotal += gameHistoryItem.playedChips;
                        }

                        if (gameHistoryItem.winChips > 0 && !gameHistoryItem.cancelled)
                        {
                            wonTotal += gameHistoryItem.winChips;
                        }

                        endP = gameHistoryItem.playedChips - gameHistoryItem.winChips;
                        endPTotal += endP;

                        if (!gameHistoryItem.cancelled)
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = endP.ToString();

                            if (gameHistoryItem.winChips == 0)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;

                            }
                            else if (gameHistoryItem.claimed)
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                            }
                            else
                            {
                                t.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                                t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                                allClaimButton_UC_GH.interactable = true;
                            }
                        }
                        else
                        {
                            t.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                            t.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                        }
                        if (gameHistoryItem.bonusSpinVal == 1)
                        {
                            t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                            t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(true);
                            t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                            t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo;
                        }
                        else
                        {
                            t.transform.Find("ResultTxt").transform.GetChild(0).gameObject.SetActive(true);
                            t.transform.Find("ResultTxt").transform.GetChild(1).gameObject.SetActive(true);
                            if (gameHistoryItem.hasBonus)
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -" + gameHistoryItem.bonusSpinVal + "X";
                            }
                            else
                            {
                                t.transform.Find("ResultTxt").transform.GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(gameHistoryItem.luckyNo);
                                t.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = gameHistoryItem.luckyNo + " -N";
                            }
                        }
                        t.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistoryItem.DrawTime;
                    }
                    break;

            }

            t.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gameHistoryItem.ticketTime;
            t.name = gameHistoryItem.ticketId.ToString();
            t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Same spacing as the history list: row height plus 10 per row.
            t.transform.localPosition = new Vector3(0, -((i * t.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)), 0);
            i++;

        }

        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();

        // Hidden only once the rows and totals are done.
        unclaimedLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Turns a result code into a card sprite. The first digit picks the suit (0 H, 1 S, 2 D, 3 C),
    /// the rest picks the rank (0 A through 12 K), and the sprite named suit plus rank is returned
    /// from resultImages. "010" gives "HJ"; a name with no match returns null.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string a = string.Empty;
        string b = string.Empty;

       // Needs at least two characters. With three, the last two form the rank.
       string c = data.Substring(0, 1);
       string d = data.Substring(1, 1);

        if (data.Length ==3)
        {
            d = data.Substring(1, 2);
        }
        Sprite t = null;

        switch (c)
        {
            case "0":
                a = "H";

                break;

            case "1":
                a = "S";

                break;

            case "2":
                a = "D";

                break;

            case "3":
                a = "C";

                break;
        }
        switch (d)
        {
            case "0":
                b = "A";
                break;

            case "1":
                b = "2";
                break;

            case "2":
                b = "3";
                break;

            case "3":
                b = "4";
                break;

            case "4":
                b = "5";
                break;

            case "5":
                b = "6";
                break;

            case "6":
                b = "7";
                break;

            case "7":
                b = "8";
                break;

            case "8":
                b = "9";
                break;

            case "9":
                b = "10";
                break;

            case "10":
                b = "J";
                break;

            case "11":
                b = "Q";
                break;

            case "12":
                b = "K";
                break;
        }

       

        foreach (Sprite sprite in resultImages)
        {
            if (sprite.name == a + b)
            {
                t = sprite;
            }
        }

        return t;

    }
    /// <summary>
    /// Text form of ResultProcess52C using the same tables: "15" gives "S6" and "312" gives "CK". A
    /// digit outside a table leaves that part empty.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string a = string.Empty;
        string b = string.Empty;

        string c = data.Substring(0, 1);
        string d = data.Substring(1, 1);

        if (data.Length == 3)
        {
            d = data.Substring(1, 2);
        }

        switch (c)
        {
            case "0":
                a = "H";

                break;

            case "1":
                a = "S";

                break;

            case "2":
                a = "D";

                break;

            case "3":
                a = "C";

                break;
        }
        switch (d)
        {
            case "0":
                b = "A";
                break;

            case "1":
                b = "2";
                break;

            case "2":
                b = "3";
                break;

            case "3":
                b = "4";
                break;

            case "4":
                b = "5";
                break;

            case "5":
                b = "6";
                break;

            case "6":
                b = "7";
                break;

            case "7":
                b = "8";
                break;

            case "8":
                b = "9";
                break;

            case "9":
                b = "10";
                break;

            case "10":
                b = "J";
                break;

            case "11":
                b = "Q";
                break;

            case "12":
                b = "K";
                break;
        }

        return a + b;

    }

    /// <summary>
    /// Maps a two-digit result to rank plus suit text. The first digit is the rank, from a table
    /// chosen by game type (GameJJ: 0 J, 1 Q, 2 K; SC1: 0 A, 1 J, 2 Q, 3 K). The second digit is
    /// the suit (0 H, 1 S, 2 D, 3 C). GameJJ "12" gives "QD"; other game types get an empty rank.
    /// </summary>
    string JJResultProcessTxt(string data)
    {
        string a = string.Empty;
        string b = string.Empty;
        
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ:
                    switch (data.Substring(0, 1))
                    {

                        case "0":
                            a = "J";

                            break;

                        case "1":
                            a = "Q";

                            break;

                        case "2":
                            a = "K";

                            break;


                    }
                    break;

                case UIManager.GameType.SC1:
                    switch (data.Substring(0, 1))
                    {

                        case "0":
                            a = "A";

                            break;

                        case "1":
                            a = "J";

                            break;

                        case "2":
                            a = "Q";

                            break;
                        case "3":
                            a = "K";

                            break;


                    }
                    break;

            }

            // The suit table is the same for both games.
            switch (data.Substring(1, 1))
            {
                case "0":
                    b = "H";
                    break;

                case "1":
                    b = "S";
                    break;

                case "2":
                    b = "D";
                    break;

                case "3":
                    b = "C";
                    break;
            }

      
        return a + b;

    }

    /// <summary>
    /// Sprite form of the GameJJ mapping, in rank then suit order ("QD"). Only two-character
    /// results are looked up; anything else returns null.
    /// </summary>
    Sprite JJResultProcess(string resultData)
    {
        Sprite t = null;
        if (resultData.Length == 2)
        {
            string a = string.Empty;
            string b = string.Empty;
            switch (resultData.Substring(0, 1))
            {

                case "0":
                    a = "J";

                    break;

                case "1":
                    a = "Q";

                    break;

                case "2":
                    a = "K";

                    break;


            }

            switch (resultData.Substring(1, 1))
            {
                case "0":
                    b = "H";
                    break;

                case "1":
                    b = "S";
                    break;

                case "2":
                    b = "D";
                    break;

                case "3":
                    b = "C";
                    break;
            }

            foreach (Sprite sprite in resultImages)
            {
                if (sprite.name == a + b)
                {
                    t = sprite;
                }
            }

        }
        return t;

    }

    /// <summary>
    /// Splits a timestamp string over two lines: characters 0 to 8, a newline, then characters 10
    /// to 14, dropping character 9. A string shorter than 15 characters throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string datePart = data.Substring(0, 9);
        string timePart = data.Substring(10, 5);
        return datePart + "\n" + timePart;
    }

   /// <summary>
   /// Maps a one-based number string to its icon in the LC12 game's numberIcons: "1" gives index 0
   /// and "12" gives index 11. Non-numeric text throws FormatException from int.Parse.
   /// </summary>
   private Sprite LC12ResultProcess(string data)
    {
        int number = int.Parse(data);
        return UIManager.Instance.game.GetComponent<LC12.GameLC12>().numberIcons[number - 1];
    }

    /// <summary>
    /// Draws one row per result with its time. By default the result is shown as raw text. GameJJ,
    /// SC1 and FC1 show card text plus the stored third field, and LC12_1 shows an icon plus the
    /// number.
    /// </summary>
    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int i = 0;

        Vector2 cellSize = new Vector2(743, 70);
        // Content is 743 wide and 70 high per result.
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, cellSize.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = Vector3.zero;
        
        foreach (ResultHistory rH in resultHis)
        {
            GameObject t = Instantiate(resultPrefab);
            t.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);

            t.transform.Find("Time").transform.GetChild(0).GetComponent<Text>().text = rH.date;
            switch (UIManager.Instance.gameType)
            {
                default:
                    t.transform.Find("Result").transform.GetChild(0).GetComponent<Text>().text = rH.result;
                    break;
                case UIManager.GameType.SC1:
                case UIManager.GameType.GameJJ:
                    t.transform.Find("Result").transform.GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(rH.result) + " - " + rH.lucky;
                    break;

                case UIManager.GameType.FC1:
                    t.transform.Find("Result").transform.GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(rH.result) + " - " +rH.lucky;
                    break;
                case UIManager.GameType.LC12_1:
                    t.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = LC12ResultProcess(rH.result);
                    t.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    // int.Parse followed by ToString drops leading zeros: "07" shows as "7".
                    t.transform.Find("Result").GetChild(1).GetComponent<Text>().text = int.Parse(rH.result).ToString();
                    break;

            }
            // Rows are named by index followed by R.
            t.name = i + "R";
            t.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Same downward spacing as the ticket lists: row height plus 10 per row.
            t.transform.localPosition = new Vector3(0, -((i * t.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)), 0);
            i++;
        }
        // Hidden only once all result rows exist.
        resultLoadingPanel.SetActive(false);
                
    }

    /// <summary>
    /// Runs whenever the panel is hidden and resets the history date calendars. The unclaimed and
    /// results calendars keep their dates.
    /// </summary>
    private void OnDisable()
    {
        gameHistory0.Reset();
        gameHistory1.Reset();
    }

    /// <summary>
    /// Destroys the generated pay slip and history rows when the panel is destroyed. The result and
    /// unclaimed rows are not cleared here.
    /// </summary>
    private void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    }
}
