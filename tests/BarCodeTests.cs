/*
 * xUnit checks of BarCode. Each check sets properties and a value, then compares NativeValue, the
 * error number or the event messages, or decodes the drawn symbol back with ZXing through Reader.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;
using ZXing;

namespace JalvoRia.VBReport7.Tests
{
	public class BarCodeTests
	{
		/// <summary>
		/// For 490123456789, weights 1 and 3 from the left give 4+27+0+3+2+9+4+15+6+21+8+27 = 126,
		/// so the check digit is 10 - 6 = 4. A supplied last digit of 0 comes back as that 4.
		/// </summary>
		[Theory]
		[InlineData(BarCodeType.JAN13, "490123456789", BarcodeFormat.EAN_13, "4901234567894")]
		[InlineData(BarCodeType.JAN13, "4901234567890", BarcodeFormat.EAN_13, "4901234567894")]
		[InlineData(BarCodeType.JAN8, "4901234", BarcodeFormat.EAN_8, "49012347")]
		[InlineData(BarCodeType.UPCA, "03600029145", BarcodeFormat.UPC_A, "036000291452")]
		[InlineData(BarCodeType.UPCE, "0123456", BarcodeFormat.UPC_E, "01234565")]
		[InlineData(BarCodeType.UPCE, "1654321", BarcodeFormat.UPC_E, "16543214")]
		public void JanAndUpcAreReadBackWithTheirCheckDigit(BarCodeType type, string strValue, BarcodeFormat format, string strExpected)
		{
			BarCode barCode = new BarCode();
			barCode.Type = type;
			barCode.Value = strValue;
			Assert.Equal(strExpected, barCode.NativeValue);
			Result result = Reader.Read(barCode, format);
			Assert.NotNull(result);
			Assert.Equal(strExpected, result.Text);
		}

		[Fact]
		public void ValueSetAfterValueBIsTheData()
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.PDF417;
			// The later Value assignment supersedes the earlier ValueB bytes, so the symbol
			// decodes as "CD".
			barCode.ValueB = new byte[] { 0x41, 0x42 };
			barCode.Value = "CD";
			Assert.Equal("CD", Reader.Read(barCode, BarcodeFormat.PDF_417).Text);
		}

		[Fact]
		public void MetafileHasTheSizeOfTheSymbol()
		{
			BarCode barCode = new BarCode();
			barCode.Value = "490123456789";
			using (Bitmap bitmap = barCode.GetBitmap())
			using (Metafile metafile = barCode.GetMetafile())
			{
				// The metafile is measured in the same pixels as the bitmap.
				Assert.Equal(bitmap.Width, metafile.Width);
				Assert.Equal(bitmap.Height, metafile.Height);
			}
		}

		[Fact]
		public void ErrorEventCarriesTheMessageOfAWrongCheckDigitAndOfALetter()
		{
			BarCode barCode = new BarCode();
			// This value is set before the handler is attached, so the correct starting value
			// records nothing.
			barCode.Value = "4901234567894";
			// With the check character taken from the data, a 13-digit value whose last digit is
			// not 4 raises CheckDigit, while a letter raises Value.
			barCode.CheckCharMode = false;
			List<string> errors = new List<string>();
			barCode.Error += (sender, e) => errors.Add(e.BarCodeErrorNo + ":" + ((BarCode)sender).BarCodeErrorMessage);
			barCode.Value = "4901234567890";
			barCode.Value = "49012345678A";
			Assert.Equal(new[] {
				"CheckDigit:チェックデジットが正しくありません。",
				"Value:データに使用できない文字が含まれているか、桁数が正しくありません。"
			}, errors);
			// After a failed value the image can still be drawn, but it does not decode as EAN-13.
			using (Bitmap bitmap = barCode.GetBitmap())
			{
				Assert.Null(Reader.Read(barCode, BarcodeFormat.EAN_13));
			}
		}

		//BarWidth からの倍率計算がエラー番号を消さない (QR Code の後の JAN13 は値のエラーでもサイズ計算に進む)
		[Fact]
		public void ErrorNumberStaysWhenBarWidthIsSet()
		{
			BarCode barCode = new BarCode();
			barCode.BarWidth = 150;
			barCode.Zoom = 300;
			Assert.Equal(BarCodeErrorNo.ZoomOver, barCode.BarCodeErrorNo);
			barCode.Type = BarCodeType.QRCode;
			barCode.Value = "QR";
			barCode.Type = BarCodeType.JAN13;
			// The type switches back after a QR Code value, and the bad JAN13 value must leave
			// Value as the error number.
			barCode.Value = "49012345678A";
			Assert.Equal(BarCodeErrorNo.Value, barCode.BarCodeErrorNo);
		}

		[Fact]
		public void ScaleIsGivenInPixelsAndMillimetresAndSwappedByRotate90()
		{
			BarCode barCode = new BarCode();
			barCode.Value = "490123456789";
			//113 modules of one pixel at zoom 80 and 96 dpi
			Assert.Equal(113F, barCode.GetScaleWidth(Unit.Pixel), 3);
			// Millimetres are pixels times 25.4 / 96, so 113 px is about 29.898 mm.
			Assert.Equal(113F * 25.4F / 96F, barCode.GetScaleWidth(Unit.Millimeter), 3);
			float fHeight = barCode.GetScaleHeight(Unit.Pixel);
			Assert.Equal(fHeight * 25.4F / 96F, barCode.GetScaleHeight(Unit.Millimeter), 3);
			// Rotate90 swaps the two measurements, so the width becomes the former height.
			barCode.Rotate = Rotate.Rotate90;
			Assert.Equal(fHeight, barCode.GetScaleWidth(Unit.Pixel), 3);
			Assert.Equal(113F, barCode.GetScaleHeight(Unit.Pixel), 3);
		}
	}
}
