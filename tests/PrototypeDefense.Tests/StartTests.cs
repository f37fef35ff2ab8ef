using Screens;
using Xunit;

namespace PrototypeDefense.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnTheStartScreen()
        {
            Assert.IsType<StartScreen>(GameHost.FirstScreen);
        }
    }
}
