/*
 * Renders a barcode as an HTML img tag. The properties only store values. Render copies them, with
 * the control's colours and size, into a CBarcodeX and draws a bitmap. It then saves the bitmap as
 * a file at design time, or keeps it in session state for the image URL's request.
 */
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
namespace Evvotra
{
    [
        DefaultProperty("Data") ,
        ToolboxData("<{0}:WebBarcodeX runat=server></{0}:WebBarcodeX>") ,
        LicenseProvider(typeof(EvvotraLicenseProvider))
    ]
    public class WebBarcodeX : System.Web.UI.WebControls.WebControl
    {
        System.ComponentModel.License m_lic;
        string m_data;
        int m_Orientation;
        bool m_ShowText;
        bcType m_Symbology;
        public WebBarcodeX()
        {
            m_ShowText = true;
            // LicenseManager.Validate throws when the check fails, so a failing license stops the
            // control from being constructed.
            m_lic = System.ComponentModel.LicenseManager.Validate(typeof(BarcodeX), this);
        }
        [Category("Appearance") , Bindable(true) , DefaultValue("")]
        public string Data
        {
            get
            {
                return m_data;
            }

            set
            {
                m_data = value;
            }
        }

        [Category("Appearance") , DefaultValue(true)]
        public bool ShowText
        {
            get
            {
                return m_ShowText;
            }

            set
            {
                m_ShowText = value;
            }
        }

        [DefaultValue(bcType.Code39)]
        public bcType Symbology
        {
            get
            {
                return m_Symbology;
            }

            set
            {
                m_Symbology = value;
            }
        }

        [DefaultValue(0)]
        public int Orientation
        {
            get
            {
                return m_Orientation;
            }

            set
            {
                // Integer division truncates toward zero, so 135 becomes 90, 359 becomes 270 and
                // -100 becomes -90.
                m_Orientation = value / 90 * 90;
            }
        }

        protected override void Render(HtmlTextWriter output)
        {
            int width;
            int height;
            CBarcodeX bcx;
            Bitmap bmp;
            // Unit.Value is a double, and the cast drops any fraction, so 150.7 becomes 150.
            width = (int)this.Width.Value;
            height = (int)this.Height.Value;
            bcx = new CBarcodeX();
            bcx.Data = m_data;
            bcx.Orientation = m_Orientation;
            bcx.Symbology = m_Symbology;
            bcx.ShowText = m_ShowText;
            bcx.BackColor = this.BackColor;
            bcx.ForeColor = this.ForeColor;
            bmp = bcx.Image(width, height, false, 0, false);
            // The generator is released once the bitmap exists; the bitmap stays in use below.
            bcx.Dispose();
            if (this.DesignMode)
            {
                // The file name built here must match the src written below.
                bmp.Save("/__tmp" + ClientID + ".gif");
                // At design time the saved file is all the img tag needs, so the bitmap is
                // released here.
                bmp.Dispose();
                output.Write("<img src=\"/__tmp" + ClientID + ".gif\">");
            }
            else
            {
                // The bitmap is not disposed here because the session entry keeps it. The ClientID
                // in both the key and the ctlid query value ties the image request to this entry.
                Page.Session["__bcx" + ClientID] = bmp;
                output.Write("<img src=\"bcx.aspx?");
                output.Write("ctlid=" + ClientID);
                output.Write("\" >");
            }
        }
    }
}
