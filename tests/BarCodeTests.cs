using System.Drawing;
using Xunit;
using ZXing;

namespace JalvoRia.VBReport7.Tests
{
	public class BarCodeTests
	{
		[Fact]
		public void Jan13IsReadBackWithItsCheckDigit()
		{
			BarCode barCode = new BarCode();
			barCode.Value = "490123456789";
			Result result = Reader.Read(barCode, BarcodeFormat.EAN_13);
			Assert.Equal("4901234567894", result.Text);
		}
	}
}
