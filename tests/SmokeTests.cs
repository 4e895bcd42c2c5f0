using Xunit;

public class SmokeTests : Play
{
    [Fact]
    public void StartAGame()
    {
        StartGame();
        string[] screen = Board();
        Assert.Equal(".....@.....", screen[5]);
        Assert.StartsWith("state Running Normal level 1", screen[11]);
    }
}
