using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs()
        {
            Assert.NotNull(new belravelDocument());
        }
    }
}
