using System.ComponentModel;
using System.Drawing;
using Xunit;

namespace Evvotra.Tests
{
	/// <summary>
	/// The drawing jobs, started behind the licence at CBarcodeX as both controls use it, and the
	/// licence itself.
	/// </summary>
	public class BarcodeXTests
	{
		[Fact]
		public void ImageReadsBackAtMinimalAndLargerSize()
		{
			using (CBarcodeX bcx = new CBarcodeX())
			{
				bcx.Data = "ABC-123";
				bcx.ShowText = true;
				// Nine characters with start and stop, 16 modules each with its gap, less the last
				// gap, and ten modules of quiet zone on each side.
				Assert.Equal(163, bcx.GetMinimalWidth());
				Bitmap minimal = bcx.Image(0, 0, false, 0, false);
				Assert.Equal(163, minimal.Width);
				Assert.Equal(bcx.GetMinimalHeight(), minimal.Height);
				Assert.Equal("ABC-123", new BarcodeScan().Scan(minimal));
				Bitmap large = bcx.Image(3 * minimal.Width, 3 * minimal.Height, false, 0, false);
				Assert.Equal("ABC-123", new BarcodeScan().Scan(large));
			}
		}

		[Fact]
		public void OrientationTurnsAndAlignMovesTheDrawing()
		{
			using (CBarcodeX bcx = new CBarcodeX())
			{
				bcx.Data = "ABC-123";
				bcx.Orientation = 90;
				Bitmap turned = bcx.Image(0, 0, false, 0, false);
				Assert.True(turned.Height > turned.Width);
				turned.RotateFlip(RotateFlipType.Rotate270FlipNone);
				Assert.Equal("ABC-123", new BarcodeScan().Scan(turned));

				bcx.Orientation = 0;
				int width = (int)bcx.GetMinimalWidth() * 5 / 2;
				int[] firstDark = new int[3];
				for (int align = 0; align < 3; align++)
				{
					bcx.Align = (CBarcodeX.AlignEnum)align;
					Bitmap bmp = bcx.Image(width, 40, false, 0, false);
					firstDark[align] = 0;
					while (bmp.GetPixel(firstDark[align], 20).GetBrightness() > 0.5f)
					{
						firstDark[align]++;
					}
				}
				// Two pixels a module: the bars start after 20 pixels of quiet zone, from the left
				// edge or from where the barcode starts on the right.
				Assert.Equal(20, firstDark[0]);
				Assert.True(firstDark[0] < firstDark[1]);
				Assert.True(firstDark[1] < firstDark[2]);
				Assert.Equal(width - 2 * bcx.GetMinimalWidth() + 20, firstDark[2]);
			}
		}

		[Fact]
		public void CheckDigitIsModulo43()
		{
			using (CBarcodeX bcx = new CBarcodeX())
			{
				// C 12 + O 24 + D 13 + E 14 + 3 + 9 = 75, and 75 % 43 = 32, which is W.
				bcx.Data = "CODE39";
				Assert.Equal("W", bcx.GetCheckDigit());
			}
		}

		[Fact]
		public void ControlsNeedALicence()
		{
			Assert.Throws<LicenseException>(() => new WebBarcodeX());
			Assert.Throws<LicenseException>(() => new BarcodeX());
		}
	}
}
