/*
 * Turns a value and a set of layout options into a drawn bar code symbol, for one-dimensional
 * types (JAN/UPC, ITF, Codabar, Code39, Code128 variants, a custom type) and matrix types (QR
 * Code, PDF417). Property setters check the input, push state into the BarCodeCore encoder through
 * CreatePattern, and then recompute the symbol size with CalcBarCodeSize; that order matters
 * because the size depends on the pattern and on the wide-bar and gap counts taken from it. All
 * lengths are kept in millimetres, and public getters and setters convert them to and from the
 * chosen Unit. Draw renders the pattern onto any Graphics, and GetBitmap and GetMetafile build a
 * surface sized from m_BarCodeSize before calling it. Each setter stores a failure in
 * barCodeErrorNo, and SetError then raises the Error event.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;

namespace JalvoRia.VBReport7
{
	/// <summary>
	/// Shared state: m_Pattern, m_nPatternSize/m_PatternSize and the counts derived from them are
	/// rebuilt only by CreatePattern, SetPattern and CalcBarCodeSize. m_BarCodeSize is always
	/// stored with width and height already swapped for 90 and 270 degree rotation.
	/// </summary>
	public class BarCode
	{
		#region Foundation
		#region  Declare 
		/// <summary>
		/// The screen device context is fetched only to serve as the reference DC for a new
		/// Metafile, and GetMetafile releases it right after construction.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetDC")]
		private static extern System.IntPtr GetDC(System.IntPtr hWnd);
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ReleaseDC")]
		private static extern int ReleaseDC(
			System.IntPtr hWnd,
			System.IntPtr hDC
		);
		#endregion
		#region Delegate
		/// <summary>
		/// Raised only through SetError, and only when barCodeErrorNo holds something other than
		/// NoError after a setter or pattern rebuild.
		/// </summary>
		public event BarCodeErrorEventHandler Error;
		/// <summary>
		/// Virtual so a subclass can observe or replace error reporting; the null test skips
		/// raising when nobody has subscribed.
		/// </summary>
		protected virtual void OnError(BarCodeErrorEventArgs e)
		{
			if (Error != null) Error(this, e);
		}
		#endregion
		/// <summary>
		/// The defaults are applied in dependency order: unit, dpi and type must be set before
		/// CalcZoom, the character height needs the snapped zoom, and bcCore must exist before
		/// CreatePattern runs.
		/// </summary>
		public BarCode()
		{
			m_ConvertUnits = new ConvertUnits();
			m_nType = BarCodeType.JAN13;
			m_nUnit = Unit.Pixel;
			m_fxDpi = m_fyDpi = 96F;
			m_bCheckCharMode = true;
			m_chStartChar = m_chStopChar = 'a';
			m_nCheckPattern = CheckPattern.Md16;
			m_nCodeSet = CodeSet.CodeSetAuto;
			m_strValue = "1234567890123";
			m_strNativeValue = "1234567890123";
			m_nRotate = Rotate.Rotate0;
			m_dblPoint =0;
			// With Pixel unit and 96 dpi, CalcZoom snaps the module to whole pixels: 0.33 mm *
			// 0.80 = 0.264 mm is under one pixel (0.2646 mm), so it becomes 1 pixel and the zoom
			// is recomputed as (int)(100*0.2646/0.33 + 0.9) = 81.
			CalcZoom(80, true);
			m_fBarHeight = 0F;
			m_fBarWidth = 0F;
			m_nBlackRatio = 100;
			m_bDrawMessage = true;
			m_bFlatHeight = false;
			m_bBearer = true;
			// Module width for the variable-width types, given as 2 pixels at the default
			// resolution but stored in millimetres like every other length field.
			m_fElement = m_ConvertUnits.ConvertUnit(
				Unit.Pixel,
				Unit.Millimeter,
				2F,
				m_fyDpi
			);
			m_fQuiet = 0F;
			m_fBarRatio = 2F;
			m_fCharGap = 0F;
			m_fCharHeight = 0F; // As Default
			m_nQRModel = QRModel.Model1;
			m_nQRVersion = QRVersion.VersionAuto;
			m_nQRLevel = QRLevel.LevelM;
			m_nQRMask = QRMask.MaskAuto;
			m_nQRConnect = QRConnect.NotConnect;
			m_nQRSymbolNumber = 0;
			m_bQREscCode = 0;
			m_nPDFModel = PDFModel.Default;
			m_nPDFColumn = 0;
			m_nPDFRow = 0;
			m_nPDFLevel = 0;
			m_bPDFInitialSymbol = false;
			m_fPDFRatio = 7.5F;
			barCodeErrorNo = BarCodeErrorNo.NoError;
			m_strErrorMessage = "";
			m_clrBarColor = Color.Black;
			m_clrBackColor = Color.White;
			// Replaces the zero set above with 2.4 mm scaled by the already snapped zoom (1.944 mm
			// at zoom 81); the font size is then this height in points, truncated to an integer.
			m_fCharHeight = 2.4F * m_nZoom / 100;
			m_Font = new Font(
				"ＭＳ ゴシック",
				(int)m_ConvertUnits.ConvertUnit(
					Unit.Millimeter,
					Unit.Point,
					m_fCharHeight,
					m_fyDpi
				)
			);
			m_nTextRenderingHint = TextRenderingHint.SystemDefault;
			m_nEmfType = EmfType.EmfPlusDual;
			m_nBlackBarRevision = m_nWhiteBarRevision = 0;
			m_nPatternSize = 0;
			m_nWideBarCount = m_nGapCount = 0;
			m_Pattern = null;
			m_brBarColor = new SolidBrush(m_clrBarColor);
			m_brBackColor = new SolidBrush(m_clrBackColor);
			m_fxPrintPos = m_fyPrintPos = 0F;
			// True means QR and PDF417 encode m_strValue; ValueB sets it false so they encode
			// m_byteValue instead.
			m_bUseValue = true; //2003/09/18 QR/PDF用

			// Placeholder size of 200 by 100 pixels, the same one CalcBarCodeSize and Draw fall
			// back to when there is no pattern.
			m_BarCodeSize.Width = m_ConvertUnits.ConvertUnit(
				Unit.Pixel,
				Unit.Millimeter,
				200,
				m_fxDpi
			);
			m_BarCodeSize.Height = m_ConvertUnits.ConvertUnit(
				Unit.Pixel,
				Unit.Millimeter,
				100,
				m_fxDpi
			);
			// The encoder is given the type first; CreatePattern then encodes the default value
			// and CalcBarCodeSize sizes it, so a new instance is ready to draw.
			this.bcCore = new BarCodeCore();
			this.bcCore.Type = (int)m_nType;
			CreatePattern();
			CalcBarCodeSize();
		}
		#endregion
		#region CharacterData
		public string Value
		{
			set
			{
				// A null value is ignored silently, and the previous value, pattern and error code
				// stay as they were.
				if (value == null) return;
				// The error is cleared before encoding; CreatePattern then copies the encoder's
				// error number, and SetError raises it before the size is recalculated.
				barCodeErrorNo = BarCodeErrorNo.NoError;
				m_strValue = value;
				m_bUseValue = true; //2003/09/18  QR/PDF用
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_strValue; }
		}
		public string NativeValue
		{
			set
			{
				// Only changes the text drawn under the bars and the size; the pattern is not
				// rebuilt. The next CreatePattern overwrites this string with the encoder's
				// NativeValue.
				if (value == null) return;
				// Also switches QR and PDF417 back to the string source for the next rebuild, even
				// though m_strValue is not changed here.
				m_bUseValue = true; //2003/09/22  QR/PDF用
				barCodeErrorNo = BarCodeErrorNo.NoError;
				m_strNativeValue = value;
				CalcBarCodeSize();
			}
			get { return m_strNativeValue; }
		}
		//QR/PDF用コード文字列
		public Byte[] ValueB
		{
			set
			{
				// The array is copied, so later changes to the caller's array do not reach the
				// encoder. Only QR and PDF417 read these bytes; other types keep encoding
				// m_strValue.
				if (value == null) return;
				m_bUseValue = false; //2003/09/19  QR/PDF用
				barCodeErrorNo = BarCodeErrorNo.NoError;				
				m_byteValue = new Byte[value.Length];
				value.CopyTo(m_byteValue, 0);
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_byteValue; }
		}
		#endregion
		#region Properties
		public BarCodeType Type
		{
			set
			{
				// Assigning the current type does nothing, so no pattern rebuild happens and no
				// event is raised.
				if (m_nType == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0 through 15 only; an out-of-range type keeps the old type and reports
				// BarCodeErrorNo.Type.
				if ((int)value < 0 || (int)value > 15)
				{
					barCodeErrorNo = BarCodeErrorNo.Type;
					SetError();
					return;
				}
				m_nType = value;
				// The convenience-store EAN128 form is encoded with code set C only, so the code
				// set is forced before the pattern is rebuilt.
				if (m_nType == BarCodeType.EAN128CONVENI && m_nCodeSet != CodeSet.CodeSetC)
					m_nCodeSet = CodeSet.CodeSetC;
				CreatePattern();
				SetError();
				// The fixed-module types have their own zoom ranges and pixel snapping, so zoom is
				// re-run for the new type. CalcZoom resets barCodeErrorNo, which is why SetError
				// is called before this step.
				switch (m_nType)
				{
					case BarCodeType.JAN13:
					case BarCodeType.JAN8:
					case BarCodeType.UPCA:
					case BarCodeType.UPCE:
					case BarCodeType.ITF6:
					case BarCodeType.ITF14:
					case BarCodeType.ITF16:
					case BarCodeType.ITF:
					case BarCodeType.CustomBarcode:
						CalcZoom(m_nZoom, true);
						break;
				}
				CalcBarCodeSize();
			}
			get { return m_nType; }
		}
		public BarCodeType _Type
		{
			// Alias that goes through Type, so it has the same checks and side effects.
			set { Type = value; }
			get { return m_nType; }
		}
		public Unit Unit
		{
			set
			{
				// Only the unit used by the public getters and setters changes; stored lengths
				// stay in millimetres. The size is recomputed because Pixel mode takes
				// pixel-rounded module widths.
				if (m_nUnit == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if ((int)value < 0 || (int)value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.Unit;
					SetError();
					return;
				}
				m_nUnit = value;
				CalcBarCodeSize();
			}
			get { return m_nUnit; }
		}
		public Unit _Unit
		{
			// Same validation and behaviour as Unit, for callers that use this name.
			set
			{
				if (m_nUnit == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if ((int)value < 0 || (int)value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.Unit;
					SetError();
					return;
				}
				m_nUnit = value;
				CalcBarCodeSize();
			}
			get { return m_nUnit; }
		}
		public int Zoom
		{
			set
			{
				// CalcZoom may clamp or pixel-snap the value and set ZoomOver, which SetError
				// reports; read Zoom back to get the value actually used.
				CalcZoom(value, true);
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nZoom; }
		}
		public float Point
		{
			set
			{
				// The point size is turned into zoom tenths, so 10.5 pt becomes 105 and 10.55 pt
				// is truncated to 105 as well; false makes range failures report PointOver.
				CalcZoom((int)(value * 10), false);
				SetError();
				CalcBarCodeSize();
			}
			get { return m_fPoint; }
		}
		public Rotate Rotate
		{
			set
			{
				// Rotation does not change stored lengths, but every size calculation swaps width
				// with height and x dpi with y dpi for 90 and 270 degrees.
				if (m_nRotate == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if ((int)value < 0 || (int)value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.Rotate;
					SetError();
					return;
				}
				m_nRotate = value;
				CalcBarCodeSize();
			}
			get { return m_nRotate; }
		}
		public float DpiX
		{
			set
			{
				if (m_fxDpi == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Resolution must lie in (0, 32767]; a rejected value leaves the old dpi and
				// reports DpiX.
				if (value <= 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.DpiX;
					SetError();
					return;
				}
				m_fxDpi = value;
				// In Pixel unit CalcZoom snaps the module to whole pixels at this dpi, so the
				// fixed-module types need their zoom re-snapped.
				switch (m_nType)
				{
					case BarCodeType.JAN13:
					case BarCodeType.JAN8:
					case BarCodeType.UPCA:
					case BarCodeType.UPCE:
					case BarCodeType.ITF6:
					case BarCodeType.ITF14:
					case BarCodeType.ITF16:
					case BarCodeType.ITF:
					case BarCodeType.CustomBarcode:
						CalcZoom(m_nZoom, true);
						break;
				}
				CalcBarCodeSize();
			}
			get { return m_fxDpi; }
		}
		public float DpiY
		{
			set
			{
				// Mirrors DpiX for the vertical resolution, with the same range and re-snap rules.
				if (m_fyDpi == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value <= 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.DpiY;
					SetError();
					return;
				}
				m_fyDpi = value;
				switch (m_nType)
				{
					case BarCodeType.JAN13:
					case BarCodeType.JAN8:
					case BarCodeType.UPCA:
					case BarCodeType.UPCE:
					case BarCodeType.ITF6:
					case BarCodeType.ITF14:
					case BarCodeType.ITF16:
					case BarCodeType.ITF:
					case BarCodeType.CustomBarcode:
						CalcZoom(m_nZoom, true);
						break;
				}
				CalcBarCodeSize();
			}
			get { return m_fyDpi; }
		}
		public int BlackRatio
		{
			set
			{
				if (m_nBlackRatio == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// A percentage in 50..150. FillRectangle applies it only when drawing in
				// millimetres, to widen or narrow each bar about its centre.
				if (value < 50 || value > 150)
				{
					barCodeErrorNo = BarCodeErrorNo.BlackRatio;
					SetError();
					return;
				}
				m_nBlackRatio = value;
				CalcBarCodeSize();
			}
			get { return m_nBlackRatio; }
		}
		public float BarHeight
		{
			set
			{
				// Zero is allowed and means the per-type default height. The value is converted
				// with the dpi of the axis the bars run along, which is x when the symbol is
				// turned 90 or 270 degrees.
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.BarHeight;
					SetError();
					return;
				}
				float fDpi = m_fyDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fxDpi;
				m_fBarHeight = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				CalcBarCodeSize();
			}
			// Converts the stored millimetres back to the current unit with the same
			// axis-dependent dpi used when setting.
			get
			{
				float fDpi = m_fyDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fxDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fBarHeight, 
					fDpi 
				); 
			}
		}
		public float BarWidth
		{
			set
			{
				// A nonzero width is a target for the whole symbol: CalcBarCodeSize then calls
				// CalcBarWidth, which derives the zoom or the module width from it. Zero turns
				// that off.
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.BarWidth;
					SetError();
					return;
				}
				float fDpi = m_fxDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fyDpi;
				m_fBarWidth = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				CalcBarCodeSize();
			}
			get
			{
				float fDpi = m_fxDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fyDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fBarWidth, 
					fDpi 
				); 
			}
		}
		public bool CheckCharMode
		{
			set
			{
				// The flag is handed to the encoder, which decides what it does; the pattern is
				// rebuilt because its length may change.
				if (m_bCheckCharMode == value) return;
				m_bCheckCharMode = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_bCheckCharMode; }
		}
		public bool DrawMessage
		{
			set
			{
				// Only the height changes: the text line is added to or removed from the symbol
				// height.
				if (m_bDrawMessage == value) return;
				m_bDrawMessage = value;
				CalcBarCodeSize();
			}
			get { return m_bDrawMessage; }
		}
		public bool FlatHeight
		{
			set
			{
				// When false, JAN/UPC guard bars (pattern code 2) extend below the normal bars by
				// zoom/100 mm.
				if (m_bFlatHeight == value) return;
				m_bFlatHeight = value;
				CalcBarCodeSize();
			}
			get { return m_bFlatHeight; }
		}
		public bool Bearer
		{
			set
			{
				// For ITF types, a frame 4.8 mm * zoom/100 thick is drawn around the bars and
				// added to both dimensions.
				if (m_bBearer == value) return;
				m_bBearer = value;
				CalcBarCodeSize();
			}
			get { return m_bBearer; }
		}
		public float Element
		{
			set
			{
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Must be positive, unlike the other lengths. The fixed-module JAN/UPC and ITF
				// types ignore it and use zoom instead.
				if (value <= 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.Element;
					SetError();
					return;
				}
				float fDpi = m_fxDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fyDpi;
				m_fElement = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				CalcBarCodeSize();
			}
			get
			{
				float fDpi = m_fxDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fyDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fElement, 
					fDpi 
				); 
			}
		}
		public float Quiet
		{
			set
			{
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.Quiet;
					SetError();
					return;
				}
				float fDpi = m_fxDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fyDpi;
				float fValue = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				// A nonzero quiet zone is raised to a minimum: 2.54 mm for the 1D types and
				// PDF417, four modules for QR. For example a 1 mm request with 0.5 mm QR modules
				// is stored as 2 mm. The clamp uses the element width at the time of setting and
				// is not redone if Element changes later.
				if (fValue != 0)
				{
					switch (m_nType)
					{
						case BarCodeType.Codabar:
						case BarCodeType.Code39:
						case BarCodeType.Code128:
						case BarCodeType.EAN128:
						case BarCodeType.PDF417:
						case BarCodeType.EAN128CONVENI:
							if (fValue < 2.54F) 
								fValue = 2.54F;
							break;
						case BarCodeType.QRCode:
							if (fValue < m_fElement * 4) 
								fValue = m_fElement * 4;
							break;
					}
				}
				// Zero is stored as is and means that the size and draw code pick their own
				// default quiet zone.
				m_fQuiet = fValue;
				CalcBarCodeSize();
			}
			get
			{
				float fDpi = m_fxDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fyDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fQuiet, 
					fDpi 
				); 
			}
		}
		public float BarRatio
		{
			set
			{
				if (m_fBarRatio == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// The ratio of wide to narrow elements must be in 2..3.
				if (value < 2 || value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.BarRatio;
					SetError();
					return;
				}
				// With modules narrower than 0.508 mm, ratios below 2.2 are raised to 2.2: 2.0
				// with a 0.3 mm module is stored as 2.2. The equality test above then compares
				// against the stored, possibly raised, value.
				if (value < 2.2F && m_fElement < 0.508F)
					m_fBarRatio = 2.2F;
				else
					m_fBarRatio = value;
				CalcBarCodeSize();
			}
			get { return m_fBarRatio; }
		}
		public float CharGap
		{
			set
			{
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.CharGap;
					SetError();
					return;
				}
				float fDpi = m_fxDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fyDpi;
				float fValue = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				// A nonzero gap is raised to at least one module; zero means Draw and the size
				// code use exactly one module as the gap.
				if (fValue != 0 && fValue < m_fElement) 
					fValue = m_fElement;
				m_fCharGap = fValue;
				CalcBarCodeSize();
			}
			get
			{
				float fDpi = m_fxDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fyDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fCharGap, 
					fDpi 
				); 
			}
		}
		public float FontSize
		{
			set
			{
				// Sets the text height in the current unit. Zero selects the per-type default in
				// CalcBarCodeSize, which also raises anything below 0.352778 mm (one point).
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 0 || value > 32767)
				{
					barCodeErrorNo = BarCodeErrorNo.FontSize;
					SetError();
					return;
				}
				float fDpi = m_fyDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					fDpi = m_fxDpi;
				m_fFontSize = m_ConvertUnits.ConvertUnit(
					m_nUnit,
					Unit.Millimeter,
					value,
					fDpi
				);
				CalcBarCodeSize();
			}
			get
			{
				float fDpi = m_fyDpi; 
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270) 
					fDpi = m_fxDpi; 
				return m_ConvertUnits.ConvertUnit( 
					Unit.Millimeter, 
					m_nUnit, 
					m_fFontSize, 
					fDpi 
				); 
			}
		}
		public char StartChar
		{
			set
			{
				// Assigning the current character does nothing and triggers no rebuild.
				if (m_chStartChar == value) return;
				// Any character outside the accepted set falls back to 'a', so 'x' is stored as
				// 'a' and no error is reported.
				m_chStartChar = 'a';
				
				// Only Codabar passes the start and stop characters to the encoder, but the
				// pattern is rebuilt for any type.
				if (value == 'a' || value == 'b' || value == 'c' || 
						value == 'd' || value == 'A' || value == 'B' || 
						value == 'C' || value == 'D' || value == 't' || 
						value == 'n' || value == '*' || value == 'e')
					m_chStartChar = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_chStartChar; }
		}
		public char StopChar
		{
			set
			{
				if (m_chStopChar == value) return;
				// Same fallback and accepted set as StartChar.
				m_chStopChar = 'a';
				if (value == 'a' || value == 'b' || value == 'c' || 
						value == 'd' || value == 'A' || value == 'B' ||
						value == 'C' || value == 'D' || value == 't' || 
						value == 'n' || value == '*' || value == 'e')
					m_chStopChar = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_chStopChar; }
		}
		public CheckPattern CheckPattern
		{
			set
			{
				if (m_nCheckPattern == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..6 and is handed to the encoder only when the type is Codabar.
				if ((int)value < 0 || (int)value > 6)
				{
					barCodeErrorNo = BarCodeErrorNo.CheckPattern;
					SetError();
					return;
				}
				m_nCheckPattern = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nCheckPattern; }
		}
		public CodeSet CodeSet
		{
			set
			{
				if (m_nCodeSet == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..3 and is sent to the encoder for Code128, EAN128 and EAN128CONVENI;
				// Type forces CodeSetC for EAN128CONVENI.
				if ((int)value < 0 || (int)value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.CodeSet;
					SetError();
					return;
				}
				m_nCodeSet = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nCodeSet; }
		}
		public QRModel QRModel
		{
			set
			{
				if (m_nQRModel == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Only the values 1 and 2 pass this range test.
				if ((int)value < 1 || (int)value > 2)
				{
					barCodeErrorNo = BarCodeErrorNo.QRModel;
					SetError();
					return;
				}
				// Model1 cannot hold versions above 14, so switching to Model1 while such a
				// version is set is refused, and the version is not adjusted.
				if (value == QRModel.Model1 && m_nQRVersion > QRVersion.Version14)
				{
					barCodeErrorNo = BarCodeErrorNo.QRModel;
					SetError();
					return;
				}
				m_nQRModel = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRModel; }
		}
		public QRVersion QRVersion
		{
			set
			{
				if (m_nQRVersion == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..40; the same checks as for QRModel keep the model and version
				// consistent from either side.
				if ((int)value < 0 || (int)value > 40)
				{
					barCodeErrorNo = BarCodeErrorNo.QRVersion;
					SetError();
					return;
				}
				if (m_nQRModel == QRModel.Model1 && value > QRVersion.Version14)
				{
					barCodeErrorNo = BarCodeErrorNo.QRVersion;
					SetError();
					return;
				}
				// Connection mode needs an explicit version, so VersionAuto is refused while
				// QRConnect is anything but NotConnect.
				if (m_nQRConnect != QRConnect.NotConnect && value == QRVersion.VersionAuto)
				{
					barCodeErrorNo = BarCodeErrorNo.QRVersion;
					SetError();
					return;
				}
				m_nQRVersion = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRVersion; }
		}
		public QRVersion QRAutoVersion
		{
			get
			{
				// Returns the version in effect: VersionAuto for non-QR types, the chosen version
				// if one was set, otherwise the version the encoder picked during the last pattern
				// build.
				if (m_nType != BarCodeType.QRCode)
					return QRVersion.VersionAuto;
				if (m_nQRVersion != QRVersion.VersionAuto)
					return m_nQRVersion;
				return (QRVersion)bcCore.QRAutoType;
			}
		}
		public QRLevel QRLevel
		{
			set
			{
				if (m_nQRLevel == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..3, and the value is sent to the encoder on the next CreatePattern.
				if ((int)value < 0 || (int)value > 3)
				{
					barCodeErrorNo = BarCodeErrorNo.QRLevel;
					SetError();
					return;
				}
				m_nQRLevel = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRLevel; }
		}
		public QRMask QRMask
		{
			set
			{
				if (m_nQRMask == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..8, and the value is sent to the encoder on the next CreatePattern.
				if ((int)value < 0 || (int)value > 8)
				{
					barCodeErrorNo = BarCodeErrorNo.QRMask;
					SetError();
					return;
				}
				m_nQRMask = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRMask; }
		}
		public QRConnect QRConnect
		{
			set
			{
				if (m_nQRConnect == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if ((int)value < 0 || (int)value > 2)
				{
					barCodeErrorNo = BarCodeErrorNo.QRConnect;
					SetError();
					return;
				}
				// The counterpart of the QRVersion rule: connection can be turned on only after an
				// explicit version is set, so the version has to be assigned first.
				if (m_nQRVersion == QRVersion.VersionAuto && value != QRConnect.NotConnect)
				{
					barCodeErrorNo = BarCodeErrorNo.QRConnect;
					SetError();
					return;
				}
				m_nQRConnect = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRConnect; }
		}
		public int QRSymbolNumber
		{
			set
			{
				if (m_nQRSymbolNumber == value) return;
				// Accepts 0..15; an out-of-range number reports QRSymbolOver and keeps the old
				// value.
				if (value < 0 || value > 15)
				{
					barCodeErrorNo = BarCodeErrorNo.QRSymbolOver;
					SetError();
					return;
				}
				m_nQRSymbolNumber = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nQRSymbolNumber; }
		}
		public Byte QREscCode
		{
			set
			{
				// Stored and passed to the encoder as is; the encoder decides what it means.
				if (m_bQREscCode == value) return;
				m_bQREscCode = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_bQREscCode; }
		}
		public PDFModel PDFModel
		{
			set
			{
				if (m_nPDFModel == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Only 0 and 1 are accepted.
				if ((int)value < 0 || (int)value > 1)
				{
					barCodeErrorNo = BarCodeErrorNo.PDFModel;
					SetError();
					return;
				}
				m_nPDFModel = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nPDFModel; }
		}
		public int PDFColumn
		{
			set
			{
				if (m_nPDFColumn == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..30 and is passed to the encoder without further interpretation.
				if (value < 0 || value > 30)
				{
					barCodeErrorNo = BarCodeErrorNo.PDFColumn;
					SetError();
					return;
				}
				m_nPDFColumn = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nPDFColumn; }
		}
		public int PDFRow
		{
			set
			{
				if (m_nPDFRow == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Zero is let through as is; any other row count must be in 3..90.
				if (value != 0)
				{
					if (value < 3 || value > 90)
					{
						barCodeErrorNo = BarCodeErrorNo.PDFRow;
						SetError();
						return;
					}
				}
				m_nPDFRow = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nPDFRow; }
		}
		public int PDFLevel
		{
			set
			{
				if (m_nPDFLevel == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				// Accepts 0..8 and is passed to the encoder.
				if (value < 0 || value > 8)
				{
					barCodeErrorNo = BarCodeErrorNo.PDFLevel;
					SetError();
					return;
				}
				m_nPDFLevel = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_nPDFLevel; }
		}
		public bool PDFInitialSymbol
		{
			set
			{
				// Passed to the encoder on the next rebuild; it does not change any size rule
				// here.
				if (m_bPDFInitialSymbol == value) return;
				m_bPDFInitialSymbol = value;
				CreatePattern();
				SetError();
				CalcBarCodeSize();
			}
			get { return m_bPDFInitialSymbol; }
		}
		//2003/04/26 アスペクト比(X:Y)のYに対するX
		public float PDFRatio
		{
			set
			{
				// PDF417 row height as a multiple of the module width, in 1..10; only the size
				// changes, not the pattern. With 0.5 mm modules and the default 7.5, each row is
				// 3.75 mm high.
				if (m_fPDFRatio == value) return;
				barCodeErrorNo = BarCodeErrorNo.NoError;
				if (value < 1 || value > 10)
				{
					barCodeErrorNo = BarCodeErrorNo.PDFAspectRatio;
					SetError();
					return;
				}
				m_fPDFRatio = value;
				CalcBarCodeSize();
			}
			get { return m_fPDFRatio; }
		}
		#endregion
		#region Errors
		/// <summary>
		/// The last error code; CalcZoom and many setters reset it to NoError, so it reflects only
		/// the latest operation.
		/// </summary>
		public BarCodeErrorNo BarCodeErrorNo { get { return barCodeErrorNo; } }
		public string BarCodeErrorMessage
		{
			get
			{
				// Looks up localized text in the resources tied to this type on every call, and
				// stores the result in m_strErrorMessage.
				ResourceManager rm = new ResourceManager(typeof(BarCode));
				switch (barCodeErrorNo)
				{
					case BarCodeErrorNo.Type:
						m_strErrorMessage = rm.GetString("Error_Type"); break;
					case BarCodeErrorNo.Unit:
						m_strErrorMessage = rm.GetString("Error_Unit"); break;
					case BarCodeErrorNo.Zoom:
						m_strErrorMessage = rm.GetString("Error_Zoom"); break;
					case BarCodeErrorNo.Point:
						m_strErrorMessage = rm.GetString("Error_Point"); break;
					case BarCodeErrorNo.Rotate:
						m_strErrorMessage = rm.GetString("Error_Rotate"); break;
					case BarCodeErrorNo.DpiX:
						m_strErrorMessage = rm.GetString("Error_DpiX"); break;
					case BarCodeErrorNo.DpiY:
						m_strErrorMessage = rm.GetString("Error_DpiY"); break;
					case BarCodeErrorNo.BlackRatio:
						m_strErrorMessage = rm.GetString("Error_BlackRatio"); break;
					case BarCodeErrorNo.BarHeight:
						m_strErrorMessage = rm.GetString("Error_BarHeight"); break;
					case BarCodeErrorNo.BarWidth:
						m_strErrorMessage = rm.GetString("Error_BarWidth"); break;
					case BarCodeErrorNo.Element:
						m_strErrorMessage = rm.GetString("Error_Element"); break;
					case BarCodeErrorNo.Quiet:
						m_strErrorMessage = rm.GetString("Error_Quiet"); break;
					case BarCodeErrorNo.BarRatio:
						m_strErrorMessage = rm.GetString("Error_BarRatio"); break;
					case BarCodeErrorNo.CharGap:
						m_strErrorMessage = rm.GetString("Error_CharGap"); break;
					case BarCodeErrorNo.FontSize:
						m_strErrorMessage = rm.GetString("Error_FontSize"); break;
					case BarCodeErrorNo.CheckPattern:
						m_strErrorMessage = rm.GetString("Error_CheckPattern"); break;
					case BarCodeErrorNo.CodeSet:
						m_strErrorMessage = rm.GetString("Error_CodeSet"); break;
					case BarCodeErrorNo.Value:
						m_strErrorMessage = rm.GetString("Error_Value"); break;
					case BarCodeErrorNo.CheckDigit:
						m_strErrorMessage = rm.GetString("Error_CheckDigit"); break;
					case BarCodeErrorNo.QRModel:
						m_strErrorMessage = rm.GetString("Error_QRModel"); break;
					case BarCodeErrorNo.QRVersion:
						m_strErrorMessage = rm.GetString("Error_QRVersion"); break;
					case BarCodeErrorNo.QRLevel:
						m_strErrorMessage = rm.GetString("Error_QRLevel"); break;
					case BarCodeErrorNo.QRConnectAct:
						m_strErrorMessage = rm.GetString("Error_QRConnectActe"); break;
					case BarCodeErrorNo.QRConnect:
						m_strErrorMessage = rm.GetString("Error_QRConnect"); break;
					case BarCodeErrorNo.QRSourceIsEmpty:
						m_strErrorMessage = rm.GetString("Error_QRSourceIsEmpty"); break;
					case BarCodeErrorNo.QRSourceIsLarge:
						m_strErrorMessage = rm.GetString("Error_QRSourceIsLarge"); break;
					case BarCodeErrorNo.QRConnectPos:
						m_strErrorMessage = rm.GetString("Error_QRConnectPos"); break;
					case BarCodeErrorNo.QREscSeq:
						m_strErrorMessage = rm.GetString("Error_QREscSeq"); break;
					case BarCodeErrorNo.QRECIAssin:
						m_strErrorMessage = rm.GetString("Error_QRECIAssin"); break;
					case BarCodeErrorNo.QRKanji:
						m_strErrorMessage = rm.GetString("Error_QRKanji"); break;
					case BarCodeErrorNo.QRNumChar:
						m_strErrorMessage = rm.GetString("Error_QRNumChar"); break;
					case BarCodeErrorNo.QRAnkChar:
						m_strErrorMessage = rm.GetString("Error_QRAnkChar"); break;
					case BarCodeErrorNo.QRByteChar:
						m_strErrorMessage = rm.GetString("Error_QRByteChar"); break;
					case BarCodeErrorNo.QRKanjiChar:
						m_strErrorMessage = rm.GetString("Error_QRKanjiChar"); break;
					case BarCodeErrorNo.QRSymbolOver:
						m_strErrorMessage = rm.GetString("Error_QRSymbolOver"); break;
					case BarCodeErrorNo.QRConnectMode:
						m_strErrorMessage = rm.GetString("Error_QRConnectMode"); break;
					case BarCodeErrorNo.QRTooManySymbol:
						m_strErrorMessage = rm.GetString("Error_QRTooManySymbol"); break;
					case BarCodeErrorNo.QRMask:
						m_strErrorMessage = rm.GetString("Error_QRMask"); break;
					case BarCodeErrorNo.PDFModel:
						m_strErrorMessage = rm.GetString("Error_PDFModel"); break;
					case BarCodeErrorNo.PDFColumn:
						m_strErrorMessage = rm.GetString("Error_PDFColumn"); break;
					case BarCodeErrorNo.PDFRow:
						m_strErrorMessage = rm.GetString("Error_PDFRow"); break;
					case BarCodeErrorNo.PDFLevel:
						m_strErrorMessage = rm.GetString("Error_PDFLevel"); break;
					case BarCodeErrorNo.PDFAspectRatio:
						m_strErrorMessage = rm.GetString("Error_PDFAspectRatio"); break;
					case BarCodeErrorNo.PDFSourceIsEmpty:
						m_strErrorMessage = rm.GetString("Error_PDFSourceIsEmpty"); break;
					case BarCodeErrorNo.PDFSourceIsLarge:
						m_strErrorMessage = rm.GetString("Error_PDFSourceIsLarge"); break;
					case BarCodeErrorNo.PDFGLIValue:
						m_strErrorMessage = rm.GetString("Error_PDFGLIValue"); break;
					case BarCodeErrorNo.PDFNumChar:
						m_strErrorMessage = rm.GetString("Error_PDFNumChar"); break;
					case BarCodeErrorNo.PDFTextChar:
						m_strErrorMessage = rm.GetString("Error_PDFTextChar"); break;
					case BarCodeErrorNo.PDFByteChar:
						m_strErrorMessage = rm.GetString("Error_PDFByteChar"); break;
					case BarCodeErrorNo.PDFSymbolOver:
						m_strErrorMessage = rm.GetString("Error_PDFSymbolOver"); break;
					// Codes without a case, such as NoError, ZoomOver and PointOver, produce an
					// empty string.
					default:
						m_strErrorMessage = ""; break;
				}
				return (string)m_strErrorMessage.Clone();
			}
		}
		#endregion
		#region  Color
		public Color BarColor
		{
			set
			{
				// Skips equal colours so the brush is not rebuilt; otherwise the old brush is
				// disposed before the new one replaces it.
				if (m_clrBarColor == value) return;
				m_clrBarColor = value;
				m_brBarColor.Dispose();
				m_brBarColor = new SolidBrush(m_clrBarColor);
			}
			get { return m_clrBarColor; }
		}
		public Color BackColor
		{
			set
			{
				// Same brush replacement as BarColor, for the background brush used by Draw and
				// GetBitmap.
				if (m_clrBackColor == value) return;
				m_clrBackColor = value;
				m_brBackColor.Dispose();
				m_brBackColor = new SolidBrush(m_clrBackColor);
			}
			get { return m_clrBackColor; }
		}
		#endregion
		#region Font
		public Font Font
		{
			set
			{
				// The font is cloned in both directions, so callers never share the internal
				// instance. For most types CalcBarCodeSize rebuilds m_Font at its own computed
				// height, so only the name and style set here last.
				m_Font = (Font)value.Clone();
				CalcBarCodeSize();
			}
			get { return (Font)m_Font.Clone(); }
		}
		public TextRenderingHint TextRenderingHint
		{
			// Applied to the Graphics in DrawString just before each character is drawn.
			set { m_nTextRenderingHint = value; }
			get { return m_nTextRenderingHint; }
		}
		public EmfType EmfType
		{
			// Passed to the Metafile constructor in GetMetafile.
			set { m_nEmfType = value; }
			get { return m_nEmfType; }
		}
		#endregion
		#region Revision
		public int BlackBarRevisionValue
		{
			// A pixel adjustment added to the width of every black module of the Code128, EAN128
			// and EAN128CONVENI types, in both the size and the draw code.
			set { m_nBlackBarRevision = value; }
			get { return m_nBlackBarRevision; }
		}
		public int WhiteBarRevisionValue
		{
			// A pixel adjustment added to every white module of the same types; if module plus
			// both adjustments is not positive, both are ignored.
			set { m_nWhiteBarRevision = value; }
			get { return m_nWhiteBarRevision; }
		}
		#endregion
		#region Methods
		public void SetPattern(byte[] Pattern)
		{
			// Replaces the 1D pattern directly, bypassing the encoder; the next CreatePattern
			// overwrites it.
			m_Pattern = new byte[Pattern.Length];
			Pattern.CopyTo(m_Pattern,0);
			m_nPatternSize = Pattern.Length;
			CalcBarCodeSize();
		}
		//Matrix用 2003/05/19
		public void SetMatrixPattern(Byte[] Pattern, Size PatternSize)
		{
			// The buffer holds Width*Height cells in row-major order. Array.CopyTo throws if the
			// source is longer; a shorter source leaves the remaining cells at 0, which Draw
			// treats as light.
			m_Pattern = new byte[PatternSize.Width * PatternSize.Height];
			Pattern.CopyTo(m_Pattern, 0);
			// m_nPatternSize is left unchanged, so matrix drawing still depends on the type being
			// QR or PDF417.
			m_PatternSize = PatternSize;
			CalcBarCodeSize();
		}

		public Bitmap GetBitmap()
		{
			// Shortcut that leaves the bitmap at its default resolution.
			return GetBitmap(false);
		}
		public Bitmap GetBitmap(bool setDpi)
		{
			float fxDpi;
			float fyDpi=0;
			// The size is recomputed first because Draw and the image dimensions both rely on a
			// current m_BarCodeSize.
			CalcBarCodeSize();
			// Outside Pixel unit the bitmap is rendered at 96 dpi; in Pixel unit the configured
			// dpi gives the pixel count. The millimetre size is converted and truncated to whole
			// pixels.
			if (m_nUnit != Unit.Pixel)
				fxDpi = fyDpi = 96F;
			else
			{
				fxDpi = m_fxDpi;
				fyDpi = m_fyDpi;
			}
			SizeF ImageSize = new SizeF(
				m_ConvertUnits.ConvertUnit(
				Unit.Millimeter, Unit.Pixel, m_BarCodeSize.Width, fxDpi),
				m_ConvertUnits.ConvertUnit(
				Unit.Millimeter, Unit.Pixel, m_BarCodeSize.Height, fyDpi)
			);
			Bitmap image = new Bitmap((int)ImageSize.Width, (int)ImageSize.Height);
			Graphics g = Graphics.FromImage(image);
			g.Clear(m_clrBackColor);
			// Draw with bDisplay false draws in pixels in Pixel unit and in millimetres otherwise,
			// so the image must already match the pixel size computed above.
			g.FillRectangle(m_brBackColor, 0, 0, ImageSize.Width, ImageSize.Height);
			Draw(g, false);
			g.Dispose();
			// The resolution is set only when asked and only in Pixel unit, so the image's dpi
			// agrees with the pixel counts used.
			if (setDpi && m_nUnit == Unit.Pixel)
				image.SetResolution(fxDpi, fyDpi);
			// A clone is returned and the original is disposed, so the caller owns an independent
			// bitmap.
			Bitmap copyImage = (Bitmap)image.Clone();
			image.Dispose();
			return copyImage;
		}
		public Metafile GetMetafile()
		{
			// The screen DC serves only as the reference for creating the metafile and is released
			// before drawing starts.
			IntPtr nHDC = GetDC(new IntPtr(0)); 
			float fxDpi, fyDpi=0;
			CalcBarCodeSize();
			if (m_nUnit != Unit.Pixel)
				fxDpi = fyDpi = 96F;
			else
			{
				fxDpi = m_fxDpi;
				fyDpi = m_fyDpi;
			}
			RectangleF RetSize = new RectangleF(
				0, 0,
				m_ConvertUnits.ConvertUnit(
				Unit.Millimeter, Unit.Pixel, m_BarCodeSize.Width, fxDpi),
				m_ConvertUnits.ConvertUnit(
				Unit.Millimeter, Unit.Pixel, m_BarCodeSize.Height, fyDpi)
			);
			// The frame rectangle is in pixels, computed with the same 96-dpi-or-configured rule
			// as GetBitmap.
			Metafile metaFile = new Metafile(nHDC, RetSize,
			MetafileFrameUnit.Pixel, m_nEmfType);
			ReleaseDC(new IntPtr(0), nHDC); 
			Graphics g = Graphics.FromImage(metaFile);
			g.Clear(m_clrBackColor);
			Draw(g, false);
			g.Dispose();
			Metafile Clone = (Metafile)metaFile.Clone();
			metaFile.Dispose();
			return Clone;
		}
		public float GetScaleHeight(Unit unit)
		{
			// In Pixel unit the height comes from GetPixelBarCodeSize, which rounds modules to
			// whole pixels as Draw does; otherwise the millimetre size is used. Either way it is
			// then converted with the y dpi.
			float fHeight=0;
			CalcBarCodeSize();
			if (m_nUnit != Unit.Pixel)
				fHeight = m_BarCodeSize.Height;
			else
				fHeight = GetPixelBarCodeSize().Height;
			if (unit != Unit.Millimeter)
				fHeight = m_ConvertUnits.ConvertUnit(
					Unit.Millimeter,
					unit,
					fHeight,
					m_fyDpi
				);
			return fHeight;
		}
		public float GetScaleWidth(Unit unit)
		{
			// The width counterpart of GetScaleHeight, converted with the x dpi.
			float fWidth=0;
			CalcBarCodeSize();
			if (m_nUnit != Unit.Pixel)
				fWidth = m_BarCodeSize.Width;
			else
				fWidth = GetPixelBarCodeSize().Width;
			if (unit != Unit.Millimeter)
				fWidth = m_ConvertUnits.ConvertUnit(
					Unit.Millimeter,
					unit,
					fWidth,
					m_fxDpi
				);
			return fWidth;
		}
		#endregion
		#region  Number 7.1/10/19 追加
		protected internal SizeF GetBarCodeSize(Unit nUnit, float fxDpi, float fyDpi)
		{
			// Converts the cached size without recalculating it, using the caller's dpi values, so
			// it reflects the last CalcBarCodeSize or Draw.
			return new SizeF(
					m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Width, fxDpi),
					m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Height, fyDpi)
				);
		}
		/// <summary>
		/// Recomputes the millimetre size the way pixel-mode drawing lays it out: each module is
		/// rounded to whole pixels first, so with N modules of one pixel at 96 dpi the width is
		/// N*25.4/96 mm.
		/// </summary>
		private SizeF GetPixelBarCodeSize()
		{
			int i = 0, j, nQuietSize = 0;
			float fITFBearer = 0;
			float fHeight = 0, fWidth = 0;
			switch (m_nType)
			{
				case BarCodeType.JAN13:
				case BarCodeType.JAN8:
				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					// Fixed-module types take their module from zoom: 0.33 mm for JAN/UPC, 1.016
					// mm for ITF. The height is taken from the already rotated m_BarCodeSize, then
					// the final swap restores the layout.
					i = Convert.ToInt32((0.33F * m_nZoom / 100) * m_fxDpi / 25.4f);
					fWidth = i * m_nPatternSize * 25.4f / m_fxDpi;
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
						fHeight = m_BarCodeSize.Width;
					else
						fHeight = m_BarCodeSize.Height;
					break;
				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					i = Convert.ToInt32((1.016F * m_nZoom / 100) * m_fxDpi / 25.4f);
					fITFBearer = m_bBearer ? 4.8F * m_nZoom / 100 : 0;
					// Each wide element adds 1.5 modules to its one-module slot, and the bearer
					// frame adds its thickness on both sides.
					fWidth =
						((m_nPatternSize + m_nWideBarCount * 1.5F) * i * 25.4f / m_fxDpi) +
						(fITFBearer * 2);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
						fHeight = m_BarCodeSize.Width;
					else
						fHeight = m_BarCodeSize.Height;
					break;
				case BarCodeType.Codabar:
				case BarCodeType.Code39:
					i = Convert.ToInt32(m_fElement * m_fxDpi / 25.4f);
					// A gap of zero means one module. The default quiet zone is the larger of 2.54
					// mm and 10 modules, rounded to whole pixels.
					j = Convert.ToInt32(m_fCharGap == 0 ? i : m_fCharGap * m_fxDpi / 25.4f);
					nQuietSize = Convert.ToInt32(m_fQuiet == 0 ? Math.Max(2.54f * m_fxDpi / 25.4, i * 10) : m_fQuiet * m_fxDpi / 25.4f);
					// Gap elements are measured as the gap width rather than a module, and wide
					// elements add (BarRatio - 1) modules each.
					fWidth = (((m_nPatternSize - m_nGapCount + m_nWideBarCount * (m_fBarRatio - 1)) * i) +
						nQuietSize * 2 + j * m_nGapCount) * 25.4f / m_fxDpi;
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
						fHeight = m_BarCodeSize.Width;
					else
						fHeight = m_BarCodeSize.Height;
					break;
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
					i = Convert.ToInt32(m_fElement * m_fxDpi / 25.4f);
					nQuietSize = Convert.ToInt32(m_fQuiet == 0 ? Math.Max(2.54f * m_fxDpi / 25.4f, i * 10) : m_fQuiet * m_fxDpi / 25.4f);
					fWidth = ((m_nPatternSize * i) + nQuietSize * 2) * 25.4f / m_fxDpi;
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
						fHeight = m_BarCodeSize.Width;
					else
						fHeight = m_BarCodeSize.Height;
					break;
				case BarCodeType.CustomBarcode:
					// m_dblPoint, set by pixel-mode CalcZoom, is the snapped point size; one
					// module is a sixth of it (25.4/432 mm per point), and the height is the full
					// point size.
					if (m_dblPoint != 0)
					{
						fWidth = Convert.ToSingle(m_dblPoint * 25.4 / 432 * m_nPatternSize);
						fHeight = Convert.ToSingle(m_dblPoint * 25.4 / 72);
					}
					else
					{
						// Without a snapped size, pixels per module are point*dpi/432 by integer
						// division: 10 pt at 96 dpi gives 960/432 = 2 pixels, and the height is 6
						// of those.
						i = Convert.ToInt32(m_fPoint * m_fxDpi) / 432;
						fWidth = i * m_nPatternSize * 25.4f / m_fxDpi;
						i = Convert.ToInt32(m_fPoint * m_fyDpi) / 432;
						fHeight = i * 6 * 25.4f / m_fyDpi;
					}
					break;
				case BarCodeType.QRCode:
					i = Convert.ToInt32(m_fElement * m_fxDpi / 25.4f);
					// A zero quiet zone becomes i*(101.6/dpi)*dpi/25.4, which is 4 modules; the
					// vertical size repeats the sum with the y dpi.
					nQuietSize = Convert.ToInt32
						(m_fQuiet == 0 ? (i * (101.6f / m_fxDpi)) * m_fxDpi / 25.4f : m_fQuiet * m_fxDpi / 25.4f);
					fWidth = ((m_PatternSize.Width * i) + (nQuietSize * 2)) * 25.4f / m_fxDpi;
					i = Convert.ToInt32(m_fElement * m_fyDpi / 25.4f);
					nQuietSize = Convert.ToInt32
						(m_fQuiet == 0 ? (i * (101.6f / m_fyDpi)) * m_fyDpi / 25.4f : m_fQuiet * m_fyDpi / 25.4f);
					fHeight = ((m_PatternSize.Height * i) + (nQuietSize * 2)) * 25.4f / m_fyDpi;
					break;
				case BarCodeType.PDF417:
					i = Convert.ToInt32(m_fElement * m_fxDpi / 25.4f);
					// PDF417 defaults to a quiet zone of 2 modules, only left and right; each row
					// is a module times PDFRatio, rounded to whole pixels.
					nQuietSize = m_fQuiet == 0 ? i * 2 : Convert.ToInt32(m_fQuiet * m_fxDpi / 25.4f);
					fWidth = ((m_PatternSize.Width * i) + (nQuietSize * 2)) * 25.4f / m_fxDpi;
					i = Convert.ToInt32(m_fElement * m_fPDFRatio * m_fyDpi / 25.4f);
					fHeight = m_PatternSize.Height * i * 25.4f / m_fyDpi;
					break;
				case BarCodeType.EAN128CONVENI:
					i = Convert.ToInt32(m_fElement * m_fxDpi / 25.4f);
					nQuietSize = Convert.ToInt32(m_fQuiet == 0 ? Math.Max(2.54f * m_fxDpi / 25.4f, i * 10) : m_fQuiet * m_fxDpi / 25.4f);
					fWidth = ((m_nPatternSize * i) + nQuietSize * 2) * 25.4f / m_fxDpi;
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
						fHeight = m_BarCodeSize.Width;
					else
						fHeight = m_BarCodeSize.Height;
					break;
			}
			// The layout above was computed unrotated, so 90 and 270 degrees swap the result.
			if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
			{
				float z = fWidth;
				fWidth = fHeight;
				fHeight = z;
			}
			return new SizeF(fWidth, fHeight);
		}
		/// <summary>
		/// Lays out and paints the symbol. Each type branch recomputes the millimetre size into
		/// m_BarCodeSize, fills the background, paints modules through FillRectangle (which applies
		/// rotation and print offset) and then draws the text character by character.
		/// </summary>
		protected internal void Draw(Graphics g, bool bDisplay)
		{
			// Without any 1D or matrix pattern, only the placeholder size is restored and nothing
			// is painted.
			if (m_nPatternSize == 0 && m_PatternSize.Width == 0)
			{
				m_BarCodeSize = new SizeF(
					m_ConvertUnits.ConvertUnit(
						Unit.Pixel,
						Unit.Millimeter,
						200,
						m_fxDpi
					),
					m_ConvertUnits.ConvertUnit(
						Unit.Pixel,
						Unit.Millimeter,
						100,
						m_fyDpi
					)
				);
				return;
			}
			int nPattern = 0;
			int ncursor = 0, i = 0, j = 0;
			float x = 0, y = 0;
			float fElement = 0, fSize = 0, fPadding = 0, fGap = 0, fQuiet = 0;
			string strString = null;
			float fITFBearer = 0, fITFBearerTop = 0;
			float fResWidth, fResHeight;
			float fBlackMagnify = 0, fWhiteMagnify = 0;
			int nBlackCount = 0;
			float fBarWidth = 0, fBarHeight = 0;
			float fShift = 0;
			// For 90 and 270 degrees the layout is computed unrotated, so the dpi used for each
			// layout axis is swapped.
			float fxDpi = m_fxDpi, fyDpi = m_fyDpi;
			float fPrintSize;
			if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
			{
				fxDpi = m_fyDpi;
				fyDpi = m_fxDpi;
			}
			string strMessage = null;
			float fMessageWidth = 0;

			Unit nMilliUnit = Unit.Pixel;

			GraphicsUnit saveUnit = g.PageUnit;
			g.PageUnit = GraphicsUnit.Pixel;
			// Drawing is in pixels only for image output in Pixel unit; for display or any other
			// unit the page unit becomes millimetres and the graphics' own dpi is used.
			if (bDisplay || m_nUnit != Unit.Pixel)
			{
				g.PageUnit = GraphicsUnit.Millimeter;
				fxDpi = g.DpiX;
				fyDpi = g.DpiY;
				nMilliUnit = Unit.Millimeter;
			}

			float fFontSize = 0;
			float fActualFontSize = 0;
			// The text height in pixels at the current vertical dpi, at least 1, which DrawString
			// turns back into a point size.
			int fFontCharSize = (int)m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, m_fCharHeight, fyDpi);
			if (fFontCharSize <= 0) fFontCharSize = 1;
			switch (m_nType)
			{
				case BarCodeType.JAN13:
					// fActualFontSize scales the nominal size by the ratio from
					// ConvertFromFontSize, and fFontSize is that value in drawing units.
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 24F * 14F;
					// Without text the font height is dropped from the height, but fMessageWidth
					// keeps its value.
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						0.33F * m_nZoom / 100,
						fxDpi
					);
					// In pixel drawing the module is rounded to whole pixels and never drops below
					// 1, which is why pixel sizes can differ from the millimetre size.
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					// A zero BarHeight means 22.86 mm scaled by zoom.
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							22.86F * m_nZoom / 100,
							fyDpi
						);
					}
					// fSize is the longer guard-bar height: bar height plus zoom/100 mm unless
					// FlatHeight is set.
					fSize = fBarHeight;
					if (!m_bFlatHeight)
					{
						fSize += m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_nZoom / 100F,
							fyDpi
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						m_nPatternSize * fElement,
						fxDpi
					);
					fResHeight = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						fBarHeight + fFontSize,
						fyDpi
					);
					if (m_bDrawMessage)
					{
						fResHeight += 0.3F * m_nZoom / 100;
					}
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						fBarWidth = fResWidth;
						fResWidth = fResHeight;
						fResHeight = fBarWidth;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					// Pattern code 1 is a normal bar, 2 a guard bar; other codes leave the
					// background. ncursor stays 0 and serves as the top edge.
					for (nPattern = 0, ncursor = 0; nPattern < m_nPatternSize; nPattern++)
					{
						if (m_Pattern[nPattern] == 1)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
						}
						if (m_Pattern[nPattern] == 2)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fSize, nMilliUnit, fxDpi, fyDpi);
						}
					}
					if (m_bDrawMessage)
					{
						// The first digit is centred in the 11-module area left of the bars; the
						// next six follow from module 14 at a 7-module pitch, and 5 extra modules
						// skip the centre guard. This needs at least 13 characters in
						// m_strNativeValue, or Substring throws.
						x = (fElement * 11 - fMessageWidth) / 2F;
						y = fBarHeight + m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							0.3F * m_nZoom / 100,
							fyDpi
						);
						strString = m_strNativeValue.Substring(0, 1);
						DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
						x = fElement * 14;
						x += (fElement * 7 - fMessageWidth) / 2F;
						for (nPattern = 1; nPattern < 7; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += (fElement * 7);
						}
						x += fElement * 5;
						for (nPattern = 7; nPattern < 13; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += (fElement * 7);
						}
					}
					break;
				#region define JAN8
				case BarCodeType.JAN8:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					fMessageWidth = fFontSize / 24F * 14F;
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 24F * 14F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						0.33F * m_nZoom / 100,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							22.86F * m_nZoom / 100,
							fyDpi
						);
					}
					fSize = fBarHeight;
					if (!m_bFlatHeight)
					{
						fSize += m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_nZoom / 100F,
							m_fyDpi
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						m_nPatternSize * fElement,
						fxDpi
					);
					fResHeight = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						fBarHeight + fFontSize,
						fyDpi
					);
					if (m_bDrawMessage)
					{
						fResHeight += 0.3F * m_nZoom / 100;
					}
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						fBarWidth = fResWidth;
						fResWidth = fResHeight;
						fResHeight = fBarWidth;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (nPattern = 0, ncursor = 0; nPattern < m_nPatternSize; nPattern++)
					{
						if (m_Pattern[nPattern] == 1)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
						}
						if (m_Pattern[nPattern] == 2)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fSize, nMilliUnit, fxDpi, fyDpi);
						}
					}
					if (m_bDrawMessage)
					{
						// The eight digits sit in two groups of four at a 7-module pitch, starting
						// after module 10 and centred in each cell, with 5 modules between the
						// groups.
						x = fElement * 10;
						y = fBarHeight + m_ConvertUnits.ConvertUnit(
							Unit.Millimeter, nMilliUnit, 0.3F * m_nZoom / 100, fyDpi);
						x += (fElement * 7 - fMessageWidth) / 2F;
						for (nPattern = 0; nPattern < 4; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fElement * 7;
						}
						x += fElement * 5;
						for (nPattern = 4; nPattern < 8; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fElement * 7;
						}
					}
					break;
				#endregion
				#region define UPCA
				case BarCodeType.UPCA:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 24F * 14F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						0.33F * m_nZoom / 100,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							22.86F * m_nZoom / 100,
							fyDpi
						);
					}
					fSize = fBarHeight;
					if (!m_bFlatHeight)
					{
						fSize += m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_nZoom / 100F,
							m_fyDpi
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						m_nPatternSize * fElement,
						fxDpi
					);
					fResHeight = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						fBarHeight + fFontSize,
						fyDpi
					);
					if (m_bDrawMessage)
					{
						fResHeight += 0.3F * m_nZoom / 100;
					}
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						fBarWidth = fResWidth;
						fResWidth = fResHeight;
						fResHeight = fBarWidth;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (nPattern = 0, ncursor = 0; nPattern < m_nPatternSize; nPattern++)
					{
						if (m_Pattern[nPattern] == 1)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
						}
						if (m_Pattern[nPattern] == 2)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fSize, nMilliUnit, fxDpi, fyDpi);
						}
					}
					if (m_bDrawMessage)
					{
						// UPC-A text: first digit centred in the leading 7 modules, ten digits at
						// an 8-module pitch in two groups of five split by 6 modules, and the last
						// digit 4 modules further on; this needs 12 characters.
						x = (fElement * 7 - fMessageWidth) / 2F;
						y = fBarHeight + m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							0.3F * m_nZoom / 100,
							fyDpi
						);
						strString = m_strNativeValue.Substring(0, 1);
						DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
						x = fElement * 11;
						x += (fElement * 7 - fMessageWidth) / 2F;
						for (nPattern = 1; nPattern < 6; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += (fElement * 8);
						}
						x += fElement * 6;
						for (nPattern = 6; nPattern < 11; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += (fElement * 8);
						}
						x += fElement * 4;
						strString = m_strNativeValue.Substring(11, 1);
						DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
					}
					break;
				#endregion
				#region define UPCE
				case BarCodeType.UPCE:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 24F * 14F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						0.33F * m_nZoom / 100,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							22.86F * m_nZoom / 100,
							fyDpi
						);
					}
					fSize = fBarHeight;
					if (!m_bFlatHeight)
					{
						fSize += m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_nZoom / 100F,
							m_fyDpi
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						m_nPatternSize * fElement,
						fxDpi
					);
					fResHeight = m_ConvertUnits.ConvertUnit(
						nMilliUnit,
						Unit.Millimeter,
						fBarHeight + fFontSize,
						fyDpi
					);
					if (m_bDrawMessage)
					{
						fResHeight += 0.3F * m_nZoom / 100;
					}
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						fBarWidth = fResWidth;
						fResWidth = fResHeight;
						fResHeight = fBarWidth;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (nPattern = 0, ncursor = 0; nPattern < m_nPatternSize; nPattern++)
					{
						if (m_Pattern[nPattern] == 1)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
						}
						if (m_Pattern[nPattern] == 2)
						{
							FillRectangle(g, nPattern * fElement, ncursor, fElement, fSize, nMilliUnit, fxDpi, fyDpi);
						}
					}
					if (m_bDrawMessage)
					{
						// UPC-E text: first digit in the leading 7 modules, six digits at a
						// 7-module pitch from module 10, and the eighth digit 6 modules further
						// on.
						x = (fElement * 7 - fMessageWidth) / 2F;
						y = fBarHeight + m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							0.3F * m_nZoom / 100,
							fyDpi
						);
						strString = m_strNativeValue.Substring(0, 1);
						DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
						x = fElement * 10;
						x += (fElement * 7 - fMessageWidth) / 2F;
						for (nPattern = 1; nPattern < 7; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fElement * 7;
						}
						x += fElement * 6;
						strString = m_strNativeValue.Substring(7, 1);
						DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
					}
					break;
				#endregion
				#region define   ITF6 ITF14 ITF16 ITF 
				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 57.2F * 36.5F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						1.016F * m_nZoom / 100,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						// A zero BarHeight means 31.8 mm scaled by zoom.
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							31.8F * m_nZoom / 100,
							fyDpi
						);
					}
					// The bearer thickness is converted separately for the horizontal and vertical
					// sides because the two dpis can differ.
					fITFBearer = m_bBearer ?
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 4.8F * m_nZoom / 100, fxDpi) :
						0;
					fITFBearerTop = m_bBearer ?
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 4.8F * m_nZoom / 100, fyDpi) :
						0;
					// Wide elements take 2.5 modules each. Example with 1 mm modules, 10 elements
					// of which 4 are wide, and no bearer: (10 + 4*1.5) * 1 = 16 mm.
					fResWidth =
						m_ConvertUnits.ConvertUnit(
							nMilliUnit,
							Unit.Millimeter,
							(m_nPatternSize + m_nWideBarCount * 1.5F) * fElement + fITFBearer * 2,
							fxDpi
						);
					fResHeight =
						m_ConvertUnits.ConvertUnit(
							nMilliUnit,
							Unit.Millimeter,
							fBarHeight + fFontSize + fITFBearerTop * 2,
							fyDpi
						);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					if (m_bBearer)
					{
						// The frame is four rectangles, left, top, right and bottom, around the
						// fPadding-wide bar area.
						fPadding = (m_nPatternSize + (m_nWideBarCount * 1.5F)) * fElement;
						FillRectangle(g, 0, 0, fITFBearer, fBarHeight + fITFBearerTop * 2, nMilliUnit, fxDpi, fyDpi);
						FillRectangle(g, 0, 0, fPadding + fITFBearer * 2, fITFBearerTop, nMilliUnit, fxDpi, fyDpi);
						FillRectangle(g, fPadding + fITFBearer, 0, fITFBearer, fBarHeight + fITFBearerTop * 2, nMilliUnit, fxDpi, fyDpi);
						FillRectangle(g, 0, fBarHeight + fITFBearerTop, fPadding + fITFBearer * 2, fITFBearerTop, nMilliUnit, fxDpi, fyDpi);
					}
					// fShift accumulates the extra 1.5 modules of each wide element already
					// passed, so later elements move right; narrow spaces paint nothing.
					for (ncursor = 0; ncursor < m_nPatternSize; ncursor++)
					{
						switch ((ElementType)m_Pattern[ncursor])
						{
							case ElementType.Bar:
								FillRectangle(g, fITFBearer + (ncursor * fElement) + fShift, fITFBearerTop, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								break;
							case ElementType.WideSpace:
								fShift += fElement * 1.5F;
								break;
							case ElementType.WideBar:
								FillRectangle(g, fITFBearer + (ncursor * fElement) + fShift, fITFBearerTop, fElement * 2.5F, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								fShift += fElement * 1.5F;
								break;
						}
					}
					if (m_bDrawMessage)
					{
						// nBlackCount is reused as the number of text cells: one per digit plus
						// one per group of five, i + (i+3)/5, which is 17 for 14 digits.
						i = m_strNativeValue.Length;
						nBlackCount = i + (i + 3) / 5;
						x = (m_nPatternSize * fElement + fShift + fITFBearer * 2 - fMessageWidth * nBlackCount) / 2F;
						y = fBarHeight + fITFBearerTop * 2;
						for (ncursor = 0, j = i; ncursor < i; ncursor++)
						{
							strString = m_strNativeValue.Substring(ncursor, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fMessageWidth;
							// j counts down from the length, so an extra cell follows wherever j-2
							// is a multiple of 5; for 14 digits that is after the 3rd, 8th and
							// 13th characters.
							if ((j - 2) % 5 == 0)
							{
								x += fMessageWidth;
							}
							j--;
						}
					}
					break;
				#endregion
				#region define   Codabar 39
				case BarCodeType.Codabar:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 8F * 5F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					// A zero CharGap means a gap of one module; in pixel drawing the gap is at
					// least 1 pixel.
					fGap = m_fCharGap == 0 ? fElement : m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fCharGap, fxDpi);
					if ((nMilliUnit == Unit.Pixel) && (int)fGap == 0)
					{
						fGap = 1;
					}
					fQuiet = m_fQuiet == 0 ?
						Math.Max(m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 2.54F, fxDpi), fElement * 10) :
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fxDpi);
					// The same width rule as GetPixelBarCodeSize, in drawing units and including
					// both quiet zones.
					fResWidth = (m_nPatternSize - m_nGapCount + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement +
						fQuiet * 2 + fGap * m_nGapCount;
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						// A zero BarHeight means the larger of 5 mm and 15% of the full width,
						// quiet zones included.
						fBarHeight = Math.Max(
							m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 5, fyDpi),
							fResWidth * 0.15F
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fResWidth, fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fBarHeight + fFontSize, fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					// Each element starts at its module index plus fShift, which gains (ratio - 1)
					// modules per wide element and (gap - module) per gap.
					for (ncursor = 0; ncursor < m_nPatternSize; ncursor++)
					{
						switch ((ElementType)m_Pattern[ncursor])
						{
							case ElementType.Bar:
								FillRectangle(g, ncursor * fElement + fShift + fQuiet, 0, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								break;
							case ElementType.WideSpace:
								fShift += fElement * m_fBarRatio - fElement;
								break;
							case ElementType.WideBar:
								FillRectangle(g, ncursor * fElement + fShift + fQuiet, 0, fElement * m_fBarRatio, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								fShift += fElement * m_fBarRatio - fElement;
								break;
							case ElementType.Gap:
								fShift += fGap - fElement;
								break;
						}
					}
					if (m_bDrawMessage)
					{
						i = m_strNativeValue.Length;
						// fITFBearer is reused as the pitch per character: the symbol width
						// without quiet zones divided by the character count. A 60 mm symbol with
						// 10 characters gives a 6 mm pitch, and each character is centred in its
						// cell.
						fITFBearer =
							((m_nPatternSize - m_nGapCount + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement + fGap * m_nGapCount) / i;
						x = fQuiet + (fITFBearer - fMessageWidth) / 2F;
						y = fBarHeight;
						for (nPattern = 0; nPattern < i; nPattern++)
						{
							strString = m_strNativeValue.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fITFBearer;
						}
					}
					break;
				#endregion
				case BarCodeType.Code39:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 8F * 5F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					fGap = m_fCharGap == 0 ? fElement : m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fCharGap, fxDpi);
					if ((nMilliUnit == Unit.Pixel) && (int)fGap == 0)
					{
						fGap = 1;
					}
					fQuiet = m_fQuiet == 0 ?
						Math.Max(m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 2.54F, fxDpi), fElement * 10) :
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fxDpi);
					fResWidth = (m_nPatternSize - m_nGapCount + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement +
						fQuiet * 2 + fGap * m_nGapCount;
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						// Code39 is drawn like Codabar, except that the default minimum bar height
						// is 6.35 mm.
						fBarHeight = Math.Max(
							m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 6.35F, fyDpi),
							fResWidth * 0.15F
						);
					}
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fResWidth, fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fBarHeight + fFontSize, fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (ncursor = 0; ncursor < m_nPatternSize; ncursor++)
					{
						switch ((ElementType)m_Pattern[ncursor])
						{
							case ElementType.Bar:
								FillRectangle(g, ncursor * fElement + fShift + fQuiet, 0, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								break;
							case ElementType.WideSpace:
								fShift += fElement * m_fBarRatio - fElement;
								break;
							case ElementType.WideBar:
								FillRectangle(g, ncursor * fElement + fShift + fQuiet, 0, fElement * m_fBarRatio, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								fShift += fElement * m_fBarRatio - fElement;
								break;
							case ElementType.Gap:
								fShift += fGap - fElement;
								break;
						}
					}
					if (m_bDrawMessage)
					{
						int ctr;
						i = m_strNativeValue.Length;
						fITFBearer = ((m_nPatternSize - m_nGapCount + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement +
							fGap * m_nGapCount) / i;
						x = fQuiet + (fITFBearer - fMessageWidth) / 2F;
						y = fBarHeight;
						for (ctr = 0; ctr < i; ctr++)
						{
							strString = m_strNativeValue.Substring(ctr, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fITFBearer;
						}
					}
					break;
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 8F * 5F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					// The pixel adjustments are converted to drawing units; if they would make a
					// module zero or negative, both are dropped.
					fBlackMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, nMilliUnit, m_nBlackBarRevision, fxDpi);
					fWhiteMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, nMilliUnit, m_nWhiteBarRevision, fxDpi);
					if ((fElement + fBlackMagnify + fWhiteMagnify) <= 0)
					{
						fBlackMagnify = fWhiteMagnify = 0;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						// A zero BarHeight means the larger of 5 mm and 15% of the bar run without
						// quiet zones.
						fBarHeight = Math.Max(
							m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 5, fyDpi),
							m_nPatternSize * fElement * 0.15F
						);
					}
					fQuiet = m_fQuiet == 0 ?
						Math.Max(m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 2.54F, fxDpi), fElement * 10) :
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fxDpi);
					// Every pattern cell is one module here, with 1 meaning black, so the black
					// count decides how much of each adjustment enters the width.
					for (i = 0; i < m_nPatternSize; i++)
					{
						if (m_Pattern[i] == 1)
						{
							nBlackCount += 1;
						}
					}
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter,
						nBlackCount * (fElement + fBlackMagnify) + fQuiet * 2, fxDpi);
					fResWidth += m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter,
						(m_nPatternSize - nBlackCount) * (fElement + fWhiteMagnify), fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fBarHeight + fFontSize, fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					// x is i*(module + black adjustment) minus fSize, which collects (black -
					// white adjustment) for each white module passed; fITFBearer counts the run of
					// whites. Example with adjustments 1 and 0, pattern 1,0,1: the second bar sits
					// at 2(e+1) - 1 = (e+1) + e.
					for (i = 0; i < m_nPatternSize; i++)
					{
						if (m_Pattern[i] == 1)
						{
							fSize += ((fElement + fBlackMagnify) - (fElement + fWhiteMagnify)) * fITFBearer;
							FillRectangle(g, i * (fElement + fBlackMagnify) + fQuiet - fSize, 0, fElement + fBlackMagnify, fBarHeight, nMilliUnit, fxDpi, fyDpi);
							fITFBearer = 0;
						}
						else
						{
							fITFBearer += 1;
						}
					}
					// The text is centred over the full width, quiet zones included; in pixel
					// drawing the cached millimetre width is converted first.
					if (m_bDrawMessage)
					{
						i = m_strNativeValue.Length;
						if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
							fResWidth = m_BarCodeSize.Height;
						else
							fResWidth = m_BarCodeSize.Width;
						if (nMilliUnit == Unit.Pixel)
						{
							x = (m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								Unit.Pixel,
								fResWidth,
								fxDpi) - fMessageWidth * i) / 2F;
						}
						else
						{
							x = (fResWidth - fMessageWidth * i) / 2F;
						}
						y = fBarHeight;
						for (ncursor = 0; ncursor < i; ncursor++)
						{
							strString = m_strNativeValue.Substring(ncursor, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fMessageWidth;
						}
					}
					break;
				#region CustomBarcode
				case BarCodeType.CustomBarcode:
					// A module is a sixth of the point size, so 12 pt gives 2 pt modules and a
					// height of 6 modules.
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Point,
						nMilliUnit,
						m_fPoint / 6F,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					fBarHeight = fElement * 6;
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, m_nPatternSize * fElement, fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fElement * 6, fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					// Codes: 1 is a full-height bar, 2 the top two thirds, 3 the bottom two
					// thirds, 4 only the middle third.
					for (nPattern = 0, ncursor = 0; nPattern < m_nPatternSize; nPattern++)
					{
						switch (m_Pattern[nPattern])
						{
							case 1:
								FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight, nMilliUnit, fxDpi, fyDpi);
								break;
							case 2:
								FillRectangle(g, nPattern * fElement, ncursor, fElement, fBarHeight * 2 / 3, nMilliUnit, fxDpi, fyDpi);
								break;
							case 3:
								FillRectangle(g, nPattern * fElement, ncursor + fBarHeight / 3, fElement, fBarHeight * 2 / 3, nMilliUnit, fxDpi, fyDpi);
								break;
							case 4:
								FillRectangle(g, nPattern * fElement, ncursor + fBarHeight / 3, fElement, fBarHeight / 3, nMilliUnit, fxDpi, fyDpi);
								break;
						}
					}
					break;
				#endregion
				#region QRCode
				case BarCodeType.QRCode:
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					// The default QR quiet zone is 4 modules on every side.
					fQuiet = m_fQuiet == 0 ? fElement * 4 : m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fyDpi);
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, (m_PatternSize.Width * fElement + (fQuiet * 2)), fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, (m_PatternSize.Height * fElement + (fQuiet * 2)), fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					// The matrix is read row by row at index Width*row + column; a cell of 1 is a
					// dark module square.
					for (ncursor = 0; ncursor < m_PatternSize.Height; ncursor++)
					{
						for (i = 0; i < m_PatternSize.Width; i++)
						{
							if (m_Pattern[m_PatternSize.Width * ncursor + i] == 1)
							{
								FillRectangle(g, i * fElement + fQuiet, ncursor * fElement + fQuiet, fElement, fElement, nMilliUnit, fxDpi, fyDpi);
							}
						}
					}
					break;
				#endregion
				#region PDF417
				case BarCodeType.PDF417:
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					//2003/04/26 クワイエットゾーン8倍固定を止める
					//           這い否定^へが0の場合はElement*2、あるいは指定値を適用させる
					fQuiet = m_fQuiet == 0 ? fElement * 2 : m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fxDpi);
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, (m_PatternSize.Width * fElement + (fQuiet * 2)), fxDpi);
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, (m_PatternSize.Height * fElement * m_fPDFRatio), fxDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (ncursor = 0; ncursor < m_PatternSize.Height; ncursor++)
					{
						for (i = 0; i < m_PatternSize.Width; i++)
						{
							if (m_Pattern[m_PatternSize.Width * ncursor + i] == 1)
							{
								//2003/04/26 Quietの設定値に正確に設定する
								FillRectangle(g, i * fElement + fQuiet, ncursor * fElement * m_fPDFRatio, fElement, fElement * m_fPDFRatio, nMilliUnit, fxDpi, fyDpi);
							}
						}
					}
					break;
				#endregion
				#region EAN128-C
				case BarCodeType.EAN128CONVENI:
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = m_Font.Size * fPrintSize;
					fFontSize =
						m_ConvertUnits.ConvertGraphicsUnit(
							GraphicsUnit.Point,
							nMilliUnit,
							fActualFontSize,
							fyDpi);
					//2003/04/26  OCR-Bの設定="FreeFormB"
					//            独自設定=フォント幅/高さ
					fMessageWidth = fFontSize / 8F * 5F;
					if (!m_bDrawMessage) fFontSize = 0;
					fElement = m_ConvertUnits.ConvertUnit(
						Unit.Millimeter,
						nMilliUnit,
						m_fElement,
						fxDpi
					);
					if (nMilliUnit == Unit.Pixel) fElement = (float)Math.Round(fElement);
					if ((nMilliUnit == Unit.Pixel) && (int)fElement == 0)
					{
						fElement = 1;
					}
					fBlackMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, nMilliUnit, m_nBlackBarRevision, fxDpi);
					fWhiteMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, nMilliUnit, m_nWhiteBarRevision, fxDpi);
					if ((fElement + fBlackMagnify + fWhiteMagnify) <= 0)
					{
						fBlackMagnify = fWhiteMagnify = 0;
					}
					if (m_fBarHeight != 0)
					{
						fBarHeight = m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							m_fBarHeight,
							fyDpi
						);
					}
					else
					{
						fBarHeight = Math.Max(
							m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 5, fyDpi),
							m_nPatternSize * fElement * 0.15F
						);
					}
					fQuiet = m_fQuiet == 0 ?
						Math.Max(m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, 2.54F, fxDpi), fElement * 10) :
						m_ConvertUnits.ConvertUnit(Unit.Millimeter, nMilliUnit, m_fQuiet, fxDpi);
					for (i = 0; i < m_nPatternSize; i++)
					{
						if (m_Pattern[i] == 1)
						{
							nBlackCount += 1;
						}
					}
					fResWidth = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter,
						nBlackCount * (fElement + fBlackMagnify) + fQuiet * 2, fxDpi);
					fResWidth += m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter,
						(m_nPatternSize - nBlackCount) * (fElement + fWhiteMagnify), fxDpi);
					// The height reserves two text lines, because the caption is split in two.
					fResHeight = m_ConvertUnits.ConvertUnit(nMilliUnit, Unit.Millimeter, fBarHeight + fFontSize * 2, fyDpi);
					if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
					{
						float z = fResWidth;
						fResWidth = fResHeight;
						fResHeight = z;
					}
					m_BarCodeSize = new SizeF(fResWidth, fResHeight);
					g.FillRectangle(
						m_brBackColor,
						0, 0,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResWidth,
							fxDpi
						),
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							nMilliUnit,
							fResHeight,
							fyDpi
						)
					);
					for (i = 0; i < m_nPatternSize; i++)
					{
						if (m_Pattern[i] == 1)
						{
							fSize += ((fElement + fBlackMagnify) - (fElement + fWhiteMagnify)) * fITFBearer;
							FillRectangle(g, i * (fElement + fBlackMagnify) + fQuiet - fSize, 0, fElement + fBlackMagnify, fBarHeight, nMilliUnit, fxDpi, fyDpi);
							fITFBearer = 0;
						}
						else
						{
							fITFBearer += 1;
						}
					}
					if (m_bDrawMessage)
					{
						// The caption is built as (2 chars) 6 chars - 28 chars - 1 char - 6 chars
						// - 1 char, 50 characters in all, which needs at least 44 characters of
						// NativeValue.
						strMessage = "(";
						strMessage += m_strNativeValue.Substring(0, 2);
						strMessage += ")";
						strMessage += m_strNativeValue.Substring(2, 6);
						strMessage += "-";
						strMessage += m_strNativeValue.Substring(8, 28);
						strMessage += "-";
						strMessage += m_strNativeValue.Substring(36, 1);
						strMessage += "-";
						strMessage += m_strNativeValue.Substring(37, 6);
						strMessage += "-";
						strMessage += m_strNativeValue.Substring(43, 1);
						// The first 33 characters, centred, form line one; the rest go on a second
						// line one font height lower, starting at the same x.
						i = 33;
						if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
							fResWidth = m_BarCodeSize.Height;
						else
							fResWidth = m_BarCodeSize.Width;
						if (nMilliUnit == Unit.Pixel)
						{
							fITFBearer = x = (m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								Unit.Pixel,
								fResWidth,
								fxDpi) - fMessageWidth * i) / 2F;
						}
						else
						{
							fITFBearer = x = (fResWidth - fMessageWidth * i) / 2F;
						}
						y = fBarHeight;
						for (nPattern = 0; nPattern < i; nPattern++)
						{
							strString = strMessage.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fMessageWidth;
						}
						i = strMessage.Length;
						x = fITFBearer;
						y += fFontSize;
						for (nPattern = 33; nPattern < i; nPattern++)
						{
							strString = strMessage.Substring(nPattern, 1);
							DrawString(g, x, y, strString, 1, nMilliUnit, fxDpi, fyDpi, fFontCharSize);
							x += fMessageWidth;
						}
					}
					break;
					#endregion
			}
			// Only the page unit is restored; the transform set by the last FillRectangle stays on
			// the Graphics.
			g.PageUnit = saveUnit;
		}
		/// <summary>
		/// Fills one module rectangle given in unrotated layout coordinates and maps it into the
		/// rotated symbol box, adding the print offset.
		/// </summary>
		private void FillRectangle(Graphics g, float sx, float sy, float ex, float ey, Unit nUnit, float fxDpi, float fyDpi)
		{
			float fxD, fxCut;
			if (nUnit == Unit.Millimeter)
			{
				if (m_nBlackRatio != 100)
				{
					// In millimetre drawing the width changes by ex*(ratio-100)/10000, split
					// evenly on both sides: ratio 120 with a 0.5 mm bar adds 0.001 mm and moves
					// the left edge 0.0005 mm left.
					fxD = ex * (m_nBlackRatio - 100F) / 10000F;
					fxCut = fxD / 2F;
					fxD = fxCut - fxD;
					sx += fxD;
					ex += fxCut * 2F;
				}
			}
			RectangleF rc = new RectangleF(sx, sy, ex, ey);
			Matrix mtx = new Matrix();
			float fAngle = 0;
			float fWidth = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Width, fxDpi);
			float fHeight = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Height, fyDpi);
			float fOldWidth = 0;
			float fOldHeight = 0;
			float fXPrintPos = m_ConvertUnits.ConvertUnit(m_nUnit, nUnit, m_fxPrintPos, fxDpi);
			float fYPrintPos = m_ConvertUnits.ConvertUnit(m_nUnit, nUnit, m_fyPrintPos, fyDpi);
			switch (m_nRotate)
			{
				case Rotate.Rotate90:
					fAngle = 90;
					// For 90 and 270 degrees the stored size is already swapped, so the unrotated
					// width and height are read back crosswise.
					fWidth = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Height, fxDpi);
					fHeight = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Width, fyDpi);
					fOldWidth = fHeight - fWidth;
					fOldHeight = fWidth - fHeight;
					break;
				case Rotate.Rotate180:
					fAngle = 180;
					break;
				case Rotate.Rotate270:
					fAngle = 270;
					fWidth = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Height, fxDpi);
					fHeight = m_ConvertUnits.ConvertUnit(Unit.Millimeter, nUnit, m_BarCodeSize.Width, fyDpi);
					fOldWidth = fHeight - fWidth;
					fOldHeight = fWidth - fHeight;
					break;
			}
			// Rotating about the centre of the unrotated box and then shifting by half the size
			// difference lands the symbol at the origin. Example: 40x10 turned 90 degrees about
			// (20,5) covers x 15..25 and y -15..25, and the shift (-15, 15) moves that to 0..10
			// and 0..40.
			mtx.RotateAt(fAngle, new PointF(fWidth / 2F, fHeight / 2F), MatrixOrder.Append);
			mtx.Translate(fOldWidth / 2 + fXPrintPos, fOldHeight / 2 + fYPrintPos, MatrixOrder.Append);
			// The transform is replaced, not combined, on every call.
			g.Transform = mtx;
			g.FillRectangle(m_brBarColor, rc);
			mtx.Dispose();
		}
		private void DrawString(
			Graphics g,
			float sx, float sy,
			string str,
			int nLength,
			Unit nUnit,
			float fxDpi, float fyDpi,
			float fSize)
		{
			PointF locate = new PointF(sx, sy);
			// A new font is made for each character at the pixel height converted to points with
			// the graphics' vertical dpi, and it is disposed after drawing.
			Font f = new Font(
				m_Font.Name,
				m_ConvertUnits.ConvertUnit(
					Unit.Pixel,
					Unit.Point,
					fSize,
					g.DpiY),
				m_Font.Style
			);
			g.TextRenderingHint = m_nTextRenderingHint;
			g.DrawString(str, f, m_brBarColor, locate);
			f.Dispose();
		}
		//缯建•一/・?イ・絶ぎ黎撃	2003/05/19	Matrix対応
		private void CreatePattern()
		{
			// Reset to 0 so that after a QR or PDF417 build only m_PatternSize describes the
			// pattern, which the empty-pattern checks rely on.
			m_nPatternSize = 0;
			bcCore.Type = (int)m_nType;
			bcCore.CheckCharMode = m_bCheckCharMode;
			switch (m_nType)
			{
				case BarCodeType.JAN13:
				case BarCodeType.JAN8:
				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;

				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;

				case BarCodeType.Codabar:
					bcCore.CheckPattern = (int)m_nCheckPattern;
					bcCore.StartChar = (new string(m_chStartChar, 1));
					bcCore.StopChar = (new string(m_chStopChar, 1));
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;

				case BarCodeType.Code39:
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;

				case BarCodeType.Code128:
				case BarCodeType.EAN128:
					bcCore.CodeSet = (int)m_nCodeSet;
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;

				case BarCodeType.CustomBarcode:
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;
				//2003/05/19  Matrix Bit/Byteローコードの便宜上ドット数だけで宣言する
				case BarCodeType.QRCode:
					bcCore.QRModel = (int)m_nQRModel;
					bcCore.QRType = (int)m_nQRVersion;
					bcCore.QRLevel = (int)m_nQRLevel;
					bcCore.QRMask = (int)m_nQRMask;
					bcCore.QRConnect = (int)m_nQRConnect;
					bcCore.QRSymbolNumber = m_nQRSymbolNumber;
					bcCore.QREscCode = m_bQREscCode;
					// The string or byte source is chosen by m_bUseValue, which Value, NativeValue
					// and ValueB switch.
					if (m_bUseValue)
						bcCore.Value = m_strValue;
					else
						bcCore.ValueB = m_byteValue;
					m_PatternSize = bcCore.GetMatrixPatternSize();
					m_Pattern = bcCore.GetMatrixPattern();
					break;
				case BarCodeType.PDF417:
					bcCore.PDFModel = (int)m_nPDFModel;
					bcCore.PDFColumn = m_nPDFColumn;
					bcCore.PDFRow = m_nPDFRow;
					bcCore.PDFLevel = m_nPDFLevel;
					bcCore.PDFInitialSymbol = m_bPDFInitialSymbol;
					if (m_bUseValue)
						bcCore.Value = m_strValue;
					else
						bcCore.ValueB = m_byteValue;
					m_PatternSize = bcCore.GetMatrixPatternSize();
					m_Pattern = bcCore.GetMatrixPattern();
					break;
				case BarCodeType.EAN128CONVENI:
					bcCore.CodeSet = (int)m_nCodeSet;
					bcCore.Value = m_strValue;
					m_nPatternSize = bcCore.GetPatternSize();
					m_Pattern = bcCore.GetPattern();
					break;
			}
			// For every type the printed text and error code come from the encoder, which replaces
			// any NativeValue set by hand.
			m_strNativeValue = bcCore.NativeValue;
			barCodeErrorNo = (BarCodeErrorNo)bcCore.ErrorNumber;
		}
		/// <summary>
		/// Computes the millimetre size of the symbol and refreshes state that Draw and
		/// GetPixelBarCodeSize read: the wide-bar and gap counts, m_fCharHeight and a newly sized
		/// m_Font.
		/// </summary>
		private void CalcBarCodeSize()
		{
			if (m_nPatternSize == 0 && m_PatternSize.Width == 0)
			{
				m_BarCodeSize = new SizeF(
					m_ConvertUnits.ConvertUnit(
						Unit.Pixel,
						Unit.Millimeter,
						200,
						m_fxDpi
					),
					m_ConvertUnits.ConvertUnit(
						Unit.Pixel,
						Unit.Millimeter,
						100,
						m_fyDpi
					)
				);
				return;
			}
			// A width target is applied first, so the zoom or module it derives is used below; it
			// sees the counts from the previous run because they are reset on the next step.
			if (m_fBarWidth != 0) CalcBarWidth();
			Font oldFont = m_Font;
			m_nWideBarCount = m_nGapCount = 0;
			int c = 0;
			float fFontSize = m_fFontSize;
			float fHeight = 0, fWidth = 0;
			float fElement = 0, fQuiet = 0;
			float fxDpi = m_fxDpi;
			float fyDpi = m_fyDpi;
			float fBlackMagnify = 0, fWhiteMagnify = 0;
			int nBlackCount = 0;
			if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
			{
				fxDpi = m_fyDpi;
				fyDpi = m_fxDpi;
			}
			// The module in pixels; in Pixel unit each branch converts it back to millimetres,
			// otherwise m_fElement is used directly.
			fElement = m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, m_fElement, fxDpi);
			float fPrintSize = 0, fActualFontSize = 0;
			float fFontEmSize = 0;
			switch (m_nType)
			{
				case BarCodeType.JAN13:
				case BarCodeType.JAN8:
				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					// A font height below 0.352778 mm, one point, is raised to that value; zero
					// selects the type default.
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					m_fCharHeight = fFontSize > 0 ? fFontSize : 2.4F * m_nZoom / 100;
					m_Font = new Font(
						m_Font.Name,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							Unit.Point,
							m_fCharHeight,
							fyDpi
						),
						m_Font.Style
					);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					// At zoom 100 a JAN/UPC module is 0.33 mm and the default bar height 22.86 mm;
					// text adds its height plus a 0.3 mm gap.
					fElement = 0.33F * m_nZoom / 100;
					fHeight = m_fBarHeight != 0 ?
						m_fBarHeight : 22.86F * m_nZoom / 100;
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize + 0.3F * m_nZoom / 100;
					}
					fWidth = m_nPatternSize * fElement;
					break;
				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					// Pattern codes 3 and 4 are wide elements; their count feeds the width here
					// and in Draw.
					for (c = 0; c < m_nPatternSize; c++)
					{
						if (m_Pattern[c] == 3 || m_Pattern[c] == 4)
							m_nWideBarCount += 1;
					}
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					// ITF text defaults to 5.72 mm scaled by zoom.
					m_fCharHeight = fFontSize > 0 ? fFontSize : 5.72F * m_nZoom / 100;
					m_Font = new Font(
							m_Font.Name,
							m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								Unit.Point,
								m_fCharHeight,
								fyDpi
							),
							m_Font.Style
						);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					fElement = 1.016F * m_nZoom / 100;
					fHeight = m_fBarHeight != 0
						? m_fBarHeight : 31.8F * m_nZoom / 100;
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize;
					}
					float fITFBearing = m_bBearer ? 4.8F * m_nZoom / 100 : 0;
					float fITFBearingTop = fITFBearing;
					fWidth = (m_nPatternSize + m_nWideBarCount * 1.5F) * fElement + fITFBearing * 2;
					fHeight += fITFBearingTop * 2;
					break;
				case BarCodeType.Codabar:
					for (c = 0; c < m_nPatternSize; c++)
					{
						if (m_Pattern[c] == 3 || m_Pattern[c] == 4)
							m_nWideBarCount += 1;
						// Code 5 marks an inter-character gap, which is measured with the gap
						// width instead of a module.
						if (m_Pattern[c] == 5)
							m_nGapCount += 1;
					}
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					// Both locals are declared in this switch section but share the switch block's
					// scope, so the Code39 section below assigns them too.
					float fActualCharGap = m_fCharGap == 0 ? fElement : m_fCharGap;
					float fActualQuiet = m_fQuiet == 0 ? Math.Max(2.54F, fElement * 10) : m_fQuiet;
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					// Without a FontSize, text is eight modules tall.
					m_fCharHeight = fFontSize > 0 ? fFontSize : fElement * 8;
					m_Font = new Font(
							m_Font.Name,
							m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								Unit.Point,
								m_fCharHeight,
								fyDpi
							),
							m_Font.Style
						);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					fWidth = ((m_nPatternSize - m_nGapCount) + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement +
						fActualQuiet * 2 + fActualCharGap * m_nGapCount;
					// A zero BarHeight gives the larger of 5 mm and 15% of the full width.
					fHeight = m_fBarHeight != 0 ? m_fBarHeight : Math.Max(5F, fWidth * 0.15F);
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize;
					}
					break;
				case BarCodeType.Code39:
					for (c = 0; c < m_nPatternSize; c++)
					{
						if (m_Pattern[c] == 3 || m_Pattern[c] == 4)
							m_nWideBarCount += 1;
						if (m_Pattern[c] == 5)
							m_nGapCount += 1;
					}
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					fActualCharGap = m_fCharGap == 0 ? fElement : m_fCharGap;
					fActualQuiet = m_fQuiet == 0 ? Math.Max(2.54F, fElement * 10) : m_fQuiet;
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					m_fCharHeight = fFontSize > 0 ? fFontSize : fElement * 8;
					m_Font = new Font(
						m_Font.Name,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							Unit.Point,
							m_fCharHeight,
							fyDpi
						),
						m_Font.Style
					);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					fWidth = ((m_nPatternSize - m_nGapCount) + (m_nWideBarCount * (m_fBarRatio - 1))) * fElement +
						fActualQuiet * 2 + fActualCharGap * m_nGapCount;
					fHeight = m_fBarHeight != 0 ? m_fBarHeight : Math.Max(6.35F, fWidth * 0.15F);
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize;
					}
					break;
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					fHeight = m_fBarHeight != 0 ?
						m_fBarHeight : Math.Max(5F, m_nPatternSize * fElement * 0.15F);
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					m_fCharHeight = fFontSize > 0 ? fFontSize : fElement * 8;
					m_Font = new Font(
						m_Font.Name,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							Unit.Point,
							m_fCharHeight,
							fyDpi
						),
						m_Font.Style
					);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize;
					}
					fQuiet = m_fQuiet == 0 ?
						Math.Max(2.54F, fElement * 10) :
						m_fQuiet;
					// The adjustments are first taken in the current unit only to test whether
					// module plus adjustments stays positive, then converted to millimetres for
					// the width.
					fBlackMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, m_nUnit, m_nBlackBarRevision, fxDpi);
					fWhiteMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, m_nUnit, m_nWhiteBarRevision, fxDpi);
					if (m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								m_nUnit,
								fElement,
								fxDpi) + fBlackMagnify + fWhiteMagnify <= 0)
					{
						fBlackMagnify = fWhiteMagnify = 0;
					}

					if (fBlackMagnify != 0 || fWhiteMagnify != 0)
					{
						fBlackMagnify = m_ConvertUnits.ConvertUnit(
							Unit.Pixel,
							Unit.Millimeter,
							m_nBlackBarRevision,
							fxDpi);
						fWhiteMagnify = m_ConvertUnits.ConvertUnit(
							Unit.Pixel,
							Unit.Millimeter,
							m_nWhiteBarRevision,
							fxDpi);
					}
					for (c = 0; c < m_nPatternSize; c++)
					{
						if (m_Pattern[c] == 1)
						{
							nBlackCount += 1;
						}
					}
					fWidth =
						nBlackCount * (fElement + fBlackMagnify) + fQuiet * 2;
					fWidth +=
						(m_nPatternSize - nBlackCount) * (fElement + fWhiteMagnify);
					break;
				#region CustomBarcode
				case BarCodeType.CustomBarcode:
					// One module is a sixth of the point size, converted with a dpi of 0; 12 pt
					// gives six 2 pt rows, a 12 pt tall symbol.
					fElement = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_fPoint / 6, 0);
					fHeight = fElement * 6;
					fWidth = m_nPatternSize * fElement;
					break;
				#endregion
				#region QRCode
				case BarCodeType.QRCode:
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					// A zero quiet zone gives 4 modules per side around the matrix.
					fQuiet = m_fQuiet == 0 ? fElement * 4 : m_fQuiet;
					fWidth = ((m_PatternSize.Width) * fElement + (fQuiet * 2));
					fHeight = ((m_PatternSize.Height) * fElement + (fQuiet * 2));
					break;
				#endregion
				#region PDF417
				case BarCodeType.PDF417:
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					// Each PDF417 row is one module times PDFRatio tall, and quiet zones add width
					// only.
					fHeight = fElement * m_fPDFRatio;
					fQuiet = m_fQuiet == 0 ? fElement * 2 : m_fQuiet;
					fWidth = (m_PatternSize.Width * fElement + (fQuiet * 2));
					fHeight = (m_PatternSize.Height) * fHeight;
					break;
				#endregion
				#region  EAN128-C
				case BarCodeType.EAN128CONVENI:
					if (m_nUnit != Unit.Pixel || fElement <= 0)
						fElement = m_fElement;
					else
						fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, fElement, fxDpi);
					fHeight = m_fBarHeight != 0 ?
						m_fBarHeight : Math.Max(5F, m_nPatternSize * fElement * 0.15F);
					if (fFontSize > 0 && fFontSize < 0.352778F)
						fFontSize = 0.352778F;
					m_fCharHeight = fFontSize > 0 ? fFontSize : fElement * 8;
					m_Font = new Font(
						m_Font.Name,
						m_ConvertUnits.ConvertUnit(
							Unit.Millimeter,
							Unit.Point,
							m_fCharHeight,
							fyDpi
						),
						m_Font.Style
					);
					fFontEmSize = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, m_Font.Size, fyDpi);
					fPrintSize = m_ConvertUnits.ConvertFromFontSize(m_Font);
					fActualFontSize = fFontEmSize * fPrintSize;
					if (m_bDrawMessage)
					{
						fHeight += fActualFontSize * 2;
					}
					fQuiet = m_fQuiet == 0 ?
					Math.Max(2.54F, fElement * 10) :
					m_fQuiet;
					fBlackMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, m_nUnit, m_nBlackBarRevision, fxDpi);
					fWhiteMagnify = m_ConvertUnits.ConvertUnit(Unit.Pixel, m_nUnit, m_nWhiteBarRevision, fxDpi);
					if (m_ConvertUnits.ConvertUnit(
								Unit.Millimeter,
								m_nUnit,
								fElement,
								fxDpi) + fBlackMagnify + fWhiteMagnify <= 0)
					{
						fBlackMagnify = fWhiteMagnify = 0;
					}

					if (fBlackMagnify != 0 || fWhiteMagnify != 0)
					{
						fBlackMagnify = m_ConvertUnits.ConvertUnit(
							Unit.Pixel,
							Unit.Millimeter,
							m_nBlackBarRevision,
							fxDpi);
						fWhiteMagnify = m_ConvertUnits.ConvertUnit(
							Unit.Pixel,
							Unit.Millimeter,
							m_nWhiteBarRevision,
							fxDpi);
					}
					for (c = 0; c < m_nPatternSize; c++)
					{
						if (m_Pattern[c] == 1)
						{
							nBlackCount += 1;
						}
					}
					fWidth =
						nBlackCount * (fElement + fBlackMagnify) + fQuiet * 2;
					fWidth +=
						(m_nPatternSize - nBlackCount) * (fElement + fWhiteMagnify);
					break;
					#endregion
			}
			if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
			{
				float z = fWidth;
				fWidth = fHeight;
				fHeight = z;
			}
			// Only a font that was replaced is disposed, so the font in use is never released.
			if (oldFont != m_Font) oldFont.Dispose();
			m_BarCodeSize = new SizeF(fWidth, fHeight);
		}
		/// <summary>
		/// Turns a target width into settings: the zoom for fixed-module types, the module width
		/// for Codabar, Code39, Code128 variants, QR and PDF417. Other types return unchanged.
		/// </summary>
		private void CalcBarWidth()
		{
			if (m_fBarWidth <= 0) return;
			// CalcZoom clears barCodeErrorNo, so the incoming code is saved and restored at the
			// end.
			BarCodeErrorNo nErrorNo = barCodeErrorNo;
			float fZoomBase = 0;
			int i = 100;
			float fBarSize = m_fBarWidth;
			float fElement = 0;
			float patternSize = 0;
			float fxDpi = 0;
			if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
				fxDpi = m_fyDpi;
			else
				fxDpi = m_fxDpi;
			switch (m_nType)
			{
				default:
					return;
				case BarCodeType.JAN13:
					// The divisor is the type's width at zoom 100, so zoom = width*100/base: 37.29
					// mm gives 100 and 50 mm gives 134, clamped to 50..200.
					fZoomBase = 37.29F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 50) i = 50;
					if (i > 200) i = 200;
					CalcZoom(i, true);
					break;
				case BarCodeType.JAN8:
					fZoomBase = 26.73F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 50) i = 50;
					if (i > 200) i = 200;
					CalcZoom(i, true);
					break;
				case BarCodeType.UPCA:
					fZoomBase = 35.97F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 50) i = 50;
					if (i > 200) i = 200;
					CalcZoom(i, true);
					break;
				case BarCodeType.UPCE:
					fZoomBase = 21.45F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 50) i = 50;
					if (i > 200) i = 200;
					CalcZoom(i, true);
					break;
				case BarCodeType.ITF6:
					// ITF types use bases from their standard lengths and clamp zoom to 25..120.
					fZoomBase = 77.724F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 25) i = 25;
					if (i > 120) i = 120;
					CalcZoom(i, true);
					break;
				case BarCodeType.ITF14:
					fZoomBase = 122.428F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 25) i = 25;
					if (i > 120) i = 120;
					CalcZoom(i, true);
					break;
				case BarCodeType.ITF16:
					fZoomBase = 128.524F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 25) i = 25;
					if (i > 120) i = 120;
					CalcZoom(i, true);
					break;
				case BarCodeType.ITF:
					// Plain ITF has no fixed length, so the base is computed from the current
					// pattern and wide count at 1.016 mm per module.
					fZoomBase = (m_nPatternSize + m_nWideBarCount * 1.5F) * 1.016F;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 25) i = 25;
					if (i > 120) i = 120;
					CalcZoom(i, true);
					break;
				case BarCodeType.CustomBarcode:
					// The base is 23 modules of a 10 pt size, and the zoom is clamped to 80..200
					// and passed as a point change.
					fZoomBase = m_ConvertUnits.ConvertUnit(Unit.Point, Unit.Millimeter, 10F, 0) * 23;
					i = (int)((m_fBarWidth * 100) / fZoomBase);
					if (i < 80) i = 80;
					if (i > 200) i = 200;
					CalcZoom(i, false);
					break;
				case BarCodeType.Codabar:
					// Width is counted in modules. With no gap width, one module per character gap
					// is added; a given gap is instead subtracted from the target in millimetres.
					patternSize = m_nPatternSize - m_nGapCount + m_nWideBarCount * (m_fBarRatio - 1);
					if (m_fCharGap == 0)
					{
						patternSize += m_strNativeValue.Length - 1;
					}
					else
					{
						fBarSize -= (m_fCharGap * (m_strNativeValue.Length - 1));
					}
					// With the default quiet zone, 5.08 mm is tried first. A module below 0.254 mm
					// keeps that fixed reserve; otherwise 20 modules are added, as the quiet zone
					// becomes 10 modules per side.
					if (m_fQuiet == 0)
					{
						fElement = ((fBarSize) - 5.08F) / patternSize;
						if (fElement < 0.254F) fBarSize -= 5.08F;
						if (fElement >= 0.254F) patternSize += 20;
					}
					else
					{
						fBarSize -= (m_fQuiet * 2);
					}
					fElement = fBarSize / patternSize;
					// A non-positive result falls back to 0.191 mm; otherwise the module is kept
					// at least one pixel, at the set dpi in Pixel unit and at 96 dpi otherwise.
					if (fElement <= 0) fElement = 0.191F;
					else if (m_nUnit == Unit.Pixel)
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, fxDpi) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, fxDpi);
						}
					}
					else
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, 96) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, 96);
						}
					}
					m_fElement = fElement;
					break;
				case BarCodeType.Code39:
					patternSize = m_nPatternSize - m_nGapCount + m_nWideBarCount * (m_fBarRatio - 1);
					if (m_fCharGap == 0)
					{
						patternSize += m_strNativeValue.Length - 1;
					}
					else
					{
						fBarSize -= (m_fCharGap * (m_strNativeValue.Length - 1));
					}
					if (m_fQuiet == 0)
					{
						fElement = ((fBarSize) - 5.08F) / patternSize;
						if (fElement < 0.254F) fBarSize -= 5.08F;
						if (fElement >= 0.254F) patternSize += 20;
					}
					else
					{
						fBarSize -= (m_fQuiet * 2);
					}
					fElement = fBarSize / patternSize;
					if (fElement <= 0) fElement = 0.191F;
					else if (m_nUnit == Unit.Pixel)
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, fxDpi) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, fxDpi);
						}
					}
					else
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, 96) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, 96);
						}
					}
					m_fElement = fElement;
					break;
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
				case BarCodeType.EAN128CONVENI:
					// Example with 100 modules and a 60 mm target: (60-5.08)/100 = 0.549 so 120
					// modules are used and the module is 0.5 mm; with 30 mm, 0.249 is below 0.254,
					// so 24.92/100 = 0.2492 mm.
					patternSize = m_nPatternSize;
					if (m_fQuiet == 0)
					{
						fElement = ((fBarSize) - 5.08F) / patternSize;
						if (fElement < 0.254F) fBarSize -= 5.08F;
						if (fElement >= 0.254F) patternSize += 20;
					}
					else
					{
						fBarSize -= (m_fQuiet * 2);
					}
					fElement = fBarSize / patternSize;
					if (fElement <= 0) fElement = 0.191F;
					else if (m_nUnit == Unit.Pixel)
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, fxDpi) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, fxDpi);
						}
					}
					else
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, 96) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, 96);
						}
					}
					m_fElement = fElement;
					break;
				case BarCodeType.QRCode:
					// A given quiet zone is subtracted; otherwise 8 extra modules allow for the
					// 4-module default on each side.
					if (m_fQuiet != 0)
						fElement = (fBarSize - m_fQuiet * 2) / m_PatternSize.Width;
					else
						fElement = fBarSize / (m_PatternSize.Width + 8);
					if (fElement <= 0) fElement = 0.191F;
					else if (m_nUnit == Unit.Pixel)
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, fxDpi) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, fxDpi);
						}
					}
					else
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, 96) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, 96);
						}
					}
					m_fElement = fElement;
					break;
				case BarCodeType.PDF417:
					// A given quiet zone is subtracted twice; otherwise 5.08 mm is reserved before
					// dividing by the column count.
					if (m_fQuiet != 0)
						fElement = (fBarSize - m_fQuiet * 2) / m_PatternSize.Width;
					else
						//2003/04/26  PDF417 Quiet初期値を8倍から2倍に変更
						fElement = (fBarSize - 5.08F) / m_PatternSize.Width;
					if (fElement <= 0) fElement = 0.191F;
					else if (m_nUnit == Unit.Pixel)
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, fxDpi) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, fxDpi);
						}
					}
					else
					{
						if (m_ConvertUnits.ConvertUnit(Unit.Millimeter, Unit.Pixel, fElement, 96) < 1)
						{
							fElement = m_ConvertUnits.ConvertUnit(Unit.Pixel, Unit.Millimeter, 1, 96);
						}
					}
					m_fElement = fElement;
					break;
			}
			barCodeErrorNo = nErrorNo;
		}
		/// <summary>
		/// Stores the zoom, checks the type's range and, in Pixel unit, snaps it so a module is a
		/// whole number of pixels; m_fPoint is the zoom divided by ten.
		/// </summary>
		private void CalcZoom(int nZoom, bool bZoom)
		{
			m_nZoom = nZoom;
			float x = 0.33F;
			// Cleared on every call, so the callers that keep an earlier error save it first.
			barCodeErrorNo = BarCodeErrorNo.NoError;
			switch (m_nType)
			{
				default:
					return;
				case BarCodeType.JAN13:
				case BarCodeType.JAN8:
				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					x = 0.33F;
					if (m_nZoom < 50 || m_nZoom > 200)
					{
						// Out-of-range zoom reports ZoomOver, or PointOver when the request came
						// from Point.
						barCodeErrorNo = bZoom ?
							BarCodeErrorNo.ZoomOver :
							BarCodeErrorNo.PointOver;
						if (m_nZoom < 50) m_nZoom = 50;
						if (m_nZoom > 120) m_nZoom = 200;
					}
					break;
				case BarCodeType.ITF6:
				case BarCodeType.ITF14:
				case BarCodeType.ITF16:
				case BarCodeType.ITF:
					x = 1.016F;
					if (m_nZoom < 25 || m_nZoom > 120)
					{
						barCodeErrorNo = bZoom ?
							BarCodeErrorNo.ZoomOver :
							BarCodeErrorNo.PointOver;
						if (m_nZoom < 25) m_nZoom = 25;
						if (m_nZoom > 120) m_nZoom = 120;
					}
					break;
				case BarCodeType.CustomBarcode:
					float z = m_nZoom / 10f;
					x = z * 25.4f / 72;
					if (m_nZoom < 80 || m_nZoom > 200)
					{
						barCodeErrorNo = bZoom ?
							BarCodeErrorNo.ZoomOver :
							BarCodeErrorNo.PointOver;
						if (m_nZoom < 80) m_nZoom = 80;
						if (m_nZoom > 120) m_nZoom = 200;
					}
					break;
				// Types sized by Element return here without touching m_fPoint, and so do QR,
				// PDF417 and EAN128CONVENI through the default branch.
				case BarCodeType.Codabar:
				case BarCodeType.Code39:
				case BarCodeType.Code128:
				case BarCodeType.EAN128:
					return;
			}
			if (m_nUnit == Unit.Pixel)
			{
				float fxDpi = m_fxDpi;
				if (m_nRotate == Rotate.Rotate90 || m_nRotate == Rotate.Rotate270)
				{
					fxDpi = m_fyDpi;
				}
				// The custom type's point size in pixels is rounded up to a multiple of 6, so each
				// of the six rows is whole pixels: 13 pixels becomes 18. Above 20 pt it is rounded
				// down instead, and the snapped size is kept in m_dblPoint.
				if (m_nType == BarCodeType.CustomBarcode)
				{
					int fZ = (int)m_ConvertUnits.ConvertUnit(
						Unit.Point,
						Unit.Pixel,
						m_nZoom / 10F,
						fxDpi
					);
					if ((fZ % 6) != 0)
					{
						fZ += (6 - fZ % 6);
					}
					float fZa = m_ConvertUnits.ConvertUnit(
						Unit.Pixel,
						Unit.Point,
						fZ,
						fxDpi
					);
					if (fZa > 20)
					{
						fZ = (int)m_ConvertUnits.ConvertUnit(
							Unit.Point,
							Unit.Pixel,
							m_nZoom / 10F,
							fxDpi
						);
						if ((fZ % 6) != 0)
						{
							fZ -= (fZ % 6);
						}
						fZa = m_ConvertUnits.ConvertUnit(
							Unit.Pixel,
							Unit.Point,
							fZ,
							fxDpi
						);
					}
					m_dblPoint = fZa;
					m_nZoom = (int)(fZa * 10);
				}
				else
				{
					// The module is cut down to whole pixels (at least 1) and the zoom recomputed;
					// adding 0.9 before truncating keeps a near-whole result such as 80.18 at 81
					// rather than 80.
					float fZ = x * m_nZoom / 100;
					int fZa = (int)(fZ / (25.4F / fxDpi));
					if (fZa == 0) fZa++;
					fZ = fZa * (25.4F / fxDpi);
					m_nZoom = (int)(((100 * fZ) / x) + 0.9F);
				}
			}
			m_fPoint = m_nZoom / 10f;
		}
		/// <summary>
		/// Raises the event only for a real error; it never clears barCodeErrorNo.
		/// </summary>
		private void SetError()
		{
			if (barCodeErrorNo != BarCodeErrorNo.NoError)
			{
				BarCodeErrorEventArgs e = new BarCodeErrorEventArgs(barCodeErrorNo);
				OnError(e);
			}
		}
		private BarCodeType m_nType;
		private Unit m_nUnit;
		private string m_strValue;
		private byte[] m_byteValue;
		private int m_nZoom;
		/// <summary>
		/// Point size, zoom / 10; read by CustomBarcode sizing and by the Point getter.
		/// </summary>
		private float m_fPoint;
		/// <summary>
		/// The pixel-snapped point size set by CalcZoom for the custom type in Pixel unit; while it
		/// is 0, GetPixelBarCodeSize computes from m_fPoint.
		/// </summary>
		private double m_dblPoint;
		private Rotate m_nRotate;
		private float m_fxDpi;
		private float m_fyDpi;
		private int m_nBlackRatio;
		/// <summary>
		/// Bar height in millimetres; 0 selects each type's default.
		/// </summary>
		private float m_fBarHeight;
		/// <summary>
		/// Target total width in millimetres; 0 means no target, so CalcBarWidth is skipped.
		/// </summary>
		private float m_fBarWidth;
		private bool m_bCheckCharMode;
		private bool m_bDrawMessage;
		private bool m_bFlatHeight;
		private bool m_bBearer;
		/// <summary>
		/// Module width in millimetres for the types not sized by zoom; CalcBarWidth can overwrite
		/// it.
		/// </summary>
		private float m_fElement;
		/// <summary>
		/// Quiet zone width in millimetres; 0 selects each type's default, and nonzero values were
		/// clamped when set.
		/// </summary>
		private float m_fQuiet;
		private float m_fBarRatio;
		private float m_fCharGap;
		private float m_fFontSize;
		private char m_chStartChar;
		private char m_chStopChar;
		private CheckPattern m_nCheckPattern;
		private CodeSet m_nCodeSet;
		private QRModel m_nQRModel;
		private QRVersion m_nQRVersion;
		private QRLevel m_nQRLevel;
		private QRMask m_nQRMask;
		private QRConnect m_nQRConnect;
		private int m_nQRSymbolNumber;
		private Byte m_bQREscCode;
		private PDFModel m_nPDFModel;
		private int m_nPDFColumn;
		private int m_nPDFRow;
		private int m_nPDFLevel;
		private bool m_bPDFInitialSymbol;
		private float m_fPDFRatio;
		private BarCodeErrorNo barCodeErrorNo;
		private string m_strErrorMessage;
		private Color m_clrBarColor;
		private Color m_clrBackColor;
		private Font m_Font;
		/// <summary>
		/// Text printed under the bars, as returned by the encoder.
		/// </summary>
		private string m_strNativeValue;
		/// <summary>
		/// Number of 1D pattern cells, or 0 after a matrix build.
		/// </summary>
		private int m_nPatternSize;
		/// <summary>
		/// Wide-element and gap counts, rebuilt by CalcBarCodeSize and read by Draw and
		/// GetPixelBarCodeSize.
		/// </summary>
		private int m_nWideBarCount;
		private int m_nGapCount;
		/// <summary>
		/// Text height in millimetres chosen by CalcBarCodeSize; Draw turns it into a pixel size
		/// for each character.
		/// </summary>
		private float m_fCharHeight;
		/// <summary>
		/// Symbol size in millimetres with rotation applied; written by CalcBarCodeSize and again
		/// by Draw.
		/// </summary>
		private SizeF m_BarCodeSize;
		/// <summary>
		/// Matrix dimensions in modules for QR and PDF417, with m_Pattern in row-major order.
		/// </summary>
		private Size m_PatternSize;
		/// <summary>
		/// Cell codes per module or element; their meaning depends on the type as described in
		/// Draw.
		/// </summary>
		private byte[] m_Pattern;
		private SolidBrush m_brBarColor;
		private SolidBrush m_brBackColor;
		private ConvertUnits m_ConvertUnits;
		
		private bool m_bUseValue; //QR/PDF用
		/// <summary>
		/// Offsets in the current unit that FillRectangle adds after rotating each module.
		/// </summary>
		private float m_fxPrintPos;
		private float m_fyPrintPos;
		private TextRenderingHint m_nTextRenderingHint;
		private EmfType m_nEmfType;
		/// <summary>
		/// Pixel adjustments for black and white modules of the Code128 types, set through the
		/// revision properties.
		/// </summary>
		private int m_nBlackBarRevision;
		private int m_nWhiteBarRevision;

		/// <summary>
		/// The encoder that receives all options in CreatePattern and supplies patterns, printed
		/// text, the automatic QR version and error numbers.
		/// </summary>
		private BarCodeCore bcCore;
		#endregion
	}
}
