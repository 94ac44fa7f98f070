/*
 * Checks the menu, settings and pause behaviour against a simulated engine. A tagged settings
 * object must survive level loads, and a later duplicate must remove itself. The menu's sliders
 * read from and write back to that object, and its buttons set difficulty, load levels, quit and
 * resume. Each test builds its objects with the Scene helpers and advances frames with Run, so
 * that the components' start-up and update code has run before the assertions.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	/// <summary>
	/// Wires a menu to two sliders and two audio sources, then runs one frame so the menu has read
	/// the current settings before the caller inspects it.
	/// </summary>
	static Menu MakeMenu()
	{
		var menu = Make("Menu").AddComponent<Menu>();
		menu.qualitySlider = Make("Quality").AddComponent<UISlider>();
		menu.volumeSlider = Make("Volume").AddComponent<UISlider>();
		menu.audios = new[] { Make("Music").AddComponent<AudioSource>(), Make("Click").AddComponent<AudioSource>() };
		Run(1);
		return menu;
	}

	[Fact]
	public void SettingsSurviveLevelLoadsAndACopyDestroysItself()
	{
		var settings = Settings(2.5f);
		settings.gameDifficulty = "Hard";
		// The settings object must outlive this load, so the reference taken before it still holds
		// the difficulty set above.
		Application.LoadLevel("Game");
		Assert.True(settings != null);
		Assert.Equal("Hard", settings.gameDifficulty);
		var copy = Settings(1f);
		// The duplicate is gone only after a frame has run, so the null check follows Run;
		// Assert.Same then shows that the tagged object is still the first one.
		Run(1);
		Assert.True(copy == null);
		Assert.Same(settings, GameObject.FindWithTag("GameSettings").GetComponent<GameSettingsScript>());
	}

	[Fact]
	public void MenuSlidersTakeAndStoreVolumeAndQuality()
	{
		var settings = Settings(1f);
		settings.currentGameVolume = .7f;
		settings.currentGameGraphic = .55f;
		// Starting values come from the settings: the .7 volume reaches both audio sources, and
		// .55 quality maps to Good.
		var menu = MakeMenu();
		Assert.Equal(.7f, menu.volumeSlider.Value);
		Assert.Equal(.55f, menu.qualitySlider.Value);
		Assert.All(menu.audios, a => Assert.Equal(.7f, a.volume));
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);

		menu.volumeSlider.Value = .3f;
		Assert.Equal(.3f, settings.currentGameVolume);
		Assert.All(menu.audios, a => Assert.Equal(.3f, a.volume));
		// Each value lies inside one band, so the quality level follows the slider while the raw
		// value is stored back unchanged.
		var bands = new[] { (.05f, QualityLevel.Fastest), (.2f, QualityLevel.Fast), (.4f, QualityLevel.Simple), (.55f, QualityLevel.Good), (.8f, QualityLevel.Beautiful), (.95f, QualityLevel.Fantastic) };
		foreach (var (value, level) in bands)
		{
			menu.qualitySlider.Value = value;
			Assert.Equal(level, QualitySettings.currentLevel);
			Assert.Equal(value, settings.currentGameGraphic);
		}
	}

	[Fact]
	public void QualityBandsStartAtTheirEdges()
	{
		Settings(1f);
		var menu = MakeMenu();
		// Lower band edges: .0999 is still Fastest, .1 is Fast, and a new level starts every .2
		// after that, up to Fantastic at .9.
		var edges = new[] { (.0999f, QualityLevel.Fastest), (.1f, QualityLevel.Fast), (.3f, QualityLevel.Simple), (.5f, QualityLevel.Good), (.7f, QualityLevel.Beautiful), (.9f, QualityLevel.Fantastic) };
		foreach (var (value, level) in edges)
		{
			menu.qualitySlider.Value = value;
			Assert.Equal(level, QualitySettings.currentLevel);
		}
	}

	[Fact]
	public void DifficultyButtonsSetTheDifficultyAndLoadTheGame()
	{
		var settings = Settings(0f);
		// Each button gets a fresh menu because loading the game destroys the previous one, while
		// the same settings object persists across all three rounds.
		foreach (var (button, difficulty, coef) in new[] { ("SetEasy", "Easy", .5f), ("SetMedium", "Medium", 1f), ("SetHard", "Hard", 2.5f) })
		{
			var menu = MakeMenu();
			// The invoked method takes effect within the following frame, so the checks come after
			// Run(1).
			menu.Invoke(button, 0f);
			Run(1);
			Assert.Equal(difficulty, settings.gameDifficulty);
			Assert.Equal(coef, settings.difficultyCoef);
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.True(menu == null);
			Assert.True(settings != null);
		}
	}

	[Fact]
	public void QuitAsksToQuitAndLoadMenuRestoresTime()
	{
		Settings(1f);
		var menu = MakeMenu();
		menu.Invoke("Quit", 0f);
		Run(1);
		Assert.True(Application.quitRequested);
		// Time is stopped by hand here to show that LoadMenu sets timeScale back to 1.
		Time.timeScale = 0f;
		menu.Invoke("LoadMenu", 0f);
		Run(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EscapePausesAndResumesAndResumeButtonResumes()
	{
		var pause = Make("Pause").AddComponent<Pause>();
		pause.pauseMenu = Make("PauseMenu");
		pause.pauseMenu.SetActive(false);
		Run(1);
		// A pressed key is seen on the next frame; Escape toggles the pause, and a frame with no
		// press leaves the menu open.
		Engine.Press(KeyCode.Escape);
		Run(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.pauseMenu.activeSelf);
		Run(1);
		Assert.True(pause.pauseMenu.activeSelf);
		Engine.Press(KeyCode.Escape);
		Run(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.pauseMenu.activeSelf);

		// Pauses again, then resumes through the button method instead of the key.
		Engine.Press(KeyCode.Escape);
		Run(1);
		pause.Invoke("Resume", 0f);
		Run(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.pauseMenu.activeSelf);
	}
}
