/*
 * Converts lengths between pixels, millimetres, points and inches by going through millimetres.
 * dpi matters only when one side is Pixel.
 */
using System;
using System.Drawing;

namespace JalvoRia.VBReport7
{
	//単位変換 (Pixel は dpi、Point は 1/72 インチ、Inch は 25.4mm)
	public class ConvertUnits
	{
		#region Methods
		public float ConvertUnit(Unit nFrom, Unit nTo, float fValue, float fDpi)
		{
			// Millimeter matches no case in either switch, so its value passes through unchanged.
			// For 96 px at 96 dpi: 96*25.4/96 = 25.4 mm, which becomes 72 points.
			float fMillimeter = fValue;
			switch (nFrom)
			{
				case Unit.Pixel:
					fMillimeter = fValue * 25.4F / fDpi;
					break;
				case Unit.Point:
					fMillimeter = fValue * 25.4F / 72F;
					break;
				case Unit.Inch:
					fMillimeter = fValue * 25.4F;
					break;
			}
			switch (nTo)
			{
				case Unit.Pixel:
					return fMillimeter * fDpi / 25.4F;
				case Unit.Point:
					return fMillimeter * 72F / 25.4F;
				case Unit.Inch:
					return fMillimeter / 25.4F;
			}
			return fMillimeter;
		}
		public float ConvertGraphicsUnit(GraphicsUnit nFrom, Unit nTo, float fValue, float fDpi)
		{
			// Point, Inch and Millimeter map directly. Every other GraphicsUnit, including
			// Display, Document and World, is treated as Pixel at the given dpi.
			Unit nUnit = Unit.Pixel;
			switch (nFrom)
			{
				case GraphicsUnit.Point:
					nUnit = Unit.Point;
					break;
				case GraphicsUnit.Inch:
					nUnit = Unit.Inch;
					break;
				case GraphicsUnit.Millimeter:
					nUnit = Unit.Millimeter;
					break;
			}
			return ConvertUnit(nUnit, nTo, fValue, fDpi);
		}
		//フォントの行間 / em 高さ
		public float ConvertFromFontSize(Font font)
		{
			// Both values are in font design units, so the ratio has no unit. A line spacing of
			// 2400 with an em height of 2000 gives 1.2, which multiplied by the em size gives the
			// line height.
			return (float)font.FontFamily.GetLineSpacing(font.Style) /
				font.FontFamily.GetEmHeight(font.Style);
		}
		#endregion
	}
}
