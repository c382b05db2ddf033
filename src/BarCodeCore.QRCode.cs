using System;

namespace JalvoRia.VBReport7
{
	//QRコード モデル1・モデル2
	internal partial class BarCodeCore
	{
		#region QRCode
		private void CreateQRCode()
		{
		}
		#endregion
	}
}
