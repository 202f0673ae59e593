/*
 * Decodes one-dimensional barcodes from a bitmap. Each pixel row, from bottom to top, becomes runs
 * of dark and light pixels, and groups of runs are matched against fixed symbol tables. For each
 * row Scan first classifies runs as narrow or wide and tries scanC39, scanI25, scanC11,
 * scanCodabar and scanCode25 in that order, then converts runs to module counts and tries scanUPC
 * and scanC128. The scanners walk their input in fixed-size windows and look each window up in
 * getC39, getI25, getUPC or getC128. Code 128 decoding depends on m_state and m_shift, which
 * scanC128 resets on entry and getC128 changes as start, switch and shift symbols are read, so
 * getC128 is called from within scanC128's loop. Each decoded region is painted white on a private
 * copy of the image so rows above it do not yield the same code again, and the strings found are
 * returned joined by newlines.
 */
namespace Evvotra
{
    using System;
    using System.Drawing;

    /// <summary>
    /// The fields are instance state written during Scan, so two Scan calls running at once on one
    /// instance would share them.
    /// </summary>
    public class BarcodeScan
    {
        /// <summary>
        /// Records which scanner succeeded most recently: scanC39 stores 1, scanUPC 2, scanC128 3,
        /// scanI25 4, scanC11 5, scanCodabar 6 and scanCode25 7. A scanner that fails leaves it
        /// unchanged.
        /// </summary>
        private int last_type;
        /// <summary>
        /// Current Code 128 set while scanC128 runs: 0 before a start symbol, then 1, 2 or 3.
        /// getC128 picks its lookup table from it: 3 reads two-digit numbers, 1 adds control codes
        /// and 2 adds the character range from 0x60 up. Start, switch and shift symbols change it.
        /// </summary>
        private int m_state;
        /// <summary>
        /// Set when the shift pattern is seen. It is cleared after the next character and at the
        /// start of every scanC128 call.
        /// </summary>
        private bool m_shift;

        /// <summary>
        /// Decodes one 10-flag window as two digits: the five even positions are bars for the first
        /// digit and the five odd positions are spaces for the second. For example "nwnnwnwnnw" has
        /// bars "nnwwn" and spaces "wnnnw", giving "01". Returns "" when either half matches no
        /// digit. k must hold at least ten characters or the indexing throws.
        /// </summary>
        private string getI25(string k)
        {
            string bars = "";
            string spaces = "";
            string pair = "";
            for (int i = 0; i < 5; i++)
            {
                bars = bars + k[i * 2];
                spaces = spaces + k[(i * 2) + 1];
            }
            if (bars == "nnwwn")
            {
                pair = "0";
            }
            if (bars == "wnnnw")
            {
                pair = "1";
            }
            if (bars == "nwnnw")
            {
                pair = "2";
            }
            if (bars == "wwnnn")
            {
                pair = "3";
            }
            if (bars == "nnwnw")
            {
                pair = "4";
            }
            if (bars == "wnwnn")
            {
                pair = "5";
            }
            if (bars == "nwwnn")
            {
                pair = "6";
            }
            if (bars == "nnnww")
            {
                pair = "7";
            }
            if (bars == "wnnwn")
            {
                pair = "8";
            }
            if (bars == "nwnwn")
            {
                pair = "9";
            }
            // A bar half that matches no digit ends the lookup without trying the spaces.
            if (pair == "")
            {
                return "";
            }
            if (spaces == "nnwwn")
            {
                pair = pair + "0";
            }
            if (spaces == "wnnnw")
            {
                pair = pair + "1";
            }
            if (spaces == "nwnnw")
            {
                pair = pair + "2";
            }
            if (spaces == "wwnnn")
            {
                pair = pair + "3";
            }
            if (spaces == "nnwnw")
            {
                pair = pair + "4";
            }
            if (spaces == "wnwnn")
            {
                pair = pair + "5";
            }
            if (spaces == "nwwnn")
            {
                pair = pair + "6";
            }
            if (spaces == "nnnww")
            {
                pair = pair + "7";
            }
            if (spaces == "wnnwn")
            {
                pair = pair + "8";
            }
            if (spaces == "nwnwn")
            {
                pair = pair + "9";
            }
            // Length 1 means the bars matched but the spaces did not, so the whole pair is
            // rejected.
            if (pair.Length == 1)
            {
                return "";
            }
            return pair;
        }

        /// <summary>
        /// Looks up one six-digit module pattern, using m_state to choose the table. Returns -1 for
        /// an unknown pattern, -2 for a start, switch or shift symbol that only changes state, and
        /// -3 for the stop pattern. Any other return is a code: the number itself in set 3, or a
        /// character code in sets 1 and 2. val is set only for symbols whose value cannot be
        /// derived from the return; it stays -1 otherwise and scanC128 derives the value.
        /// </summary>
        private int getC128(string k, ref int val)
        {
            // Reset first so that a plain data symbol reports -1 and scanC128 knows to compute its
            // value.
            val = -1;
            // The three start patterns select a set whatever the current state. Their symbol
            // values 103, 104 and 105 go out through val for the checksum.
            if (k == "211412")
            {
                val = 103;
                this.m_state = 1;
                return -2;
            }
            if (k == "211214")
            {
                val = 104;
                this.m_state = 2;
                return -2;
            }
            if (k == "211232")
            {
                val = 105;
                this.m_state = 3;
                return -2;
            }
            // A switch pattern changes the set only when the set differs. In its own set the same
            // pattern is a data symbol and falls through: "113141" is the number 99 in set 3,
            // "114131" returns 100 in set 2, and "311141" returns 0x65 in set 1.
            if ((k == "113141") && (this.m_state != 3))
            {
                val = 0x63;
                this.m_state = 3;
                return -2;
            }
            if ((k == "114131") && (this.m_state != 2))
            {
                val = 100;
                this.m_state = 2;
                return -2;
            }
            if ((k == "311141") && (this.m_state != 1))
            {
                val = 0x65;
                this.m_state = 1;
                return -2;
            }
            // This pattern returns 0x66 in every set and also sets val, so scanC128 takes 102 as
            // its value without deriving it.
            if (k == "411131")
            {
                val = 0x66;
                return 0x66;
            }
            // The stop pattern is seven widths. Only its first six are matched here, and scanC128
            // checks the last one.
            if (k == "233111")
            {
                return -3;
            }
            // In set 3 the return equals the symbol value, 0 to 99, and scanC128 writes it as two
            // digits. Every pattern in the shared table below also appears in this block, so in
            // state 3 none of them can match there.
            if (this.m_state == 3)
            {
                if (k == "212222")
                {
                    return 0;
                }
                if (k == "222122")
                {
                    return 1;
                }
                if (k == "222221")
                {
                    return 2;
                }
                if (k == "121223")
                {
                    return 3;
                }
                if (k == "121322")
                {
                    return 4;
                }
                if (k == "131222")
                {
                    return 5;
                }
                if (k == "122213")
                {
                    return 6;
                }
                if (k == "122312")
                {
                    return 7;
                }
                if (k == "132212")
                {
                    return 8;
                }
                if (k == "221213")
                {
                    return 9;
                }
                if (k == "221312")
                {
                    return 10;
                }
                if (k == "231212")
                {
                    return 11;
                }
                if (k == "112232")
                {
                    return 12;
                }
                if (k == "122132")
                {
                    return 13;
                }
                if (k == "122231")
                {
                    return 14;
                }
                if (k == "113222")
                {
                    return 15;
                }
                if (k == "123122")
                {
                    return 0x10;
                }
                if (k == "123221")
                {
                    return 0x11;
                }
                if (k == "223211")
                {
                    return 0x12;
                }
                if (k == "221132")
                {
                    return 0x13;
                }
                if (k == "221231")
                {
                    return 20;
                }
                if (k == "213212")
                {
                    return 0x15;
                }
                if (k == "223112")
                {
                    return 0x16;
                }
                if (k == "312131")
                {
                    return 0x17;
                }
                if (k == "311222")
                {
                    return 0x18;
                }
                if (k == "321122")
                {
                    return 0x19;
                }
                if (k == "321221")
                {
                    return 0x1a;
                }
                if (k == "312212")
                {
                    return 0x1b;
                }
                if (k == "322112")
                {
                    return 0x1c;
                }
                if (k == "322211")
                {
                    return 0x1d;
                }
                if (k == "212123")
                {
                    return 30;
                }
                if (k == "212321")
                {
                    return 0x1f;
                }
                if (k == "232121")
                {
                    return 0x20;
                }
                if (k == "111323")
                {
                    return 0x21;
                }
                if (k == "131123")
                {
                    return 0x22;
                }
                if (k == "131321")
                {
                    return 0x23;
                }
                if (k == "112313")
                {
                    return 0x24;
                }
                if (k == "132113")
                {
                    return 0x25;
                }
                if (k == "132311")
                {
                    return 0x26;
                }
                if (k == "211313")
                {
                    return 0x27;
                }
                if (k == "231113")
                {
                    return 40;
                }
                if (k == "231311")
                {
                    return 0x29;
                }
                if (k == "112133")
                {
                    return 0x2a;
                }
                if (k == "112331")
                {
                    return 0x2b;
                }
                if (k == "132131")
                {
                    return 0x2c;
                }
                if (k == "113123")
                {
                    return 0x2d;
                }
                if (k == "113321")
                {
                    return 0x2e;
                }
                if (k == "133121")
                {
                    return 0x2f;
                }
                if (k == "313121")
                {
                    return 0x30;
                }
                if (k == "211331")
                {
                    return 0x31;
                }
                if (k == "231131")
                {
                    return 50;
                }
                if (k == "213113")
                {
                    return 0x33;
                }
                if (k == "213311")
                {
                    return 0x34;
                }
                if (k == "213131")
                {
                    return 0x35;
                }
                if (k == "311123")
                {
                    return 0x36;
                }
                if (k == "311321")
                {
                    return 0x37;
                }
                if (k == "331121")
                {
                    return 0x38;
                }
                if (k == "312113")
                {
                    return 0x39;
                }
                if (k == "312311")
                {
                    return 0x3a;
                }
                if (k == "332111")
                {
                    return 0x3b;
                }
                if (k == "314111")
                {
                    return 60;
                }
                if (k == "221411")
                {
                    return 0x3d;
                }
                if (k == "431111")
                {
                    return 0x3e;
                }
                if (k == "111224")
                {
                    return 0x3f;
                }
                if (k == "111422")
                {
                    return 0x40;
                }
                if (k == "121124")
                {
                    return 0x41;
                }
                if (k == "121421")
                {
                    return 0x42;
                }
                if (k == "141122")
                {
                    return 0x43;
                }
                if (k == "141221")
                {
                    return 0x44;
                }
                if (k == "112214")
                {
                    return 0x45;
                }
                if (k == "112412")
                {
                    return 70;
                }
                if (k == "122114")
                {
                    return 0x47;
                }
                if (k == "122411")
                {
                    return 0x48;
                }
                if (k == "142112")
                {
                    return 0x49;
                }
                if (k == "142211")
                {
                    return 0x4a;
                }
                if (k == "241211")
                {
                    return 0x4b;
                }
                if (k == "221114")
                {
                    return 0x4c;
                }
                if (k == "413111")
                {
                    return 0x4d;
                }
                if (k == "241112")
                {
                    return 0x4e;
                }
                if (k == "134111")
                {
                    return 0x4f;
                }
                if (k == "111242")
                {
                    return 80;
                }
                if (k == "121142")
                {
                    return 0x51;
                }
                if (k == "121241")
                {
                    return 0x52;
                }
                if (k == "114212")
                {
                    return 0x53;
                }
                if (k == "124112")
                {
                    return 0x54;
                }
                if (k == "124211")
                {
                    return 0x55;
                }
                if (k == "411212")
                {
                    return 0x56;
                }
                if (k == "421112")
                {
                    return 0x57;
                }
                if (k == "421211")
                {
                    return 0x58;
                }
                if (k == "212141")
                {
                    return 0x59;
                }
                if (k == "214121")
                {
                    return 90;
                }
                if (k == "412121")
                {
                    return 0x5b;
                }
                if (k == "111143")
                {
                    return 0x5c;
                }
                if (k == "111341")
                {
                    return 0x5d;
                }
                if (k == "131141")
                {
                    return 0x5e;
                }
                if (k == "114113")
                {
                    return 0x5f;
                }
                if (k == "114311")
                {
                    return 0x60;
                }
                if (k == "411113")
                {
                    return 0x61;
                }
                if (k == "411311")
                {
                    return 0x62;
                }
                if (k == "113141")
                {
                    return 0x63;
                }
            }
            // Shared by sets 1 and 2, and also reached in state 0. Symbol values 0 to 63 are
            // returned as value plus 0x20, so "212222", value 0, returns 0x20 and scanC128 appends
            // a space character.
            if (k == "212222")
            {
                return 0x20;
            }
            if (k == "222122")
            {
                return 0x21;
            }
            if (k == "222221")
            {
                return 0x22;
            }
            if (k == "121223")
            {
                return 0x23;
            }
            if (k == "121322")
            {
                return 0x24;
            }
            if (k == "131222")
            {
                return 0x25;
            }
            if (k == "122213")
            {
                return 0x26;
            }
            if (k == "122312")
            {
                return 0x27;
            }
            if (k == "132212")
            {
                return 40;
            }
            if (k == "221213")
            {
                return 0x29;
            }
            if (k == "221312")
            {
                return 0x2a;
            }
            if (k == "231212")
            {
                return 0x2b;
            }
            if (k == "112232")
            {
                return 0x2c;
            }
            if (k == "122132")
            {
                return 0x2d;
            }
            if (k == "122231")
            {
                return 0x2e;
            }
            if (k == "113222")
            {
                return 0x2f;
            }
            if (k == "123122")
            {
                return 0x30;
            }
            if (k == "123221")
            {
                return 0x31;
            }
            if (k == "223211")
            {
                return 50;
            }
            if (k == "221132")
            {
                return 0x33;
            }
            if (k == "221231")
            {
                return 0x34;
            }
            if (k == "213212")
            {
                return 0x35;
            }
            if (k == "223112")
            {
                return 0x36;
            }
            if (k == "312131")
            {
                return 0x37;
            }
            if (k == "311222")
            {
                return 0x38;
            }
            if (k == "321122")
            {
                return 0x39;
            }
            if (k == "321221")
            {
                return 0x3a;
            }
            if (k == "312212")
            {
                return 0x3b;
            }
            if (k == "322112")
            {
                return 60;
            }
            if (k == "322211")
            {
                return 0x3d;
            }
            if (k == "212123")
            {
                return 0x3e;
            }
            if (k == "212321")
            {
                return 0x3f;
            }
            if (k == "232121")
            {
                return 0x40;
            }
            if (k == "111323")
            {
                return 0x41;
            }
            if (k == "131123")
            {
                return 0x42;
            }
            if (k == "131321")
            {
                return 0x43;
            }
            if (k == "112313")
            {
                return 0x44;
            }
            if (k == "132113")
            {
                return 0x45;
            }
            if (k == "132311")
            {
                return 70;
            }
            if (k == "211313")
            {
                return 0x47;
            }
            if (k == "231113")
            {
                return 0x48;
            }
            if (k == "231311")
            {
                return 0x49;
            }
            if (k == "112133")
            {
                return 0x4a;
            }
            if (k == "112331")
            {
                return 0x4b;
            }
            if (k == "132131")
            {
                return 0x4c;
            }
            if (k == "113123")
            {
                return 0x4d;
            }
            if (k == "113321")
            {
                return 0x4e;
            }
            if (k == "133121")
            {
                return 0x4f;
            }
            if (k == "313121")
            {
                return 80;
            }
            if (k == "211331")
            {
                return 0x51;
            }
            if (k == "231131")
            {
                return 0x52;
            }
            if (k == "213113")
            {
                return 0x53;
            }
            if (k == "213311")
            {
                return 0x54;
            }
            if (k == "213131")
            {
                return 0x55;
            }
            if (k == "311123")
            {
                return 0x56;
            }
            if (k == "311321")
            {
                return 0x57;
            }
            if (k == "331121")
            {
                return 0x58;
            }
            if (k == "312113")
            {
                return 0x59;
            }
            if (k == "312311")
            {
                return 90;
            }
            if (k == "332111")
            {
                return 0x5b;
            }
            if (k == "314111")
            {
                return 0x5c;
            }
            if (k == "221411")
            {
                return 0x5d;
            }
            if (k == "431111")
            {
                return 0x5e;
            }
            if (k == "111224")
            {
                return 0x5f;
            }
            // Set 2 only: values 64 to 95 are returned as value plus 0x20, from 0x60 for "111422"
            // up to 0x7f.
            if (this.m_state == 2)
            {
                if (k == "111422")
                {
                    return 0x60;
                }
                if (k == "121124")
                {
                    return 0x61;
                }
                if (k == "121421")
                {
                    return 0x62;
                }
                if (k == "141122")
                {
                    return 0x63;
                }
                if (k == "141221")
                {
                    return 100;
                }
                if (k == "112214")
                {
                    return 0x65;
                }
                if (k == "112412")
                {
                    return 0x66;
                }
                if (k == "122114")
                {
                    return 0x67;
                }
                if (k == "122411")
                {
                    return 0x68;
                }
                if (k == "142112")
                {
                    return 0x69;
                }
                if (k == "142211")
                {
                    return 0x6a;
                }
                if (k == "241211")
                {
                    return 0x6b;
                }
                if (k == "221114")
                {
                    return 0x6c;
                }
                if (k == "413111")
                {
                    return 0x6d;
                }
                if (k == "241112")
                {
                    return 110;
                }
                if (k == "134111")
                {
                    return 0x6f;
                }
                if (k == "111242")
                {
                    return 0x70;
                }
                if (k == "121142")
                {
                    return 0x71;
                }
                if (k == "121241")
                {
                    return 0x72;
                }
                if (k == "114212")
                {
                    return 0x73;
                }
                if (k == "124112")
                {
                    return 0x74;
                }
                if (k == "124211")
                {
                    return 0x75;
                }
                if (k == "411212")
                {
                    return 0x76;
                }
                if (k == "421112")
                {
                    return 0x77;
                }
                if (k == "421211")
                {
                    return 120;
                }
                if (k == "212141")
                {
                    return 0x79;
                }
                if (k == "214121")
                {
                    return 0x7a;
                }
                if (k == "412121")
                {
                    return 0x7b;
                }
                if (k == "111143")
                {
                    return 0x7c;
                }
                if (k == "111341")
                {
                    return 0x7d;
                }
                if (k == "131141")
                {
                    return 0x7e;
                }
                if (k == "114113")
                {
                    return 0x7f;
                }
                // In set 2 the set-2 switch pattern, skipped above, lands here as value 100. It is
                // passed through val as well as returned.
                if (k == "114131")
                {
                    val = 100;
                    return 100;
                }
            }
            // Set 1 only: the same patterns as the set 2 table stand for values 64 to 95 but
            // return value minus 0x40. So "111422" gives 0, and scanC128 adds 0x40 back to get 64.
            if (this.m_state == 1)
            {
                if (k == "111422")
                {
                    return 0;
                }
                if (k == "121124")
                {
                    return 1;
                }
                if (k == "121421")
                {
                    return 2;
                }
                if (k == "141122")
                {
                    return 3;
                }
                if (k == "141221")
                {
                    return 4;
                }
                if (k == "112214")
                {
                    return 5;
                }
                if (k == "112412")
                {
                    return 6;
                }
                if (k == "122114")
                {
                    return 7;
                }
                if (k == "122411")
                {
                    return 8;
                }
                if (k == "142112")
                {
                    return 9;
                }
                if (k == "142211")
                {
                    return 10;
                }
                if (k == "241211")
                {
                    return 11;
                }
                if (k == "221114")
                {
                    return 12;
                }
                if (k == "413111")
                {
                    return 13;
                }
                if (k == "241112")
                {
                    return 14;
                }
                if (k == "134111")
                {
                    return 15;
                }
                if (k == "111242")
                {
                    return 0x10;
                }
                if (k == "121142")
                {
                    return 0x11;
                }
                if (k == "121241")
                {
                    return 0x12;
                }
                if (k == "114212")
                {
                    return 0x13;
                }
                if (k == "124112")
                {
                    return 20;
                }
                if (k == "124211")
                {
                    return 0x15;
                }
                if (k == "411212")
                {
                    return 0x16;
                }
                if (k == "421112")
                {
                    return 0x17;
                }
                if (k == "421211")
                {
                    return 0x18;
                }
                if (k == "212141")
                {
                    return 0x19;
                }
                if (k == "214121")
                {
                    return 0x1a;
                }
                if (k == "412121")
                {
                    return 0x1b;
                }
                if (k == "111143")
                {
                    return 0x1c;
                }
                if (k == "111341")
                {
                    return 0x1d;
                }
                if (k == "131141")
                {
                    return 30;
                }
                if (k == "114113")
                {
                    return 0x1f;
                }
                // The set 1 switch pattern, skipped above while in set 1, is value 0x65 here.
                if (k == "311141")
                {
                    val = 0x65;
                    return 0x65;
                }
            }
            // These codes (0x60 to 0x61) are returned in any set. The shift pattern flips between
            // sets 1 and 2, because 3 - 1 = 2 and 3 - 2 = 1; scanC128 flips back after the next
            // character.
            if (k == "114311")
            {
                val = 0x60;
                return 0x60;
            }
            if (k == "411113")
            {
                val = 0x61;
                return 0x61;
            }
            // val 0x62 lets scanC128 count the shift symbol in the checksum although the return is
            // -2.
            if (k == "411311")
            {
                val = 0x62;
                this.m_shift = true;
                this.m_state = 3 - this.m_state;
                return -2;
            }
            // A single unknown pattern makes scanC128 reject the whole string.
            return -1;
        }

        /// <summary>
        /// Maps a 10-flag window (five bars and four spaces plus the gap after them) to a character
        /// code, or returns -1. "nwnnwnwnnn" gives 0x2a, the star that scanC39 needs at both ends.
        /// </summary>
        private int getC39(string k)
        {
            if (k == "nnnwwnwnnn")
            {
                return 0x30;
            }
            if (k == "wnwnnwnnnn")
            {
                return 0x43;
            }
            if (k == "wnnnwnnwnn")
            {
                return 0x4f;
            }
            if (k == "nwnnnnwnwn")
            {
                return 0x2d;
            }
            if (k == "wnnwnnnnwn")
            {
                return 0x31;
            }
            if (k == "nnnnwwnnwn")
            {
                return 0x44;
            }
            if (k == "nnwnwnnwnn")
            {
                return 80;
            }
            if (k == "nnwwnnnnwn")
            {
                return 50;
            }
            if (k == "wwnnnnwnnn")
            {
                return 0x2e;
            }
            if (k == "wnnnwwnnnn")
            {
                return 0x45;
            }
            if (k == "nnnnnnwwwn")
            {
                return 0x51;
            }
            if (k == "nwwnnnwnnn")
            {
                return 0x20;
            }
            if (k == "wnwwnnnnnn")
            {
                return 0x33;
            }
            if (k == "nnwnwwnnnn")
            {
                return 70;
            }
            if (k == "wnnnnnwwnn")
            {
                return 0x52;
            }
            if (k == "nwnnwnwnnn")
            {
                return 0x2a;
            }
            if (k == "nnnwwnnnwn")
            {
                return 0x34;
            }
            if (k == "nnnnnwwnwn")
            {
                return 0x47;
            }
            if (k == "nnwnnnwwnn")
            {
                return 0x53;
            }
            if (k == "nwnwnwnnnn")
            {
                return 0x24;
            }
            if (k == "wnnwwnnnnn")
            {
                return 0x35;
            }
            if (k == "wnnnnwwnnn")
            {
                return 0x48;
            }
            if (k == "nnnnwnwwnn")
            {
                return 0x54;
            }
            if (k == "nwnwnnnwnn")
            {
                return 0x2f;
            }
            if (k == "nnwwwnnnnn")
            {
                return 0x36;
            }
            if (k == "nnwnnwwnnn")
            {
                return 0x49;
            }
            if (k == "wwnnnnnnwn")
            {
                return 0x55;
            }
            if (k == "nwnnnwnwnn")
            {
                return 0x2b;
            }
            if (k == "nnnwnnwnwn")
            {
                return 0x37;
            }
            if (k == "nnnnwwwnnn")
            {
                return 0x4a;
            }
            if (k == "nwwnnnnnwn")
            {
                return 0x56;
            }
            if (k == "nnnwnwnwnn")
            {
                return 0x25;
            }
            if (k == "wnnwnnwnnn")
            {
                return 0x38;
            }
            if (k == "wnnnnnnwwn")
            {
                return 0x4b;
            }
            if (k == "wwwnnnnnnn")
            {
                return 0x57;
            }
            if (k == "nnwwnnwnnn")
            {
                return 0x39;
            }
            if (k == "nnwnnnnwwn")
            {
                return 0x4c;
            }
            if (k == "nwnnwnnnwn")
            {
                return 0x58;
            }
            if (k == "wnnnnwnnwn")
            {
                return 0x41;
            }
            if (k == "wnwnnnnwnn")
            {
                return 0x4d;
            }
            if (k == "wwnnwnnnnn")
            {
                return 0x59;
            }
            if (k == "nnwnnwnnwn")
            {
                return 0x42;
            }
            if (k == "nnnnwnnwwn")
            {
                return 0x4e;
            }
            if (k == "nwwnwnnnnn")
            {
                return 90;
            }
            return -1;
        }

        /// <summary>
        /// Maps four module widths to a digit character, or returns -1. The second ten patterns are
        /// the first ten reversed, so "3211" and "1123" both give 0x30. Both orientations therefore
        /// read as the same digit, and no parity is recorded.
        /// </summary>
        private int getUPC(string k)
        {
            if (k == "3211")
            {
                return 0x30;
            }
            if (k == "2221")
            {
                return 0x31;
            }
            if (k == "2122")
            {
                return 50;
            }
            if (k == "1411")
            {
                return 0x33;
            }
            if (k == "1132")
            {
                return 0x34;
            }
            if (k == "1231")
            {
                return 0x35;
            }
            if (k == "1114")
            {
                return 0x36;
            }
            if (k == "1312")
            {
                return 0x37;
            }
            if (k == "1213")
            {
                return 0x38;
            }
            if (k == "3112")
            {
                return 0x39;
            }
            // Reversed forms of the ten patterns above, in the same digit order.
            if (k == "1123")
            {
                return 0x30;
            }
            if (k == "1222")
            {
                return 0x31;
            }
            if (k == "2212")
            {
                return 50;
            }
            if (k == "1141")
            {
                return 0x33;
            }
            if (k == "2311")
            {
                return 0x34;
            }
            if (k == "1321")
            {
                return 0x35;
            }
            if (k == "4111")
            {
                return 0x36;
            }
            if (k == "2131")
            {
                return 0x37;
            }
            if (k == "3121")
            {
                return 0x38;
            }
            if (k == "2113")
            {
                return 0x39;
            }
            return -1;
        }

        /// <summary>
        /// Returns the codes found, each on its own line with outer whitespace trimmed, or "" when
        /// nothing decodes. A string equal to the one appended just before it is skipped.
        /// barcodeImage is only drawn from; all painting happens on a copy, which is disposed
        /// before returning. A successful third Code 128 reading returns at once with that single
        /// code.
        /// </summary>
        public string Scan(Bitmap barcodeImage)
        {
            string pattern;
            // Drawing into a new bitmap of the same size gives a private copy, so the white
            // patches painted below never reach barcodeImage.
            Bitmap image = new Bitmap(barcodeImage.Width, barcodeImage.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.DrawImage(barcodeImage, 0, 0);
            graphics.Dispose();
            // The rectangle is one pixel short in each direction, so rect.Right is the last column
            // index and rect.Bottom the last row index.
            Rectangle rect = new Rectangle(0, 0, image.Width - 1, image.Height - 1);
            int width = rect.Width;
            // Each run spans at least one pixel and at most width columns are measured, so
            // runCount never exceeds width and one spare slot remains. The group loops read runs
            // at the index just past the last run before their bound test. That slot lies inside
            // the array, and the bound test keeps it out of the group.
            int[] runs = new int[width + 1];
            // result collects decoded strings, each followed by "\n". last holds the string
            // appended most recently, so an identical one found next is skipped.
            string result = "";
            string last = "";
            // rect.Top is 0 and rect.Bottom is the last row, so every row is read, bottom first.
            // Painting the rows above a decode therefore only affects rows not yet read.
            for (int i = rect.Bottom; i >= rect.Top; i--)
            {
                // runCount and firstDarkX restart on each row. runs is reused, and only its first
                // runCount entries belong to this row.
                int runCount = 0;
                int firstDarkX = 0;
                pattern = "";
                for (int k = rect.Left; k < rect.Right; k++)
                {
                    int runLength = 0;
                    // Rounds brightness to 0 for dark and 1 for light, with 0.5 and above counting
                    // as light. For example brightness 0.3 gives (int)0.8, which is 0.
                    int shade = (int) (image.GetPixel(k, i).GetBrightness() + 0.5f);
                    // Runs start at the first dark pixel, so runs always alternate bar,
                    // space, bar and so on from index 0. firstDarkX holds that pixel's x.
                    if ((shade == 0) || (runCount != 0))
                    {
                        if (runCount == 0)
                        {
                            firstDarkX = k;
                        }
                        // Measures the run of equal pixels. The k + runLength test runs after
                        // GetPixel, so the column at rect.Right is read before the loop stops, and
                        // that column is inside the image.
                        while ((((shade == (int)(image.GetPixel(k + runLength, i).GetBrightness() + 0.5f))) && ((k + runLength) < rect.Right)))
                        {
                            runLength++;
                        }
                        // Stores the width and moves k to the run's last pixel, so the for loop's
                        // k++ lands on the first pixel of the next run. A run of 4 starting at k =
                        // 10 leaves k at 13, then 14.
                        runs[runCount++] = runLength;
                        k += runLength - 1;
                    }
                }
                // First pass handles the two-width symbologies (Code 39, I25, Code 11, Codabar, 2
                // of 5). groupX follows the x position of run m so a decoded region can be painted
                // out.
                bool decoded = false;
                int groupX = firstDarkX;
                // m steps over even indexes, which are bars because the runs begin with a dark
                // one.
                for (int m = 0; m < runCount; m += 2)
                {
                    decoded = false;
                    int firstRun = runs[m];
                    int groupLength = 0;
                    // narrowest starts at the row width so that Math.Min can only lower it.
                    int narrowest = width;
                    int groupWidth = 0;
                    int widest = 0;
                    // A group grows while each run lies strictly between firstRun / 5 and firstRun
                    // * 5 in integer arithmetic. With a first bar of 6 pixels the range is 2 to
                    // 29, so a one-pixel run ends the group, as does a wide margin after the
                    // symbol.
                    while ((((runs[m + groupLength] < (firstRun * 5)) && (runs[m + groupLength] > (firstRun / 5)))) && ((m + groupLength) < runCount))
                    {
                        groupWidth += runs[m + groupLength];
                        narrowest = Math.Min(narrowest, runs[m + groupLength]);
                        widest = Math.Max(widest, runs[m + groupLength]);
                        groupLength++;
                    }
                    // More than five runs are needed. Shorter groups fall through, and the scan
                    // moves on by one bar and one space.
                    if ((groupLength > 5) && (narrowest != 0))
                    {
                        pattern = "";
                        for (int n = m; n < (m + groupLength); n++)
                        {
                            // A run is narrow when it is at most half the widest run, rounded up.
                            // With widest 9 the limit is 5, so runs of 3 and 5 become "n" and 9
                            // becomes "w".
                            pattern = pattern + ((runs[n] <= ((widest + 1) / 2)) ? "n" : "w");
                        }
                        string found = "";
                        // Each scanner takes pattern by reference and may shorten it, so later
                        // scanners in this chain see what earlier ones left. The order of the
                        // calls therefore affects which codes decode. Results of one character are
                        // rejected.
                        if ((((((this.scanC39(ref pattern, ref found) != 0) || (this.scanI25(ref pattern, ref found) != 0)) || (this.scanC11(ref pattern, ref found) != 0)) || (this.scanCodabar(ref pattern, ref found) != 0)) || (this.scanCode25(ref pattern, ref found) != 0)) && (found.Length > 1))
                        {
                            // The erase climbs from row i while the pixel at the group's left edge
                            // keeps the same shade. It then fills the group's width from the first
                            // row that differs (or row -1 when the shade reaches the top) down to
                            // row i - 1. Rows above no longer show this symbol when they are
                            // scanned.
                            decoded = true;
                            int x = groupX;
                            int y = i;
                            int edgeShade = (int) (image.GetPixel(x, y).GetBrightness() + 0.5f);
                            while ((y >= rect.Top) && (((int)(image.GetPixel(x, y).GetBrightness() + 0.5f)) == edgeShade))
                            {
                                y--;
                            }
                            Graphics eraser = Graphics.FromImage(image);
                            eraser.FillRectangle(Brushes.White, new Rectangle(x, y, groupWidth, i - y));
                            eraser.Dispose();
                            // last is cleared at the end of a row only when that row's final
                            // second-pass group did not decode. Until then, a repeat of the same
                            // string is not added.
                            if (found != last)
                            {
                                last = found;
                                result = result + found;
                                result = result + "\n";
                            }
                        }
                    }
                    // Without a decode, the next candidate starts at the next bar, two runs on.
                    // After a decode, the whole group is skipped.
                    if (!decoded)
                    {
                        groupLength = 2;
                    }
                    // groupX advances by the same runs the loop index skips, which keeps it at the
                    // left pixel of run m.
                    for (int j = 0; j < groupLength; j++)
                    {
                        groupX += runs[m + j];
                    }
                    // The for loop adds 2, so the net step is groupLength runs.
                    m += groupLength - 2;
                }
                groupX = firstDarkX;
                // Second pass on the same row. Runs become module counts for the UPC and Code 128
                // tables, which need more than two widths.
                for (int groupStart = 0; groupStart < runCount; groupStart += 2)
                {
                    decoded = false;
                    int firstRun = runs[groupStart];
                    int groupLength = 0;
                    // module holds the narrowest bar (index 0) and narrowest space (index 1),
                    // taken as one module each. Both start at the row width so Math.Min can lower
                    // them.
                    int[] module = new int[] { width, width };
                    int groupWidth = 0;
                    // Unlike the first pass, a run of exactly firstRun / 5 is kept here. So
                    // one-pixel runs can join a group whose first bar is under 10 pixels.
                    while (((runs[groupStart + groupLength] < (firstRun * 5)) && (runs[groupStart + groupLength] >= (firstRun / 5)) && ((groupStart + groupLength) < runCount)))
                    {
                        groupWidth += runs[groupStart + groupLength];
                        // Index parity picks the slot: even indexes are bars and odd indexes are
                        // spaces.
                        module[(groupStart + groupLength) % 2] = Math.Min(module[(groupStart + groupLength) % 2], runs[groupStart + groupLength]);
                        groupLength++;
                    }
                    // Both module estimates must be non-zero because the runs are divided by them
                    // below.
                    if (((groupLength > 5) && (module[0] != 0) && (module[1] != 0)))
                    {
                        // Up to three attempts. Each tries a UPC reading with the module array,
                        // then a Code 128 reading scaled by the first bar and space, then a third
                        // Code 128 reading. Between attempts the widths shift by one pixel.
                        for (int attempt = 0; attempt < 3; attempt++)
                        {
                            int n;
                            // From the second attempt on, module holds the shifted Code 128
                            // estimates from the previous attempt instead of the narrowest widths.
                            pattern = "";
                            for (n = groupStart; n < (groupStart + groupLength); n++)
                            {
                                // Each run becomes a digit: the run plus 0.3 module, truncated,
                                // divided by the module. With a module of 2, runs of 3, 5 and 7
                                // give 1, 2 and 3. A quotient of 10 or more gives a character past
                                // '9', which no table matches.
                                pattern = pattern + ((char)(0x30 + (((int)(runs[n] + (0.3f * module[n % 2]))) / module[n % 2])));
                            }
                            // Widths are clamped toward the 1 to 4 range the tables use: 5 is read
                            // as 4 and 0 as 1. Larger digits are left unchanged.
                            pattern = pattern.Replace("5", "4");
                            pattern = pattern.Replace("0", "1");
                            string code = "";
                            // code is empty here because scanUPC appends to it. The success test
                            // also needs more than one digit.
                            if ((this.scanUPC(pattern, ref code) != 0) && (code.Length > 1))
                            {
                                decoded = true;
                                int x = groupX;
                                int y = i;
                                int edgeShade = (int) (image.GetPixel(x, y).GetBrightness() + 0.5f);
                                while ((y >= rect.Top) && (((int)(image.GetPixel(x, y).GetBrightness() + 0.5f)) == edgeShade))
                                {
                                    y--;
                                }
                                Graphics eraser = Graphics.FromImage(image);
                                eraser.FillRectangle(Brushes.White, new Rectangle(x, y, groupWidth, i - y));
                                eraser.Dispose();
                                if (code != last)
                                {
                                    last = code;
                                    result = result + code;
                                    result = result + "\n";
                                }
                            }
                            pattern = "";
                            // All three start patterns in getC128 begin "21", a two-module bar
                            // then a one-module space. So half the first bar and the whole first
                            // space serve as module widths.
                            module[0] = runs[groupStart] / 2;
                            module[1] = runs[groupStart + 1];
                            // A first bar of one pixel gives a module of 0, and the attempts stop
                            // instead of dividing by it.
                            if ((module[0] == 0) || (module[1] == 0))
                            {
                                break;
                            }
                            for (n = groupStart; n < (groupStart + groupLength); n++)
                            {
                                pattern = pattern + ((char)(0x30 + (((int)(runs[n] + (0.3f * module[n % 2]))) / module[n % 2])));
                            }
                            pattern = pattern.Replace("5", "4");
                            pattern = pattern.Replace("0", "1");
                            // A UPC success earlier in this attempt does not skip this reading, so
                            // both results can be appended for one group.
                            if ((this.scanC128(pattern, ref code) != 0) && (code.Length > 1))
                            {
                                decoded = true;
                                int x = groupX;
                                int y = i;
                                int edgeShade = (int) (image.GetPixel(x, y).GetBrightness() + 0.5f);
                                while ((y >= rect.Top) && (((int)(image.GetPixel(x, y).GetBrightness() + 0.5f)) == edgeShade))
                                {
                                    y--;
                                }
                                Graphics eraser = Graphics.FromImage(image);
                                eraser.FillRectangle(Brushes.White, new Rectangle(x, y, groupWidth, i - y));
                                eraser.Dispose();
                                if (code != last)
                                {
                                    last = code;
                                    result = result + code;
                                    result = result + "\n";
                                }
                            }
                            // Any success in this attempt, UPC or Code 128, ends the attempts
                            // before the third reading.
                            if (decoded)
                            {
                                break;
                            }
                            pattern = "";
                            for (n = groupStart; n < (groupStart + groupLength); n++)
                            {
                                // A third reading divides every run by half of the first bar,
                                // using floating point without the 0.3 offset. A success returns
                                // this code straight away, discarding anything collected in result.
                                pattern = pattern + ((char)(0x30 + ((int)(runs[n] / (runs[groupStart] / 2f)))));
                            }
                            pattern = pattern.Replace("5", "4");
                            pattern = pattern.Replace("0", "1");
                            if ((this.scanC128(pattern, ref code) != 0) && (code.Length > 1))
                            {
                                image.Dispose();
                                return code;
                            }
                            // Shifts one pixel from each bar to the following space, in the run
                            // widths and in the module estimate. This corrects for ink spread or a
                            // dark threshold before the next attempt. The run widths in runs
                            // are changed for good.
                            module[0]--;
                            module[1]++;
                            for (n = groupStart; n < (groupStart + groupLength); n += 2)
                            {
                                runs[n]--;
                                runs[n + 1]++;
                            }
                            // Once the bar module reaches 0 no further division is possible, so
                            // the attempts end.
                            if (module[0] == 0)
                            {
                                break;
                            }
                        }
                    }
                    if (!decoded)
                    {
                        groupLength = 2;
                    }
                    for (int j = 0; j < groupLength; j++)
                    {
                        groupX += runs[groupStart + j];
                    }
                    // Same stepping as in the first pass. groupX now sums runs that may have been
                    // shifted, and each shifted bar-and-space pair keeps its total width.
                    groupStart += groupLength - 2;
                }
                // decoded holds only the result of the row's last second-pass group. When it is
                // false, last is cleared and a later row may append the same string again.
                if (!decoded)
                {
                    last = "";
                }
            }
            image.Dispose();
            // Trim removes the "\n" after the last code.
            return result.Trim();
        }

        /// <summary>
        /// Reads an n/w string with a six-flag start "nnwwnn", six-flag characters for digits and
        /// '-', and a five-flag stop "nnwwn". It needs at least three characters and returns them
        /// all as read, with no character checked against another. It consumes s, and the later
        /// scanners in Scan see what is left.
        /// </summary>
        private int scanC11(ref string s, ref string ret)
        {
            string text = "";
            bool stopFound = false;
            // Input of five flags or fewer skips the start test. It is then emptied below and
            // fails the stop test.
            if (((s.Length > 5) && (s.Substring(0, 6) != "nnwwnn")))
            {
                return 0;
            }
            s = s.Substring(Math.Min(6, s.Length));
            // Characters are read while more than ten flags remain. No character pattern begins
            // "nnwwn", so the stop test cannot mistake a character for the stop.
            while (s.Length > 10)
            {
                int character = -1;
                if (s.Substring(0, 6) == "nnnnwn")
                {
                    character = 0x30;
                }
                if (s.Substring(0, 6) == "wnnnnn")
                {
                    character = 0x39;
                }
                if (s.Substring(0, 6) == "nnwnnn")
                {
                    character = 0x2d;
                }
                if (s.Substring(0, 6) == "wnnnwn")
                {
                    character = 0x31;
                }
                if (s.Substring(0, 6) == "nwnnwn")
                {
                    character = 50;
                }
                if (s.Substring(0, 6) == "wwnnnn")
                {
                    character = 0x33;
                }
                if (s.Substring(0, 6) == "nnwnwn")
                {
                    character = 0x34;
                }
                if (s.Substring(0, 6) == "wnwnnn")
                {
                    character = 0x35;
                }
                if (s.Substring(0, 6) == "nwwnnn")
                {
                    character = 0x36;
                }
                if (s.Substring(0, 6) == "nnnwwn")
                {
                    character = 0x37;
                }
                if (s.Substring(0, 6) == "wnnwnn")
                {
                    character = 0x38;
                }
                if (((s.Substring(0, 5) == "nnwwn")))
                {
                    stopFound = true;
                    break;
                }
                if (character == -1)
                {
                    break;
                }
                text = text + ((char) character);
                s = s.Substring(6);
            }
            // After the loop the stop must either have been seen, or be exactly what remains when
            // too few flags were left to loop again.
            if (!stopFound && (s != "nnwwn"))
            {
                return 0;
            }
            // Fewer than three characters count as a failure even when start and stop are present.
            if (text.Length < 3)
            {
                return 0;
            }
            ret = text;
            this.last_type = 5;
            return 1;
        }

        /// <summary>
        /// Decodes a string of module digits as Code 128: a start symbol, data symbols, a check
        /// symbol and the stop, at six digits per symbol plus one closing digit. It builds text
        /// from each symbol, keeps a weighted checksum and compares it with the check symbol. ret
        /// receives the text without the check symbol. ret is assigned before the checksum
        /// comparison, so it can change even when 0 is returned.
        /// </summary>
        private int scanC128(string s, ref string ret)
        {
            string text = "";
            int checkValue = 0;
            int checksum = 0;
            int position = 0;
            // The state is reset on every call so that the set from an earlier string does not
            // carry over. In state 0, getC128 still matches its shared table.
            this.m_state = 0;
            this.m_shift = false;
            int value = 0;
            int code = -1;
            int lengthBefore = 0;
            // A symbol is read only while at least seven digits remain, since the stop needs
            // seven.
            while (s.Length > 6)
            {
                code = this.getC128(s.Substring(0, 6), ref value);
                // An unknown pattern rejects the whole string at once.
                if (code == -1)
                {
                    return 0;
                }
                // The stop's first six digits match here. The seventh is tested after the loop.
                if (code == -3)
                {
                    s = s.Substring(6);
                    break;
                }
                // Derives the symbol value from the return code. In set 3 it is the number itself.
                // Set 1 control codes (0 to 0x1F) get 0x40 added. All others get 0x20 subtracted.
                // For example, 'A' (0x41) gives 33.
                if (value == -1)
                {
                    if (this.m_state == 3)
                    {
                        value = code;
                    }
                    else if ((this.m_state == 1) && (code <= 0x1f))
                    {
                        value = code + 0x40;
                    }
                    else
                    {
                        value = code - 0x20;
                    }
                }
                // Where the text stood before this symbol, so that the check symbol can be dropped.
                lengthBefore = text.Length;
                // Symbols that only change state add no text. In set 3 a number is written with
                // two digits, so 7 becomes "07" and 42 stays "42".
                if ((code != -2) && (this.m_state == 3))
                {
                    string digits = string.Format("{0:D}", code);
                    if (code < 10)
                    {
                        text = text + "0";
                    }
                    text = text + digits;
                }
                else if (code != -2)
                {
                    text = text + ((char) code);
                }
                // A shift applies to the one character after it.
                if (this.m_shift && (code != -2))
                {
                    this.m_shift = false;
                    this.m_state = 3 - this.m_state;
                }
                // checkValue ends up as the value of the last data symbol, which is the check
                // symbol.
                if ((value >= 0) && (value <= 0x66))
                {
                    checkValue = value;
                }
                s = s.Substring(6);
                // The start symbol's value is the base, and each later symbol adds its value times
                // its position: 1, 2, 3 and so on. The check symbol leaves only seven digits
                // behind it, which fails the s.Length > 11 test, so it is not added. For start 104
                // followed by values 33 and 34, the sum is 104 + 33 + 68 = 205, and 205 % 103 is
                // 102.
                if (position++ == 0)
                {
                    checksum = value;
                }
                else if (s.Length > 11)
                {
                    checksum += (position - 1) * value;
                }
            }
            // The stop must have been read, and the digit after it must be 2.
            if ((s.Substring(0, 1) != "2") || (code != -3))
            {
                return 0;
            }
            // This length still includes what the check symbol added. Scan also requires more than
            // one character in the returned text.
            if (text.Length < 2)
            {
                return 0;
            }
            // Drops what the check symbol added to the text.
            ret = text.Substring(0, lengthBefore);
            // In sets 1 and 2 the comparison is also retried with checkValue - 0x20. That covers
            // check symbols whose character code was stored as the value.
            if (checkValue != (checksum % 0x67))
            {
                if (this.m_state != 3)
                {
                    if ((checkValue - 0x20) != (checksum % 0x67))
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            // last_type is stored only after the checksum comparison passes.
            this.last_type = 3;
            return 1;
        }

        /// <summary>
        /// Decodes an n/w string whose first ten flags read as a star. Characters are ten flags
        /// each, and the result drops the first and last characters, which must both be stars. For
        /// example, decoded text "*AB*" gives "AB". s is consumed only when the leading star
        /// matches.
        /// </summary>
        private int scanC39(ref string s, ref string ret)
        {
            string text = "";
            if (((s.Length > 9) && (this.getC39(s.Substring(0, 10)) == 0x2a)))
            {
                // Decoding does not stop at the closing star. It goes on while patterns match, so
                // the decoded text must end on a star when they run out.
                while (s.Length > 8)
                {
                    // A final window of ten flags ending in "w" is the last character with a wide
                    // gap, the margin, after it. That gap is read as narrow instead. A final
                    // window of nine flags gets a narrow gap added.
                    if ((s.Length == 10) && s.EndsWith("w"))
                    {
                        s = s.Substring(0, 9);
                    }
                    if (s.Length == 9)
                    {
                        s = s + "n";
                    }
                    int character = this.getC39(s.Substring(0, 10));
                    if (character == -1)
                    {
                        break;
                    }
                    text = text + ((char) character);
                    s = s.Substring(10);
                }
                // At least three characters are required, so the two stars enclose at least one
                // character.
                if (!text.EndsWith("*") || (text.Length < 3))
                {
                    return 0;
                }
                ret = text.Substring(1, text.Length - 2);
                this.last_type = 1;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Decodes an n/w string with a six-flag start "wnwnnn", ten-flag digits and a five-flag
        /// stop "wnnnw". In every digit pattern the odd positions, the spaces, are narrow. So only
        /// the five bars carry the digit, two of them wide. Consumes s.
        /// </summary>
        private int scanCode25(ref string s, ref string ret)
        {
            string text = "";
            bool stopFound = false;
            // As in scanC11, input of five flags or fewer skips the start test and leaves s empty.
            if (((s.Length > 5) && (s.Substring(0, 6) != "wnwnnn")))
            {
                return 0;
            }
            s = s.Substring(Math.Min(6, s.Length));
            while (s.Length > 9)
            {
                int character = -1;
                if (s.Substring(0, 10) == "nnnnwnwnnn")
                {
                    character = 0x30;
                }
                if (s.Substring(0, 10) == "nnwnnnwnnn")
                {
                    character = 0x39;
                }
                if (s.Substring(0, 10) == "wnnnnnnnwn")
                {
                    character = 0x31;
                }
                if (s.Substring(0, 10) == "nnwnnnnnwn")
                {
                    character = 50;
                }
                if (s.Substring(0, 10) == "wnwnnnnnnn")
                {
                    character = 0x33;
                }
                if (s.Substring(0, 10) == "nnnnwnnnwn")
                {
                    character = 0x34;
                }
                if (s.Substring(0, 10) == "wnnnwnnnnn")
                {
                    character = 0x35;
                }
                if (s.Substring(0, 10) == "nnwnwnnnnn")
                {
                    character = 0x36;
                }
                if (s.Substring(0, 10) == "nnnnnnwnwn")
                {
                    character = 0x37;
                }
                if (s.Substring(0, 10) == "wnnnnnwnnn")
                {
                    character = 0x38;
                }
                // The stop is tested only when no digit matched. So "wnnnwnnnnn", which starts
                // like the stop, reads as the digit 0x35.
                if (((character == -1) && (s.Substring(0, 5) == "wnnnw")))
                {
                    stopFound = true;
                    break;
                }
                if (character == -1)
                {
                    break;
                }
                text = text + ((char) character);
                s = s.Substring(10);
            }
            // At least one digit is required.
            if (text.Length == 0)
            {
                return 0;
            }
            // A stop that is all that is left has no trailing flags and never reaches the loop's
            // test.
            if (stopFound || (s == "wnnnw"))
            {
                ret = text;
                this.last_type = 7;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Codabar on an n/w string. One of four eight-flag start patterns must lead. Characters
        /// use eight flags each, and any start/stop pattern ends the data. A stop with its trailing
        /// gap cut off is seven flags and gets a narrow gap added. Consumes s.
        /// </summary>
        private int scanCodabar(ref string s, ref string ret)
        {
            string text = "";
            bool stopFound = false;
            // The start test applies only when more than seven flags exist. Shorter input is cut
            // to empty below and fails for lack of text.
            if ((s.Length > 7) && (s.Substring(0, 8) != "nnwwnwnn") && (s.Substring(0, 8) != "nwnwnnwn") && (s.Substring(0, 8) != "nnnwnwwn") && (s.Substring(0, 8) != "nnnwwwnn"))
            {
                return 0;
            }
            s = s.Substring(Math.Min(8, s.Length));
            while (s.Length > 6)
            {
                int character = -1;
                // A stop whose trailing gap was cut off is seven flags. A narrow gap is added so
                // that the eight-flag windows below can be taken.
                if (s.Length == 7)
                {
                    s = s + "n";
                }
                if (s.Substring(0, 8) == "nnnnnwwn")
                {
                    character = 0x30;
                }
                if (s.Substring(0, 8) == "nnnnwwnn")
                {
                    character = 0x31;
                }
                if (s.Substring(0, 8) == "nnnwnnwn")
                {
                    character = 50;
                }
                if (s.Substring(0, 8) == "wwnnnnnn")
                {
                    character = 0x33;
                }
                if (s.Substring(0, 8) == "nnwnnwnn")
                {
                    character = 0x34;
                }
                if (s.Substring(0, 8) == "wnnnnwnn")
                {
                    character = 0x35;
                }
                if (s.Substring(0, 8) == "nwnnnnwn")
                {
                    character = 0x36;
                }
                if (s.Substring(0, 8) == "nwnnwnnn")
                {
                    character = 0x37;
                }
                if (s.Substring(0, 8) == "nwwnnnnn")
                {
                    character = 0x38;
                }
                if (s.Substring(0, 8) == "wnnwnnnn")
                {
                    character = 0x39;
                }
                if (s.Substring(0, 8) == "nnnwwnnn")
                {
                    character = 0x2d;
                }
                if (s.Substring(0, 8) == "nnwwnnnn")
                {
                    character = 0x24;
                }
                if (s.Substring(0, 8) == "wnnnwnwn")
                {
                    character = 0x3a;
                }
                if (s.Substring(0, 8) == "wnwnnnwn")
                {
                    character = 0x2f;
                }
                if (s.Substring(0, 8) == "wnwnwnnn")
                {
                    character = 0x2e;
                }
                if (s.Substring(0, 8) == "nnwnwnwn")
                {
                    character = 0x2b;
                }
                // The stop test follows the lookup and takes precedence over it. Besides the four
                // eight-flag start/stop patterns, their first seven flags are also accepted, so a
                // stop followed by a wide margin still ends the data.
                if (((((((s.Substring(0, 8) == "nnwwnwnn") || (s.Substring(0, 8) == "nwnwnnwn")) || ((s.Substring(0, 8) == "nnnwnwwn") || (s.Substring(0, 8) == "nnnwwwnn"))) || (s.Substring(0, 7) == "nnwwnwn")) || ((s.Substring(0, 7) == "nwnwnnw") || (s.Substring(0, 7) == "nnnwnww"))) || (s.Substring(0, 7) == "nnnwwwn")))
                {
                    stopFound = true;
                    break;
                }
                if (character == -1)
                {
                    break;
                }
                text = text + ((char) character);
                s = s.Substring(8);
            }
            if (text.Length == 0)
            {
                return 0;
            }
            // The start and stop characters are not added to ret.
            if (stopFound)
            {
                this.last_type = 6;
                ret = text;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Decodes an n/w string with start "nnnn", digit pairs in ten flags each, and a stop that
        /// must be exactly the final three flags "wnn". The result always has an even number of
        /// digits. s is consumed once the start matches.
        /// </summary>
        private int scanI25(ref string s, ref string ret)
        {
            string text = "";
            if ((s.Length < 4) || (s.Substring(0, 4) != "nnnn"))
            {
                return 0;
            }
            s = s.Substring(4);
            // With nine flags left, a narrow flag is added so that a ten-flag window can be taken.
            while (s.Length > 8)
            {
                if (s.Length == 9)
                {
                    s = s + "n";
                }
                string i25 = this.getI25(s.Substring(0, 10));
                if (i25 == "")
                {
                    break;
                }
                text = text + i25;
                s = s.Substring(10);
            }
            // Nothing may follow the stop: the leftover must be exactly "wnn".
            if (s != "wnn")
            {
                return 0;
            }
            if (text.Length == 0)
            {
                return 0;
            }
            ret = text;
            this.last_type = 4;
            return 1;
        }

        /// <summary>
        /// UPC-A/EAN-13 style layout on module digits. The order is guard "111", six digits, centre
        /// "11111", six digits, guard "111". Digits are appended to ret, which the caller must pass
        /// in empty. Parity patterns are not checked, so an EAN leading digit is not recovered.
        /// </summary>
        private int scanUPC(string s, ref string ret)
        {
            // s must hold at least three characters. Scan only calls this with groups of more than
            // five runs.
            if ((s.Substring(0, 3) != "111"))
            {
                return 0;
            }
            s = s.Substring(3);
            // Up to six digits are read while four or more characters remain. Running short leaves
            // too little for the centre guard, and the test below fails.
            for (int i = 0; (((s.Length > 3) && (i < 6))); i++)
            {
                int upc = this.getUPC(s.Substring(0, 4));
                if (upc == -1)
                {
                    return 0;
                }
                // ret is built in place, so on a later failure it keeps the digits read so far.
                ret = ret + ((char) upc);
                s = s.Substring(4);
            }
            if (((s.Length < 5) || (s.Substring(0, 5) != "11111")))
            {
                return 0;
            }
            s = s.Substring(5);
            for (int j = 0; (((s.Length > 3) && (j < 6))); j++)
            {
                int upc = this.getUPC(s.Substring(0, 4));
                if (upc == -1)
                {
                    return 0;
                }
                ret = ret + ((char) upc);
                s = s.Substring(4);
            }
            // Only the three closing guard digits are tested, and anything after them is ignored.
            // A full match spans 3 + 24 + 5 + 24 + 3 = 59 digits.
            if (((s.Length < 3) || (s.Substring(0, 3) != "111")))
            {
                return 0;
            }
            this.last_type = 2;
            return 1;
        }
    }
}
