/*
 * A Windows Forms control that draws a barcode by passing its text and display settings to a
 * CBarcodeX renderer it owns. Most property setters store the value on the renderer and call
 * Invalidate, so the next OnPaint redraws with the new settings. The constructor validates a
 * license and sets the defaults: Code39, a white background and visible text. Dispose releases
 * that license.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evvotra
{
	[LicenseProvider(typeof(EvvotraLicenseProvider))]
	[ToolboxBitmap(typeof(Bitmap))]
	public class BarcodeX : System.Windows.Forms.Control
	{		

		/// <summary>
		/// Holds the license from LicenseManager.Validate in the constructor; Dispose disposes it
		/// and sets it to null.
		/// </summary>
		private System.ComponentModel.License m_lic;
		public enum AlignEnum{
			AlignLeft,
			AlignCenter,
			AlignRight,
		};

		public AlignEnum Align
		{
			get{
				// Both casts convert by underlying value, so this enum and the renderer's enum
				// must keep the same member order.
				return (AlignEnum)cbcx.Align;
			}
			set{
				cbcx.Align = (CBarcodeX.AlignEnum)value;
				Invalidate();
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		CBarcodeX cbcx;

		public BarcodeX()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetStyle(ControlStyles.ResizeRedraw,true);
			// Validate throws a LicenseException when no valid license is granted, so construction
			// stops before the renderer is created.
			m_lic = LicenseManager.Validate(typeof (BarcodeX), this);
			cbcx = new CBarcodeX();
			cbcx.BackColor = Color.White;
			cbcx.Symbology = bcType.Code39;
			cbcx.ShowText = true;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( m_lic != null )
				{
					m_lic.Dispose();
					m_lic = null;
				}
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Size = new System.Drawing.Size(184, 128);
		}
		#endregion

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Text is copied in again before every paint, so the renderer always draws the current
			// text.
			cbcx.Data = Text;
			cbcx.PaintAt(e.Graphics,ClientRectangle);
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged(e);
			cbcx.Data = Text;
			Invalidate();
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			Invalidate();
		}

		public override Font Font
		{
			get{
				return cbcx.Font;
			}
			set{
				cbcx.Font = value;
				Invalidate();
			}
		}

		public override Color ForeColor
		{
			get{
				return cbcx.ForeColor;
			}
			set{
				cbcx.ForeColor = value;
				Invalidate();
			}
		}
		
		public override Color BackColor
		{
			get
			{
				return cbcx.BackColor;
			}
			set
			{
				cbcx.BackColor = value;
				Invalidate();
			}
		}

		[DefaultValue(true)]
		public bool ShowText
		{
			get{
				return cbcx.ShowText;
			}
			set{
				cbcx.ShowText = value;
				Invalidate();
			}
		}


		/// <summary>
		/// Data is an alias for Text; setting Text also updates the renderer through OnTextChanged.
		/// </summary>
		public string Data
		{
			get{
				return Text;
			}
			set{
				Text = value;
				Invalidate();
			}
		}

		[DefaultValue(bcType.Code39)]
		public bcType Symbology
		{
			get{
				return cbcx.Symbology;
			}
			set{
				cbcx.Symbology = value;
				Invalidate();
			}
		}

		[DefaultValue(0)]
		public int Orientation
		{
			get{
				return cbcx.Orientation;
			}
			set{
				// Integer division truncates toward zero, so the value snaps to a multiple of 90:
				// 135 becomes 90, 89 becomes 0, and -100 becomes -90.
				cbcx.Orientation = value/90*90;
				Invalidate();
			}
		}
		
		public string Title
		{
			get{
				return cbcx.Title;
			}
			set{
				cbcx.Title = value;
			}
		}
		
		public long GetMinimalWidth()
		{
			return cbcx.GetMinimalWidth();
		}

		public long GetMinimalHeight()
		{
			return cbcx.GetMinimalHeight();
		}

		public string GetCheckDigit()
		{
			return cbcx.GetCheckDigit();
		}

		/// <summary>
		/// Renders at the requested pixel size, independent of the control's own size.
		/// </summary>
		public Image Image(int Width, int Height)
		{
			return cbcx.Image(Width,Height,false,0,false);
		}

		/// <summary>
		/// The Graphics wraps the caller's device context and draws from the origin; disposing the
		/// Graphics leaves the caller owning the context.
		/// </summary>
		public void DrawAt(int HDC,int Width, int Height)
		{
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc((System.IntPtr)HDC);
			cbcx.PaintAt(graphics,new System.Drawing.Rectangle(0,0,Width,Height));
			graphics.Dispose();
		}
	}
}
