/*
 * Turns barcode settings into a module pattern. Each setter stores its value and marks the state
 * as changed. Each getter first calls Encode, which re-runs only after a change, resets every
 * result and hands off to one Create method per type to fill the pattern, the display string and
 * the error number. JAN-13, JAN-8, UPC-A and UPC-E are built here: FixedDigits checks the digits
 * and completes the check digit, and the digits become one byte per module. A byte is 0 for space,
 * 1 for bar, and 2 for bars of guard patterns and of UPC-A's first and last digits.
 */
using System;
using System.Drawing;
using System.Text;

namespace JalvoRia.VBReport7
{
	//バーコードのパターン生成 (BarCode が呼ぶエンコーダ)
	internal partial class BarCodeCore
	{
		#region Properties
		public int Type
		{
			set { m_nType = value; m_bChanged = true; }
		}
		public bool CheckCharMode
		{
			set { m_bCheckCharMode = value; m_bChanged = true; }
		}
		public string Value
		{
			// Setting Value makes the text the source. A later ValueB replaces it, because
			// whichever was set last decides m_bUseValue.
			set { m_strValue = value == null ? "" : value; m_bUseValue = true; m_bChanged = true; }
		}
		//QR/PDF用コード文字列
		public byte[] ValueB
		{
			// The array is cloned here and again in GetSourceBytes, so later changes by the caller
			// to its array do not reach the encoder.
			set { m_byteValue = value == null ? new byte[0] : (byte[])value.Clone(); m_bUseValue = false; m_bChanged = true; }
		}
		public int CheckPattern
		{
			set { m_nCheckPattern = value; m_bChanged = true; }
		}
		public string StartChar
		{
			set { m_strStartChar = value; m_bChanged = true; }
		}
		public string StopChar
		{
			set { m_strStopChar = value; m_bChanged = true; }
		}
		public int CodeSet
		{
			set { m_nCodeSet = value; m_bChanged = true; }
		}
		public int QRModel
		{
			set { m_nQRModel = value; m_bChanged = true; }
		}
		public int QRType
		{
			set { m_nQRType = value; m_bChanged = true; }
		}
		public int QRLevel
		{
			set { m_nQRLevel = value; m_bChanged = true; }
		}
		public int QRMask
		{
			set { m_nQRMask = value; m_bChanged = true; }
		}
		public int QRConnect
		{
			set { m_nQRConnect = value; m_bChanged = true; }
		}
		public int QRSymbolNumber
		{
			set { m_nQRSymbolNumber = value; m_bChanged = true; }
		}
		public byte QREscCode
		{
			set { m_bQREscCode = value; m_bChanged = true; }
		}
		public int PDFModel
		{
			set { m_nPDFModel = value; m_bChanged = true; }
		}
		public int PDFColumn
		{
			set { m_nPDFColumn = value; m_bChanged = true; }
		}
		public int PDFRow
		{
			set { m_nPDFRow = value; m_bChanged = true; }
		}
		public int PDFLevel
		{
			set { m_nPDFLevel = value; m_bChanged = true; }
		}
		public bool PDFInitialSymbol
		{
			set { m_bPDFInitialSymbol = value; m_bChanged = true; }
		}
		//型番自動選択の結果
		public int QRAutoType
		{
			// Like the other getters, this runs Encode first, so reading it after a setter returns
			// results for the new settings.
			get { Encode(); return m_nQRAutoType; }
		}
		//BarCode が表示する文字列
		public string NativeValue
		{
			get { Encode(); return m_strNativeValue; }
		}
		public int ErrorNumber
		{
			get { Encode(); return (int)m_nErrorNo; }
		}
		#endregion
		#region Methods
		public int GetPatternSize()
		{
			Encode();
			return m_Pattern.Length;
		}
		public byte[] GetPattern()
		{
			Encode();
			return m_Pattern;
		}
		public Size GetMatrixPatternSize()
		{
			Encode();
			return m_PatternSize;
		}
		/// <summary>
		/// Returns the same array as GetPattern. The linear encoders here leave m_PatternSize
		/// empty.
		/// </summary>
		public byte[] GetMatrixPattern()
		{
			Encode();
			return m_Pattern;
		}
		#endregion
		#region Encode
		/// <summary>
		/// The cached result is kept until a setter sets m_bChanged. The flag is cleared before
		/// encoding, so a failed encode is not retried until another setter runs.
		/// </summary>
		private void Encode()
		{
			if (!m_bChanged) return;
			m_bChanged = false;
			m_Pattern = new byte[0];
			m_PatternSize = Size.Empty;
			m_strNativeValue = "";
			m_nErrorNo = BarCodeErrorNo.NoError;
			m_nQRAutoType = 0;
			// A type value outside these cases matches nothing, which leaves an empty pattern with
			// NoError.
			switch ((BarCodeType)m_nType)
			{
				case BarCodeType.JAN13:
				case BarCodeType.JAN8:
				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					CreateJAN();
					break;
				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					CreateITF();
					break;
				case BarCodeType.Codabar:
					CreateCodabar();
					break;
				case BarCodeType.Code39:
					CreateCode39();
					break;
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
				case BarCodeType.EAN128CONVENI:
					CreateCode128();
					break;
				case BarCodeType.CustomBarcode:
					CreateCustomBarcode();
					break;
				case BarCodeType.QRCode:
					CreateQRCode();
					break;
				case BarCodeType.PDF417:
					CreatePDF417();
					break;
			}
		}
		//エラー時はパターンなし
		private void SetError(BarCodeErrorNo nErrorNo)
		{
			m_nErrorNo = nErrorNo;
			m_Pattern = new byte[0];
			m_PatternSize = Size.Empty;
			m_strNativeValue = "";
		}
		/// <summary>
		/// An empty string counts as digits. Callers rely on a length check to reject it.
		/// </summary>
		private static bool IsDigits(string strValue)
		{
			for (int i = 0; i < strValue.Length; i++)
			{
				if (strValue[i] < '0' || strValue[i] > '9') return false;
			}
			return true;
		}
		//モジュラス10 ウェイト3・1 (右端から)
		private static int CheckDigitMod10W3(string strDigits)
		{
			int nSum = 0;
			for (int i = 0; i < strDigits.Length; i++)
			{
				int nDigit = strDigits[strDigits.Length - 1 - i] - '0';
				nSum += (i % 2 == 0) ? nDigit * 3 : nDigit;
			}
			return (10 - nSum % 10) % 10;
		}
		//固定長の数字にチェックデジット (CheckCharMode に従う)。エラー時は null
		private string FixedDigits(int nLength)
		{
			string strValue = m_strValue;
			if (!IsDigits(strValue) ||
				(strValue.Length != nLength + 1 && (!m_bCheckCharMode || strValue.Length != nLength)))
			{
				SetError(BarCodeErrorNo.Value);
				return null;
			}
			string strData = strValue.Substring(0, nLength);
			//UPC-E は UPC-A に展開して計算
			char chCheck = (char)('0' + CheckDigitMod10W3(
				(BarCodeType)m_nType == BarCodeType.UPCE ? ExpandUPCE(strData) : strData));
			if (!m_bCheckCharMode && strValue[nLength] != chCheck)
			{
				SetError(BarCodeErrorNo.CheckDigit);
				return null;
			}
			return strData + chCheck;
		}
		//QR/PDF用: Value は Shift_JIS のバイト列、ValueB はそのまま
		private byte[] GetSourceBytes()
		{
			if (m_bUseValue)
				return Encoding.GetEncoding(932).GetBytes(m_strValue);
			return (byte[])m_byteValue.Clone();
		}
		private string GetSourceText()
		{
			if (m_bUseValue)
				return m_strValue;
			return Encoding.GetEncoding(932).GetString(m_byteValue);
		}
		#endregion
		#region JAN
		private static readonly string[] m_strJANLeftOdd = {
			"0001101", "0011001", "0010011", "0111101", "0100011",
			"0110001", "0101111", "0111011", "0110111", "0001011"
		};
		//第1桁による左側6桁のパリティ (0 = 奇数, 1 = 偶数)
		private static readonly string[] m_strJANParity = {
			"000000", "001011", "001101", "001110", "010011",
			"011001", "011100", "010101", "010110", "011010"
		};
		//UPC-E: ナンバーシステム0のチェックデジットによるパリティ (1 = 偶数)
		private static readonly string[] m_strUPCEParity = {
			"111000", "110100", "110010", "110001", "101100",
			"100110", "100011", "101010", "101001", "100101"
		};
		/// <summary>
		/// nLength is the digit count without the check digit: 12 for JAN-13, 11 for UPC-A, 7 for
		/// JAN-8 and UPC-E. For UPC-E, the 7 digits are the number system plus 6 digits.
		/// </summary>
		private void CreateJAN()
		{
			int nLength = 12;
			switch ((BarCodeType)m_nType)
			{
				case BarCodeType.JAN8:
				case BarCodeType.UPCE:
					nLength = 7;
					break;
				case BarCodeType.UPCA:
					nLength = 11;
					break;
			}
			// Only UPC-E number systems 0 and 1 are accepted. An empty value skips this test and
			// is rejected by FixedDigits.
			if ((BarCodeType)m_nType == BarCodeType.UPCE && m_strValue.Length > 0 &&
				m_strValue[0] != '0' && m_strValue[0] != '1')
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			string strDigits = FixedDigits(nLength);
			if (strDigits == null) return;
			m_strNativeValue = strDigits;
			char chCheck = strDigits[nLength];
			StringBuilder sbModules = new StringBuilder();
			switch ((BarCodeType)m_nType)
			{
				case BarCodeType.JAN13:
					// The leading JAN-13 digit is not drawn. It picks the parity row for the left
					// six digits, and the other 12 digits are encoded with an 11-module left quiet
					// zone.
					AppendEAN(sbModules, 11, m_strNativeValue.Substring(1), m_strJANParity[m_strNativeValue[0] - '0'], false);
					break;
				case BarCodeType.JAN8:
					AppendEAN(sbModules, 7, m_strNativeValue, "0000", false);
					break;
				case BarCodeType.UPCA:
					AppendEAN(sbModules, 7, m_strNativeValue, "000000", true);
					break;
				case BarCodeType.UPCE:
					string strParity = m_strUPCEParity[chCheck - '0'];
					sbModules.Append('0', 7);
					sbModules.Append("202");
					for (int i = 1; i < 7; i++)
					{
						//ナンバーシステム1はパリティを反転
						bool bEven = (strParity[i - 1] == '1') == (m_strNativeValue[0] == '0');
						sbModules.Append(JANDigit(m_strNativeValue[i], bEven));
					}
					// UPC-E has no centre guard. It ends with this six-module guard and then a
					// seven-module quiet zone.
					sbModules.Append("020202");
					sbModules.Append('0', 7);
					break;
			}
			// Each module character '0','1','2' becomes the byte 0, 1 or 2.
			m_Pattern = new byte[sbModules.Length];
			for (int i = 0; i < sbModules.Length; i++)
				m_Pattern[i] = (byte)(sbModules[i] - '0');
		}
		//左クワイエットゾーン、ガードバー、左側 (パリティ指定)・右側キャラクタ、右クワイエットゾーン
		//UPC-A は最初と最後の桁もガードバーの長さ
		private static void AppendEAN(StringBuilder sbModules, int nQuiet, string strDigits, string strParity, bool bLongEnds)
		{
			// Half of the digits use the left set with the given parity, and the rest use the
			// right set. The centre guard "02020" goes in just before index nHalf, which is 6 for
			// 12 digits and 4 for JAN-8.
			int nHalf = strDigits.Length / 2;
			sbModules.Append('0', nQuiet);
			sbModules.Append("202");
			for (int i = 0; i < strDigits.Length; i++)
			{
				if (i == nHalf)
					sbModules.Append("02020");
				string strModules = i < nHalf ?
					JANDigit(strDigits[i], strParity[i] == '1') : JANRightDigit(strDigits[i]);
				// For UPC-A, every bar module of the first and last digit becomes 2, the same
				// value the guard bars use.
				if (bLongEnds && (i == 0 || i == strDigits.Length - 1))
					strModules = strModules.Replace('1', '2');
				sbModules.Append(strModules);
			}
			sbModules.Append("202");
			sbModules.Append('0', 7);
		}
		//左側キャラクタ (奇数 / 偶数パリティ)
		private static string JANDigit(char chDigit, bool bEven)
		{
			if (!bEven)
				return m_strJANLeftOdd[chDigit - '0'];
			//偶数パリティ = 右側キャラクタの左右反転
			char[] chModules = JANRightDigit(chDigit).ToCharArray();
			Array.Reverse(chModules);
			return new string(chModules);
		}
		private static string JANRightDigit(char chDigit)
		{
			char[] chModules = m_strJANLeftOdd[chDigit - '0'].ToCharArray();
			for (int i = 0; i < chModules.Length; i++)
				chModules[i] = chModules[i] == '1' ? '0' : '1';
			return new string(chModules);
		}
		//UPC-E (ナンバーシステム + 6桁) を UPC-A の11桁に展開
		private static string ExpandUPCE(string strData)
		{
			string d = strData.Substring(1, 6);
			string strBody;
			switch (d[5])
			{
				case '0':
				case '1':
				case '2':
					strBody = d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
					break;
				case '3':
					strBody = d.Substring(0, 3) + "00000" + d.Substring(3, 2);
					break;
				case '4':
					strBody = d.Substring(0, 4) + "00000" + d[4];
					break;
				default:
					strBody = d.Substring(0, 5) + "0000" + d[5];
					break;
			}
			return strData[0] + strBody;
		}
		#endregion
		#region Fields
		private int m_nType;
		/// <summary>
		/// The defaults are check mode on and an empty text source, so a new instance with no Value
		/// fails with a Value error on linear types.
		/// </summary>
		private bool m_bCheckCharMode = true;
		private string m_strValue = "";
		private byte[] m_byteValue = new byte[0];
		private bool m_bUseValue = true;
		private int m_nCheckPattern;
		private string m_strStartChar = "a";
		private string m_strStopChar = "a";
		private int m_nCodeSet;
		private int m_nQRModel = 1;
		private int m_nQRType;
		private int m_nQRLevel;
		private int m_nQRMask;
		private int m_nQRConnect;
		private int m_nQRSymbolNumber;
		private byte m_bQREscCode;
		private int m_nPDFModel;
		private int m_nPDFColumn;
		private int m_nPDFRow;
		private int m_nPDFLevel;
		private bool m_bPDFInitialSymbol;
		/// <summary>
		/// Starts as true, so the first getter call encodes even if no setter ran.
		/// </summary>
		private bool m_bChanged = true;
		private byte[] m_Pattern = new byte[0];
		private Size m_PatternSize = Size.Empty;
		private string m_strNativeValue = "";
		private BarCodeErrorNo m_nErrorNo = BarCodeErrorNo.NoError;
		private int m_nQRAutoType;
		#endregion
	}
}
