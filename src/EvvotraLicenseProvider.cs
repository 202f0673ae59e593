using System.ComponentModel;

namespace Evvotra
{
	/// <summary>
	/// Grants a licence for BarcodeX and WebBarcodeX only when the licence file
	/// Evvotra.BarcodeX.lic, holding its key, stands beside the assembly.
	/// </summary>
	public class EvvotraLicenseProvider : LicFileLicenseProvider
	{
	}
}
