/*
 * Runs the client side of one betting game over a SmartFoxServer connection. OnExtensionResponse
 * copies balance, limits, round ids and bet data out of each reply into this component's fields,
 * then hands them to UIManager for display. MarkGameId formats round ids so that tickets from live
 * replies and from the history download compare equal. For printing, loadHistory requests the
 * day's ticket results over HTTP, a coroutine parses the JSON into gameHistory, and a print helper
 * picks tickets by round, by ticket id or by the claim list. Replies reach the handler only
 * between AddListener and RemoveListener, while ping lag is checked from Awake onward and can tear
 * the game down when it exceeds five seconds.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using SFSLitJson;

namespace Aptitude
{
    /// <summary>
    /// Holds the state the replies carry (balance, limits, round and ticket ids, history) in public
    /// fields and properties, and writes every result on to UIManager rather than to the UI itself.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Cache behind Instance; it stays empty until the first Instance read finds a component in
        /// the scene.
        /// </summary>
        private static GameController gameController;
        GameManager gameMan;
        public GameObject[] notResBtns;
        string rules;
        /// <summary>
        /// Per-kind bet limits, set by the init and reset replies and passed to UIManager with the
        /// init update.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        public GameObject alertBox;
        public Text alertMsgTxt;
        /// <summary>
        /// Set after the first ping handled while the game timer runs; while it is true, OnPingPong
        /// ignores every further ping.
        /// </summary>
        public bool lagProcessed = false;
        public bool playerBonus;

        /// <summary>
        /// nextSpin is the draw time text from the latest init or reset reply; nextSpinHis holds
        /// the one from the latest bet_saved reply.
        /// </summary>
        [HideInInspector]
        public string nextSpin, nextSpinHis;
        /// <summary>
        /// Last ticket id as text, set by bet_saved and claim_ticket; the BETSAVED print picks the
        /// history entry whose ticketId string equals it.
        /// </summary>
        [HideInInspector]
        public string ticketID;
        /// <summary>
        /// Round id from the latest lucky reply, formatted by MarkGameId; PrintTickets prints the
        /// history entries whose gameId equals it.
        /// </summary>
        public string gameID;

        /// <summary>
        /// Bet seat labels per section, filled by Start; each InitSec method below sets one list's
        /// contents.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();
        /// <summary>
        /// Prize per section number, written from the prize_chips array of the init reply.
        /// </summary>
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();
        public const string baseURL = "http://games.example/api/";
        public List<string> assignedGames = new List<string>();

        /// <summary>
        /// Tickets from the last history download; loadData clears and refills it on each download.
        /// </summary>
        public List<GameHistory> gameHistory = new List<GameHistory>();

        /// <summary>
        /// Ticket ids to print after claiming all of today's tickets; PrintAllTickets prints them
        /// in this list's order and uses each id's position as its print index.
        /// </summary>
        public List<int> allClaimTickets = new List<int>();



        DateTime requestTime, responseTime;

        // Setting
        public string spinID;

        /// <summary>
        /// userName is not assigned here; it is passed into the init update and into the history
        /// query.
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// Points balance as the server last reported it; most replies overwrite it, while
        /// claim_ticket and delete overwrite it only when their ticket id is nonzero.
        /// </summary>
        public int balance { get; set; }

        public int tripleBetTabIndex { get; set; }
        /// <summary>
        /// Returns the cached component, or looks one up with FindObjectOfType when the cache is
        /// null, for example on first use or after the cached component was destroyed. With none in
        /// the scene it returns null, and the next read searches again.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                if (gameController == null)
                {
                    gameController = FindObjectOfType<GameController>();
                }
                return gameController;
            }
        }

        /// <summary>
        /// Subscribes to ping results as soon as the component exists, independently of
        /// AddListener, so lag is checked even before game replies are listened to.
        /// </summary>
        void Awake()
        {

            SFSConnect.Instance.onPingPong += OnPingPong;
        }
        // Use this for initialization
        void Start()
        {
            // Looks up the GameManager on the object named Canvas; in a scene without it this line
            // throws, and the slot lists below are then never filled.
            gameMan = GameObject.Find("Canvas").GetComponent<GameManager>();
            AudioManager.Instance.wheelSpinSound.Stop();
            // The six slot lists are appended to, not replaced, so each label appears once only
            // because Start runs once per component.
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
        }

        /// <summary>
        /// Adds the ten labels "0" to "9" without padding.
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add("" + i);
            }
        }
        /// <summary>
        /// Adds "00" to "99"; the D2 format pads to two digits, so 7 becomes "07".
        /// </summary>
        void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Adds "000" to "999"; D3 pads to three digits, so 42 becomes "042".
        /// </summary>
        void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Adds twelve two-digit labels with a tens digit of 0 to 2 and a units digit of 0 to 3:
        /// "00"-"03", "10"-"13" and "20"-"23".
        /// </summary>
        void InitSec4BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Adds 52 labels, each a leading digit 0 to 3 followed by i from 0 to 12 unpadded. So i =
        /// 5 gives "05", but i = 11 gives "011", a three-character label.
        /// </summary>
        void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("0" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("1" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("2" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("3" + i);
            }
        }

        /// <summary>
        /// Follows InitSec4BetSlots with a fourth row "30"-"33" added, for sixteen labels.
        /// </summary>
        void InitSec5BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 30; i < 34; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
        }

        #region Listener
        /// <summary>
        /// Subscribes the response handler. Each call adds another subscription, so calling it
        /// twice runs OnExtensionResponse twice per reply until RemoveListener is called as often.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        /// <summary>
        /// Removes one subscription; removing when none is present does nothing.
        /// </summary>
        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }
        #endregion

        /// <summary>
        /// Handles a round-trip lag in milliseconds, but only while the game timer still runs and
        /// only once until lagProcessed is cleared again. Above five seconds it tears the game down
        /// and shows the retry panel; otherwise it corrects the timer by the lag rounded up to
        /// whole seconds.
        /// </summary>
        public void OnPingPong(int lagValue)
        {
            if (UIManager.Instance.gameTimeR > 0 && !lagProcessed)
            {
                // Example: 2300 ms gives 2.3 s, which passes the check below and updates the timer
                // by 3. Exactly 5000 ms gives 5.0, which is not above 5, so it too only updates
                // the timer.
                float lagSeconds = lagValue / 1000f;
                if (lagSeconds > 5)
                {
                    Debug.Log("Lag greater than 5 secs");
                    // Unsubscribing first keeps later replies from reaching OnExtensionResponse
                    // while the scene is unloaded; StopAllCoroutines then ends any history
                    // download this component is running.
                    RemoveListener();
                    UIManager.Instance.ClearGame();
                    UIManager.Instance.StopGame();
                    UIManager.Instance.UnloadGameScene(UIManager.Instance.game.name);
                    StopAllCoroutines();
                    SFSConnect.Instance.CancelInvoke();
                    UIManager.Instance.EnableHeader(false);
                    UIManager.Instance.ResetLoginAndLobby(true);
                    UIManager.Instance.frontPanel.SetActive(true);
                    UIManager.Instance.retryConPanel.SetActive(true);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.CONNECTION_ERROR);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                    UIManager.Instance.alertDialog.SetActive(true);
                }
                else
                {
                    UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lagSeconds));
                }
                // Set in both branches, so one ping is acted on whether it tore the game down or
                // adjusted the timer.
                lagProcessed = true;
            }
        }

        #region Extension Response Handler
        /// <summary>
        /// Dispatches a reply by its command name, stores what it carries in this component's
        /// fields and forwards it to a matching UIManager update. Unlisted commands get only the
        /// log line. Any exception in a case is caught below and logged, which skips the rest of
        /// that case, but fields assigned before the throw keep their new values.
        /// </summary>
        void OnExtensionResponse(string cmd, ISFSObject dt)
        {
            try
            {
                Debug.Log("OnExtensionResponse :cmd - " + cmd);
                // Switch sections share one scope. Variables declared in an earlier case
                // (powerSpinValue, spin, sec, array, spinHistory, powerSpinMode, inplay) are
                // reassigned and reused by later cases, so moving or renaming a declaration
                // affects those cases too.
                switch (cmd)
                {
                    // adjust_points and transfer_points log each key of the reply, then read the
                    // point value stored under the command's own name.
                    case "adjust_points":
                        foreach (var item in dt.GetKeys())
                        {
                            Debug.Log(item);
                        }
                        int pt = dt.GetInt("adjust_points");
                        UIManager.Instance.UpdateAdjustPointsResponse(pt);
                        break;
                    case "transfer_points":
                        foreach (var item in dt.GetKeys())
                        {
                            Debug.Log(item);
                        }
                        int pts = dt.GetInt("transfer_points");
                        UIManager.Instance.UpdateTransferPointsResponse(pts);
                        break;
                    // init fills the whole game state (balance, limits, prize per section, round
                    // id, power spin and recent results) and hands all of it to UIManager in one
                    // call at the end.
                    case "init":
                        Debug.Log(System.DateTime.Now + " spwan request end");
                        int powerSpinValue = 0;
                        int userId = dt.GetInt("id");
                        User user = SFSConnect.Instance.GetUserById(userId);
                        balance = dt.GetInt("balance");
                        int inPlayValue = dt.GetInt("inPlay");
                        int sec = dt.GetInt("sec");
                        rules = dt.GetText("rules");
                        singleBetLimit = dt.GetInt("single_bet_limit");
                        doubleBetLimit = dt.GetInt("double_bet_limit");
                        tripleBetLimit = dt.GetInt("triple_bet_limit");
                        // spin_no arrives as an int and is passed on as text.
                        string spin = dt.GetInt("spin_no").ToString();
                        ISFSArray array = dt.GetSFSArray("prize_chips");
                        // A missing or empty prize_chips array leaves betPriceMap as it was.
                        if (array != null && array.Count > 0)
                        {
                            foreach (SFSObject item in array)
                            {
                                int prize = item.GetInt("prize");
                                int section = item.GetInt("section");
                                // Stores this game's prize for each section, replacing the
                                // prize that an earlier game's init stored.
                                betPriceMap[section] = prize;
                            }
                        }
                        nextSpin = dt.GetText("next_spin");
                        bool autoClaim = dt.GetBool("auto_claim");
                        Debug.Log("auto claim " + dt.GetBool("auto_claim"));
                        Debug.Log("next spin " + nextSpin + "**** " + dt.ContainsKey("next_spin"));
                        string GameId = dt.GetLong("game_id").ToString();
                        // spinID keeps the formatted id, while GameId goes to UIManager in its
                        // plain digit form.
                        spinID = MarkGameId(GameId);
                        bool powerSpinMode = dt.GetBool("power_spin_mode");
                        // Outside power spin mode the multiplier is 1, so UIManager gets a usable
                        // value in both modes; power_spin_value is read only when the mode is on.
                        if (powerSpinMode)
                        {
                            powerSpinValue = dt.GetInt("power_spin_value");
                        }
                        else
                        {
                            powerSpinValue = 1;
                        }
                        List<GameUtil.SpinHistory> spinHistory = new List<GameUtil.SpinHistory>();
                        // If anything from here on throws, the catch skips UpdateInitResponse,
                        // though balance, limits, prizes and spinID above are already stored.
                        array = dt.GetSFSArray("result");

                        // History entries keep the reply's order.
                        foreach (ISFSObject iSFSObject in array)
                        {
                            string time = iSFSObject.GetText("time");
                            GameUtil.SpinHistory spinEntry = new GameUtil.SpinHistory(iSFSObject.GetText("lucky_no"), iSFSObject.GetInt("bonus"), time);
                            spinHistory.Add(spinEntry);
                        }

                        bool hasStarted = dt.GetBool("started");

                        UIManager.Instance.UpdateInitResponse(userName, balance, inPlayValue, spin, sec, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, hasStarted, GameId, nextSpin, autoClaim);

                        break;
                    case "timer":
                        break;
                    case "lucky":
                        // lucky announces a round's result; tc carries the winning number as text.
                        string luckyNumber = dt.GetText("tc");
                        bool won = false;
                        int totalWinAmount = 0;
                        int singleBetWon = 0, doubleBetWon = 0, tripleBetWon = 0, andharBetWon = 0, baharBetWon = 0, sectionBetWon = 0;
                        GameUtil.TotalWinAmount totalWinAmountMap = new GameUtil.TotalWinAmount();
                        // playerBonus is taken from psa in every lucky reply, whether or not it is
                        // a win.
                        playerBonus = dt.GetBool("psa");
                        // The presence of a win key marks a win. Without it, won stays false, the
                        // win amounts stay 0 and balance is not touched, so UIManager gets the
                        // balance from the last reply that set it.
                        if (dt.ContainsKey("win"))
                        {
                            won = true;
                            totalWinAmount = dt.GetInt("win");
                            Debug.Log(totalWinAmount + " won");
                            singleBetWon = dt.GetInt("single_bet_won");
                            doubleBetWon = dt.GetInt("double_bet_won");
                            tripleBetWon = dt.GetInt("triple_bet_won");

                            totalWinAmountMap.singleWin = singleBetWon;
                            totalWinAmountMap.doubleWin = doubleBetWon;
                            totalWinAmountMap.tripleWin = tripleBetWon;
                            // Andhar and bahar amounts are optional even in a win reply; absent
                            // ones are not written into the map.
                            if (dt.ContainsKey("andhar_bet_won"))
                            {
                                andharBetWon = dt.GetInt("andhar_bet_won");
                                totalWinAmountMap.andarWin = andharBetWon;
                            }
                            if (dt.ContainsKey("bahar_bet_won"))
                            {
                                baharBetWon = dt.GetInt("bahar_bet_won");
                                totalWinAmountMap.baharWin = baharBetWon;
                            }
                            balance = dt.GetInt("balance");
                        }

                        // Here the round id is read as an int from gid, while init and reset read
                        // game_id as a long; gameID, not spinID, receives the formatted form.
                        string tGameId = dt.GetInt("gid").ToString();
                        gameID = MarkGameId(tGameId);
                        array = dt.GetSFSArray("lucky_nos");
                        spinHistory = new List<GameUtil.SpinHistory>();
                        foreach (ISFSObject iSFSObject in array)
                        {
                            string time = iSFSObject.GetText("time");
                            GameUtil.SpinHistory spinEntry = new GameUtil.SpinHistory(iSFSObject.GetText("lucky_no"), iSFSObject.GetInt("bonus"), time);
                            spinHistory.Add(spinEntry);
                        }
                        // Power spin mode is derived from the value alone: psv of 2 or more turns
                        // it on, and 1 or 0 turns it off. For example, psv 3 sends (true, 3) to
                        // UIManager.
                        powerSpinValue = dt.GetInt("psv");
                        Debug.Log(powerSpinValue + " psv");
                        if (powerSpinValue > 1)
                        {
                            powerSpinMode = true;
                        }
                        else
                        {
                            powerSpinMode = false;
                        }
                        UIManager.Instance.UpdateLuckyResponse(luckyNumber, won, totalWinAmount, totalWinAmountMap, spinHistory, balance, tGameId, powerSpinMode, powerSpinValue);
                        break;
                    // This and the bet-editing replies below (double, clear, reBet, clrsb, betarr,
                    // clrmb, randomBet) each take balance and inplay from the server and pass the
                    // reply's seats or bets to UIManager unchanged, so neither total is computed
                    // on the client.
                    case "betting":
                        balance = dt.GetInt("balance");
                        int inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateBettingResponse(dt, balance, inplay);
                        break;
                    case "double":

                        // double sends back the seats that were doubled along with the new totals.
                        ISFSArray doubledSeats = dt.GetSFSArray("seats");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateDoubleResponse(balance, inplay, doubledSeats);
                        break;
                    case "clear":
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateClearResponse(balance, inplay);
                        break;
                    // stop performs the same teardown as a lag above five seconds, with the
                    // listener removed and coroutines stopped before the scene is unloaded, and
                    // also sets the lobby's showBanner.
                    case "stop":
                        RemoveListener();
                        StopAllCoroutines();
                        UIManager.Instance.ClearGame();
                        UIManager.Instance.StopGame();
                        UIManager.Instance.UnloadGameScene(UIManager.Instance.game.name);
                        SFSConnect.Instance.CancelInvoke();
                        UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                        UIManager.Instance.EnableHeader(false);
                        UIManager.Instance.ResetLoginAndLobby(true);
                        UIManager.Instance.frontPanel.SetActive(true);
                        UIManager.Instance.retryConPanel.SetActive(true);
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.CONNECTION_ERROR);
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                        UIManager.Instance.alertDialog.SetActive(true);

                        break;
                    case "bonus":
                        break;
                    // bet_not_saved only shows the slow-network alert; balance and inplay are left
                    // as they were.
                    case "bet_not_saved":
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.SLOW_NETWORK);
                        UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                        UIManager.Instance.alertDialog.SetActive(true);
                        break;
                    // reset refreshes limits, draw number, timer and round id without touching
                    // balance or betPriceMap.
                    case "reset":
                        bool resetPowerSpinMode = false;
                        int resetPowerSpinValue = 1;
                        ISFSArray prizeChips = dt.GetSFSArray("prize_chips");
                        if (prizeChips != null && prizeChips.Count > 0)
                        {
                            foreach (SFSObject item in prizeChips)
                            {
                                int prize = item.GetInt("prize");
                                int section = item.GetInt("section");
                            }
                        }
                        rules = dt.GetText("rules");
                        singleBetLimit = dt.GetInt("single_bet_limit");
                        doubleBetLimit = dt.GetInt("double_bet_limit");
                        tripleBetLimit = dt.GetInt("triple_bet_limit");
                        spin = dt.GetInt("spin_no").ToString();
                        sec = dt.GetInt("sec");
                        string resetGameId = dt.GetLong("game_id").ToString();
                        spinID = MarkGameId(resetGameId);
                        nextSpin = dt.GetText("next_spin");
                        resetPowerSpinMode = dt.GetBool("power_spin_mode");

                        if (resetPowerSpinMode)
                        {
                            resetPowerSpinValue = dt.GetInt("power_spin_value");
                        }
                        else
                        {
                            resetPowerSpinValue = 1;
                        }
                        // resetGameId goes to UIManager unformatted, while spinID keeps the
                        // formatted copy.
                        UIManager.Instance.UpdateResetResponse(new GameUtil.ResetData(spin, sec, spin, nextSpin), resetGameId);
                        break;
                    case "history":
                        UIManager.Instance.UpdateHistoryResponse(cmd, (SFSObject)dt);
                        break;
                    case "max":
                        break;
                    // bet_saved turns the ticket in bet_data into a GameHistory entry, so it can
                    // be shown and printed without a history download.
                    case "bet_saved":
                        Debug.Log(dt.ContainsKey("bet_data"));

                        SFSObject dataObject = (SFSObject)dt.GetSFSObject("bet_data");
                        // The game_id inside bet_data is read as an int and formatted like the
                        // other round ids, so it matches gameID for the same round.
                        string game_id = dataObject.GetInt("game_id").ToString();

                        game_id = MarkGameId(game_id);

                        long ticketId = dataObject.GetLong("ticket_id");
                        string betNextSpin = dataObject.GetText("next_spin");
                        string ticketTime = dataObject.GetText("ticket_time");
                        int startPoints = dataObject.GetInt("startChips");
                        int endPoints = dataObject.GetInt("endChips");
                        int totalChips = 0;
                        SFSArray seats = (SFSArray)dataObject.GetSFSArray("seats");

                        List<Bets> singleDigitList = new List<Bets>();
                        List<Bets> twoDigitList = new List<Bets>();
                        List<Bets> threeDigitList = new List<Bets>();
                        List<GroupBets> groupBetsList = new List<GroupBets>();
                        foreach (SFSObject item in seats)
                        {

                            string seat = item.GetText("seat");
                            // Chips arrive as a float and the cast truncates, so 12.9 becomes 12.
                            int chips = (int)item.GetFloat("chips");
                            string group = item.GetText("groupId");
                            // totalChips adds up every seat on the ticket and is saved as the played
                            // total in the history entry built below.
                            totalChips += chips;

                            // The four group game types keep each seat with its groupId in
                            // groupBetsList; the other types sort seats by label length into the
                            // one-, two- and three-digit lists.
                            switch (UIManager.Instance.gameType)
                            {
                                case UIManager.GameType.RT1:
                                case UIManager.GameType.GameJJ:
                                case UIManager.GameType.FC1:
                                case UIManager.GameType.SC1:
                                    GroupBets groupBet = new GroupBets(group, seat, chips, 0);
                                    groupBetsList.Add(groupBet);
                                    break;
                                default:
                                    Bets seatBet = new Bets(seat, chips, 0);
                                    // Seats with a length other than 1, 2 or 3 go into no list,
                                    // but their chips are still counted in totalChips.
                                    switch (seat.Length)
                                    {
                                        case 1:
                                            singleDigitList.Add(seatBet);
                                            break;
                                        case 2:
                                            twoDigitList.Add(seatBet);
                                            break;
                                        case 3:
                                            threeDigitList.Add(seatBet);
                                            break;
                                    }
                                    break;
                            }


                        }
                        // Arguments follow the same order as in loadData. Win, commission and
                        // bonus value are 0, claimed and canceled are false, luckyNo is empty, and
                        // the reply's next_spin fills the draw time slot.
                        GameHistory ticket = new GameHistory(game_id, totalChips, 0, false, (int)ticketId, singleDigitList, twoDigitList, threeDigitList, string.Empty, 0, betNextSpin, ticketTime, false, 0, groupBetsList, true, startPoints, endPoints);
                        // The top-level balance and ticket_id are read as longs and narrowed; the
                        // ticket id is kept as text for the BETSAVED print match.
                        balance = (int)dt.GetLong("balance");
                        UIManager.Instance.UpdateBalance(balance);
                        ticketID = dt.GetLong("ticket_id").ToString();
                        Debug.Log(ticketID + " bet saved");

                        nextSpinHis = dt.GetText("next_spin");

                        UIManager.Instance.UpdateBetSavedResponse(ticket, balance, ticketID, nextSpinHis);

                        break;
                    case "claim_ticket":
                        // claim_ticket stores the id even when it is 0; only a nonzero id also
                        // takes the new balance, so a reply with 0 reports the unchanged balance.
                        ticketID = dt.GetLong("ticket_id").ToString();
                        if (dt.GetLong("ticket_id") != 0)
                        {
                            balance = (int)dt.GetLong("balance");
                        }
                        UIManager.Instance.UpdateClaimTicketResponse(ticketID, balance);
                        break;
                    case "auto_claim":
                        UIManager.Instance.AutoClaim = dt.GetBool("auto_claim");
                        Debug.Log("res AutoClaim: " + UIManager.Instance.AutoClaim);
                        if (UIManager.Instance.AutoClaim)
                        {
                            UIManager.Instance.UpdateStatusMsg("AUTO CLAIM ENABLED");
                        }
                        else
                        {
                            UIManager.Instance.UpdateStatusMsg("AUTO CLAIM DISABLED");
                        }

                        // The checkbox is made interactable again only when this reply arrives.
                        UIManager.Instance.autoClaimCheckBox.interactable = true;
                        Debug.Log(dt.GetBool("auto_claim") + " auto claim");
                        break;
                    // After all of today's tickets are claimed, they are printed only when both
                    // printTicket and claimPrint are set. Printing goes through a history download
                    // whose ALL_CLAIM path prints the ids in allClaimTickets, and the open info
                    // panel list is then refreshed.
                    case "claim_today_tickets":
                        balance = (int)dt.GetLong("balance");
                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateClaimTodayTicketResponse(string.Empty, balance);
                        if (UIManager.Instance.printTicket && UIManager.Instance.claimPrint)
                        {
                            loadHistory(GameUtil.PrintType.ALL_CLAIM);
                        }
                        UIManager.Instance.UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
                        // Only the HISTORY and UNCLAIM states are refreshed, each called with
                        // true; other states are left as they are.
                        if (UIManager.Instance.infoPanel.activeSelf)
                        {
                            switch (UIManager.Instance.infoPanel.GetComponent<InfoPanel>().infoState)
                            {
                                case InfoPanelState.HISTORY:
                                    UIManager.Instance.infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(true);
                                    break;
                                case InfoPanelState.UNCLAIM:
                                    UIManager.Instance.infoPanel.GetComponent<InfoPanel>().OnUnclaimedPressed(true);
                                    break;
                            }
                        }
                        break;
                    case "delete":
                        // delete follows the same rule as claim_ticket: only a nonzero ticket id
                        // updates the balance.
                        string id = dt.GetLong("ticket_id").ToString();
                        if (dt.GetLong("ticket_id") != 0)
                        {
                            balance = (int)dt.GetLong("balance");
                        }
                        UIManager.Instance.UpdateDeleteResponse(id, balance);

                        break;
                    case "reBet":
                        ISFSArray arrayBets = dt.GetSFSArray("seats");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateRebetResponse(arrayBets, balance, inplay);
                        break;
                    case "clrsb":
                        balance = dt.GetInt("balance");
                        string seatno = dt.GetText("seatno");
                        int bet = dt.GetInt("bet");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateClrSbResponse(balance, seatno, bet, inplay);
                        break;
                    case "betarr":
                        ISFSArray betArrBets = dt.GetSFSArray("bets");
                        inplay = dt.GetInt("inplay");
                        balance = dt.GetInt("balance");
                        UIManager.Instance.UpdateBetArrResponse(betArrBets, inplay, balance);
                        break;
                    case "clrmb":
                        ISFSArray undoBets = dt.GetSFSArray("bets");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateClrMbResponse(undoBets, balance, inplay);
                        break;
                    case "randomBet":
                        ISFSArray bets = dt.GetSFSArray("bets");
                        balance = dt.GetInt("balance");
                        inplay = dt.GetInt("inplay");
                        UIManager.Instance.UpdateRandomBetResponse(bets, balance, inplay);
                        break;
                    // paySlip fills three pay slips from the single, double and triple arrays,
                    // each tagged with its PayslipType as an int.
                    case "paySlip":
                        ISFSArray sbPaySlip = dt.GetSFSArray("sb_pay_slip");
                        ISFSArray dbPaySlip = dt.GetSFSArray("db_pay_slip");
                        ISFSArray tbPaySlip = dt.GetSFSArray("tb_pay_slip");
                        UIManager.Instance.PopulatePaySlip(sbPaySlip, (int)UIManager.PayslipType.SINGLE);
                        UIManager.Instance.PopulatePaySlip(dbPaySlip, (int)UIManager.PayslipType.DOUBLE);
                        UIManager.Instance.PopulatePaySlip(tbPaySlip, (int)UIManager.PayslipType.TRIPLE);
                        break;


                    // bet only logs its totals; like timer, bonus and max, it changes no state
                    // here.
                    case "bet":
                        Debug.Log("balkance: " + dt.GetInt("balance"));
                        Debug.Log("inplay: " + dt.GetInt("inplay"));
                        break;
                    case "stop_betting":
                        UIManager.Instance.UpdateStopBettingResponse();
                        break;

                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace, and the reply is otherwise
                // dropped.
                Debug.Log(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The round id as the tickets show it: the game's marker between its two halves.
        /// </summary>
        string MarkGameId(string gameId)
        {
            // Splits at Length / 2, so an odd length gives the extra digit to the second half.
            // With the TC marker, "12345" becomes "12TC345" and "123456" becomes "123TC456".
            int mid = gameId.Length / 2;

            string firstHalf = gameId.Substring(0, mid);
            string secondHalf = gameId.Substring(mid, gameId.Length - mid);

            // GameJJ, FC1, SC1, AB1 and any type not listed, such as LC12_1, get the digits back
            // unchanged. loadData inserts the same markers into history ids, so both places must
            // change together for gameId comparisons to keep matching.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.JEETO:
                    gameId = firstHalf + "TC" + secondHalf;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:
                    gameId = firstHalf + "DC" + secondHalf;
                    break;
                case UIManager.GameType.GameS2W2_P:
                case UIManager.GameType.GameS2W_P:
                    gameId = firstHalf + "SW" + secondHalf;
                    break;
                case UIManager.GameType.GameJJ:
                case UIManager.GameType.FC1:
                case UIManager.GameType.SC1:
                    gameId = firstHalf + string.Empty + secondHalf;
                    break;
                case UIManager.GameType.RT1:
                    gameId = firstHalf + "RT" + secondHalf;
                    break;
                case UIManager.GameType.AB1:
                    gameId = firstHalf + string.Empty + secondHalf;
                    break;
            }
            return gameId;
        }

        #region Load history Json

        /// <summary>
        /// Downloads today's ticket results for the current user and game, then prints them as
        /// printType asks once loadData has parsed the reply. Nothing is stored or printed until
        /// that coroutine finishes, so gameHistory is not yet refreshed when this returns.
        /// </summary>
        public void loadHistory(GameUtil.PrintType printType)
        {
            // dayStartMillis counts whole milliseconds from the Unix epoch to the local calendar
            // date at midnight. The subtraction compares ticks and ignores the local offset, so
            // the date is counted as if it were UTC midnight; each day adds 86400000. fromDate and
            // toDate both receive this one value.
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            System.DateTime today = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            System.TimeSpan timeSpan = today - epochStart;
            // The "####" format prints the integral milliseconds with no group separators or
            // decimals.
            string dayStartMillis = timeSpan.TotalMilliseconds.ToString("####");
            string uri = null;
            // The request time is UTC with milliseconds, formatted in invariant culture so its
            // digits and separators don't depend on the device locale.
            string time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            // Each game type maps to a game code in the query, as the info panel's requests do. Any
            // type not listed falls back to TC1.
            switch (UIManager.Instance.gameType)
            {


                case UIManager.GameType.GameS2W_P:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=STW1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.GameS2W2_P:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=STW2" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.DOUBLE_CHANCE_P:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=DC1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.GameJJ:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=JJ1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.RT1:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=RT1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.SC1:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=SC1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.FC1:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=FC1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.AB1:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=AB1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

                case UIManager.GameType.LC12_1:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=STW12" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;
                // JEETO and every other type without its own case take this TC1 branch.
                default:
                    uri = baseURL + "printerGameResult.php?username=" + Instance.userName + "&game=TC1" + "&fromDate=" + dayStartMillis + "&toDate=" + dayStartMillis + "&time=" + time;
                    break;

            }



            // WWW starts the request when it is constructed; loadData polls it once per frame.
            WWW url = new WWW(uri);
            StartCoroutine(loadData(url, printType));
        }

        /// <summary>
        /// Returns the body only once the request is done; loadData calls it after its wait loop,
        /// so the fallback text is not reached there.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            else
            {
                return "not loaded";
            }
        }

        /// <summary>
        /// Waits one frame at a time until the download is done, reads and disposes it, rebuilds
        /// gameHistory from the data array and then dispatches printing. A field whose JSON type
        /// doesn't fit its cast throws and ends the coroutine, leaving gameHistory with only the
        /// entries read before it.
        /// </summary>
        IEnumerator loadData(WWW url, GameUtil.PrintType printType)
        {
            while (!url.isDone)
            {
                yield return null;
            }
            string data = jsonData(url);
            // The text is read out before Dispose frees the request.
            url.Dispose();
            JsonData jsonMainData = JsonMapper.ToObject(data);
            JsonData jsonArrayData = jsonMainData["data"];

            int totalEntries = (int)jsonMainData["totalCount"];

            // Cleared first, so after the loop the list holds exactly this reply's entries.
            Instance.gameHistory.Clear();
            for (int i = 0; i < jsonArrayData.Count; i++)
            {
                int ticketId = (int)jsonArrayData[i]["ticketId"];
                int playedChips = (int)jsonArrayData[i]["playedChips"];
                int winChips = (int)jsonArrayData[i]["winChips"];
                bool claimed = (bool)jsonArrayData[i]["claimed"];
                int gameIdNumber = (int)jsonArrayData[i]["gameId"];
                double comm = (double)jsonArrayData[i]["stokezPoints"];
                string luckyNo = (string)jsonArrayData[i]["luckyNo"];
                int bonusSpinVal = (int)jsonArrayData[i]["bonusSpinVal"];
                // Every entry gets its own draw time from the reply.
                string drawTime = (string)jsonArrayData[i]["spinTime"];
                string ticketTime = (string)jsonArrayData[i]["ticketTime"];
                bool canceled = (bool)jsonArrayData[i]["cancelled"];
                bool hasBonus = (bool)jsonArrayData[i]["bonusSpin"];
                int startChips = (int)jsonArrayData[i]["startChips"];
                int endChips = (int)jsonArrayData[i]["endChips"];

                List<Bets> bets1 = new List<Bets>();
                List<Bets> bets2 = new List<Bets>();
                List<Bets> bets3 = new List<Bets>();

                List<GroupBets> groupBetsList = new List<GroupBets>();

                // Formats the numeric game id with the same marker MarkGameId uses for this game
                // type, so entries compare equal to gameID in PrintTickets.
                string gameId = gameIdNumber.ToString();
                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.JEETO:
                        int mid = gameId.Length / 2;

                        string firstHalf = gameId.Substring(0, mid);
                        string secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + "TC" + secondHalf;
                        break;
                    case UIManager.GameType.GameS2W_P:
                        mid = gameId.Length / 2;

                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + "SW" + secondHalf;
                        break;
                    case UIManager.GameType.GameS2W2_P:
                        mid = gameId.Length / 2;

                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + "SW" + secondHalf;
                        break;

                    case UIManager.GameType.DOUBLE_CHANCE_P:
                        mid = gameId.Length / 2;

                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + "DC" + secondHalf;
                        break;

                    case UIManager.GameType.GameJJ:
                        mid = gameId.Length / 2;
                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + string.Empty + secondHalf;
                        break;

                    case UIManager.GameType.RT1:
                        mid = gameId.Length / 2;

                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + "RT" + secondHalf;
                        break;

                    case UIManager.GameType.AB1:
                        mid = gameId.Length / 2;
                        firstHalf = gameId.Substring(0, mid);
                        secondHalf = gameId.Substring(mid, gameId.Length - mid);

                        gameId = firstHalf + string.Empty + secondHalf;
                        break;
                }



                // Plain bets are split by seat label length, labels of any other length are
                // dropped, and each list is then sorted by seat number.
                for (int j = 0; j < jsonArrayData[i]["bets"].Count; j++)
                {
                    string seatNumber = (string)jsonArrayData[i]["bets"][j]["seatNo"];
                    int chipValue = (int)jsonArrayData[i]["bets"][j]["chips"];
                    double wonValue = (double)jsonArrayData[i]["bets"][j]["prize"];
                    Bets bet = new Bets(seatNumber, chipValue, wonValue);
                    if (seatNumber.Length == 1)
                    {
                        bets1.Add(bet);
                    }
                    else if (seatNumber.Length == 2)
                    {
                        bets2.Add(bet);
                    }
                    else if (seatNumber.Length == 3)
                    {
                        bets3.Add(bet);
                    }
                }
                sort(bets1);
                sort(bets2);
                sort(bets3);

                // Group bets are kept in reply order, without sorting.
                for (int j = 0; j < jsonArrayData[i]["groupBets"].Count; j++)
                {
                    string groupId = (string)jsonArrayData[i]["groupBets"][j]["group"];
                    string seatNumber = (string)jsonArrayData[i]["groupBets"][j]["seatNo"];
                    int chipValue = (int)jsonArrayData[i]["groupBets"][j]["chips"];
                    double wonValue = (double)jsonArrayData[i]["groupBets"][j]["prize"];
                    GroupBets groupBet = new GroupBets(groupId, seatNumber, chipValue, wonValue);

                    groupBetsList.Add(groupBet);
                }

                GameHistory ticket = new GameHistory(gameId, playedChips, winChips, claimed, ticketId, bets1, bets2, bets3, luckyNo, bonusSpinVal, drawTime, ticketTime, canceled, comm, groupBetsList, hasBonus, startChips, endChips);
                gameHistory.Add(ticket);
            }

            // Printing happens only with printTicket on; a print type with no case below leaves
            // the refreshed gameHistory unprinted.
            if (UIManager.Instance.printTicket)
            {
                switch (printType)
                {
                    case GameUtil.PrintType.ALL_CLAIM:
                        PrintAllTickets(printType);
                        break;
                    case GameUtil.PrintType.AUTO_CLAIM:
                        PrintTickets(printType);
                        break;
                    case GameUtil.PrintType.BETSAVED:
                        // BETSAVED prints the entry whose ticket id matches the ticketID text,
                        // without a print index.
                        foreach (GameHistory game in gameHistory)
                        {
                            if (game.ticketId.ToString() == ticketID)
                            {
                                UIManager.Instance.printJob.CreateData(game, printType);
                            }

                        }
                        break;
                }
            }

        }


        /// <summary>
        /// Prints every history entry of the round in gameID, numbering them in list order. Three
        /// tickets for that round print with indexes 0, 1 and 2; no matching ticket prints nothing.
        /// </summary>
        void PrintTickets(GameUtil.PrintType printType)
        {
            int j = 0;
            foreach (GameHistory game in gameHistory)
            {
                if (game.gameId == gameID)
                {
                    UIManager.Instance.printJob.CreateData(game, printType, j);
                    j++;
                }
            }
        }

        /// <summary>
        /// Prints in the order of allClaimTickets, and the index is the id's position there, not a
        /// count of printed tickets. With ids [7, 9, 4] and no entry for 9, ticket 7 prints as 0
        /// and ticket 4 as 2.
        /// </summary>
        void PrintAllTickets(GameUtil.PrintType printType)
        {
            for (int j = 0; j < allClaimTickets.Count; j++)
            {
                foreach (GameHistory game in gameHistory)
                {
                    if (game.ticketId == allClaimTickets[j])
                    {
                        UIManager.Instance.printJob.CreateData(game, printType, j);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a seat label as an integer; a label that doesn't parse counts as 0, so "07" gives
        /// 7 and a non-numeric label gives 0.
        /// </summary>
        int parseString(string data)
        {
            int value;
            int.TryParse(data, out value);
            return value;
        }

        /// <summary>
        /// Bubble-sorts the list in place by numeric seat value and returns the same list, so
        /// callers may ignore the result. Swaps happen only on a strict greater-than, so equal
        /// seats keep their order; seats "5", "2", "9" end as "2", "5", "9".
        /// </summary>
        public List<Bets> sort(List<Bets> input)
        {
            for (int i = 1; i <= input.Count; i++) //Round
            {
                for (int j = 0; j < input.Count - i; j++) //checks for swap since each sequence is adjacently interchangeable.
                {
                    //Swap low order sequences to low end
                    if (parseString(input[j].seatNo) > parseString(input[j + 1].seatNo))
                    {
                        Bets temp = input[j];
                        input[j] = input[j + 1];
                        input[j + 1] = temp;
                    }
                }
            }

            return input;
        }
        #endregion

        #region Send Request Handler
        /// <summary>
        /// Asks the server to place the player in the game by sending cmd spawnMe under the
        /// extension command PRINTER_SPAWN_ME, noting the send time in requestTime.
        /// </summary>
        public void SendSpawnRequest()
        {
            requestTime = DateTime.Now;
            Debug.Log(requestTime + " : reques time");
			SFSObject sfsObject = new SFSObject();
			sfsObject.PutUtfString("cmd", "spawnMe");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", sfsObject);
            Debug.Log(DateTime.Now + " spwan request");
        }
        private void OnUserLeaveRoom(BaseEvent evt)
        {
            Debug.Log("OnUserLeaveRoom");
        }
        /// <summary>
        /// Drops the response subscription before closing the connection through SFSConnect's quit
        /// routine, so no reply is handled during shutdown.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
        }
        #endregion

        /// <summary>
        /// Unity calls this on exit; it closes the connection the way Disconnect does, but without
        /// removing the listener first.
        /// </summary>
        private void OnApplicationQuit()
        {
            SFSConnect.Instance.OnApplicationQuit();
        }
    }
}
