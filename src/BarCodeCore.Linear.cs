using System;

namespace JalvoRia.VBReport7
{
	//ITF, NW-7, Code39, Code128, GS1-128, カスタマバーコード
	internal partial class BarCodeCore
	{
		#region ITF
		private void CreateITF()
		{
		}
		#endregion
		#region Codabar
		private void CreateCodabar()
		{
		}
		#endregion
		#region Code39
		private void CreateCode39()
		{
		}
		#endregion
		#region Code128
		private void CreateCode128()
		{
		}
		#endregion
		#region CustomBarcode
		private void CreateCustomBarcode()
		{
		}
		#endregion
	}
}
