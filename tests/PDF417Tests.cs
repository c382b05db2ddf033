/*
 * xUnit checks of PDF417. The mixed value must decode back under several models, levels and
 * initial-symbol settings. Symbol sizes are computed on BarCodeCore directly, and oversized or
 * impossible layouts must set the listed error numbers.
 */
using System.Drawing;
using System.Linq;
using System.Text;
using Xunit;
using ZXing;

namespace JalvoRia.VBReport7.Tests
{
	public class PDF417Tests
	{
		//テキスト (大文字・小文字・シフト・ミックス・句読点)、数字20桁、Shift_JIS 6バイト (924)・4バイト (901)、
		//句読点ラッチ中に奇数で終わるテキストの後の1バイト (913)
		private const string m_strMixed = "PDF417 test: aBc@b.c 12345678901234567890テスト Data 印刷 Print 12;<>ｱ;<>@[ end";

		[Theory]
		[InlineData(PDFModel.Default, 0, false)]
		[InlineData(PDFModel.Truncated, 0, false)]
		[InlineData(PDFModel.Default, 8, false)]
		[InlineData(PDFModel.Default, 0, true)]
		public void MixedValueIsReadBack(PDFModel nModel, int nLevel, bool bInitial)
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.PDF417;
			barCode.PDFModel = nModel;
			barCode.PDFLevel = nLevel;
			barCode.PDFInitialSymbol = bInitial;
			barCode.Value = m_strMixed;
			Result result = Reader.Read(barCode, BarcodeFormat.PDF_417);
			//ZXing は ECI のないバイトを ISO-8859-1 として返す
			Encoding latin1 = Encoding.GetEncoding(28591);
			// The reader sees the Shift_JIS bytes, so the expectation is those bytes read as
			// Latin-1, while NativeValue keeps the original text.
			Assert.Equal(latin1.GetString(Encoding.GetEncoding(932).GetBytes(m_strMixed)), result.Text);
			Assert.Equal(m_strMixed, barCode.NativeValue);
		}

		//6バイト = 924 + 5 コード語、1108バイト = 901 + 924 コード語 (計928: 29列 x 32行)
		[Theory]
		[InlineData(6, 30, 0, 0, 579, 3)]
		[InlineData(6, 0, 5, 0, 103, 5)]
		[InlineData(6, 10, 20, 0, 239, 20)]
		[InlineData(6, 10, 20, 1, 205, 20)]
		[InlineData(1108, 0, 0, 0, 562, 32)]
		public void SizeFollowsColumnsAndRows(int nBytes, int nColumn, int nRow, int nModel, int nWidth, int nHeight)
		{
			// Width is in modules: 17 per data column plus 69. So 30 columns give 579, and 29
			// columns give 29·17 + 69 = 562. Model 1 is 34 modules narrower, 205 against 239 for
			// 10 columns.
			BarCodeCore core = new BarCodeCore();
			core.Type = (int)BarCodeType.PDF417;
			core.PDFColumn = nColumn;
			core.PDFRow = nRow;
			core.PDFModel = nModel;
			core.ValueB = Enumerable.Repeat((byte)0xC0, nBytes).ToArray();
			// The height counts rows.
			Assert.Equal(new Size(nWidth, nHeight), core.GetMatrixPatternSize());
		}

		[Theory]
		[InlineData(0, 0, 0, BarCodeErrorNo.PDFSourceIsEmpty)]
		[InlineData(1109, 0, 0, BarCodeErrorNo.PDFSourceIsLarge)]
		[InlineData(12, 1, 3, BarCodeErrorNo.PDFSymbolOver)]
		[InlineData(120, 1, 0, BarCodeErrorNo.PDFSymbolOver)]
		[InlineData(120, 0, 3, BarCodeErrorNo.PDFSymbolOver)]
		[InlineData(6, 30, 90, BarCodeErrorNo.PDFSymbolOver)]
		public void ErrorsAreReported(int nBytes, int nColumn, int nRow, BarCodeErrorNo nError)
		{
			// 1109 bytes is one past the 1108 that still fit. 30 columns by 90 rows asks for more
			// than 928 codewords. The other rows fix too few columns or rows for the data.
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.PDF417;
			barCode.PDFColumn = nColumn;
			barCode.PDFRow = nRow;
			barCode.ValueB = Enumerable.Repeat((byte)0xC0, nBytes).ToArray();
			Assert.Equal(nError, barCode.BarCodeErrorNo);
		}
	}
}
