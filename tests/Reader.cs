/*
 * Draws the barcode's bitmap and decodes it with ZXing, limited to the expected format and trying
 * harder. The Result is null when nothing is found.
 */
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace JalvoRia.VBReport7.Tests
{
	//BarCode が描いたシンボルを ZXing.Net で読み取る
	internal static class Reader
	{
		public static Result Read(BarCode barCode, BarcodeFormat format)
		{
			using (Bitmap bitmap = barCode.GetBitmap())
			{
				BarcodeReader reader = new BarcodeReader();
				reader.Options = new DecodingOptions
				{
					TryHarder = true,
					PossibleFormats = new List<BarcodeFormat> { format }
				};
				return reader.Decode(bitmap);
			}
		}
	}
}
