namespace Evvotra
{
	/// <summary>
	/// The symbologies that BarcodeX and WebBarcodeX can draw.
	/// </summary>
	public enum bcType
	{
		Code39,
	};
}
