/*
 * Checks that VersionCompare compares dot-separated parts as numbers, so 1.10.0 is newer than
 * 1.9.0, and that it returns 1, -1 or 0.
 */
using JalviNo.SocketBase;
using Xunit;

namespace Enterprise.Tests.SocketBase
{
    public class CommonUtilTests
    {
        [Fact]
        public void VersionCompareComparesPartsAsNumbers()
        {
            Assert.Equal(1, CommonUtil.VersionCompare("1.10.0", "1.9.0"));
            Assert.Equal(-1, CommonUtil.VersionCompare("1.2.3", "1.2.4"));
            Assert.Equal(0, CommonUtil.VersionCompare("2.0", "2.0"));
        }
    }
}
