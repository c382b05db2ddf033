/*
 * xUnit checks of one-dimensional symbols and the customer barcode. Values are encoded with given
 * check-character and bearer settings. They are then verified by decoding with ZXing, by comparing
 * NativeValue, or by sampling bitmap pixels directly.
 */
using System.Drawing;
using System.Text;
using Xunit;
using ZXing;

namespace JalvoRia.VBReport7.Tests
{
	public class LinearTests
	{
		//チェックデジットは手計算 (モジュラス10 ウェイト3・1、モジュラス43)
		[Theory]
		[InlineData(BarCodeType.ITF14, "1456995111617", BarcodeFormat.ITF, "14569951116176", true, true)]
		[InlineData(BarCodeType.ITF6, "12345", BarcodeFormat.ITF, "123457", true, false)]
		[InlineData(BarCodeType.ITF16, "123456789012345", BarcodeFormat.ITF, "1234567890123452", true, true)]
		[InlineData(BarCodeType.ITF, "1234", BarcodeFormat.ITF, "012348", true, true)]
		[InlineData(BarCodeType.ITF, "12345678", BarcodeFormat.ITF, "12345678", false, false)]
		[InlineData(BarCodeType.Codabar, "314-15926", BarcodeFormat.CODABAR, "314-159267", true, true)]
		[InlineData(BarCodeType.Code39, "CODE-39", BarcodeFormat.CODE_39, "CODE-39P", true, true)]
		[InlineData(BarCodeType.Code39, "CODE-39", BarcodeFormat.CODE_39, "CODE-39", false, true)]
		[InlineData(BarCodeType.EAN128CONVENI, "9191234512345678901234567890123456789012345", BarcodeFormat.CODE_128,
			"91912345123456789012345678901234567890123450", true, true)]
		public void IsReadBack(BarCodeType nType, string strValue, BarcodeFormat format, string strText, bool bCheckCharMode, bool bBearer)
		{
			BarCode barCode = new BarCode();
			barCode.Type = nType;
			barCode.CheckCharMode = bCheckCharMode;
			barCode.Bearer = bBearer;
			barCode.Value = strValue;
			// The expected text includes the check character wherever bCheckCharMode appends one,
			// as the two Code39 rows show.
			Assert.Equal(strText, Reader.Read(barCode, format).Text);
		}

		//読み取ったコード値 (手計算): スタート 103-105 (A, B, C), 99-101 切り替え, 102 FNC1, チェック, ストップ 106
		[Theory]
		[InlineData(BarCodeType.Code128, CodeSet.CodeSetAuto, "Abc123456", "104 33 66 67 99 12 34 56 80 106")]
		[InlineData(BarCodeType.Code128, CodeSet.CodeSetAuto, "AB\r", "103 33 34 77 23 106")]
		[InlineData(BarCodeType.Code128, CodeSet.CodeSetA, "AB\r12", "103 33 34 77 17 18 78 106")]
		[InlineData(BarCodeType.Code128, CodeSet.CodeSetB, "ab1234", "104 65 66 17 18 19 20 21 106")]
		[InlineData(BarCodeType.Code128, CodeSet.CodeSetC, "123456", "105 12 34 56 44 106")]
		[InlineData(BarCodeType.EAN128, CodeSet.CodeSetAuto, "(01)04912345123459(10)ABC123",
			"105 102 1 4 91 23 45 12 34 59 102 10 100 33 34 35 17 18 19 48 106")]
		public void Code128CodeSets(BarCodeType nType, CodeSet nCodeSet, string strValue, string strCodes)
		{
			BarCode barCode = new BarCode();
			barCode.Type = nType;
			barCode.CodeSet = nCodeSet;
			barCode.Value = strValue;
			Result result = Reader.Read(barCode, BarcodeFormat.CODE_128);
			// The reader's text carries no parentheses, so they are dropped from the expectation.
			Assert.Equal(strValue.Replace("(", "").Replace(")", ""), result.Text);
			// RawBytes holds the code values, including start, check and stop. For Abc123456 the
			// check is (104 + 33·1 + 66·2 + 67·3 + 99·4 + 12·5 + 34·6 + 56·7) mod 103 = 1522 mod
			// 103 = 80.
			Assert.Equal(strCodes, string.Join(" ", result.RawBytes));
		}

		/// <summary>
		/// Each value holds a character the forced set cannot encode, or, for "123", an odd digit
		/// count that set C cannot pair.
		/// </summary>
		[Theory]
		[InlineData(CodeSet.CodeSetA, "abc")]
		[InlineData(CodeSet.CodeSetB, "AB\r")]
		[InlineData(CodeSet.CodeSetC, "12A4")]
		[InlineData(CodeSet.CodeSetC, "123")]
		public void Code128ForcedCodeSetLacksCharacter(CodeSet nCodeSet, string strValue)
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.Code128;
			barCode.CodeSet = nCodeSet;
			barCode.Value = strValue;
			Assert.Equal(BarCodeErrorNo.Value, barCode.BarCodeErrorNo);
			// When a value error occurs nothing is encoded, so NativeValue is empty.
			Assert.Equal("", barCode.NativeValue);
		}

		//ミリ単位の太らせ: エレメント 0.5291667mm は 96dpi で 2 ピクセル
		[Fact]
		public void BlackRatioInMillimetresIsReadBack()
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.Code128;
			barCode.Unit = Unit.Millimeter;
			barCode.Element = 0.5291667F;
			// A black ratio of 150 widens the bars in millimetre units, yet the symbol must still
			// decode.
			barCode.BlackRatio = 150;
			barCode.Value = "VBREPORT7-BLACKRATIO-0123456789";
			Assert.Equal("VBREPORT7-BLACKRATIO-0123456789", Reader.Read(barCode, BarcodeFormat.CODE_128).Text);
		}

		//"ABC" は 68 モジュール (スタート・3 文字・チェック 各 11、ストップ 13): 補正 1 ピクセルずつで 68 ピクセル広がる
		[Fact]
		public void BarRevisionInMillimetresIsInPixels()
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.Code128;
			barCode.Unit = Unit.Millimeter;
			barCode.Value = "ABC";
			// This is the width before the revisions, measured in pixels although Unit is
			// millimetres.
			float fWidth = barCode.GetScaleWidth(Unit.Pixel);
			barCode.BlackBarRevisionValue = 1;
			barCode.WhiteBarRevisionValue = 1;
			Assert.Equal(fWidth + 68F, barCode.GetScaleWidth(Unit.Pixel), 2);
		}

		//90 度回転を戻した画像で、文字の左端がバーの下の同じ位置にある
		[Fact]
		public void ConveniTextIsCentredWhenRotated()
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.EAN128CONVENI;
			barCode.Value = "9112345678901234567890123456789012345678901";
			using (Bitmap bitmap = barCode.GetBitmap())
			{
				barCode.Rotate = Rotate.Rotate90;
				using (Bitmap rotated = barCode.GetBitmap())
				{
					// Turning the 90-degree image back by 270 degrees lets it be compared column
					// for column with the unrotated one, with one pixel of difference allowed.
					rotated.RotateFlip(RotateFlipType.Rotate270FlipNone);
					Assert.Equal(bitmap.Size, rotated.Size);
					Assert.InRange(TextLeft(rotated) - TextLeft(bitmap), -1, 1);
				}
			}
		}

		/// <summary>
		/// Scans columns left to right and returns the first one that has a dark pixel (red below
		/// 128) in the bottom quarter of the image. It returns -1 when no column has one.
		/// </summary>
		private static int TextLeft(Bitmap bitmap)
		{
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = bitmap.Height * 3 / 4; y < bitmap.Height; y++)
				{
					if (bitmap.GetPixel(x, y).R < 128) return x;
				}
			}
			return -1;
		}

		//データ "314-15926"、開始・終了 a (A = 16) の手計算
		[Fact]
		public void CodabarCheckCharacters()
		{
			// Expected check characters for CheckPattern values 0 to 6, in order.
			string[] strChecks = { "7", "5", "8", "2", "3", "6", "0" };
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.Codabar;
			barCode.Value = "314-15926";
			for (int i = 0; i < strChecks.Length; i++)
			{
				barCode.CheckPattern = (CheckPattern)i;
				// NativeValue wraps the data and its check character in the start and stop
				// character a.
				Assert.Equal("a314-15926" + strChecks[i] + "a", barCode.NativeValue);
			}
		}

		//最初の 2 つは郵便番号 154-0023、350-1106 の例のバー列。最後は 21 桁: G (CC1 6) は入らず CC4、チェック 10 (手計算)
		[Theory]
		[InlineData("15400233-16-4-205", "1311414112314414413231231241411432141412341413214414143243243232131")]
		[InlineData("350110622-1A308", "1331214114411411414432113213241411432414431214423143243243243214131")]
		[InlineData("8901234HIJKLM", "1323141114411413231212332421332423132441134214434211434213243224331")]
		[InlineData("1234567ABCDEFG", "1311413231212314132121332414432411432413232431232412332414143241431")]
		public void CustomBarcodeBars(string strValue, string strBars)
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.CustomBarcode;
			barCode.Value = strValue;
			StringBuilder sbBars = new StringBuilder();
			using (Bitmap bitmap = barCode.GetBitmap())
			{
				//133 エレメント (バー・スペース交互)、上下 1/3 の中央を見る
				int nElement = bitmap.Width / 133;
				for (int i = 0; i < 67; i++)
				{
					// Bars sit on even element positions, so the sample is the middle of element
					// 2i; with a 3-pixel element, bar 1 is sampled at x = 7.
					int x = i * 2 * nElement + nElement / 2;
					bool bTop = bitmap.GetPixel(x, bitmap.Height / 6).R < 128;
					bool bBottom = bitmap.GetPixel(x, bitmap.Height * 5 / 6).R < 128;
					// Digit 1 is a bar covering both samples, 2 covers only the top, 3 only the
					// bottom, and 4 neither.
					sbBars.Append(bTop ? (bBottom ? '1' : '2') : (bBottom ? '3' : '4'));
				}
			}
			Assert.Equal(strBars, sbBars.ToString());
		}
	}
}
