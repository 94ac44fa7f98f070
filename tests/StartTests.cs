/*
 * Runs the program end to end: an unknown difficulty makes Main return 1, while "Hard" returns 0
 * after loading the game with coefficient 2.5, where the enemy has hurt the player and is
 * attacking or in its attack stance.
 */
using UnityEngine;
using Xunit;

public class StartTests : Scene
{
	[Fact]
	public void ExampleRunsTheMenuThenTheGameWhereTheEnemyHurtsThePlayer()
	{
		Assert.Equal(1, Program.Main(new[] { "Impossible" }));
		Assert.Equal(0, Program.Main(new[] { "Hard" }));
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(2.5f, GameObject.FindWithTag("GameSettings").GetComponent<GameSettingsScript>().difficultyCoef);
		Assert.True(GameObject.Find("Hp").GetComponent<HPBar>().currentHp < 10f);
		Assert.Contains(GameObject.FindWithTag("Enemy").GetComponent<EnemyController>().state, new[] { BossAngelStates.Attack, BossAngelStates.AttackStance });
	}
}
