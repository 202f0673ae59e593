using System.Drawing;
using Xunit;

namespace Evvotra.Tests
{
	/// <summary>
	/// Each symbology painted from its standard bar and space widths and read back by Scan.
	/// </summary>
	public class BarcodeScanTests
	{
		[Theory]
		// Code 39 "ABC-123".
		[InlineData("ABC-123", 2, 10, "nwnnwnwnnnwnnnnwnnwnnnwnnwnnwnwnwnnwnnnnnwnnnnwnwnwnnwnnnnwnnnwwnnnnwnwnwwnnnnnnnwnnwnwnn")]
		// UPC-A, with the standard quiet zone and with one of less than five modules.
		[InlineData("036000291452", 3, 9, "11132111411111432113211321111111212231122221113212312122111")]
		[InlineData("036000291452", 2, 4, "11132111411111432113211321111111212231122221113212312122111")]
		// Code 128 with a right quiet zone of ten modules: set B check 95, set A data US (95),
		// check FNC3 (96), check FNC2 (97), set A check FNC4 (101), set B check FNC4 (100), check
		// FNC1 (102) in sets B and C, check CODE C (99), and SHIFT to set A for one character.
		[InlineData("Helloy", 2, 10, "2112142311131122142211142211141341112121411141132331112")]
		[InlineData("A\u001fB", 2, 10, "2114121113231141131311231231222331112")]
		[InlineData("Ab+", 2, 10, "2112141113231214212312121143112331112")]
		[InlineData("Abp", 2, 10, "2112141113231214211112424111132331112")]
		[InlineData("AB!9", 2, 10, "2114121113231311232221223211223111412331112")]
		[InlineData("Hello$", 2, 10, "2112142311131122142211142211141341111213221141312331112")]
		[InlineData("Ab-", 2, 10, "2112141113231214211221324111312331112")]
		[InlineData("123441", 2, 10, "2112321122321311232313114111312331112")]
		[InlineData("Hello5", 3, 10, "2112142311131122142211142211141341112132121131412331112")]
		[InlineData("a\u0001b", 2, 10, "2112141211244113111211241214212122222331112")]
		// Interleaved 2 of 5 "123456", Code 11 "123-45", Codabar A "12345" B, 2 of 5 "12345".
		[InlineData("123456", 2, 10, "nnnnwnnwnnnnwwwnwnnwnnnwwnnwwwnnnnwnn")]
		[InlineData("123-45", 2, 10, "nnwwnnwnnnwnnwnnwnwwnnnnnnwnnnnnwnwnwnwnnnnnwwn")]
		[InlineData("12345", 2, 10, "nnwwnwnnnnnnwwnnnnnwnnwnwwnnnnnnnnwnnwnnwnnnnwnnnwnwnnw")]
		[InlineData("12345", 3, 20, "wnwnnnwnnnnnnnwnnnwnnnnnwnwnwnnnnnnnnnnnwnnnwnwnnnwnnnnnwnnnw")]
		// Two barcodes, one above the other: the lower one is read first.
		[InlineData("036000291452\nXYZ", 2, 10, "nwnnwnwnnnnwnnwnnnwnwwnnwnnnnnnwwnwnnnnnnwnnwnwnn|11132111411111432113211321111111212231122221113212312122111")]
		public void ScanReadsWhatWasPainted(string expected, int module, int quiet, string widths)
		{
			Assert.Equal(expected, new BarcodeScan().Scan(Paint(module, quiet, widths.Split('|'))));
		}

		/// <summary>
		/// Paints each barcode in a band of its own, top to bottom, black on white. A barcode is
		/// given as its bar and space widths from the first bar: n is one module, w three, and a
		/// digit that many modules. quiet is the light margin in modules on both sides.
		/// </summary>
		private static Bitmap Paint(int module, int quiet, string[] codes)
		{
			int width = 0;
			foreach (string code in codes)
			{
				width = System.Math.Max(width, (Modules(code) + 2 * quiet) * module + 1);
			}
			Bitmap bmp = new Bitmap(width, 40 * codes.Length + 10);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(Color.White);
			for (int i = 0; i < codes.Length; i++)
			{
				int x = quiet * module;
				for (int j = 0; j < codes[i].Length; j++)
				{
					int w = Modules(codes[i][j].ToString()) * module;
					if (j % 2 == 0)
					{
						g.FillRectangle(Brushes.Black, x, 10 + 40 * i, w, 30);
					}
					x += w;
				}
			}
			g.Dispose();
			return bmp;
		}

		private static int Modules(string widths)
		{
			int modules = 0;
			foreach (char c in widths)
			{
				modules += (c == 'n') ? 1 : (c == 'w') ? 3 : c - '0';
			}
			return modules;
		}
	}
}
