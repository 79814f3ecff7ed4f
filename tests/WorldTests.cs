using Xunit;

public class WorldTests
{
    [Fact]
    public void EnterTheWorld()
    {
        string name = World.Enter();
        string screen = Player.WaitFor("Rogue Pirate");
        Assert.StartsWith("scene: SmugglersCove\n", screen);
        Assert.Contains("HeroStatsPanel/heroName: " + name, screen);
        Assert.Contains("HeroStatsPanel/heroLevel: Level: 1", screen);
        Assert.Contains("HeroStatsPanel/hpAmount: 100 / 100", screen);
        Assert.Contains("Townsman", screen);
    }
}
