/*
 * Pins the two inherited calls through two concrete classes: GetDetailErrorMessage gives the text
 * of codes 4 and -1 and an empty string for the unknown code 9999, and SetVersion returns 0 for
 * versions 0, 1 and 2 but 32 for version 3.
 */
using Xunit;

namespace EZSocketDuo.Tests
{
    // The two calls every public class inherits from EZSocketDuoBase.
    public class ErrorMessageTests
    {
        [Theory]
        [InlineData(4, "Parameter 1 is invalid.")]
        [InlineData(-1, "An unexpected error occurred.")]
        [InlineData(9999, "")]
        public void GetDetailErrorMessage_GivesTheTextOfTheCode_OrEmptyForAnUnknownCode(int code, string expected)
        {
            Assert.Equal(expected, new OpcManager().GetDetailErrorMessage(code));
        }

        [Theory]
        [InlineData(0u, 0)]
        [InlineData(1u, 0)]
        [InlineData(2u, 0)]
        [InlineData(3u, 32)]
        public void SetVersion_AcceptsUpTo2_AndRejectsHigherWith32(uint version, int expected)
        {
            Assert.Equal(expected, new GenericUtility().SetVersion(version));
        }
    }
}
