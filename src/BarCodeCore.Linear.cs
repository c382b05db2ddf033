/*
 * Builds the element patterns for ITF, NW-7 (Codabar), Code39, Code128/GS1-128 and the customer
 * barcode. Each Create method reads m_strValue, checks it, adds check characters when asked, then
 * stores the printed text in m_strNativeValue and the pattern bytes in m_Pattern. When input is
 * rejected it returns before m_Pattern is assigned, usually after SetError. ITF, Codabar and
 * Code39 turn narrow/wide bit codes into alternating bar/space elements through AddElements, and
 * the last two put a gap between characters through CreateGapPattern. Code128 expands width digits
 * into one byte per module, and the customer barcode writes bar kinds into the even slots of
 * m_Pattern.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CheckMethod = JalvoRia.VBReport7.CheckPattern;

namespace JalvoRia.VBReport7
{
	//ITF, NW-7, Code39, Code128, GS1-128, カスタマバーコード
	internal partial class BarCodeCore
	{
		#region Elements
		//ナロー(0)/ワイド(1)のビット列を上位ビットからバー・スペース交互にエレメントへ
		private static void AddElements(List<byte> lstPattern, int nCode, int nCount)
		{
			// Bits are read from the highest of the nCount bits down. Even positions become bars
			// and odd positions spaces, so the first element is always a bar. Example: nCode 4
			// with nCount 3 gives bits 1,0,0, which becomes WideBar, Space, Bar.
			for (int i = 0; i < nCount; i++)
			{
				bool bWide = ((nCode >> (nCount - 1 - i)) & 1) == 1;
				if (i % 2 == 0)
					lstPattern.Add((byte)(bWide ? ElementType.WideBar : ElementType.Bar));
				else
					lstPattern.Add((byte)(bWide ? ElementType.WideSpace : ElementType.Space));
			}
		}
		//NW-7, Code39: キャラクタ間にギャップ
		private void CreateGapPattern(string strSymbol, string strChars, int[] nCodes, int nCount)
		{
			// Every character of strSymbol must occur in strChars, because IndexOf gives -1
			// otherwise. The callers check their data before calling.
			List<byte> lstPattern = new List<byte>();
			for (int i = 0; i < strSymbol.Length; i++)
			{
				// A gap goes only between characters, never before the first or after the last.
				if (i > 0) lstPattern.Add((byte)ElementType.Gap);
				AddElements(lstPattern, nCodes[strChars.IndexOf(strSymbol[i])], nCount);
			}
			m_Pattern = lstPattern.ToArray();
		}
		#endregion
		#region ITF
		//数字 0-9 のナロー/ワイド (5 エレメント)
		private static readonly int[] m_nITFTable = {
			0x06, 0x11, 0x09, 0x18, 0x05, 0x14, 0x0C, 0x03, 0x12, 0x0A
		};
		private void CreateITF()
		{
			string strDigits;
			// The fixed-length types take their digits from FixedDigits, which can return null.
			// That case is caught after the switch.
			switch ((BarCodeType)m_nType)
			{
				case BarCodeType.ITF6:
					strDigits = FixedDigits(5);
					break;
				case BarCodeType.ITF14:
					strDigits = FixedDigits(13);
					break;
				case BarCodeType.ITF16:
					strDigits = FixedDigits(15);
					break;
				default:
					strDigits = m_strValue;
					// Only the free-length case checks for digits here. The optional weight-3
					// mod-10 check digit is appended before padding, so it is counted when the
					// length is made even.
					if (strDigits.Length == 0 || !IsDigits(strDigits))
					{
						SetError(BarCodeErrorNo.Value);
						return;
					}
					if (m_bCheckCharMode)
						strDigits += (char)('0' + CheckDigitMod10W3(strDigits));
					//桁数が奇数なら先頭に 0
					if (strDigits.Length % 2 == 1)
						strDigits = "0" + strDigits;
					break;
			}
			if (strDigits == null) return;
			m_strNativeValue = strDigits;
			// Ten zero bytes go before the start pattern and ten after the stop. The start pattern
			// is code 0 over 4 elements, which gives narrow bar, space, bar, space.
			List<byte> lstPattern = new List<byte>(new byte[10]);
			AddElements(lstPattern, 0, 4);
			//2桁ずつ: 1桁目がバー、2桁目がスペース
			for (int i = 0; i < strDigits.Length; i += 2)
			{
				int nBars = m_nITFTable[strDigits[i] - '0'];
				int nSpaces = m_nITFTable[strDigits[i + 1] - '0'];
				int nCode = 0;
				// This interleaves the two 5-bit codes from the highest bit down, a bar-digit bit
				// followed by a space-digit bit. AddElements then draws the first digit's widths
				// as bars and the second's as spaces.
				for (int j = 4; j >= 0; j--)
					nCode = (nCode << 2) | (((nBars >> j) & 1) << 1) | ((nSpaces >> j) & 1);
				AddElements(lstPattern, nCode, 10);
			}
			// The stop pattern is code 4 over 3 elements, which gives wide bar, narrow space,
			// narrow bar.
			AddElements(lstPattern, 4, 3);
			lstPattern.AddRange(new byte[10]);
			m_Pattern = lstPattern.ToArray();
		}
		#endregion
		#region Codabar
		//値 0-19 の順 (Md16 の値)
		private static readonly string m_strCodabarChars = "0123456789-$:/.+ABCD";
		private static readonly int[] m_nCodabarTable = {
			0x03, 0x06, 0x09, 0x60, 0x12, 0x42, 0x21, 0x24, 0x30, 0x48,
			0x0C, 0x18, 0x45, 0x51, 0x54, 0x15, 0x1A, 0x29, 0x0B, 0x0E
		};
		//スタート/ストップ: a/A/t = A, b/B/n = B, c/C/* = C, d/D/e = D
		private static readonly string m_strCodabarStartStop = "aAtbBncC*dDe";
		private void CreateCodabar()
		{
			string strData = m_strValue;
			if (strData.Length == 0)
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			for (int i = 0; i < strData.Length; i++)
			{
				// Data may use only the first 16 characters, digits and -$:/.+. The letters A-D
				// are kept for start and stop.
				int nIndex = m_strCodabarChars.IndexOf(strData[i]);
				if (nIndex < 0 || nIndex > 15)
				{
					SetError(BarCodeErrorNo.Value);
					return;
				}
			}
			// Each letter of m_strCodabarStartStop has three spellings, so index / 3 gives 0-3 for
			// A-D. Example: 't' is at index 2, so it maps to 'A', and '*' is at index 8, so it
			// maps to 'C'.
			char chStart = (char)('A' + m_strCodabarStartStop.IndexOf(m_strStartChar[0]) / 3);
			char chStop = (char)('A' + m_strCodabarStartStop.IndexOf(m_strStopChar[0]) / 3);
			string strCheck = "";
			if (m_bCheckCharMode)
				strCheck = m_strCodabarChars[CodabarCheck(chStart + strData + chStop)].ToString();
			// The printed text keeps the caller's own start and stop characters, while the bars
			// use the normalised A-D letters.
			m_strNativeValue = m_strStartChar + strData + strCheck + m_strStopChar;
			CreateGapPattern(chStart + strData + strCheck + chStop, m_strCodabarChars, m_nCodabarTable, 7);
		}
		//チェックキャラクタの値 (CheckPattern)
		private int CodabarCheck(string strSymbol)
		{
			int nSum = 0;
			// Md16 sums the values of every character, start and stop included. Example: "A1B"
			// gives 16 + 1 + 17 = 34, 34 % 16 = 2, and (16 - 2) % 16 = 14, which is '.'.
			if ((CheckMethod)m_nCheckPattern == CheckMethod.Md16)
			{
				for (int i = 0; i < strSymbol.Length; i++)
					nSum += m_strCodabarChars.IndexOf(strSymbol[i]);
				return (16 - nSum % 16) % 16;
			}
			//データの数字だけを右端から
			int nPos = 0, nPower = 1;
			// This walks from the right and skips the start and stop characters. Non-digits are
			// passed over without advancing nPos, so weights count digits only. Example, Md10W3 on
			// "A12B": 2*3 + 1*1 = 7, and (10 - 7) % 10 = 3.
			for (int i = strSymbol.Length - 2; i > 0; i--)
			{
				int nDigit = strSymbol[i] - '0';
				if (nDigit < 0 || nDigit > 9) continue;
				int nProduct;
				switch ((CheckMethod)m_nCheckPattern)
				{
					case CheckMethod.Md10W3:
						nSum += nDigit * (nPos % 2 == 0 ? 3 : 1);
						break;
					case CheckMethod.Md10W2:
						nSum += nDigit * (nPos % 2 == 0 ? 2 : 1);
						break;
					case CheckMethod.Luhn:
						nProduct = nDigit * (nPos % 2 == 0 ? 2 : 1);
						nSum += nProduct / 10 + nProduct % 10;
						break;
					case CheckMethod.Md11:
						// Md11 weights cycle 2 to 7, while WMd11 weights keep rising 2, 3, 4 and
						// so on.
						nSum += nDigit * (nPos % 6 + 2);
						break;
					case CheckMethod.WMd11:
						nSum += nDigit * (nPos + 2);
						break;
					case CheckMethod.DR7:
						//10 のべき乗を 7 で割った余りで重み付け
						nSum += nDigit * nPower;
						// nPower runs through 10^k mod 7, giving 1, 3, 2, 6, 4, 5 and repeating.
						nPower = nPower * 10 % 7;
						break;
				}
				nPos++;
			}
			switch ((CheckMethod)m_nCheckPattern)
			{
				case CheckMethod.Md11:
				case CheckMethod.WMd11:
					// A result of 10 or 11 becomes 0, so the check value stays within 0-9.
					int nCheck = 11 - nSum % 11;
					return nCheck >= 10 ? 0 : nCheck;
				case CheckMethod.DR7:
					return nSum % 7;
				default:
					return (10 - nSum % 10) % 10;
			}
		}
		#endregion
		#region Code39
		//値 0-42 の順 (モジュラス43)、最後がスタート/ストップ
		private static readonly string m_strCode39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
		private static readonly int[] m_nCode39Table = {
			0x034, 0x121, 0x061, 0x160, 0x031, 0x130, 0x070, 0x025, 0x124, 0x064,
			0x109, 0x049, 0x148, 0x019, 0x118, 0x058, 0x00D, 0x10C, 0x04C, 0x01C,
			0x103, 0x043, 0x142, 0x013, 0x112, 0x052, 0x007, 0x106, 0x046, 0x016,
			0x181, 0x0C1, 0x1C0, 0x091, 0x190, 0x0D0, 0x085, 0x184, 0x0C4, 0x0A8,
			0x0A2, 0x08A, 0x02A, 0x094
		};
		private void CreateCode39()
		{
			string strData = m_strValue;
			// nSum adds up the character values for the mod-43 check.
			int nSum = 0;
			if (strData.Length == 0)
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			for (int i = 0; i < strData.Length; i++)
			{
				int nIndex = m_strCode39Chars.IndexOf(strData[i]);
				// '*' at index 43 is rejected in the data because it only frames the symbol.
				if (nIndex < 0 || nIndex > 42)
				{
					SetError(BarCodeErrorNo.Value);
					return;
				}
				nSum += nIndex;
			}
			if (m_bCheckCharMode)
				strData += m_strCode39Chars[nSum % 43];
			m_strNativeValue = "*" + strData + "*";
			// Each Code39 character is 9 elements.
			CreateGapPattern(m_strNativeValue, m_strCode39Chars, m_nCode39Table, 9);
		}
		#endregion
		#region Code128
		//値 0-106 のバー・スペース幅 (106 = ストップ)
		private static readonly string[] m_strCode128Table = {
			"212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
			"221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
			"221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
			"212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
			"231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
			"231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
			"314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
			"112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
			"111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
			"214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
			"114131", "311141", "411131", "211412", "211214", "211232", "2331112"
		};
		//文字列中の FNC1
		private const char m_chFNC1 = '\u00F1';
		private const int m_nNoCode = 1 << 20;
		private void CreateCode128()
		{
			string strValue = m_strValue;
			StringBuilder sbText = new StringBuilder();
			// A non-zero nCodeSet restricts encoding to code set nCodeSet - 1 (see Code128Cost).
			// Zero leaves the choice free.
			int nCodeSet = m_nCodeSet;
			//FNC1 の印と同じ文字は表せない
			if (strValue.Length == 0 || strValue.IndexOf(m_chFNC1) >= 0)
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			switch ((BarCodeType)m_nType)
			{
				case BarCodeType.EAN128CONVENI:
					strValue = FixedDigits(43);
					if (strValue == null) return;
					sbText.Append(m_chFNC1).Append(strValue);
					// Convenience-store data is forced into code set C after a leading FNC1.
					nCodeSet = (int)JalvoRia.VBReport7.CodeSet.CodeSetC;
					break;
				case BarCodeType.EAN128:
					//(AI)データ: 各 AI の前に FNC1、括弧なしは先頭に FNC1
					if (strValue[0] != '(') sbText.Append(m_chFNC1);
					for (int i = 0; i < strValue.Length; i++)
					{
						if (strValue[i] != '(')
						{
							sbText.Append(strValue[i]);
							continue;
						}
						int nClose = strValue.IndexOf(')', i);
						// nClose < i + 2 rejects a missing ')' (IndexOf gives -1) as well as an
						// empty "()".
						if (nClose < i + 2 || !IsDigits(strValue.Substring(i + 1, nClose - i - 1)))
						{
							SetError(BarCodeErrorNo.Value);
							return;
						}
						sbText.Append(m_chFNC1).Append(strValue, i + 1, nClose - i - 1);
						i = nClose;
					}
					break;
				default:
					sbText.Append(strValue);
					break;
			}
			string strText = sbText.ToString();
			int nLength = strText.Length;
			//nCost[i, s]: 位置 i 以降をコードセット s (0 = A, 1 = B, 2 = C) から表す最少シンボル数
			int[,] nCost = new int[nLength + 1, 3];
			// This fills the table from the end backward, so nCost[i + 1] and nCost[i + 2] are
			// ready when Code128Cost reads them. nCost[nLength, s] stays 0. A change of set adds
			// one symbol.
			for (int i = nLength - 1; i >= 0; i--)
			{
				for (int s = 0; s < 3; s++)
				{
					nCost[i, s] = m_nNoCode;
					for (int t = 0; t < 3; t++)
						nCost[i, s] = Math.Min(nCost[i, s], Code128Cost(strText, i, t, nCodeSet, nCost) + (t == s ? 0 : 1));
				}
			}
			//同じコストなら B, C, A の順
			int nSet = 1;
			// t % 3 visits C and then A. Each replaces B only when strictly cheaper, which gives
			// the tie order B, C, A.
			for (int t = 2; t < 4; t++)
			{
				if (nCost[0, t % 3] < nCost[0, nSet]) nSet = t % 3;
			}
			if (nCost[0, nSet] >= m_nNoCode)
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			List<int> lstCodes = new List<int>();
			// Start codes are 103 + set: 103 for A, 104 for B and 105 for C.
			lstCodes.Add(103 + nSet);
			for (int i = 0; i < nLength; )
			{
				//同じコストなら今のコードセット、次に B, C, A の順
				int nNext = nSet;
				int nBest = Code128Cost(strText, i, nSet, nCodeSet, nCost);
				for (int t = 1; t < 4; t++)
				{
					if (Code128Cost(strText, i, t % 3, nCodeSet, nCost) + 1 < nBest)
					{
						nNext = t % 3;
						nBest = Code128Cost(strText, i, nNext, nCodeSet, nCost) + 1;
					}
				}
				//切り替え: A へ 101, B へ 100, C へ 99
				if (nNext != nSet) lstCodes.Add(101 - nNext);
				nSet = nNext;
				if (strText[i] == m_chFNC1)
				{
					lstCodes.Add(102);
					i++;
				}
				else if (nSet == 2)
				{
					// Set C encodes two digits as one value. Example: "42" gives 42.
					lstCodes.Add(int.Parse(strText.Substring(i, 2)));
					i += 2;
				}
				else
				{
					// Control characters below 32 are only possible in set A, where they take
					// values 64-95. Other characters take ch - 32. Example: 'A' gives 33.
					lstCodes.Add(strText[i] < 32 ? strText[i] + 64 : strText[i] - 32);
					i++;
				}
			}
			//モジュラス103
			int nSum = lstCodes[0];
			for (int i = 1; i < lstCodes.Count; i++)
				nSum += lstCodes[i] * i;
			lstCodes.Add(nSum % 103);
			lstCodes.Add(106);
			List<byte> lstPattern = new List<byte>();
			foreach (int nCode in lstCodes)
			{
				string strWidths = m_strCode128Table[nCode];
				// Each width digit becomes that many modules, 1 for a bar and 0 for a space, so
				// m_Pattern here holds module bits. The stop entry has 7 widths.
				for (int j = 0; j < strWidths.Length; j++)
				{
					for (int k = 0; k < strWidths[j] - '0'; k++)
						lstPattern.Add((byte)(j % 2 == 0 ? 1 : 0));
				}
			}
			m_strNativeValue = strValue;
			m_Pattern = lstPattern.ToArray();
		}
		//位置 i の文字をコードセット s で表したときの残りのシンボル数 (表せなければ m_nNoCode)
		private static int Code128Cost(string strText, int i, int s, int nCodeSet, int[,] nCost)
		{
			char ch = strText[i];
			// A fixed code set makes every other set unusable.
			if (nCodeSet != 0 && nCodeSet != s + 1) return m_nNoCode;
			// FNC1 is one symbol in any set.
			if (ch == m_chFNC1) return 1 + nCost[i + 1, s];
			switch (s)
			{
				case 0:
					return ch < 96 ? 1 + nCost[i + 1, s] : m_nNoCode;
				case 1:
					return ch >= 32 && ch < 128 ? 1 + nCost[i + 1, s] : m_nNoCode;
				default:
					// Set C needs two digits starting at i and moves on two positions.
					return i + 1 < strText.Length && IsDigits(strText.Substring(i, 2)) ? 1 + nCost[i + 2, s] : m_nNoCode;
			}
		}
		#endregion
		#region CustomBarcode
		//値 0-18 (0-9, -, CC1-CC8) の3本のバー: 1 ロング, 2 上, 3 下, 4 タイミング
		private static readonly string m_strCustomTable = "144114132312123141321213231411414324342234432243423441111";
		private void CreateCustomBarcode()
		{
			string strValue = m_strValue;
			// The first 7 characters must be digits. Hyphens and letters are allowed only after
			// them.
			if (strValue.Length < 7 || !IsDigits(strValue.Substring(0, 7)))
			{
				SetError(BarCodeErrorNo.Value);
				return;
			}
			List<int> lstData = new List<int>();
			for (int i = 0; i < strValue.Length; i++)
			{
				char ch = strValue[i];
				if (ch >= '0' && ch <= '9')
					lstData.Add(ch - '0');
				else if (ch == '-')
					lstData.Add(10);
				else if (ch >= 'A' && ch <= 'Z')
				{
					//英字は CC1-CC3 + 数字
					lstData.Add(11 + (ch - 'A') / 10);
					lstData.Add((ch - 'A') % 10);
				}
				else
				{
					SetError(BarCodeErrorNo.Value);
					return;
				}
			}
			//20 桁まで (英字の制御コードだけを残さない)、不足は CC4
			if (lstData.Count > 20)
			{
				// When position 19 holds a control value, the cut is made at 19, so a letter is
				// never split from its digit.
				int nCut = lstData[19] > 10 ? 19 : 20;
				lstData.RemoveRange(nCut, lstData.Count - nCut);
			}
			while (lstData.Count < 20)
				lstData.Add(14);
			int nSum = 0;
			StringBuilder sbBars = new StringBuilder("13");
			foreach (int nData in lstData)
			{
				nSum += nData;
				sbBars.Append(m_strCustomTable, nData * 3, 3);
			}
			// The check value makes the sum a multiple of 19. Example: a sum of 40 gives (19 - 2)
			// % 19 = 17.
			sbBars.Append(m_strCustomTable, (19 - nSum % 19) % 19 * 3, 3);
			sbBars.Append("31");
			// The array has room for a zero between each pair of bars, so bar kinds sit at even
			// indices and odd indices stay 0.
			m_Pattern = new byte[sbBars.Length * 2 - 1];
			for (int i = 0; i < sbBars.Length; i++)
				m_Pattern[i * 2] = (byte)(sbBars[i] - '0');
			m_strNativeValue = strValue;
		}
		#endregion
	}
}
