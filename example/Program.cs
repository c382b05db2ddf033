/*
 * Command-line example that builds one barcode from its arguments. The type name and any
 * Property=Value pairs are applied through reflection, then the value is assigned and the encoded
 * value and size are printed. The symbol is saved as a PNG, or, for a name ending in .emf, drawn
 * as a metafile whose size is printed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using JalvoRia.VBReport7;

namespace JalvoRia.VBReport7.Example
{
	//使い方: TYPE VALUE OUTFILE [Property=Value ...]
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Example TYPE VALUE OUTFILE [Property=Value ...]");
				// Exit code 2 marks bad arguments, and 0 is returned once output is done.
				return 2;
			}
			BarCode barCode = new BarCode();
			// Value errors arrive through this event and are printed with the message held by the
			// sender.
			barCode.Error += (sender, e) => Console.WriteLine("Error: " + ((BarCode)sender).BarCodeErrorMessage);
			barCode.Type = (BarCodeType)Enum.Parse(typeof(BarCodeType), args[0]);
			for (int i = 3; i < args.Length; i++)
			{
				int nPos = args[i].IndexOf('=');
				// An argument without '=' gives a null property and is reported as unknown.
				PropertyInfo property = nPos < 0 ? null : typeof(BarCode).GetProperty(args[i].Substring(0, nPos));
				if (property == null)
				{
					Console.Error.WriteLine("unknown property: " + args[i]);
					return 2;
				}
				string strValue = args[i].Substring(nPos + 1);
				object value;
				// An enum is parsed by member name, a char takes the first character of the text,
				// and everything else goes through ChangeType with the invariant culture, so "0.5"
				// means one half in any locale.
				if (property.PropertyType.IsEnum)
					value = Enum.Parse(property.PropertyType, strValue);
				else if (property.PropertyType == typeof(char))
					value = strValue[0];
				else
					value = Convert.ChangeType(strValue, property.PropertyType, CultureInfo.InvariantCulture);
				property.SetValue(barCode, value, null);
			}
			// Value is set after every property, so the data is encoded with the requested
			// settings in place.
			barCode.Value = args[1];
			Console.WriteLine("NativeValue: " + barCode.NativeValue);
			// Both sizes are in the barcode's own Unit.
			Console.WriteLine("Size: {0} x {1} {2}", barCode.GetScaleWidth(barCode.Unit), barCode.GetScaleHeight(barCode.Unit), barCode.Unit);
			if (args[2].EndsWith(".emf", StringComparison.OrdinalIgnoreCase))
			{
				using (Metafile metafile = barCode.GetMetafile())
				{
					Console.WriteLine("Metafile: {0} x {1}", metafile.Width, metafile.Height);
				}
			}
			else
			{
				using (Bitmap bitmap = barCode.GetBitmap())
				{
					bitmap.Save(args[2], ImageFormat.Png);
				}
			}
			return 0;
		}
	}
}
