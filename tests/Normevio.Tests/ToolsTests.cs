using Normevio.Instruments;
using Xunit;

namespace Normevio.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void PrefixAndNumberComeFromTheTrailingDigits()
        {
            Tools.GetPrefixAndNumberFromString("AB12C034", out string prefix, out long number, out int length);
            Assert.Equal("AB12C", prefix);
            Assert.Equal(34, number);
            Assert.Equal(3, length);
        }
    }
}
