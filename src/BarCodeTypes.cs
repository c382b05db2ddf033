/*
 * Holds the public enums and the error event type shared by the barcode classes. BarCodeCore
 * stores most settings as plain ints and casts them to these enums, so each member's numeric value
 * is what gets passed around.
 */
using System;

namespace JalvoRia.VBReport7
{
	#region Enums
	/// <summary>
	/// Values are implicit and sequential from 0, so EAN128CONVENI is 15. Inserting a member shifts
	/// the ints that Type stores.
	/// </summary>
	public enum BarCodeType
	{
		JAN13 = 0,
		JAN8,
		UPCA,
		UPCE,
		ITF6,
		ITF14,
		ITF16,
		ITF,
		Codabar,
		Code39,
		Code128,
		EAN128,
		CustomBarcode,
		QRCode,
		PDF417,
		EAN128CONVENI
	}
	public enum Unit
	{
		Pixel = 0,
		Millimeter,
		Point,
		Inch
	}
	public enum Rotate
	{
		Rotate0 = 0,
		Rotate90,
		Rotate180,
		Rotate270
	}
	//NW-7 チェックキャラクタの計算方法
	public enum CheckPattern
	{
		Md16 = 0,
		Md10W3,
		Md11,
		Md10W2,
		DR7,
		WMd11,
		Luhn
	}
	public enum CodeSet
	{
		CodeSetAuto = 0,
		CodeSetA,
		CodeSetB,
		CodeSetC
	}
	public enum QRModel
	{
		/// <summary>
		/// Starts at 1, which matches BarCodeCore's default m_nQRModel of 1.
		/// </summary>
		Model1 = 1,
		Model2 = 2
	}
	public enum QRVersion
	{
		/// <summary>
		/// VersionN has the value N, and 0 requests automatic choice.
		/// </summary>
		VersionAuto = 0,
		Version1, Version2, Version3, Version4, Version5,
		Version6, Version7, Version8, Version9, Version10,
		Version11, Version12, Version13, Version14, Version15,
		Version16, Version17, Version18, Version19, Version20,
		Version21, Version22, Version23, Version24, Version25,
		Version26, Version27, Version28, Version29, Version30,
		Version31, Version32, Version33, Version34, Version35,
		Version36, Version37, Version38, Version39, Version40
	}
	public enum QRLevel
	{
		LevelL = 0,
		LevelM,
		LevelQ,
		LevelH
	}
	public enum QRMask
	{
		/// <summary>
		/// MaskN has the value N+1, because 0 is reserved for automatic choice.
		/// </summary>
		MaskAuto = 0,
		Mask0, Mask1, Mask2, Mask3,
		Mask4, Mask5, Mask6, Mask7
	}
	public enum QRConnect
	{
		NotConnect = 0,
		Connect = 1
	}
	public enum PDFModel
	{
		Default = 0,
		Truncated = 1
	}
	public enum BarCodeErrorNo
	{
		/// <summary>
		/// ErrorNumber returns these as ints, and 0 means success.
		/// </summary>
		NoError = 0,
		Type,
		Unit,
		Zoom,
		Point,
		Rotate,
		DpiX,
		DpiY,
		BlackRatio,
		BarHeight,
		BarWidth,
		Element,
		Quiet,
		BarRatio,
		CharGap,
		FontSize,
		CheckPattern,
		CodeSet,
		Value,
		CheckDigit,
		QRModel,
		QRVersion,
		QRLevel,
		QRConnectAct,
		QRConnect,
		QRSourceIsEmpty,
		QRSourceIsLarge,
		QRConnectPos,
		QREscSeq,
		QRECIAssin,
		QRKanji,
		QRNumChar,
		QRAnkChar,
		QRByteChar,
		QRKanjiChar,
		QRSymbolOver,
		QRConnectMode,
		QRTooManySymbol,
		QRMask,
		PDFModel,
		PDFColumn,
		PDFRow,
		PDFLevel,
		PDFAspectRatio,
		PDFSourceIsEmpty,
		PDFSourceIsLarge,
		PDFGLIValue,
		PDFNumChar,
		PDFTextChar,
		PDFByteChar,
		PDFSymbolOver,
		ZoomOver,
		PointOver
	}
	//線形バーコードのエレメント (BarCode.Draw が読む値)
	public enum ElementType
	{
		/// <summary>
		/// Values are explicit and not contiguous, with no member for 2.
		/// </summary>
		Space = 0,
		Bar = 1,
		WideSpace = 3,
		WideBar = 4,
		Gap = 5
	}
	#endregion
	#region Error event
	/// <summary>
	/// Carries a single error number fixed at construction.
	/// </summary>
	public class BarCodeErrorEventArgs : EventArgs
	{
		public BarCodeErrorEventArgs(BarCodeErrorNo nErrorNo)
		{
			m_nErrorNo = nErrorNo;
		}
		public BarCodeErrorNo BarCodeErrorNo
		{
			get { return m_nErrorNo; }
		}
		private BarCodeErrorNo m_nErrorNo;
	}
	public delegate void BarCodeErrorEventHandler(object sender, BarCodeErrorEventArgs e);
	#endregion
}
