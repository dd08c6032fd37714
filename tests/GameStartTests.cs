/*
 * Checks that the fixture's dedicated start ended in SceneGame with a world and a running server.
 */
using Xunit;

[Collection("Game")]
public class GameStartTests
{
	private GameFixture game;

	public GameStartTests(GameFixture _game)
	{
		this.game = _game;
	}

	[Fact]
	public void DedicatedStartLoadsTheGameSceneWithAWorldAndAServer()
	{
		Assert.Equal("SceneGame", UnityEngine.Application.loadedLevelName);
		Assert.NotNull(this.game.World);
		Assert.NotNull(ConnectionManager.Instance.Server);
	}
}
