/*
 * Declares what a caller needs to drive any game screen through one type. It exposes two read-only
 * toggles, a timer value, a settable current chip and a per-seat dictionary of ints, plus one
 * handler for each kind of server reply. Some handlers receive values already unpacked. Others
 * take a raw SmartFoxServer SFSObject or ISFSArray and leave reading it to the game. Init takes
 * the room id, and StopGame, ClearGame and GameHistoryItemClicked cover the remaining calls from
 * outside.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

namespace GameUtil
{
    /// <summary>
    /// What UIManager asks of the loaded game, whatever its type: the server's replies, the
    /// timer, the chips and the seats' bets.
    /// </summary>
    public interface GameCentre
    {
        Toggle autoClaimT { get; }
        Toggle printT { get; }
        /// <summary>
        /// The only property a caller can both read and set.
        /// </summary>
        int curChip { get; set; }
        Dictionary<string, int> seatBetDict { get; }
        int gameTimeR { get; }

        void Init(string roomId);
        void UpdateStatusMsg(string msg);
        void UpdateAdjustPointResponse(int aPoint);
        void UpdateTransferPointResponse(int tPoint);
        /// <summary>
        /// Carries three separate bet limits and the power spin state in one call; GameDC and
        /// GameSpinPrint keep the power state from it.
        /// </summary>
        void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin);
        void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, TotalWinAmount totalWinAmount, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
        void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
        void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubleArr);
        void UpdateClearResponse(int bal, int betInplay);
        void UpdateStopResponse(string cmd, SFSObject obj);
        void UpdateBonusResponse(bool powerMode, int powerValue);
        void UpdateResetResponse(ResetData rData, string spinID);
        void UpdateHistoryResponse(string cmd, SFSObject obj);
        void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpinHis);
        void UpdateClaimTicketResponse(string ticketID, int bal);
        void UpdateAutoClaimResponse(bool autoC);
        void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay);
        void UpdateClaimTodayTicketResponse(string tid, int balance);
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);
        void UpdateDeleteResponse(string tid, int balance);
        void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay);
        /// <summary>
        /// Unlike UpdateClearResponse, which gets only balances, this names one seat and its last
        /// bet.
        /// </summary>
        void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay);
        void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal);
        void UpdateRandomBetResponse(ISFSArray betsArray, int bal, int betInplay);
        void UpdatePaySlipResponse(string cmd, SFSObject obj);
        void UpdateBetResponse(int bal, int betInplay);
        void UpdateStopBettingResponse();
        /// <summary>
        /// The seconds value comes with a latePing flag, and each game decides what to do with it.
        /// </summary>
        void UpdateGameTimer(int seconds, bool latePing);
        void StopGame();
        void ClearGame();
        void GameHistoryItemClicked(string itemId);
    }
}
