/*
 * Checks that Exchange.GetErrorMessage gives the text for each error code from 0 to 5, and one
 * fallback text for codes on either side of that range.
 */
using BrivaTra.Core;
using Xunit;

namespace BrivaTra.Tests
{
    public class ExchangeTests
    {
        [Theory]
        [InlineData(0, "No error")]
        [InlineData(1, "Exchange not found")]
        [InlineData(2, "Exchange location not found (warning)")]
        [InlineData(3, "Input invalid (phone number)")]
        [InlineData(4, "Input invalid (exchange code)")]
        [InlineData(5, "Input invalid (geographic code)")]
        [InlineData(-1, "Unknown error code")]
        [InlineData(6, "Unknown error code")]
        public void GetErrorMessageNamesEachErrorCode(int errorCode, string expected)
        {
            // Only ErrorCode is set, so the message depends on nothing else.
            Assert.Equal(expected, new Exchange { ErrorCode = errorCode }.GetErrorMessage());
        }
    }
}
