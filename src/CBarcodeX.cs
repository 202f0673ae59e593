using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Evvotra
{
	/// <summary>
	/// Draws a barcode for BarcodeX and WebBarcodeX. It is internal, so callers reach it only
	/// through the licensed controls.
	/// </summary>
	internal class CBarcodeX : IDisposable
	{
		public enum AlignEnum{
			AlignLeft,
			AlignCenter,
			AlignRight,
		};

		/// <summary>
		/// The Code 39 characters in the order of their check values, 0 to 42, followed by the
		/// start/stop character '*'.
		/// </summary>
		private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

		/// <summary>
		/// The nine elements of each character in Code39Chars, bar first: n is one module, w is
		/// three.
		/// </summary>
		private static readonly string[] Code39Patterns = {
			"nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw",
			"wnnwwnnnn", "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn",
			"wnnnnwnnw", "nnwnnwnnw", "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn",
			"nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn", "nnwnnwwnn", "nnnnwwwnn",
			"wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww", "wnnnwnnwn",
			"nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn",
			"wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn",
			"nwwnwnnnn", "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn",
			"nwnwnnnwn", "nwnnnwnwn", "nnnwnwnwn", "nwnnwnwnn",
		};

		/// <summary>
		/// Modules of light space left of the first bar and right of the last one.
		/// </summary>
		private const int QuietZone = 10;

		/// <summary>
		/// Height of the bars in pixels at the minimal size.
		/// </summary>
		private const int MinimalBarHeight = 30;

		private AlignEnum m_align;
		private Color m_backColor;
		private Color m_foreColor;
		private Font m_font;
		private Font m_ownFont;
		private bcType m_symbology;
		private bool m_showText;
		private string m_data;
		private int m_orientation;
		private string m_title;

		public CBarcodeX()
		{
			m_foreColor = Color.Black;
			m_backColor = Color.White;
			m_ownFont = new Font(FontFamily.GenericSansSerif, 8.25f);
			m_font = m_ownFont;
			m_symbology = bcType.Code39;
		}

		public AlignEnum Align
		{
			get{
				return m_align;
			}
			set{
				m_align = value;
			}
		}

		public Color BackColor
		{
			get{
				return m_backColor;
			}
			set{
				m_backColor = value;
			}
		}

		public Color ForeColor
		{
			get{
				return m_foreColor;
			}
			set{
				m_foreColor = value;
			}
		}

		public Font Font
		{
			get{
				return m_font;
			}
			set{
				m_font = value;
			}
		}

		public bcType Symbology
		{
			get{
				return m_symbology;
			}
			set{
				m_symbology = value;
			}
		}

		public bool ShowText
		{
			get{
				return m_showText;
			}
			set{
				m_showText = value;
			}
		}

		public string Data
		{
			get{
				return m_data;
			}
			set{
				m_data = value;
			}
		}

		/// <summary>
		/// The clockwise turn of the drawing in degrees: 0, 90, 180 or 270, or any of these plus or
		/// minus a multiple of 360.
		/// </summary>
		public int Orientation
		{
			get{
				return m_orientation;
			}
			set{
				m_orientation = value;
			}
		}

		public string Title
		{
			get{
				return m_title;
			}
			set{
				m_title = value;
			}
		}

		/// <summary>
		/// The Code 39 modulo-43 check character of the data's encodable characters.
		/// </summary>
		public string GetCheckDigit()
		{
			int sum = 0;
			foreach (char c in EncodableData())
			{
				sum += Code39Chars.IndexOf(c);
			}
			return Code39Chars[sum % 43].ToString();
		}

		public long GetMinimalWidth()
		{
			return IsTurned() ? UprightHeight() : Modules(Pattern());
		}

		public long GetMinimalHeight()
		{
			return IsTurned() ? Modules(Pattern()) : UprightHeight();
		}

		/// <summary>
		/// Fills r with BackColor and draws the title, the bars and the data text in it, turned by
		/// Orientation. The module is the largest whole number of pixels with which the bars and
		/// quiet zones fit across r.
		/// </summary>
		public void PaintAt(Graphics g, Rectangle r)
		{
			int angle = Angle();
			int width = IsTurned() ? r.Height : r.Width;
			int height = IsTurned() ? r.Width : r.Height;
			// WebBarcodeX hands on an empty colour when its own was never set.
			SolidBrush back = new SolidBrush(m_backColor.IsEmpty ? Color.White : m_backColor);
			SolidBrush fore = new SolidBrush(m_foreColor.IsEmpty ? Color.Black : m_foreColor);
			g.FillRectangle(back, r);
			GraphicsState state = g.Save();
			// Maps the upright drawing, width by height from (0, 0), onto r turned clockwise.
			if (angle == 90)
			{
				g.MultiplyTransform(new Matrix(0, 1, -1, 0, r.Right, r.Top));
			}
			else if (angle == 180)
			{
				g.MultiplyTransform(new Matrix(-1, 0, 0, -1, r.Right, r.Bottom));
			}
			else if (angle == 270)
			{
				g.MultiplyTransform(new Matrix(0, -1, 1, 0, r.Left, r.Bottom));
			}
			else
			{
				g.TranslateTransform(r.Left, r.Top);
			}
			string pattern = Pattern();
			int modules = Modules(pattern);
			int module = Math.Max(1, width / modules);
			int codeWidth = modules * module;
			int titleHeight = TitleHeight();
			int textHeight = TextHeight();
			int x = 0;
			if (m_align == AlignEnum.AlignCenter)
			{
				x = (width - codeWidth) / 2;
			}
			else if (m_align == AlignEnum.AlignRight)
			{
				x = width - codeWidth;
			}
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
			format.Alignment = StringAlignment.Center;
			if (titleHeight > 0)
			{
				g.DrawString(m_title, m_font, fore, new RectangleF(x, 0, codeWidth, titleHeight), format);
			}
			int barHeight = height - titleHeight - textHeight;
			int bx = x + QuietZone * module;
			for (int i = 0; i < pattern.Length; i++)
			{
				int element = ((pattern[i] == 'w') ? 3 : 1) * module;
				// Even elements are bars, odd ones the spaces between them.
				if ((i % 2 == 0) && (barHeight > 0))
				{
					g.FillRectangle(fore, bx, titleHeight, element, barHeight);
				}
				bx += element;
			}
			if (m_showText)
			{
				g.DrawString(m_data, m_font, fore, new RectangleF(x, height - textHeight, codeWidth, textHeight), format);
			}
			g.Restore(state);
			format.Dispose();
			fore.Dispose();
			back.Dispose();
		}

		/// <summary>
		/// A new Bitmap of the given size drawn by PaintAt; a size of 0 or less takes the minimal
		/// one. The last three parameters have no effect.
		/// </summary>
		public Bitmap Image(int Width, int Height, bool reserved1, int reserved2, bool reserved3)
		{
			if (Width <= 0)
			{
				Width = (int)GetMinimalWidth();
			}
			if (Height <= 0)
			{
				Height = (int)GetMinimalHeight();
			}
			Bitmap bmp = new Bitmap(Width, Height);
			Graphics g = Graphics.FromImage(bmp);
			PaintAt(g, new Rectangle(0, 0, Width, Height));
			g.Dispose();
			return bmp;
		}

		public void Dispose()
		{
			m_ownFont.Dispose();
		}

		/// <summary>
		/// Orientation brought into 0 to 359.
		/// </summary>
		private int Angle()
		{
			return ((m_orientation % 360) + 360) % 360;
		}

		private bool IsTurned()
		{
			return (Angle() == 90) || (Angle() == 270);
		}

		/// <summary>
		/// The data without the characters that Code 39 cannot encode. A null Data is empty.
		/// </summary>
		private string EncodableData()
		{
			string s = "";
			if (m_data != null)
			{
				foreach (char c in m_data)
				{
					if ((c != '*') && (Code39Chars.IndexOf(c) >= 0))
					{
						s = s + c;
					}
				}
			}
			return s;
		}

		/// <summary>
		/// The elements of the whole barcode, start and stop included, with a narrow gap between
		/// characters.
		/// </summary>
		private string Pattern()
		{
			string pattern = "";
			foreach (char c in "*" + EncodableData() + "*")
			{
				if (pattern != "")
				{
					pattern = pattern + "n";
				}
				pattern = pattern + Code39Patterns[Code39Chars.IndexOf(c)];
			}
			return pattern;
		}

		/// <summary>
		/// The modules across the pattern and both quiet zones.
		/// </summary>
		private static int Modules(string pattern)
		{
			int modules = 2 * QuietZone;
			foreach (char c in pattern)
			{
				modules += (c == 'w') ? 3 : 1;
			}
			return modules;
		}

		private int TitleHeight()
		{
			return ((m_title != null) && (m_title != "")) ? m_font.Height : 0;
		}

		private int TextHeight()
		{
			return m_showText ? m_font.Height : 0;
		}

		private int UprightHeight()
		{
			return TitleHeight() + MinimalBarHeight + TextHeight();
		}
	}
}
