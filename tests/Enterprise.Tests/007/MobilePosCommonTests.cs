/*
 * Round-trips an amount through the amount cipher and through ServerApi's decrypt calls, and
 * checks that text which is not cipher output raises ApplicationException on both paths.
 */
using System;
using JALVINO.MobilePOS.Common;
using WebLibrary;
using Xunit;

namespace Enterprise.Tests.MobilePOS
{
    public class MobilePosCommonTests
    {
        [Fact]
        public void AmountCipherRoundTripsAndRefusesForeignText()
        {
            var text = EVMETORCommunicateEncrypt.EncryptAmount(1234.5m);
            Assert.DoesNotContain("1234", text);
            // Decimal equality ignores scale, so 1234.5m matches 1234.50m; the string form from
            // of_decrypt shows the two decimal places.
            Assert.Equal(1234.50m, EVMETORCommunicateEncrypt.DecryptAmount(text));
            Assert.Throws<ApplicationException>(() => EVMETORCommunicateEncrypt.DecryptAmount("not a cipher"));

            // The native stand-in reads what LibRequest wrote: balances, hung-account balances, operator passwords.
            MobilePosServiceTests.LoadNativeStandIns();
            Assert.Equal(1234.50m, ServerApi.AmountDecrypt(text));
            Assert.Equal("1234.50", ServerApi.of_decrypt(text));
            Assert.Equal("密码1001", ServerApi.IsscyDecrypt(new LibRequest().IsscyEncrypt("密码1001")));
            Assert.Throws<ApplicationException>(() => ServerApi.AmountDecrypt("not a cipher"));
        }
    }
}
