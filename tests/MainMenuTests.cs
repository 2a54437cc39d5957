using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void StartShowsTheMenuAfterTheIntro()
        {
            using World world = new World();
            world.Play("wait 3");
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));
        }
    }
}
