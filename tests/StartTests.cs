using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LevelOneCompletesAndUnlocksLevelTwoAfterARestart()
	{
		PlayLevel("1");
		Do("move 10 1", "move 20 1", "move 30 1", "move 40 1", "wait 2.5");
		Assert.Equal("LEVEL COMPLETE", Find<tk2dTextMesh>("Title").text);
		Restart();
		Do("tap Play", "tap 1Bike");
		Assert.True(Find<LevelButton>("2").IsLevelUnlocked());
		Assert.False(Find<LevelButton>("3").IsLevelUnlocked());
	}
}
