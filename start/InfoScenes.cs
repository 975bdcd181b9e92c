/*
 * Builds a game's info panel under the game object and wires its buttons and toggles to InfoPanel
 * and Report methods. The history, unclaimed and result tabs are assembled from the same helpers:
 * day pickers, a scrolled list, a hidden loading box and a pager. Row makes the hidden row prefabs
 * the lists are filled from. Build takes the rules box that Scene made and moves it into the
 * panel, so rulesTxt must be set before Build is called.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// A game's info panel: the tab buttons, the history, unclaimed, result, rules, pay check and
/// report tabs with their calendars, lists, pagers, loading panels and buttons, the shared totals,
/// and the row prefabs the lists are filled from.
/// </summary>
static class InfoScenes
{
    /// <summary>The cells of a ticket row; by list and game type the code reads a cell's own Text or its child 0's.</summary>
    static readonly string[] ticketCells =
    {
        "TicketIDTxt", "TicketID", "startPTxt", "BetTxt", "GameIdTxt", "WonTxt", "EndPTxt", "endPTxt", "BalTxt", "CommTxt",
        "ClaimTxt", "ResultTxt", "DrawTimeTxt", "TicketTimeTxt",
    };

    public static InfoPanel Build(Transform game)
    {
        // The panel starts hidden, as a child of the game.
        InfoPanel info = Add<InfoPanel>("InfoPanel", game, false);
        Transform p = info.transform;
        // Row prefabs sit under this inactive holder so the templates stay hidden.
        Transform prefabs = Go("InfoPrefabs", p, false).transform;
        // Each ticket row gets one cell per ticketCells name, in that order.
        info.gameHistoryPrefab = Row("TicketRow", prefabs, ticketCells);
        Button row = info.gameHistoryPrefab.AddComponent<Button>();
        // The GameHistoryItem is added and its selectButton bound in one expression, so the row's
        // click goes to that component.
        row.onClick.AddListener(info.gameHistoryPrefab.AddComponent<GameHistoryItem>().selectButton);
        info.resultPrefab = Row("ResultRow", prefabs, "Time", "Result");
        info.BetDetailsItem = Row("BetRow", prefabs, "Seat", "Chips", "Prize");
        info.paySlipSlotPrefab = Row("PayslipSlot", prefabs, "NumberTxt", "BetTxt", "PrizeTxt");
        // The same card sprite array is later shared with the report.
        info.resultImages = Cards();

        info.rulesBtn = Btn("RulesBtn", p, info.OnRulesPressed);
        info.payBtn = Btn("PayBtn", p, info.OnPayCheckPressed);
        info.historyBtn = Btn("HistoryBtn", p, () => info.OnHistoryPressed());
        info.unclaimedBtn = Btn("UnclaimedBtn", p, () => info.OnUnclaimedPressed());
        info.ResultBtn = Btn("ResultBtn", p, info.OnResultPressed);
        info.ReportBtn = Btn("ReportBtn", p, info.OnReportPressed);
        Btn("CloseInfo", p, info.OnCloseInfoDialog);

        // The rules init sent are shown in the game's RulesBox, which is this panel's rules tab.
        info.rulesTab = game.GetComponent<GameBase>().rulesTxt.transform.parent.gameObject;
        info.rulesTab.transform.SetParent(p, false);

        Transform pay = (info.payCheckTab = Go("PayCheckTab", p, false)).transform;
        info.singlePaySlipCont = List("Singles", pay);
        info.doublePaySlipCont = List("Doubles", pay);
        info.triplePaySlipCont = List("Triples", pay);

        Transform h = (info.historyTab = Go("HistoryTab", p, false)).transform;
        info.gameHistory0 = Calendar("From", h);
        info.gameHistory1 = Calendar("To", h);
        // The history and result views share viewResultPressed, with true here and false on the
        // result tab.
        info.historyViewBtn = Btn("View", h, () => info.viewResultPressed(true));
        info.claimPrintT = Tgl("ClaimPrint", h, info.ClaimPrint);
        info.cancelPrintT = Tgl("CancelPrint", h, info.CancelPrint);
        info.allHistory = Tgl("AllHistory", h, info.AllHistory);
        info.gameHistoryCont = List("Tickets", h);
        // Loading boxes come from Box, so they start hidden and show the text LOADING.
        info.gameHistoryLoadingPanel = Box("Loading", h, "LOADING");
        info.hisPageControl = Pager(h);
        info.claimButtonGH = Btn("Claim", h, info.ClaimTicket);
        info.cancelButtonGH = Btn("Cancel", h, info.DeleteTicket);
        info.allClaimButtonGH = Btn("AllClaim", h, info.AllClaimTicket);
        info.detailsButtonGH = Btn("Details", h, info.DetailsPressed);
        Btn("Reprint", h, info.PrintTicket);
        info.betDetailsTab = Details(h, out info.betDetailsCont);

        Transform u = (info.unclaimTab = Go("UnclaimedTab", p, false)).transform;
        info.unclaimed0 = Calendar("From", u);
        info.unclaimed1 = Calendar("To", u);
        info.unclaimedViewButton = Btn("View", u, info.ViewUnclaimTicketPressed);
        // The lambda reads the field that Tgl's return value is stored in. Tgl sets isOn before
        // adding the listener, so the lambda never runs while that field is unset. These toggles
        // write to UIManager directly rather than going through InfoPanel.
        info.unclaimClaimPrintT = Tgl("ClaimPrint", u, () => UIManager.Instance.claimPrint = info.unclaimClaimPrintT.isOn);
        info.unclaimCancelPrintT = Tgl("CancelPrint", u, () => UIManager.Instance.cancelPrint = info.unclaimCancelPrintT.isOn);
        info.unclaimedCont = List("Tickets", u);
        info.unclaimedLoadingPanel = Box("Loading", u, "LOADING");
        info.unclaimPageControl = Pager(u);
        // Claim, Cancel, AllClaim and Details call the same InfoPanel methods on both the history
        // and the unclaimed tab.
        info.claimButton_UC_GH = Btn("Claim", u, info.ClaimTicket);
        info.cancelButton_UC_GH = Btn("Cancel", u, info.DeleteTicket);
        info.allClaimButton_UC_GH = Btn("AllClaim", u, info.AllClaimTicket);
        info.detailsButton_UC_GH = Btn("Details", u, info.DetailsPressed);
        info.betDetailsTabUN = Details(u, out info.betDetailsContUN);

        Transform r = (info.ResultTab = Go("ResultTab", p, false)).transform;
        info.resultCalendar = Calendar("Day", r);
        info.resultViewBtn = Btn("View", r, () => info.viewResultPressed(false));
        info.resultCont = List("Results", r);
        info.resultLoadingPanel = Box("Loading", r, "LOADING");
        info.resPageControl = Pager(r);

        // The totals are direct children of the panel, active and shared by every tab.
        Transform totals = Go("Totals", p).transform;
        info.playTotalT = Txt("PlayTotal", totals);
        info.wonTotalT = Txt("WonTotal", totals);
        info.endPTotalT = Txt("EndTotal", totals);
        info.commTotalTxt = Txt("CommTotal", totals);

        Report report = Add<Report>("ReportTab", p, false);
        info.reportTab = report.gameObject;
        Transform rt = report.transform;
        report.gameHistory0 = Calendar("From", rt);
        report.gameHistory1 = Calendar("To", rt);
        report.reportViewBtn = Btn("View", rt, report.OnViewResultPressed);
        report.reportPrintBtn = Btn("Print", rt, report.PrintReport);
        report.reportTimeTxt = Txt("ReportTime", rt);
        // The same array as the panel's, not a copy.
        report.resultImages = info.resultImages;
        Transform f = (report.reportObject = Go("Figures", rt, false)).transform;
        report.userName = Txt("Agent", f);
        report.fromDate = Txt("FromDate", f);
        report.toDate = Txt("ToDate", f);
        report.bet = Txt("Bet", f);
        report.win = Txt("Win", f);
        report.endPoint = Txt("EndPoint", f);
        report.commi = Txt("Commission", f);
        report.claim = Txt("Claim", f);
        report.unclaim = Txt("Unclaim", f);
        report.ntp = Txt("Ntp", f);
        report.ntpPer = Txt("NtpPercent", f);
        return info;
    }

    /// <summary>
    /// A row prefab of cells, each a Text and Image with a Text and Image at child 0; a result cell
    /// (icon and label) has a Text at child 1 too.
    /// </summary>
    static GameObject Row(string name, Transform parent, params string[] cells)
    {
        GameObject row = Go(name, parent);
        row.AddComponent<Image>();
        foreach (string cell in cells)
        {
            // Each cell is a Text with a Value child, so Value is child 0. A cell whose name
            // starts with Result also gets Label as child 1, for example ResultTxt in ticket rows
            // and Result in result rows.
            Text c = Txt(cell, row.transform);
            c.gameObject.AddComponent<Image>();
            Txt("Value", c.transform).gameObject.AddComponent<Image>();
            if (cell.StartsWith("Result"))
            {
                Txt("Label", c.transform);
            }
        }
        return row;
    }

    /// <summary>A scrolled list: its rows go in transform.GetChild(0).GetChild(0).</summary>
    static GameObject List(string name, Transform parent)
    {
        GameObject list = Go(name, parent);
        // Content is Viewport's only child and Viewport is the list's first child, which gives the
        // path that rows are added under.
        Go("Content", Go("Viewport", list.transform).transform);
        return list;
    }

    /// <summary>A day picker: the popup (child 0) steps the day back or on; the picked day is shown.</summary>
    static CalendarController Calendar(string name, Transform parent)
    {
        CalendarController calendar = Add<CalendarController>(name, parent);
        // The popup is created first, so it is child 0; it starts hidden, and its buttons move the
        // day by one.
        Transform popup = Go("Popup", calendar.transform, false).transform;
        Btn("PrevDay", popup, () => calendar.ChangeDay(-1));
        Btn("NextDay", popup, () => calendar.ChangeDay(1));
        // Date and Open follow the popup as children 1 and 2.
        calendar.dateTxt = Txt("Date", calendar.transform);
        Btn("Open", calendar.transform, calendar.OpenPopup);
        return calendar;
    }

    static PageControl Pager(Transform parent)
    {
        PageControl pager = Add<PageControl>("Pager", parent);
        // The children are, in order, Prev, Page, Next and then the blocker, which Box builds
        // hidden until EnableBlocker shows it.
        pager.decreaseBtn = Btn("Prev", pager.transform);
        pager.pageNumberTxt = Txt("Page", pager.transform);
        pager.increaseBtn = Btn("Next", pager.transform);
        pager.blocker = Box("Blocker", pager.transform, "LOADING");
        return pager;
    }

    /// <summary>The bet details popup of the selected ticket.</summary>
    static GameObject Details(Transform parent, out GameObject list)
    {
        GameObject details = Go("BetDetails", parent, false);
        // The list is handed back through out so each tab stores its own container; the popup
        // starts hidden, and Close hides it again.
        list = List("Bets", details.transform);
        Btn("Close", details.transform, () => details.SetActive(false));
        return details;
    }

    /// <summary>Blank sprites of the Jeeto Joker cards, named by rank and suit (JH .. KC).</summary>
    static Sprite[] Cards()
    {
        Sprite[] cards = new Sprite[12];
        for (int i = 0; i < 12; i++)
        {
            cards[i] = new Sprite();
            // Index i gives rank i / 4 and suit i % 4: 0 is JH, 5 is QS and 11 is KC, the same
            // rank-then-suit order as the Jeeto Joker seat codes.
            cards[i].name = "JQK"[i / 4].ToString() + "HSDC"[i % 4];
        }
        return cards;
    }
}
