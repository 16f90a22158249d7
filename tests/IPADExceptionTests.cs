/*
 * Checks that GenerateError puts Msg: before the given text.
 */
using Xunit;

namespace IPADLib.Tests
{
	public class IPADExceptionTests
	{
		[Fact]
		public void GenerateErrorFormatsMessage()
		{
			Assert.Equal("Msg:No device", IPADException.GenerateError("No device").Message);
		}
	}
}
