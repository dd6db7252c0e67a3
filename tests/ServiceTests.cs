using Dormedor.Extensions.Services;
using Xunit;

namespace Dormedor.Extensions.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void TestAnswersSuccess()
        {
            var response = new ExtensionsManagerService().Test();

            Assert.True(response.Success);
            Assert.Equal("This is a test method!", response.Message);
        }
    }
}
