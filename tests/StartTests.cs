using Xunit;

namespace Mibemex.Tests
{
    public class StartTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
