/*
 * xUnit checks of QR Code. Symbols built by NewQR with a model, version and level are decoded by
 * ZXing and checked against their expected text. One symbol is compared module by module with a
 * stored pattern, and others are checked for the automatic version, structured-append metadata and
 * error numbers.
 */
using System.Drawing;
using System.Text;
using Xunit;
using ZXing;

namespace JalvoRia.VBReport7.Tests
{
	public class QRCodeTests
	{
		/// <summary>
		/// The text mixes digits, capitals, lower case and kanji, and is decoded back under every
		/// version and level listed below.
		/// </summary>
		private static readonly string m_strMixedValue = "Order 0123456789 ABC-42 qty 7 東京都千代田区 備考";

		/// <summary>
		/// Builds a QR Code BarCode with the given model, version and level, leaving the value and
		/// other settings to the caller.
		/// </summary>
		private static BarCode NewQR(QRModel model, QRVersion version, QRLevel level)
		{
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.QRCode;
			barCode.QRModel = model;
			barCode.QRVersion = version;
			barCode.QRLevel = level;
			return barCode;
		}

		[Theory]
		[InlineData(QRVersion.VersionAuto, QRLevel.LevelM, QRMask.MaskAuto)]
		[InlineData(QRVersion.Version3, QRLevel.LevelL, QRMask.Mask0)]
		[InlineData(QRVersion.Version6, QRLevel.LevelH, QRMask.Mask1)]
		[InlineData(QRVersion.Version7, QRLevel.LevelQ, QRMask.Mask2)]
		[InlineData(QRVersion.Version10, QRLevel.LevelH, QRMask.Mask3)]
		[InlineData(QRVersion.Version14, QRLevel.LevelL, QRMask.Mask4)]
		[InlineData(QRVersion.Version25, QRLevel.LevelM, QRMask.Mask5)]
		[InlineData(QRVersion.Version32, QRLevel.LevelQ, QRMask.Mask6)]
		[InlineData(QRVersion.Version40, QRLevel.LevelH, QRMask.Mask7)]
		public void Model2MixedValueIsReadBack(QRVersion version, QRLevel level, QRMask mask)
		{
			BarCode barCode = NewQR(QRModel.Model2, version, level);
			barCode.QRMask = mask;
			barCode.Value = m_strMixedValue;
			// Each fixed version must be large enough at its level, so NoError is checked before
			// decoding.
			Assert.Equal(BarCodeErrorNo.NoError, barCode.BarCodeErrorNo);
			Result result = Reader.Read(barCode, BarcodeFormat.QR_CODE);
			Assert.NotNull(result);
			Assert.Equal(m_strMixedValue, result.Text);
			// Substring(5) strips the "Level" prefix, so LevelM compares with ZXing's "M".
			Assert.Equal(level.ToString().Substring(5), result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL].ToString());
		}

		[Fact]
		public void Model2ReadsEciDesignatorAndDoubledEscape()
		{
			BarCode barCode = NewQR(QRModel.Model2, QRVersion.VersionAuto, QRLevel.LevelM);
			// With backslash as the escape, \000020 is a six-digit ECI designator and a doubled
			// backslash is one literal backslash. Neither escape appears in the decoded text.
			barCode.QREscCode = (byte)'\\';
			barCode.Value = "\\000020日本語\\\\テキスト";
			Result result = Reader.Read(barCode, BarcodeFormat.QR_CODE);
			Assert.NotNull(result);
			Assert.Equal("日本語\\テキスト", result.Text);
		}

		//モデル1 の例: 2-M、マスク 101 (1 バイトモード 16 文字: 1-M は 14 文字まで)
		[Fact]
		public void Model1TestVectorIsReproducedModuleForModule()
		{
			string[] strRows = {
				"1111111011111110001111111", "1000001001011011101000001", "1011101000011101001011101",
				"1011101011101110101011101", "1011101011001000101011101", "1000001010010011101000001",
				"1111111010101010101111111", "0000000010010100000000000", "0111101010101101011111001",
				"0001010011001011001101011", "1101101100001010100100101", "0110100011100100011100111",
				"1000011000100011110010101", "0110110000101001101101101", "0111001101011010100101001",
				"1000000100001010110100101", "1110001111001001000100001", "0000000010010000011110001",
				"1111111001000101111011111", "1000001001001100001000111", "1011101010001111000001001",
				"1011101010110010111110001", "1011101011110011000101011", "1000001011001000001101000",
				"1111111000111111110010101"
			};
			BarCode barCode = new BarCode();
			barCode.Type = BarCodeType.QRCode;
			barCode.QRMask = QRMask.Mask5;
			barCode.Value = "QR Code Model 1 ";
			// No QRModel is set, and the default model encodes these 16 characters at version 2.
			Assert.Equal(QRVersion.Version2, barCode.QRAutoVersion);
			using (Bitmap bitmap = barCode.GetBitmap())
			{
				StringBuilder sbRow = new StringBuilder();
				for (int y = 0; y < 25; y++)
				{
					sbRow.Length = 0;
					for (int x = 0; x < 25; x++)
						sbRow.Append(bitmap.GetPixel(8 + 2 * x, 8 + 2 * y).GetBrightness() < 0.5f ? '1' : '0');
					Assert.Equal(strRows[y], sbRow.ToString());
				}
			}
		}

		//1-M (モデル2) は 16 コード語 128 ビット: バイト 4+8+16 と数字 4+10+84 (25 桁) = 126 は入り、26 桁 (129) は入らない
		[Theory]
		[InlineData(25, QRVersion.Version1)]
		[InlineData(26, QRVersion.Version2)]
		public void SegmentsGiveTheShortestBitStream(int nDigits, QRVersion expected)
		{
			BarCode barCode = NewQR(QRModel.Model2, QRVersion.VersionAuto, QRLevel.LevelM);
			// The value splits into a byte segment for "ab" and a numeric segment for the digits.
			barCode.Value = "ab" + new string('7', nDigits);
			Assert.Equal(expected, barCode.QRAutoVersion);
		}

		[Fact]
		public void ConnectedSymbolsCarrySequenceAndParity()
		{
			string strValue = "Structured append 連結シンボル 0123456789";
			int nParity = 0;
			// The parity is the XOR of every Shift_JIS byte of the whole value, shared by all
			// symbols.
			foreach (byte b in Encoding.GetEncoding(932).GetBytes(strValue))
				nParity ^= b;
			// Version 1 is too small for this value, so Connect splits it across symbols.
			BarCode barCode = NewQR(QRModel.Model2, QRVersion.Version1, QRLevel.LevelM);
			barCode.QRConnect = QRConnect.Connect;
			barCode.Value = strValue;
			StringBuilder sbText = new StringBuilder();
			int nCount = 0;
			for (; ; nCount++)
			{
				barCode.QRSymbolNumber = nCount;
				// A symbol number past the last one sets QRConnectPos, which ends the loop with
				// nCount equal to the symbol count.
				if (barCode.BarCodeErrorNo == BarCodeErrorNo.QRConnectPos) break;
				Result result = Reader.Read(barCode, BarcodeFormat.QR_CODE);
				Assert.NotNull(result);
				sbText.Append(result.Text);
				// The sequence value holds the symbol index in its high four bits and the last
				// index in its low four bits.
				Assert.Equal(nCount, (int)result.ResultMetadata[ResultMetadataType.STRUCTURED_APPEND_SEQUENCE] >> 4);
				Assert.Equal(nParity, result.ResultMetadata[ResultMetadataType.STRUCTURED_APPEND_PARITY]);
			}
			Assert.True(nCount > 1);
			Assert.Equal(strValue, sbText.ToString());
			barCode.QRSymbolNumber = 0;
			Assert.Equal(nCount - 1, (int)Reader.Read(barCode, BarcodeFormat.QR_CODE).ResultMetadata[ResultMetadataType.STRUCTURED_APPEND_SEQUENCE] & 15);
		}

		//1-H (モデル2) は 9 コード語: 英数字 10 文字、連結では数字 11 桁 (20+4+10+34 ビット) x 16 シンボル = 176 桁まで。
		//モデル1 の最大は 14-L の数字 1167 桁
		[Theory]
		[InlineData(QRModel.Model2, QRVersion.VersionAuto, false, 0, "", 0, BarCodeErrorNo.QRSourceIsEmpty)]
		[InlineData(QRModel.Model2, QRVersion.Version1, false, 0, "ABCDEFGHIJK", 0, BarCodeErrorNo.QRSourceIsLarge)]
		[InlineData(QRModel.Model1, QRVersion.VersionAuto, false, 0, "", 1168, BarCodeErrorNo.QRSourceIsLarge)]
		[InlineData(QRModel.Model2, QRVersion.VersionAuto, false, 92, "a\\b", 0, BarCodeErrorNo.QREscSeq)]
		[InlineData(QRModel.Model2, QRVersion.VersionAuto, false, 92, "a\\00002", 0, BarCodeErrorNo.QREscSeq)]
		[InlineData(QRModel.Model1, QRVersion.VersionAuto, false, 92, "\\000020a", 0, BarCodeErrorNo.QRECIAssin)]
		[InlineData(QRModel.Model2, QRVersion.Version1, true, 0, "", 177, BarCodeErrorNo.QRTooManySymbol)]
		public void ErrorPaths(QRModel model, QRVersion version, bool bConnect, byte bEscape, string strValue, int nDigits, BarCodeErrorNo expected)
		{
			// Level H everywhere keeps capacity small. An escape without six digits after it
			// ("a\b", or only five digits) gives QREscSeq, and an ECI designator under model 1
			// gives QRECIAssin. 177 digits would need a seventeenth symbol.
			BarCode barCode = NewQR(model, version, QRLevel.LevelH);
			barCode.QRConnect = bConnect ? QRConnect.Connect : QRConnect.NotConnect;
			barCode.QREscCode = bEscape;
			barCode.Value = strValue + new string('5', nDigits);
			Assert.Equal(expected, barCode.BarCodeErrorNo);
			// Any error leaves NativeValue empty.
			Assert.Equal("", barCode.NativeValue);
		}
	}
}
