/*
 * Runs the twelve-number game on top of GameBase. Its single section holds the seats "1" to "12".
 * Each lucky result shows that number's icon and marks its seat, and each reset hides the icon and
 * clears the marks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LC12
{
    /// <summary>
    /// Das ka Dum: twelve numbers, each with its icon.
    /// </summary>
    public class GameLC12 : GameBase
    {
        public Sprite[] numberIcons;
        public Image resultIcon;

        /// <summary>
        /// Built once by the static constructor and shared by every instance; SectionSlots hands
        /// out this same list.
        /// </summary>
        private static readonly List<string> numbers = new List<string>();

        static GameLC12()
        {
            for (int i = 1; i <= 12; i++)
            {
                numbers.Add(i.ToString());
            }
        }

        protected override List<string>[] SectionSlots()
        {
            return new[] { numbers };
        }

        protected override int SectionOf(string seat)
        {
            // Every seat reports section 1, and SectionSlots has just one list.
            return 1;
        }

        public override void UpdateLuckyResponse(string luckyNumber, bool hasWin, int winAmount, GameUtil.TotalWinAmount totalWinAmount, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            base.UpdateLuckyResponse(luckyNumber, hasWin, winAmount, totalWinAmount, spinHistory, bal, gID, powerSpinM, powerSpinV);
            // Numbers are 1-based, so "1" picks numberIcons[0] and "12" picks numberIcons[11].
            resultIcon.sprite = numberIcons[int.Parse(luckyNumber) - 1];
            resultIcon.gameObject.SetActive(true);
            highlight.GetComponent<Highlight>().Mark(GetSeatBySeatNo(luckyNumber), null);
        }

        public override void UpdateResetResponse(GameUtil.ResetData rData, string spinID)
        {
            base.UpdateResetResponse(rData, spinID);
            resultIcon.gameObject.SetActive(false);
            highlight.GetComponent<Highlight>().Reset();
        }
    }
}
