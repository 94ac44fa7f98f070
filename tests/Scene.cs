/*
 * Serves as the base for the tests: every instance resets the engine, and the helpers create
 * positioned, tagged objects with components and advance time frame by frame. Tests run one at a
 * time because they share one engine state.
 */
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects as a level holds them and runs frames, as the engine does.</summary>
public class Scene
{
	public Scene()
	{
		// xUnit builds a new instance for each test, so every test starts from a reset engine.
		Engine.Reset();
	}

	protected static GameObject Make(string name, float x = 0f, float z = 0f, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0f, z);
		return g;
	}

	protected static void Run(int frames, float seconds = .1f)
	{
		// Each frame advances by the given seconds, so Run(1) is a single 0.1 s step.
		for (int i = 0; i < frames; i++) Engine.Frame(seconds);
	}

	protected static GameSettingsScript Settings(float coef)
	{
		// The GameSettings tag lets FindWithTag locate this object; volume starts at .5.
		var settings = Make("GameSettings", tag: "GameSettings").AddComponent<GameSettingsScript>();
		settings.difficultyCoef = coef;
		settings.currentGameVolume = .5f;
		return settings;
	}

	protected static HPBar Bar(string name = "Hp", float recoveryRate = 0f)
	{
		var bar = Make(name).AddComponent<HPBar>();
		bar.recoveryRate = recoveryRate;
		return bar;
	}

	protected static GameObject Player(float x = 0f, float z = 0f)
	{
		var player = Make("Player", x, z, "Player");
		player.AddComponent<Collider>();
		player.AddComponent<PlayerController>();
		return player;
	}
}
