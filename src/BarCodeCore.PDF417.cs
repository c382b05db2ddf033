using System;

namespace JalvoRia.VBReport7
{
	//PDF417
	internal partial class BarCodeCore
	{
		#region PDF417
		private void CreatePDF417()
		{
		}
		#endregion
	}
}
