/*
 * Nothing listens on loopback port 1, and the timeout is two seconds, so CheckConnection must
 * return false rather than throw.
 */
using JALVINO.Tool.DB;
using Xunit;

namespace Enterprise.Tests.ToolDB
{
    public class SqlHelperTests
    {
        [Fact]
        public void CheckConnectionIsFalseWhereNoServerListens()
        {
            var helper = new SqlHelper("Data Source=127.0.0.1,1;Initial Catalog=x;User ID=sa;Password=x;Connect Timeout=2");
            Assert.False(helper.CheckConnection());
        }
    }
}
