using System;
using JALVINO.MobilePOS.Common;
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
            Assert.Equal(1234.50m, EVMETORCommunicateEncrypt.DecryptAmount(text));
            Assert.Throws<ApplicationException>(() => EVMETORCommunicateEncrypt.DecryptAmount("not a cipher"));
        }
    }
}
