/*
 * Turns a game-history record into a plain-text ticket and prints it on the default printer; play
 * and reprint tickets also get a Code 128 barcode, and a second entry point prints free-form
 * report text. CreateData formats the dates and gathers the bets. It then picks a one-, two- or
 * three-column bet table by the current game type and hands header, body, footer and barcode data
 * to CreateFile. CreateFile stores the print type and opens the text and the barcode image as
 * streams in shared fields, then calls PrintDocument.Print. The page handler reads those fields
 * line by line, and CreateFile closes the streams only after Print returns. Card and group labels
 * come from the ...Process decoders and are padded into columns by the fixed spacing tables.
 */
using System;
using System.IO;
using System.Drawing.Printing;
using UnityEngine;
using OnBarcode.Barcode;
using System.Collections.Generic;
namespace PrinterComponents {
    /// <summary>
    /// Builds ticket and report text and prints it to the default printer through System.Drawing
    /// PrintDocument. Play and reprint tickets also get a Code 128 barcode of the ticket number.
    /// The print handlers read the fields streamDataReader, barcodeReader and printType, so these must be
    /// set before Print is called.
    /// </summary>
    public class PrinterJob : MonoBehaviour {
        /// <summary>
        /// Temp directory path with a trailing backslash, filled in by Start.
        /// </summary>
        string pathToDownload;
        /// <summary>
        /// Holds the text being printed. CreateFile or CreateReportData sets it just before Print,
        /// and the page handlers read it one line at a time, so text that does not fit on one page
        /// is left for the next page call.
        /// </summary>
        StreamReader streamDataReader;
        /// <summary>
        /// Wraps the barcode image bytes; only its BaseStream is used, by pd_PrintPage for play and
        /// reprint tickets.
        /// </summary>
        StreamReader barcodeReader;
        StreamReader logoDataReader;

        /// <summary>
        /// Copied from CreateFile's argument so that pd_PrintPage, which only receives event
        /// arguments, can decide whether to draw the barcode.
        /// </summary>
        GameUtil.PrintType printType;
        public Sprite logo;

        /// <summary>
        /// Replaced for every printed line by the page handlers; between lines it is always 8-point
        /// Arial, the size used to measure row height.
        /// </summary>
        System.Drawing.Font printFont;
        // Use this for initialization

        private void Start() {
            // Built from the TEMP environment variable; if that variable is unset, null
            // concatenates as empty and the result is just the backslash.
            pathToDownload = Environment.GetEnvironmentVariable("TEMP") + "\\";
        }

        /// <summary>
        /// Returns 0 when the text is null, empty or not an integer, because TryParse sets its out
        /// value to 0 on failure; "42" gives 42.
        /// </summary>
        private static int parseInt(String data) {
            Int32 i;
            Int32.TryParse(data, out i);
            return i;
        }

        /// <summary>
        /// Pads a value in the three-column bet table by its length: "7" gets eight spaces (9
        /// characters in all) and "250" gets four (7 in all). Lengths outside 1 to 5 get no
        /// padding.
        /// </summary>
        private static string spacing(int length) {
            string div = string.Empty;
            switch (length) {
                case 1:
                    div = "        ";
                    break;
                case 2:
                    div = "      ";
                    break;

                case 3:
                    div = "    ";
                    break;

                case 4:
                    div = "  ";
                    break;

                case 5:
                    div = "";
                    break;
            }
            return div;
        }

        /// <summary>
        /// Chooses the gap between a roulette label and its points. Named outside groups are
        /// matched by exact text, and any other label by its length. For example, "Red" gets 32
        /// spaces (35 characters in all) and the five-character "2 Row" gets 29. An empty label, or
        /// one longer than 17 characters, gets no gap.
        /// </summary>
        private string groupBetSpacingRT(string data) {
            string div = string.Empty;
            switch (data) {
                case "Column":
                    div = new string(' ', 26);
                    break;

                case "Row":
                    div = new string(' ', 31);
                    break;

                case "1 - 18":
                    div = new string(' ', 29);
                    break;

                case "19 - 36":
                    div = new string(' ', 27);
                    break;

                case "Red":
                    div = new string(' ', 32);
                    break;

                case "Black":
                    div = new string(' ', 29);
                    break;

                case "Odd":
                    div = new string(' ', 31);
                    break;

                case "Even":
                    div = new string(' ', 30);
                    break;

                // Labels not matched above, such as number lists and dozen or row names, are
                // padded by length alone.
                default:
                    switch (data.Length) {
                        case 1:
                            div = new string(' ', 37);
                            break;

                        case 2:
                            div = new string(' ', 35);
                            break;

                        case 3:
                            div = new string(' ', 33);
                            break;

                        case 4:
                            div = new string(' ', 31);
                            break;

                        case 5:
                            div = new string(' ', 29);
                            break;

                        case 6:
                            div = new string(' ', 29);
                            break;

                        case 7:
                            div = new string(' ', 27);
                            break;

                        case 8:
                            div = new string(' ', 25);
                            break;

                        case 9:
                            div = new string(' ', 24);
                            break;

                        case 10:
                            div = new string(' ', 23);
                            break;

                        case 11:
                            div = new string(' ', 20);
                            break;

                        case 12:
                            div = new string(' ', 20);
                            break;

                        case 13:
                            div = new string(' ', 18);
                            break;

                        case 14:
                            div = new string(' ', 16);
                            break;

                        case 15:
                            div = new string(' ', 15);
                            break;

                        case 16:
                            div = new string(' ', 13);
                            break;

                        case 17:
                            div = new string(' ', 11);
                            break;
                    }
                    break;
            }

            return div;
        }

        /// <summary>
        /// Gap after a rank-then-suit card label in the two-column table. Q labels get nine spaces
        /// and the other listed codes get ten. Any code not listed, such as a seat name taken from
        /// a group button, gets no gap.
        /// </summary>
        private string groupSpacing(string cardCode) {
            string div = string.Empty;
            switch (cardCode) {
                case "JH":
                case "JS":
                case "JD":
                case "JC":
                    div = "     " + "     ";
                    break;
                case "AK":
                case "AQ":
                case "AJ":
                case "AH":
                case "AC":
                case "AS":
                case "AD":
                    div = "     " + "     ";
                    break;

                case "QH":
                case "QS":
                case "QD":
                case "QC":
                    div = "    " + "     ";
                    break;

                case "KH":
                case "KS":
                case "KD":
                case "KC":
                    div = "     " + "     ";
                    break;
            }
            return div;
        }


        /// <summary>
        /// Gap after a suit-first card label from JJ52ResultProcess. Ten-rank labels are one
        /// character longer, so "H10" takes ten spaces (13 in all) against eleven for "HA" or a
        /// digit rank such as "H7". J, Q and K labels get twelve.
        /// </summary>
        private string groupSpacing52(string cardCode) {
            string div = "           ";
            switch (cardCode) {
                case "HJ":
                case "SJ":
                case "DJ":
                case "CJ":
                    div = "            ";
                    break;

                case "HQ":
                case "SQ":
                case "DQ":
                case "CQ":
                case "HK":
                case "SK":
                case "DK":
                case "CK":
                    div = "            ";
                    break;

                case "HA":
                case "SA":
                case "DA":
                case "CA":
                    div = "           ";
                    break;

                case "H10":
                case "S10":
                case "D10":
                case "C10":
                    div = "          ";
                    break;

                default:
                    div = "           ";
                    break;
            }
            return div;
        }

        /// <summary>
        /// Gap after a points value in the two-column table, chosen by digit count: "5" is followed
        /// by fourteen spaces and "500" by ten. Counts 6, 7, 10 and anything above 11 are not
        /// listed and get no gap.
        /// </summary>
        private string groupBetSpacing(int length) {
            string div = string.Empty;
            switch (length) {
                case 1:
                    div = "              ";
                    break;
                case 2:
                    div = "            ";
                    break;
                case 3:
                    div = "          ";
                    break;

                case 4:
                    div = "        ";
                    break;

                case 5:
                    div = "         ";
                    break;

                case 11:
                    div = "             ";
                    break;
                case 8:
                    div = "                   ";
                    break;
                case 9:
                    div = "                 ";
                    break;
            }
            return div;
        }

        /// <summary>
        /// Lays group bets out two per row. Each pass prints entry i on the left and, when another
        /// entry remains, entry i+1 on the right, which the extra i++ then skips. With three bets,
        /// row one holds entries 0 and 1 and row two holds entry 2 beside blank cells. Only the
        /// GameJJ, SC1 and FC1 game types add rows; for any other type the result is empty.
        /// </summary>
        private string groupBetItems(List<GroupBets> groupBet) {
            string leftItemCell = string.Empty;
            string leftPointCell = string.Empty;
            string rightItemCell = string.Empty;
            string rightPointCell = string.Empty;
            string betValues = string.Empty;

            // Caps the table at 200 entries; later bets are left off the ticket.
            int size = groupBet.Count > 200 ? 200 : groupBet.Count;
            string leftItemLabel = string.Empty;
            string rightItemLabel = string.Empty;

            for (int i = 0; i < size; i++) {
                // The game type decides how seat codes become labels. GameJJ and SC1 decode
                // rank-then-suit codes and pad with groupSpacing, while FC1 decodes suit-first
                // codes and pads with groupSpacing52.
                switch (UIManager.Instance.gameType) {
                    case UIManager.GameType.GameJJ:
                        leftItemLabel = JJResultProcess(groupBet[i].seatNo);
                        leftItemCell = JJResultProcess(groupBet[i].seatNo) + groupSpacing(leftItemLabel);
                        leftPointCell = groupBet[i].chips + groupBetSpacing(groupBet[i].chips.ToString().Length);

                        // The right half of the row is the next entry; advancing i here keeps it
                        // from being printed again on the following row.
                        if (i + 1 < size) {
                            rightItemLabel = JJResultProcess(groupBet[i + 1].seatNo);
                            rightItemCell = JJResultProcess(groupBet[i + 1].seatNo) + groupSpacing(rightItemLabel);
                            rightPointCell = groupBet[i + 1].chips + groupBetSpacing(groupBet[i + 1].chips.ToString().Length);
                            i++;
                        }
                        else {
                            // A lone last entry gets ten-space blank cells on the right so the row
                            // still ends with the same pieces.
                            rightItemCell = "          ";
                            rightPointCell = "          ";
                        }
                        betValues += leftItemCell + leftPointCell + string.Empty + rightItemCell + rightPointCell + "\n";
                        break;

                    case UIManager.GameType.SC1:
                        leftItemLabel = JJ16ResultProcess(groupBet[i].seatNo);
                        leftItemCell = JJ16ResultProcess(groupBet[i].seatNo) + groupSpacing(leftItemLabel);
                        leftPointCell = groupBet[i].chips + groupBetSpacing(groupBet[i].chips.ToString().Length);

                        if (i + 1 < size) {
                            rightItemLabel = JJ16ResultProcess(groupBet[i + 1].seatNo);
                            rightItemCell = JJ16ResultProcess(groupBet[i + 1].seatNo) + groupSpacing(rightItemLabel);
                            rightPointCell = groupBet[i + 1].chips + groupBetSpacing(groupBet[i + 1].chips.ToString().Length);
                            i++;
                        }
                        else {
                            rightItemCell = "          ";
                            rightPointCell = "          ";
                        }
                        betValues += leftItemCell + leftPointCell + string.Empty + rightItemCell + rightPointCell + "\n";
                        break;
                    case UIManager.GameType.FC1:
                        leftItemLabel = JJ52ResultProcess(groupBet[i].seatNo);
                        leftItemCell = JJ52ResultProcess(groupBet[i].seatNo) + groupSpacing52(leftItemLabel);
                        leftPointCell = groupBet[i].chips + groupBetSpacing(groupBet[i].chips.ToString().Length);

                        if (i + 1 < size) {
                            rightItemLabel = JJ52ResultProcess(groupBet[i + 1].seatNo);
                            rightItemCell = JJ52ResultProcess(groupBet[i + 1].seatNo) + groupSpacing52(rightItemLabel);
                            rightPointCell = groupBet[i + 1].chips + groupBetSpacing(groupBet[i + 1].chips.ToString().Length);
                            i++;
                        }
                        else {
                            rightItemCell = "          ";
                            rightPointCell = "          ";
                        }
                        betValues += leftItemCell + leftPointCell + string.Empty + rightItemCell + rightPointCell + "\n";
                        break;
                }
            }
            return betValues;
        }

        /// <summary>
        /// Prints one bet per row: the label from RTResultProcess, the gap from groupBetSpacingRT,
        /// then the points with no trailing pad. Like the other tables, it is capped at 200
        /// entries.
        /// </summary>
        private string groupBetItemsRT(List<GroupBets> groupBet) {
            string itemCell = string.Empty;
            string pointCell = string.Empty;
            string betValues = string.Empty;
            int size = groupBet.Count > 200 ? 200 : groupBet.Count;
            string itemLabel = string.Empty;

            for (int i = 0; i < size; i++) {
                itemLabel = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID);
                itemCell = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID) + groupBetSpacingRT(itemLabel);
                pointCell = groupBet[i].chips.ToString();
                betValues += itemCell + pointCell + "\n";
            }            

            return betValues;
        }

        /// <summary>
        /// Lays bets out three per row, each seat and points value followed by spacing padding. The
        /// two inner checks each take the next entry and advance i. With four bets, the first row
        /// holds entries 0, 1 and 2, and the second holds entry 3 with blank middle and right
        /// cells. An empty list returns an empty string.
        /// </summary>
        private static string betItems(List<Bets> bets) {
            string leftItemCell = string.Empty;
            string leftPointCell = string.Empty;
            string middleItemCell = string.Empty;
            string middlePointCell = string.Empty;
            string rightItemCell = string.Empty;
            string rightPointCell = string.Empty;
            string betValues = string.Empty;
            int size = bets.Count > 200 ? 200 : bets.Count;

            for (int i = 0; i < size; i++) {
                // seatNo is printed as stored, without decoding, and must not be null because its
                // Length is read.
                leftItemCell = bets[i].seatNo + spacing(bets[i].seatNo.Length);
                leftPointCell = bets[i].chips + spacing(bets[i].chips.ToString().Length);
                if (i + 1 < size) {
                    middleItemCell = bets[i + 1].seatNo + spacing(bets[i + 1].seatNo.Length);
                    middlePointCell = bets[i + 1].chips + spacing(bets[i + 1].chips.ToString().Length);
                    i++;
                }
                else {
                    middleItemCell = "          ";
                    middlePointCell = "          ";
                }

                if (i + 1 < size) {
                    rightItemCell = bets[i + 1].seatNo + spacing(bets[i + 1].seatNo.Length);
                    rightPointCell = bets[i + 1].chips + spacing(bets[i + 1].chips.ToString().Length);
                    i++;
                }
                else {
                    rightItemCell = "          ";
                    rightPointCell = "          ";
                }
                betValues += leftItemCell + leftPointCell + string.Empty + middleItemCell + middlePointCell + string.Empty + rightItemCell + rightPointCell + "\n";
            }
            return betValues;
        }

        /// <summary>
        /// Decodes a two-character code digit by digit: rank from the first digit (0 J, 1 Q, 2 K)
        /// and suit from the second (0 H, 1 S, 2 D, 3 C), so "13" becomes "QC". A digit outside
        /// these leaves its half empty, so "31" gives just "S".
        /// </summary>
        private static string JJResultProcess(string data) {           
            string result = string.Empty;
            if (data.Length == 2) {
                string rank = string.Empty, suit = string.Empty;
                
                switch (data.Substring(0, 1)) {
                    case "0":
                        rank = "J";
                        break;
                    case "1":
                        rank = "Q";
                        break;
                    case "2":
                        rank = "K";
                        break;
                }
                switch (data.Substring(1, 1)) {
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
                result = rank + suit;
                
            }
            else {
                // Longer codes are comma-separated seat lists. Each list is compared position by
                // position against every GroupButtonJJ in the scene. The seat of the last button
                // whose ConnectButtons match every entry is used, and no match gives an empty
                // label.
                string[] seatNos = data.Split(',');
                string matchedSeat = string.Empty;
                GroupButtonJJ[] buttons = GameObject.FindObjectsOfType<GroupButtonJJ>();
                foreach (GroupButtonJJ button in buttons) {

                    if (button.ConnectButtons.Length == seatNos.Length) {
                        int count = 0;

                        for (int i = 0; i < button.ConnectButtons.Length; i++) {
                            if (button.ConnectButtons[i] == seatNos[i]) {
                                count++;
                            }
                        }

                        if (count == seatNos.Length) {
                            matchedSeat = button.seat;

                        }
                    }

                }

                result = matchedSeat;      
            }

            return result;
        }

        /// <summary>
        /// Uses the same two-digit decoding as JJResultProcess but with four ranks (0 A, 1 J, 2 Q,
        /// 3 K), so "01" becomes "AS". A code of any other length gives an empty label.
        /// </summary>
        private static string JJ16ResultProcess(string data) {            
            string result = string.Empty;
            if (data.Length == 2) {
                string rank = string.Empty, suit = string.Empty;
               
                switch (data.Substring(0, 1)) {
                    case "0":
                        rank = "A";
                        break;
                    case "1":
                        rank = "J";
                        break;
                    case "2":
                        rank = "Q";
                        break;
                    case "3":
                        rank = "K";
                        break;
                }
                switch (data.Substring(1, 1)) {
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
                result = rank + suit;
            }
            return result;
        }

        /// <summary>
        /// Reads a suit digit followed by a one- or two-digit rank index. Ranks "0" to "8" become A
        /// to 9, "9" becomes 10, and "10" to "12" become J, Q and K. For example, "311" gives "CQ"
        /// and "09" gives "H10". Digits with no mapping are kept as they are, and a code shorter
        /// than two characters makes Substring throw.
        /// </summary>
        private static string JJ52ResultProcess(string data) {
            string suit = data.Substring(0, 1);
            string rank = data.Substring(1, 1);
            // A three-character code carries a two-digit rank, so it replaces the one-digit rank
            // read above.
            if (data.Length == 3) {
                rank = data.Substring(1, 2);
            }
            switch (suit) {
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
            switch (rank) {
                case "0":
                    rank = "A";
                    break;
                case "1":
                    rank = "2";
                    break;
                case "2":
                    rank = "3";
                    break;
                case "3":
                    rank = "4";
                    break;
                case "4":
                    rank = "5";
                    break;
                case "5":
                    rank = "6";
                    break;
                case "6":
                    rank = "7";
                    break;
                case "7":
                    rank = "8";
                    break;
                case "8":
                    rank = "9";
                    break;
                case "9":
                    rank = "10";
                    break;
                case "10":
                    rank = "J";
                    break;
                case "11":
                    rank = "Q";
                    break;
                case "12":
                    rank = "K";
                    break;
            }
            return suit + rank;
        }

        /// <summary>
        /// Turns a roulette group bet into a printable label chosen by group name; an unknown group
        /// name gives an empty label.
        /// </summary>
        private static string RTResultProcess(string data, string groupName) {
            string result = string.Empty;
            
            switch (groupName) {
                case "R_GRP1":
                case "R_GRP2":
                case "R_GRP3":
                case "R_GRP4":
                case "R_GRP5":
                case "R_GRP6":
                // Number groups print their comma list with any "37" entry shown as "00", so
                // "0,37" becomes "0,00". The raw list and each entry are also written to the Unity
                // log.
                string[] bits = data.Split(',');
                
                Debug.Log(data);
                for (int i = 0; i < bits.Length; i++) {
                    Debug.Log("|" + bits[i] + "|");
                    if(bits[i] == "37")
                        bits[i] = "00";
                }                
                result = string.Join(",", bits);
                break;
                        
                // Finds the ButtonConnecter in the scene whose ConnectButtons, joined with commas,
                // equal the bet's list exactly. It takes that object's name and turns C1 to C3
                // into ordinal dozen labels. If several match, the last one found wins; if none
                // match, the label stays empty.
                case "R_GRPC12":
                    ButtonConnecter[] buttons = GameObject.FindObjectsOfType<ButtonConnecter>();
                    foreach (ButtonConnecter button in buttons) {
                        string joined = string.Join(",", button.ConnectButtons);
                        if (data.Length == joined.Length && data == joined) {
                            result = button.name;
                        }
                    }
                    switch (result) {
                        case "C1":
                            result = "1st 12";
                            break;
                        case "C2":
                            result = "2nd 12";
                            break;
                        case "C3":
                            result = "3rd 12";
                            break;
                    }
                    break;

                // Does the same scene lookup for row bets. Button names R1 and R3 are swapped
                // before naming, so a button named R1 prints as "3 Row" and R3 as "1 Row", while
                // R2 stays "2 Row".
                case "R_GRPR12":
                    buttons = GameObject.FindObjectsOfType<ButtonConnecter>();
                    foreach (ButtonConnecter button in buttons) {
                        string joined = string.Join(",", button.ConnectButtons);
                        if (data.Length == joined.Length && data == joined) {                            
                            result = button.name;
                        }
                    }
                    switch (result) {
                        case "R1":
                            result = "R3";
                            break;
                        case "R3":
                            result = "R1";
                            break;
                    }
                    switch (result) {                        
                        case "R1":
                            result = "1 Row";
                            break;
                        case "R2":
                            result = "2 Row";
                            break;
                        case "R3":
                            result = "3 Row";
                            break;
                    }
                    break;

                // These fixed labels match the exact-text cases in groupBetSpacingRT, which gives
                // them their own gaps.
                case "R_GRP1-18":
                    result = "1 - 18";
                    break;
                case "R_GRP19-36":
                    result = "19 - 36";
                    break;
                case "R_GRPR":
                    result = "Red";
                    break;
                case "R_GRPB":
                    result = "Black";
                    break;
                case "R_GRPO":
                    result = "Odd";
                    break;
                case "R_GRPE":
                    result = "Even";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Gives the display name printed on tickets for the current game type. AB1 and
        /// DOUBLE_CHANCE_P share a name, and any unlisted type prints an empty name.
        /// </summary>
        private static string GameName() {
            string name = string.Empty;
            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.JEETO:
                    name = "Triple Chance";
                    break;
                case UIManager.GameType.GameS2W2_P:
                case UIManager.GameType.GameS2W_P:
                    name = "Spin 2 Win";
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:
                    name = "Double Chance";
                    break;
                case UIManager.GameType.GameJJ:
                    name = "Chota Joker";
                    break;
                case UIManager.GameType.SC1:
                    name = "Bada Joker";
                    break;
                case UIManager.GameType.FC1:
                    name = "52 Joker";
                    break;
                case UIManager.GameType.RT1:
                    name = "Roulette";
                    break;
                case UIManager.GameType.AB1:
                    name = "Double Chance";
                    break;
                case UIManager.GameType.LC12_1:
                    name = "Dus ka Dum";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Inserts the game marker in the middle of the ticket number, splitting at half the length
        /// rounded down: "12345" under RT1 becomes "12" + "RT" + "345". An empty ID yields just the
        /// marker.
        /// </summary>
        private string ticketIDWithIdMark(string ticketID) {
            int mid = ticketID.Length / 2;
            string firstPart = ticketID.Substring(0, mid);
            string secondPart = ticketID.Substring(mid, ticketID.Length - mid);

            return firstPart + gameIDMarker() + secondPart;
        }

        /// <summary>
        /// Gives a short code for the current game type, used only inside the printed ticket
        /// number. DOUBLE_CHANCE_P and AB1 share one code, and unlisted types give an empty string.
        /// </summary>
        private static string gameIDMarker() {
            string name = string.Empty;

            switch (UIManager.Instance.gameType) {
                case UIManager.GameType.JEETO:
                    name = "TC";
                    break;
                case UIManager.GameType.GameS2W2_P:
                case UIManager.GameType.GameS2W_P:
                    name = "SW";
                    break;
                case UIManager.GameType.DOUBLE_CHANCE_P:
                    name = "DC";
                    break;
                case UIManager.GameType.GameJJ:
                    name = "JJ";
                    break;
                case UIManager.GameType.SC1:
                    name = "SC";
                    break;
                case UIManager.GameType.FC1:
                    name = "FC";
                    break;
                case UIManager.GameType.RT1:
                    name = "RT";
                    break;
                case UIManager.GameType.AB1:
                    name = "DC";
                    break;
                case UIManager.GameType.LC12_1:
                    name = "DKD";
                    break;
            }

            return name;
        }

        /// <summary>
        /// Reverses the three dash-separated date parts and keeps the time, so the sample above
        /// becomes "2018-06-12 18:23:35". The input needs a space and three date parts, or the
        /// array indexing throws.
        /// </summary>
        private string parseDateData(string d) {
            // 12-06-2018 18:23:35
            string[] data = d.Split(' ');
            string[] date = data[0].Split('-');
            return date[2] + "-" + date[1] + "-" + date[0] + " " + data[1];
        }
        /// <summary>
        /// Assembles the ticket text for one history record and prints it through CreateFile. Play
        /// (BETSAVED) and reprint tickets list every bet; cancel and claim tickets print only
        /// totals plus the current time. A print type not handled below still prints the two header
        /// lines with an empty body and footer. The date parsing runs outside any try block, so a
        /// malformed DrawTime or ticketTime throws before anything is printed.
        /// </summary>
        public void CreateData(GameHistory gameHistory, GameUtil.PrintType pType,int index = 0) {
            string header = string.Empty;
            string header1 = string.Empty;
            string data = string.Empty;
            string footer = string.Empty;
            // The agent name is read from the game controller singleton at print time, not from
            // the history record.
            Aptitude.GameController gameController = Aptitude.GameController.Instance;
            string drawTime = parseDateData(gameHistory.DrawTime);
            string ticketTime = parseDateData(gameHistory.ticketTime);
            int ticketID = gameHistory.ticketId;
            string gameID = gameHistory.gameId;
            string gameHead = string.Empty;
            string drawInfo = string.Empty;
            string winInfo = string.Empty;
            List<Bets> bets = new List<Bets>();
            List<GroupBets> groupBets = new List<GroupBets>();
            string luckyNumber = gameHistory.luckyNo;
            int playedChips = gameHistory.playedChips;
            int winChips = gameHistory.winChips;

            header = "            For Amusement Only\n";
            header1 = "★  PLAY WIN  ★\nKHELO INDIA KHELO\n";
            switch (pType) {
                case GameUtil.PrintType.BETSAVED:
                    gameHead = "Agent : " + gameController.userName + "\nGame ID : " + gameID + "\nGame  Name : " + GameName() + "\n";
                    // Single, double and triple bets are merged into one list in that order, which
                    // is the order the three-column table prints them.
                    for (int i = 0; i < gameHistory.BetS.Count; i++) {
                        bets.Add(gameHistory.BetS[i]);
                    }
                    for (int i = 0; i < gameHistory.BetD.Count; i++) {
                        bets.Add(gameHistory.BetD[i]);
                    }
                    for (int i = 0; i < gameHistory.BetT.Count; i++) {
                        bets.Add(gameHistory.BetT[i]);
                    }
                    for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
                        groupBets.Add(gameHistory.GroupBs[i]);
                    }
                    // The bet table follows the game type: three columns for most games, two for
                    // the card games and one for RT1. Each column header line is spaced to sit
                    // above its table's padding.
                    switch (UIManager.Instance.gameType) {
                        default:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem   point  Item   point  Item   point\n" + betItems(bets) + "\n";
                            break;

                        case UIManager.GameType.GameJJ:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem        point        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;

                        case UIManager.GameType.RT1:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem                            point\n" + groupBetItemsRT(groupBets) + "\n";
                            break;
                        case UIManager.GameType.FC1:
                        case UIManager.GameType.SC1:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem        point        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                    }
                    data = gameHead + drawInfo;
                    // The footer shows the ticket number with the game marker, while the barcode
                    // carries only the plain number.
                    footer = "          " + ticketIDWithIdMark(ticketID.ToString()) + "\n";
                    break;
                case GameUtil.PrintType.CANCEL:
                    gameHead = "      CANCEL TICKET\nGAME NAME : " + GameName() + "\nAgent : " + gameController.userName + "\nGame ID : " + gameID + "\nTicket ID: " + ticketID + "\n";
                    drawInfo = "DRAW TIME : " + drawTime + "\nTotal Point : " + playedChips + "\n";
                    // Cancel and claim times are taken when the ticket is built, in the current
                    // culture's short date and time pattern.
                    footer = "Cancel Time : \n" + DateTime.Now.ToString("g") + "\n";
                    data = gameHead + drawInfo;
                    break;
                case GameUtil.PrintType.ALL_CLAIM:
                case GameUtil.PrintType.AUTO_CLAIM:
                case GameUtil.PrintType.CLAIM:
                    gameHead = "      CLAIM TICKET\nAgent : " + gameController.userName + "\nGame ID : " + gameID + "\nGAME NAME : " + GameName() + "\n";
                    drawInfo = "TICKET ID: " + ticketID + "\nDraw Time : " + drawTime + "\nPlay Points : " + playedChips + "\nClaim Points : " + winChips + "\n";
                    footer = "Claim Time : \n" + DateTime.Now.ToString("g") + "\n";
                    data = gameHead + drawInfo;
                    break;
                case GameUtil.PrintType.REPRINT:
                    gameHead = "Agent : " + gameController.userName + "\nGame ID : " + gameID + "\nGame  Name : " + GameName() + "\n";
                    for (int i = 0; i < gameHistory.BetS.Count; i++) {
                        bets.Add(gameHistory.BetS[i]);
                    }
                    for (int i = 0; i < gameHistory.BetD.Count; i++) {
                        bets.Add(gameHistory.BetD[i]);
                    }
                    for (int i = 0; i < gameHistory.BetT.Count; i++) {
                        bets.Add(gameHistory.BetT[i]);
                    }
                    for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
                        groupBets.Add(gameHistory.GroupBs[i]);
                    }
                    switch (UIManager.Instance.gameType) {
                        default:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem   point   Item   point  Item   point\n" + betItems(bets) + "\n";
                            break;
                        case UIManager.GameType.GameJJ:
                        case UIManager.GameType.FC1:
                        case UIManager.GameType.SC1:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem        point        Item        point\n" + groupBetItems(groupBets) + "\n";
                            break;
                        case UIManager.GameType.RT1:
                            drawInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + playedChips + "\nItem                            point\n" + groupBetItemsRT(groupBets) + "\n";
                            break;
                    }

                    winInfo = string.Empty;
                    footer = "       " + ticketIDWithIdMark(ticketID.ToString()) + "\n";
                    data = gameHead + drawInfo + winInfo;
                    break;
            }
            // Splitting the number in half and rejoining it with nothing between gives back the
            // plain ticket number, so the barcode holds digits only.
            var mid = ticketID.ToString().Length / 2;
            var firstPart = ticketID.ToString().Substring(0, mid);
            var secondPart = ticketID.ToString().Substring(mid, ticketID.ToString().Length - mid);
            var barcodeData = firstPart + string.Empty + secondPart;

            CreateFile(header, header1, data, footer, barcodeData, index,pType);
        }

        /// <summary>
        /// Wraps the text's UTF-8 bytes in a memory stream positioned at its start; the reader
        /// built on it closes it.
        /// </summary>
        public Stream GenerateStreamFromString(string s) {
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// Prints free-form text with the report page handler and no barcode. The reader goes into
        /// the shared field because the handler can reach it no other way. It is closed after Print
        /// returns even if printing throws, and any exception is only logged.
        /// </summary>
        public void CreateReportData(string data) {

            try {
                streamDataReader = new StreamReader(GenerateStreamFromString(data));
                try {
                    PrintDocument pd = new PrintDocument();
                    pd.PrintPage += new PrintPageEventHandler(pd_PrintReportPage);
                    pd.Print();
                    pd.Dispose();

                } finally {
                    streamDataReader.Close();
                }
            } catch (Exception ex) {
                Debug.Log(ex.Message);
            }
        }


        /// <summary>
        /// Joins the ticket pieces, renders tickID as a Code 128 barcode and prints both; tickID is
        /// the barcode payload, not the printed footer. Every exception, including failures from
        /// the barcode library or the printer, is caught and written to the Unity log, so callers
        /// get no error signal.
        /// </summary>
        public void CreateFile(string header, string header2, string data, string footer, string tickID,int index,GameUtil.PrintType pType) {
            try {
                string sBill = string.Empty;

                // Stored before printing because pd_PrintPage reads it to decide whether to draw
                // the barcode.
                printType = pType;
                switch (printType) {
                    case GameUtil.PrintType.BETSAVED:
                    case GameUtil.PrintType.REPRINT:
                        // Play and reprint tickets get five blank lines before the footer.
                        // pd_PrintPage draws the barcode 70 units above the end of the text, so it
                        // falls in the space these lines open up.
                        sBill = header + header2 + data + "\n\n\n\n\n" + footer;
                        break;
                    default:
                        sBill = header + header2 + data + footer;
                        break;
                }              
                
                Debug.Log(sBill);

                streamDataReader = new StreamReader(GenerateStreamFromString(sBill));
                // Sets up Code 128 bars with no human-readable text, 1.8-pixel narrow bars 40
                // pixels tall, no margins, 96 dpi and no rotation.
                Linear barcode = new Linear();
                barcode.Type = BarcodeType.CODE128;
                barcode.Data = tickID;

                barcode.ShowText = false;
                barcode.N = 3;
                barcode.UOM = UnitOfMeasure.PIXEL;
                barcode.X = 1.8f;
                barcode.Y = 40;
                barcode.LeftMargin = 0f;
                barcode.RightMargin = 0f;
                barcode.TopMargin = 0f;
                barcode.BottomMargin = 0f;
                barcode.Resolution = 96;
                barcode.Rotate = Rotate.Rotate0;
                
                // The image bytes stay in memory; the StreamReader only holds them, as
                // pd_PrintPage reads its BaseStream directly.
                byte[] barcodeImage = barcode.drawBarcodeAsBytes();

                barcodeReader = new StreamReader(new MemoryStream(barcodeImage));

                // Print raises PrintPage for each page before it returns, so both readers must
                // stay open until the finally block.
                try {
                    PrintDocument pd = new PrintDocument();
                    pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                    pd.Print();
                    pd.Dispose();

                } finally {
                    streamDataReader.Close();
                    barcodeReader.Close();
                }
            } catch (Exception ex) {
                Debug.Log(ex.Message);
            }

        }



        /// <summary>
        /// Draws as many text lines as fit on one page from streamDataReader, with the same row and
        /// font scheme as pd_PrintPage but no barcode. It is called once per page, and lines the
        /// reader has not yet returned go on the next page.
        /// </summary>
        private void pd_PrintReportPage(object sender, PrintPageEventArgs ev) {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            // Text is placed 90 units left of and 100 units above the margin rectangle, so it
            // starts outside that rectangle's corner.
            float leftMargin = ev.MarginBounds.Left - 90;
            float topMargin = ev.MarginBounds.Top - 100;
            string line = null;


            printFont = new System.Drawing.Font("Arial", 8);

            // The page budget is the margin height divided by the 8-point line height, counted in
            // rows; rows skipped after the larger lines count against it too.
            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
            while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null)) {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                // Each line gets its own font; the one before is released.
                printFont.Dispose();

                if (count == 1) {
                    printFont = new System.Drawing.Font("Arial", 15, System.Drawing.FontStyle.Bold);
                    count++;
                }
                else if (count == 3) {
                    printFont = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Regular);
                    count++;
                }
                else {
                    printFont = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
                }

                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, new System.Drawing.StringFormat());
                printFont.Dispose();
                printFont = new System.Drawing.Font("Arial", 8);
                count++;
            }

            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            // If the loop stopped because the page was full, line still holds the last text drawn
            // and another page is requested. Only reaching the end of the reader leaves line null
            // and ends the job.
            if (line != null) {
                ev.HasMorePages = true;
            }
            else {
                ev.HasMorePages = false;
            }
        }

        /// <summary>
        /// Lays out ticket text exactly as pd_PrintReportPage does, then draws the barcode from
        /// barcodeReader for play and reprint tickets.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs ev) {


            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left - 90;
            float topMargin = ev.MarginBounds.Top - 100;
            string line = null;


            printFont = new System.Drawing.Font("Arial", 8);

            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
            while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null)) {
                yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                // Each line gets its own font; the one before is released.
                printFont.Dispose();

                if (count == 1) {
                    printFont = new System.Drawing.Font("Arial", 15, System.Drawing.FontStyle.Bold);
                    count++;
                }
                else if (count == 3) {
                    printFont = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Regular);
                    count++;
                }
                else {
                    printFont = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
                }

                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, new System.Drawing.StringFormat());
                printFont.Dispose();
                printFont = new System.Drawing.Font("Arial", 8);
                count++;
            }

            // yPos is the top of the next free row after the text, and the barcode is placed
            // relative to it.
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            if (line != null) {
                ev.HasMorePages = true;
            }
            else {
                ev.HasMorePages = false;
            }
            switch (printType) {
                case GameUtil.PrintType.BETSAVED:
                case GameUtil.PrintType.REPRINT:
                    // The image is decoded from the stream's current position and disposed after
                    // drawing. It is placed 10 units left of the page origin and 70 units above
                    // the first free row.
                    using (System.Drawing.Image barcode = System.Drawing.Image.FromStream(barcodeReader.BaseStream)) {
                        ev.Graphics.DrawImage(barcode, -10, yPos - 70);
                    }
                    break;                      
            }
        }








    }
}
