/*
 * Checks that the encrypted date text hides the year and decrypts back to the date as a yyyy-MM-dd
 * string.
 */
using System;
using JALVINO.Tool.Common;
using Xunit;

namespace Enterprise.Tests.ToolCommon
{
    public class CryptionHelperTests
    {
        [Fact]
        public void DateRoundTrip()
        {
            var text = CryptionHelper.DateEncryption(new DateTime(2026, 12, 3));
            Assert.DoesNotContain("2026", text);
            Assert.Equal("2026-12-03", CryptionHelper.DateDecryption(text));
        }
    }
}
