using System.Collections.Generic;
using UnityEngine;

namespace GameUtil{
    [System.Serializable]
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;

        public SpinHistory(string lNo, int bonus, string dTime){
            luckyNo = lNo;
            bonusSpin = bonus;
            drawTime = dTime;
        }
    }

    [System.Serializable]
    public class ResetData
    {
        public string spinNo;
        public int gameTime;
        public string gameID;
        /// <summary>
        /// The constructor does not set this, so it stays false unless assigned elsewhere.
        /// </summary>
        public bool hasData;
        public string nextSpin;

        public ResetData(string spinNo, int gameTime, string gameID, string nextSpin)
        {
            this.spinNo = spinNo;
            this.gameTime = gameTime;
            this.gameID = gameID;
            this.nextSpin = nextSpin;
        }
    }

    [System.Serializable]
    public class MultiBet
    {
        public string ticketID;
        public string gameID;
        public string ticketTime;

        public Dictionary<string, int> multibetDict = new Dictionary<string, int>(); //multiBet Dictionary
        
        /// <summary>
        /// Stores the caller's dictionary itself, not a copy. Passing null leaves multibetDict
        /// null.
        /// </summary>
        public MultiBet(string gId, string tickID, Dictionary<string, int> dict, string tickTime)
        {
            gameID = gId;
            ticketID = tickID;
            multibetDict = dict;
            ticketTime = tickTime;
        }
    }

    [System.Serializable]
    public class TotalWinAmount
    {
        public int singleWin;
        public int doubleWin;
        public int tripleWin;
        public int andarWin;
        public int baharWin;
    }

    /// <summary>
    /// What a printed slip is for: a saved bet, a reprint, a cancel, or a claim (by hand, by the
    /// draw's auto claim, or all of today's).
    /// </summary>
    public enum PrintType
    {
        BETSAVED,
        REPRINT,
        CANCEL,
        CLAIM,
        AUTO_CLAIM,
        ALL_CLAIM
    }

    /// <summary>
    /// The play buttons a game turns on and off. PLAY stands for all the bet buttons together.
    /// </summary>
    public enum ButtonType
    {
        PLAY,
        REMOVE
    }

}
