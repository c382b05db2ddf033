/*
 * Encodes QR Code model 1 and model 2 symbols. CreateQRCode splits the source bytes into units:
 * plain bytes, Shift_JIS pairs as values of 0x100 or more, and ECI designators as negative values.
 * It then picks the version, or with structured append divides the units among symbols of a fixed
 * version. QRSegment chooses the modes, and CreateQRCode writes the bit stream, pads it, adds
 * Reed-Solomon codewords per block and interleaves them for model 2. QRBuildMatrix lays out
 * function patterns and codewords in m_byteQRModule, marks the reserved modules in m_bQRFunction
 * and applies a mask. m_nQRSize must be set before the helpers that index these arrays run. The
 * result is one byte per module, row by row, in m_Pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace JalvoRia.VBReport7
{
	//QRコード モデル1・モデル2
	internal partial class BarCodeCore
	{
		#region QRCode
		/// <summary>
		/// A quarter of int.MaxValue, so the sums of costs built on it in QRSegment stay clear of
		/// overflow.
		/// </summary>
		private static readonly int m_nQRInfinity = int.MaxValue / 4;
		//英数字モードの文字 (値 0-44)
		private static readonly string m_strQRAlnum = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";
		//文字数指示子のビット数 [数字, 英数字, 8ビットバイト, 漢字][型番 1-9, 10-26, 27-40]
		private static readonly int[,] m_nQRCountBits = { { 10, 12, 14 }, { 9, 11, 13 }, { 8, 16, 16 }, { 8, 10, 12 } };
		//モデル2 ブロック数 [レベル L, M, Q, H][型番 1-40]
		private static readonly byte[] m_byteQR2Blocks = {
			1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25,
			1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49,
			1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68,
			1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81
		};
		//モデル2 ブロックあたりの誤り訂正コード語数
		private static readonly byte[] m_byteQR2EC = {
			7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30,
			10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28,
			13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30,
			17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30
		};
		//モデル1 ブロック数 [レベル L, M, Q, H][型番 1-14]
		private static readonly byte[] m_byteQR1Blocks = {
			1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 3, 3,
			1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 4, 4, 4, 4,
			1, 1, 1, 1, 1, 2, 2, 2, 3, 3, 4, 4, 4, 5,
			1, 1, 1, 1, 2, 2, 3, 3, 3, 4, 5, 5, 6, 6
		};
		//モデル1 ブロックあたりの誤り訂正コード語数
		private static readonly byte[] m_byteQR1EC = {
			7, 10, 15, 20, 26, 34, 42, 24, 30, 34, 40, 46, 36, 40,
			10, 16, 28, 40, 52, 32, 40, 48, 60, 68, 40, 46, 52, 60,
			13, 22, 36, 50, 66, 42, 52, 64, 50, 58, 52, 58, 66, 60,
			17, 30, 48, 66, 44, 56, 46, 56, 68, 58, 54, 62, 58, 66
		};
		/// <summary>
		/// Holds one 0/1 byte per module, row-major, with a side of m_nQRSize.
		/// </summary>
		private byte[] m_byteQRModule;
		/// <summary>
		/// Marks function modules, so that codeword placement and masking leave them alone.
		/// </summary>
		private bool[] m_bQRFunction;
		private int m_nQRSize;

		private void CreateQRCode()
		{
			byte[] byteSource = GetSourceBytes();
			if (byteSource.Length == 0)
			{
				SetError(BarCodeErrorNo.QRSourceIsEmpty);
				return;
			}
			//単位に分ける: 1バイト、Shift_JIS の2バイト (0x100 以上)、ECI 指定 (負数)
			List<int> listUnit = new List<int>();
			// Shift_JIS pairing is on at the start. After an ECI it stays on only for ECI 20.
			bool bShiftJIS = true;
			int nParity = 0;
			for (int i = 0; i < byteSource.Length; i++)
			{
				int nUnit = byteSource[i];
				if (m_bQREscCode != 0 && nUnit == m_bQREscCode)
				{
					// A doubled escape byte keeps one literal escape byte. The second byte is
					// skipped.
					if (i + 1 < byteSource.Length && byteSource[i + 1] == m_bQREscCode)
						i++;
					else if (i + 6 < byteSource.Length && IsDigits(Encoding.ASCII.GetString(byteSource, i + 1, 6)))
					{
						//ECI はモデル2のみ
						if (m_nQRModel == 1)
						{
							SetError(BarCodeErrorNo.QRECIAssin);
							return;
						}
						int nECI = int.Parse(Encoding.ASCII.GetString(byteSource, i + 1, 6));
						// The ECI is stored as -1 - n, so even ECI 0 is negative and cannot be
						// mistaken for a byte.
						listUnit.Add(-1 - nECI);
						bShiftJIS = nECI == 20;
						i += 6;
						continue;
					}
					else
					{
						SetError(BarCodeErrorNo.QREscSeq);
						return;
					}
				}
				else if (bShiftJIS && i + 1 < byteSource.Length &&
					(nUnit >= 0x81 && nUnit <= 0x9F || nUnit >= 0xE0 && nUnit <= 0xFC) &&
					byteSource[i + 1] >= 0x40 && byteSource[i + 1] <= 0xFC && byteSource[i + 1] != 0x7F)
				{
					// A lead byte in 0x81-0x9F or 0xE0-0xFC followed by a trail byte in 0x40-0xFC
					// other than 0x7F becomes one unit, (lead << 8) | trail.
					nUnit = (nUnit << 8) | byteSource[++i];
				}
				// XOR of every source byte outside ECI designators, written into the structured
				// append header.
				nParity ^= (nUnit >> 8) ^ (nUnit & 0xFF);
				listUnit.Add(nUnit);
			}
			int[] nUnits = listUnit.ToArray();
			int[] nModes = new int[nUnits.Length];
			int nVersion = m_nQRType;
			int nStart = 0;
			int nEnd = nUnits.Length;
			int nSymbols = 0;
			int nRaw, nBlocks, nEC;
			if (m_nQRConnect != 0)
			{
				//連結: 固定型番のシンボルに先頭から詰める (ヘッダ20ビット)
				int nBits = QRBlockInfo(nVersion, out nRaw, out nBlocks, out nEC) * 8 - (m_nQRModel == 1 ? 24 : 20);
				for (int nPos = 0; nPos < nUnits.Length; nSymbols++)
				{
					// Units are packed greedily from nPos. A result equal to nPos means not even
					// one unit fits in a symbol.
					int nNext = QRSegment(nUnits, nPos, nVersion, nBits, nModes);
					if (nNext == nPos)
					{
						SetError(BarCodeErrorNo.QRSourceIsLarge);
						return;
					}
					// Only the range for symbol number m_nQRSymbolNumber is kept. Each call fills
					// nModes only for its own range.
					if (nSymbols == m_nQRSymbolNumber)
					{
						nStart = nPos;
						nEnd = nNext;
					}
					nPos = nNext;
				}
				if (nSymbols > 16)
				{
					SetError(BarCodeErrorNo.QRTooManySymbol);
					return;
				}
				if (m_nQRSymbolNumber >= nSymbols)
				{
					SetError(BarCodeErrorNo.QRConnectPos);
					return;
				}
			}
			else
			{
				//型番自動: 収まる最小の型番
				int nLast = m_nQRType != 0 ? m_nQRType : m_nQRModel == 1 ? 14 : 40;
				// A fixed m_nQRType makes this loop run once. If nothing fits, nVersion ends one
				// past nLast.
				for (nVersion = m_nQRType != 0 ? m_nQRType : 1; nVersion <= nLast; nVersion++)
				{
					int nBits = QRBlockInfo(nVersion, out nRaw, out nBlocks, out nEC) * 8 - (m_nQRModel == 1 ? 4 : 0);
					if (QRSegment(nUnits, 0, nVersion, nBits, nModes) == nUnits.Length) break;
				}
				if (nVersion > nLast)
				{
					SetError(BarCodeErrorNo.QRSourceIsLarge);
					return;
				}
			}
			//ビット列
			List<bool> listBit = new List<bool>();
			int nGroup = nVersion < 10 ? 0 : nVersion < 27 ? 1 : 2;
			if (m_nQRModel == 1)
				QRAddBits(listBit, 0, 4);
			if (m_nQRConnect != 0)
			{
				// Structured append header: mode 3, this symbol's index, the count minus one, then
				// the parity byte.
				QRAddBits(listBit, 3, 4);
				QRAddBits(listBit, m_nQRSymbolNumber, 4);
				QRAddBits(listBit, nSymbols - 1, 4);
				QRAddBits(listBit, nParity, 8);
			}
			for (int i = nStart; i < nEnd; )
			{
				int nMode = nModes[i];
				if (nMode == 4)
				{
					//ECI 指定子
					int nECI = -1 - nUnits[i++];
					// The ECI designator is 8, 16 or 24 bits with its prefix bits set. Example:
					// ECI 20 is written in 8 bits.
					QRAddBits(listBit, 7, 4);
					if (nECI < 0x80)
						QRAddBits(listBit, nECI, 8);
					else if (nECI < 0x4000)
						QRAddBits(listBit, 0x8000 | nECI, 16);
					else
						QRAddBits(listBit, 0xC00000 | nECI, 24);
					continue;
				}
				int j = i;
				int nCount = 0;
				for (; j < nEnd && nModes[j] == nMode; j++)
					nCount += nMode == 2 && nUnits[j] >= 0x100 ? 2 : 1;
				// The mode indicator is 1 << mode, which gives 1, 2, 4 or 8.
				QRAddBits(listBit, 1 << nMode, 4);
				QRAddBits(listBit, nCount, m_nQRCountBits[nMode, nGroup]);
				for (; i < j; i++)
				{
					switch (nMode)
					{
						case 0:
							//3桁ずつ 10ビット、余りは 4・7ビット
							int nDigits = Math.Min(3, j - i);
							int nValue = 0;
							for (int k = 0; k < nDigits; k++)
								nValue = nValue * 10 + nUnits[i + k] - '0';
							// Example: "12345" is written as 123 in 10 bits and then 45 in 7 bits.
							QRAddBits(listBit, nValue, nDigits * 3 + 1);
							i += nDigits - 1;
							break;
						case 1:
							if (i + 1 < j)
							{
								// A pair is written as first * 45 + second. Example: "AC" gives 10
								// * 45 + 12 = 462.
								QRAddBits(listBit, m_strQRAlnum.IndexOf((char)nUnits[i]) * 45 + m_strQRAlnum.IndexOf((char)nUnits[i + 1]), 11);
								i++;
							}
							else
								QRAddBits(listBit, m_strQRAlnum.IndexOf((char)nUnits[i]), 6);
							break;
						case 2:
							QRAddBits(listBit, nUnits[i], nUnits[i] >= 0x100 ? 16 : 8);
							break;
						default:
							// Example: 0x935F minus 0x8140 is 0x121F, and 0x12 * 0xC0 + 0x1F =
							// 3487, written in 13 bits.
							int nKanji = nUnits[i] - (nUnits[i] <= 0x9FFC ? 0x8140 : 0xC140);
							QRAddBits(listBit, (nKanji >> 8) * 0xC0 + (nKanji & 0xFF), 13);
							break;
					}
				}
			}
			//終端パターン、埋め草ビット、埋め草コード語
			int nData = QRBlockInfo(nVersion, out nRaw, out nBlocks, out nEC);
			// The terminator is at most 4 zero bits and never goes past the capacity.
			QRAddBits(listBit, 0, Math.Min(4, nData * 8 - listBit.Count));
			QRAddBits(listBit, 0, (8 - listBit.Count % 8) % 8);
			for (int i = 0; listBit.Count < nData * 8; i++)
				QRAddBits(listBit, i % 2 == 0 ? 0xEC : 0x11, 8);
			byte[] byteData = new byte[nData];
			for (int i = 0; i < listBit.Count; i++)
			{
				if (listBit[i]) byteData[i >> 3] |= (byte)(0x80 >> (i & 7));
			}
			//ブロック分割と誤り訂正。モデル1は全ブロック同じ長さで並べるだけ、モデル2は交互に並べる
			byte[] byteCodewords = new byte[nRaw];
			// In model 2 the last nRaw % nBlocks blocks carry one more data codeword. Model 1
			// blocks all carry nShortData.
			int nShort = m_nQRModel == 1 ? nBlocks : nBlocks - nRaw % nBlocks;
			int nShortData = nRaw / nBlocks - nEC;
			for (int b = 0, nPos = 0; b < nBlocks; b++)
			{
				int nLength = nShortData + (b < nShort ? 0 : 1);
				byte[] byteEC = QRReedSolomon(byteData, nPos, nLength, nEC);
				for (int i = 0; i < nLength; i++)
					byteCodewords[m_nQRModel == 1 ? nPos + i : i * nBlocks + b - (i == nShortData ? nShort : 0)] = byteData[nPos + i];
				for (int i = 0; i < nEC; i++)
					byteCodewords[nData + (m_nQRModel == 1 ? b * nEC + i : i * nBlocks + b)] = byteEC[i];
				nPos += nLength;
			}
			//モデル1の剰余コード語
			for (int i = nData + nBlocks * nEC; i < nRaw; i++)
				byteCodewords[i] = (byte)((i - nData - nBlocks * nEC) % 2 == 0 ? 0xEC : 0x11);
			QRBuildMatrix(nVersion, byteCodewords);
			m_Pattern = m_byteQRModule;
			m_PatternSize = new Size(m_nQRSize, m_nQRSize);
			m_strNativeValue = GetSourceText();
			m_nQRAutoType = nVersion;
		}
		//データコード語数。全コード語数、ブロック数、ブロックあたりの誤り訂正コード語数も返す
		private int QRBlockInfo(int nVersion, out int nRaw, out int nBlocks, out int nEC)
		{
			if (m_nQRModel == 1)
			{
				// Example: version 1 gives 2 + 16 + 8 - 0 = 26 codewords.
				nRaw = 2 * nVersion * nVersion + 16 * nVersion + 8 - nVersion / 2 * 2;
				nBlocks = m_byteQR1Blocks[m_nQRLevel * 14 + nVersion - 1];
				nEC = m_byteQR1EC[m_nQRLevel * 14 + nVersion - 1];
				return (nRaw / nBlocks - nEC) * nBlocks;
			}
			//機能パターン以外のモジュール数
			int nModules = (16 * nVersion + 128) * nVersion + 64;
			if (nVersion >= 2)
			{
				int nAlign = nVersion / 7 + 2;
				nModules -= (25 * nAlign - 10) * nAlign - 55;
				if (nVersion >= 7) nModules -= 36;
			}
			nRaw = nModules / 8;
			nBlocks = m_byteQR2Blocks[m_nQRLevel * 40 + nVersion - 1];
			nEC = m_byteQR2EC[m_nQRLevel * 40 + nVersion - 1];
			return nRaw - nBlocks * nEC;
		}
		//最短のビット列になるモード分割 (コストは 1/6 ビット単位)。nBits に収まる最後の単位の次を返し、
		//nModes にモード (0 数字, 1 英数字, 2 8ビットバイト, 3 漢字, 4 ECI) を入れる
		private int QRSegment(int[] nUnits, int nStart, int nVersion, int nBits, int[] nModes)
		{
			int nGroup = nVersion < 10 ? 0 : nVersion < 27 ? 1 : 2;
			int[] nHeader = new int[4];
			int[] nCost = new int[4];
			int[,] nPrev = new int[nUnits.Length, 4];
			for (int m = 0; m < 4; m++)
				nCost[m] = nHeader[m] = (4 + m_nQRCountBits[m, nGroup]) * 6;
			int nEnd = nStart;
			int nEndMode = 0;
			for (int u = nStart; ; u++)
			{
				//ここでセグメントを閉じた場合の最小
				int nClosed = m_nQRInfinity;
				int nClosedMode = 0;
				for (int m = 0; m < 4; m++)
				{
					// Closing a segment rounds up to whole bits. Example: two digits cost 40,
					// which rounds to 42, or 7 bits.
					int nCeil = (nCost[m] + 5) / 6 * 6;
					if (nCeil < nClosed)
					{
						nClosed = nCeil;
						nClosedMode = m;
					}
				}
				if (u > nStart)
				{
					// nEnd becomes the last unit count whose cheapest closed cost fits in nBits.
					// The scan stops at the first that does not fit.
					if (nClosed > nBits * 6) break;
					nEnd = u;
					nEndMode = nClosedMode;
				}
				if (u == nUnits.Length) break;
				int nECI = -1 - nUnits[u];
				for (int m = 0; m < 4; m++)
				{
					int nChar = QRCharCost(nUnits[u], m);
					nPrev[u, m] = nClosedMode;
					if (nECI >= 0)
						nCost[m] = nClosed + (nECI < 0x80 ? 12 : nECI < 0x4000 ? 20 : 28) * 6 + nHeader[m];
					else if (nChar == m_nQRInfinity)
						nCost[m] = m_nQRInfinity;
					else if (nCost[m] < nClosed + nHeader[m])
					{
						nPrev[u, m] = m;
						nCost[m] += nChar;
					}
					else
						nCost[m] = nClosed + nHeader[m] + nChar;
				}
			}
			//後ろからたどる
			for (int u = nEnd - 1, m = nEndMode; u >= nStart; u--)
			{
				// Backtracking from nEndMode through nPrev gives each unit its mode. ECI units are
				// labelled 4.
				nModes[u] = nUnits[u] < 0 ? 4 : m;
				m = nPrev[u, m];
			}
			return nEnd;
		}
		//1単位のコスト (1/6 ビット)
		private static int QRCharCost(int nUnit, int nMode)
		{
			switch (nMode)
			{
				case 0:
					return nUnit >= '0' && nUnit <= '9' ? 20 : m_nQRInfinity;
				case 1:
					return nUnit < 0x80 && m_strQRAlnum.IndexOf((char)nUnit) >= 0 ? 33 : m_nQRInfinity;
				case 2:
					return nUnit < 0x100 ? 48 : 96;
				default:
					return nUnit >= 0x8140 && nUnit <= 0x9FFC || nUnit >= 0xE040 && nUnit <= 0xEBBF ? 78 : m_nQRInfinity;
			}
		}
		private static void QRAddBits(List<bool> listBit, int nValue, int nLength)
		{
			// Adds nLength bits, highest first. A length of 0 adds nothing.
			for (int i = nLength - 1; i >= 0; i--)
				listBit.Add(((nValue >> i) & 1) != 0);
		}
		//リード・ソロモン符号 GF(2^8) 0x11D、生成多項式の根 α^0 .. α^(nEC-1)
		private static byte[] QRReedSolomon(byte[] byteData, int nStart, int nLength, int nEC)
		{
			byte[] byteGenerator = new byte[nEC];
			byteGenerator[nEC - 1] = 1;
			int nRoot = 1;
			// This multiplies out the product of (x - α^i) for i below nEC. Coefficients are kept
			// highest first and the leading 1 is left implicit.
			for (int i = 0; i < nEC; i++)
			{
				for (int j = 0; j < nEC; j++)
				{
					byteGenerator[j] = (byte)QRMultiply(byteGenerator[j], nRoot);
					if (j + 1 < nEC) byteGenerator[j] ^= byteGenerator[j + 1];
				}
				nRoot = QRMultiply(nRoot, 2);
			}
			byte[] byteEC = new byte[nEC];
			// Polynomial division with a shift register. What remains in byteEC is the remainder,
			// which becomes the EC codewords.
			for (int i = 0; i < nLength; i++)
			{
				int nFactor = byteData[nStart + i] ^ byteEC[0];
				Array.Copy(byteEC, 1, byteEC, 0, nEC - 1);
				byteEC[nEC - 1] = 0;
				for (int j = 0; j < nEC; j++)
					byteEC[j] ^= (byte)QRMultiply(byteGenerator[j], nFactor);
			}
			return byteEC;
		}
		private static int QRMultiply(int x, int y)
		{
			int z = 0;
			// Shift-and-add multiplication in GF(256), reducing by 0x11D whenever bit 8 is set.
			// Example: 2 * 128 gives 0x1D.
			for (int i = 7; i >= 0; i--)
			{
				z = (z << 1) ^ ((z >> 7) * 0x11D);
				z ^= ((y >> i) & 1) * x;
			}
			return z;
		}
		#endregion
		#region QRCode Matrix
		private void QRBuildMatrix(int nVersion, byte[] byteCodewords)
		{
			// Example: version 1 gives a side of 21.
			int n = m_nQRSize = 17 + 4 * nVersion;
			m_byteQRModule = new byte[n * n];
			m_bQRFunction = new bool[n * n];
			//タイミングパターン、位置検出パターン、形式情報の場所
			for (int i = 0; i < n; i++)
			{
				// Timing patterns go first so the finder squares overwrite their ends. Format
				// areas are reserved with mask 0 and rewritten by QRApplyMask.
				QRSetFunction(6, i, i % 2 == 0);
				QRSetFunction(i, 6, i % 2 == 0);
			}
			QRSquare(3, 3, 4);
			QRSquare(n - 4, 3, 4);
			QRSquare(3, n - 4, 4);
			QRSetFormat(0);
			if (m_nQRModel == 1)
			{
				//右下のコーナーと拡張パターン
				QRSetFunction(n - 1, n - 1, true);
				QRSetFunction(n - 2, n - 1, false);
				QRSetFunction(n - 1, n - 2, false);
				QRSetFunction(n - 2, n - 2, false);
				for (int s = n - 12; s >= 13; s -= 8)
				{
					for (int i = s; i < s + 4; i++)
					{
						QRSetFunction(n - 1, i, true);
						QRSetFunction(n - 2, i, false);
						QRSetFunction(i, n - 1, true);
						QRSetFunction(i, n - 2, false);
					}
				}
				//コード語の枠: 右端の列、その左の列、中央の4列ずつ、左側の2列ずつ
				int nIndex = 0;
				QRSlot(byteCodewords, ref nIndex, n - 1, n - 3, 2, 2);
				for (int c = 1; c <= nVersion + 1; c++)
				{
					if (c % 2 == 1 || c > nVersion) QRSlot(byteCodewords, ref nIndex, n - 1, n - 1 - 4 * c, 2, 4);
				}
				for (int c = 0; c <= nVersion + 1; c++)
					QRSlot(byteCodewords, ref nIndex, n - 3, n - 1 - 4 * c, 2, 4);
				for (int g = 0; g <= nVersion; g++)
				{
					for (int y = n - 1; y > 0; y -= y == 8 ? 3 : 2)
					{
						if ((g == 0 && y < 10) || (y == n - 1 && g % 2 == 1 && g != nVersion)) continue;
						QRSlot(byteCodewords, ref nIndex, n - 5 - 4 * g, y, 4, 2);
					}
				}
				for (int x = 8; x > 0; x -= x == 8 ? 3 : 2)
				{
					for (int y = n - 9; y >= 12; y -= 4)
						QRSlot(byteCodewords, ref nIndex, x, y, 2, 4);
				}
			}
			else
			{
				//位置合わせパターン
				if (nVersion >= 2)
				{
					int nAlign = nVersion / 7 + 2;
					// Centres run back from n - 7 in steps of nStep, with the first always at 6.
					// Example, version 7: nAlign 3 and nStep 16, giving 6, 22, 38.
					int nStep = nVersion == 32 ? 26 : (nVersion * 4 + nAlign * 2 + 1) / (nAlign * 2 - 2) * 2;
					int[] nPos = new int[nAlign];
					nPos[0] = 6;
					for (int i = nAlign - 1, p = n - 7; i >= 1; i--, p -= nStep)
						nPos[i] = p;
					for (int i = 0; i < nAlign; i++)
					{
						for (int j = 0; j < nAlign; j++)
						{
							// The three corners that would overlap the finder patterns are
							// skipped.
							if ((i == 0 && j == 0) || (i == 0 && j == nAlign - 1) || (i == nAlign - 1 && j == 0)) continue;
							QRSquare(nPos[i], nPos[j], 2);
						}
					}
				}
				//型番情報 (BCH 18,6)
				if (nVersion >= 7)
				{
					int nRem = nVersion;
					for (int i = 0; i < 12; i++)
						nRem = (nRem << 1) ^ ((nRem >> 11) * 0x1F25);
					int nBits = (nVersion << 12) | nRem;
					for (int i = 0; i < 18; i++)
					{
						bool bDark = ((nBits >> i) & 1) != 0;
						// The 18 bits fill two mirrored 6x3 blocks near the top-right and
						// bottom-left finders.
						QRSetFunction(n - 11 + i % 3, i / 3, bDark);
						QRSetFunction(i / 3, n - 11 + i % 3, bDark);
					}
				}
				//2列ずつ右下から上下に往復して配置 (剰余ビットは 0)
				int nBit = 0;
				for (int nRight = n - 1; nRight >= 1; nRight -= 2)
				{
					// Column 6 holds the vertical timing pattern, so placement moves to columns 5
					// and 4.
					if (nRight == 6) nRight = 5;
					for (int nVert = 0; nVert < n; nVert++)
					{
						for (int j = 0; j < 2; j++)
						{
							int x = nRight - j;
							// The direction alternates per column pair. The rightmost pair of
							// version 1 (nRight 20) goes upward.
							int y = ((nRight + 1) & 2) == 0 ? n - 1 - nVert : nVert;
							// Once the codewords run out, the remaining data modules stay 0.
							if (m_bQRFunction[y * n + x] || nBit >= byteCodewords.Length * 8) continue;
							m_byteQRModule[y * n + x] = (byte)((byteCodewords[nBit >> 3] >> (7 - (nBit & 7))) & 1);
							nBit++;
						}
					}
				}
			}
			//マスク: 指定がなければ失点の最も少ないもの
			int nMask = m_nQRMask - 1;
			if (nMask < 0)
			{
				int nBest = int.MaxValue;
				for (int m = 0; m < 8; m++)
				{
					QRApplyMask(m);
					int nPenalty = QRPenalty();
					QRApplyMask(m);
					if (nPenalty < nBest)
					{
						nBest = nPenalty;
						nMask = m;
					}
				}
			}
			QRApplyMask(nMask);
		}
		private void QRSetFunction(int x, int y, bool bDark)
		{
			m_byteQRModule[y * m_nQRSize + x] = (byte)(bDark ? 1 : 0);
			m_bQRFunction[y * m_nQRSize + x] = true;
		}
		//位置検出パターン (半径4、分離パターン込み) と位置合わせパターン (半径2)
		private void QRSquare(int nX, int nY, int nRadius)
		{
			for (int dy = -nRadius; dy <= nRadius; dy++)
			{
				for (int dx = -nRadius; dx <= nRadius; dx++)
				{
					int x = nX + dx;
					int y = nY + dy;
					int nDist = Math.Max(Math.Abs(dx), Math.Abs(dy));
					if (x >= 0 && x < m_nQRSize && y >= 0 && y < m_nQRSize)
						QRSetFunction(x, y, nRadius == 4 ? nDist != 2 && nDist != 4 : nDist != 1);
				}
			}
		}
		//モデル1のコード語の枠 (縦 2x4、横 4x2、最初だけ 2x2 の4ビット):
		//右下 (nX, nY) から右→左、下→上に上位ビットから
		private void QRSlot(byte[] byteCodewords, ref int nIndex, int nX, int nY, int nWidth, int nHeight)
		{
			// Bits go from (nX, nY) leftward and then upward. A 2x2 slot takes only the codeword's
			// low 4 bits.
			int nValue = byteCodewords[nIndex++];
			int nBit = nWidth * nHeight;
			for (int r = 0; r < nHeight; r++)
			{
				for (int k = 0; k < nWidth; k++)
					m_byteQRModule[(nY - r) * m_nQRSize + nX - k] = (byte)((nValue >> --nBit) & 1);
			}
		}
		//形式情報 (BCH 15,5) と暗モジュール
		private void QRSetFormat(int nMask)
		{
			int n = m_nQRSize;
			// level ^ 1 turns the order L, M, Q, H (0-3) into the format codes 1, 0, 3, 2.
			int nData = ((m_nQRLevel ^ 1) << 3) | nMask;
			int nRem = nData;
			for (int i = 0; i < 10; i++)
				nRem = (nRem << 1) ^ ((nRem >> 9) * 0x537);
			int nBits = ((nData << 10) | nRem) ^ (m_nQRModel == 1 ? 0x2825 : 0x5412);
			for (int i = 0; i < 15; i++)
			{
				bool bDark = ((nBits >> i) & 1) != 0;
				// The first copy runs around the top-left finder and skips row and column 6. The
				// second copy is split between the top-right and the bottom-left.
				if (i < 6)
					QRSetFunction(8, i, bDark);
				else if (i < 8)
					QRSetFunction(8, i + 1, bDark);
				else if (i == 8)
					QRSetFunction(7, 8, bDark);
				else
					QRSetFunction(14 - i, 8, bDark);
				if (i < 8)
					QRSetFunction(n - 1 - i, 8, bDark);
				else
					QRSetFunction(8, n - 15 + i, bDark);
			}
			// The single dark module sits beside the bottom-left finder.
			QRSetFunction(8, n - 8, true);
		}
		//マスクをかけ (もう一度で外れる)、形式情報を書く
		private void QRApplyMask(int nMask)
		{
			int n = m_nQRSize;
			for (int y = 0; y < n; y++)
			{
				for (int x = 0; x < n; x++)
				{
					bool bInvert;
					switch (nMask)
					{
						case 0: bInvert = (y + x) % 2 == 0; break;
						case 1: bInvert = y % 2 == 0; break;
						case 2: bInvert = x % 3 == 0; break;
						case 3: bInvert = (y + x) % 3 == 0; break;
						case 4: bInvert = (y / 2 + x / 3) % 2 == 0; break;
						case 5: bInvert = y * x % 2 + y * x % 3 == 0; break;
						case 6: bInvert = (y * x % 2 + y * x % 3) % 2 == 0; break;
						default: bInvert = ((y + x) % 2 + y * x % 3) % 2 == 0; break;
					}
					// Function modules are never inverted. The format information is then
					// rewritten for this mask, so penalty scoring sees it.
					if (bInvert && !m_bQRFunction[y * n + x]) m_byteQRModule[y * n + x] ^= 1;
				}
			}
			QRSetFormat(nMask);
		}
		//失点: 同色の連続、2x2 の同色、1:1:3:1:1 のパターン、暗モジュールの割合
		private int QRPenalty()
		{
			int n = m_nQRSize;
			byte[] m = m_byteQRModule;
			int nPenalty = 0;
			int nDark = 0;
			for (int i = 0; i < n; i++)
			{
				for (int d = 0; d < 2; d++)
				{
					int nRun = 0;
					int nLast = -1;
					int nWindow = 0;
					for (int j = 0; j < n; j++)
					{
						int nModule = d == 0 ? m[i * n + j] : m[j * n + i];
						if (nModule == nLast)
						{
							nRun++;
							// A run of 5 adds 3, and each further module in the run adds 1.
							if (nRun == 5) nPenalty += 3;
							else if (nRun > 5) nPenalty++;
						}
						else
						{
							nRun = 1;
							nLast = nModule;
						}
						// Keeps the last 11 modules of the row or column and compares them with
						// two fixed patterns for 40 points.
						nWindow = ((nWindow << 1) | nModule) & 0x7FF;
						if (j >= 10 && (nWindow == 0x05D || nWindow == 0x5D0)) nPenalty += 40;
					}
				}
				for (int j = 0; j < n; j++)
				{
					int nModule = m[i * n + j];
					nDark += nModule;
					// Each 2x2 block of one colour adds 3. Overlapping blocks are counted
					// separately.
					if (i > 0 && j > 0 && nModule == m[i * n + j - 1] && nModule == m[(i - 1) * n + j] && nModule == m[(i - 1) * n + j - 1])
						nPenalty += 3;
				}
			}
			// Adds 10 for each full 5% that the dark share differs from 50%. Example: 220 dark of
			// 400 modules gives |4400 - 4000| / 400 = 1, which adds 10.
			return nPenalty + Math.Abs(nDark * 20 - n * n * 10) / (n * n) * 10;
		}
		#endregion
	}
}
