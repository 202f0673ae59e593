using System;
using System.Drawing;
using Evvotra;

namespace ScanFiles
{
	/// <summary>
	/// Prints the barcodes that BarcodeScan finds in each picture named on the command line.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			BarcodeScan scan = new BarcodeScan();
			foreach (string name in args)
			{
				using (Bitmap picture = new Bitmap(name))
				{
					string found = scan.Scan(picture);
					if (found != "")
					{
						Console.WriteLine(found);
					}
				}
			}
		}
	}
}
