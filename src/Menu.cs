/*
 * Runs the menu and settings screen. Start hooks up the slider callbacks, finds the shared
 * GameSettingsScript and loads its stored volume and quality into the sliders and audio sources.
 * The slider callbacks write changes back to that shared object, so they survive scene loads. The
 * difficulty setters store a name and coefficient, then load the Game scene.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{
	public UISlider qualitySlider;
	public UISlider volumeSlider;
	public AudioSource[] audios;
	
	private GameSettingsScript gameSettings;
	
	private void Start()
	{
		qualitySlider.AddValueChangedDelegate(SetQuality);
		volumeSlider.AddValueChangedDelegate(SetVolume);
		
		// Needs the persistent GameSettings object, which Awake in GameSettingsScript keeps across
		// loads.
		gameSettings = GameObject.FindGameObjectWithTag("GameSettings").GetComponent<GameSettingsScript>();
		
		volumeSlider.Value = gameSettings.currentGameVolume;
		foreach(AudioSource audioSource in audios)
		{
			audioSource.volume = gameSettings.currentGameVolume;
		}
		qualitySlider.Value = gameSettings.currentGameGraphic;
	}

	private void Quit()
	{
		Application.Quit();
	}
	
	private void LoadMenu()
	{
		// Restores normal time, since Pause sets timeScale to 0 while its menu is open.
		Time.timeScale = 1f;
		Application.LoadLevel("Menu");
	}
	
	private void SetVolume(IUIObject obj)
	{
		gameSettings.currentGameVolume = volumeSlider.Value;
		foreach(AudioSource audioSource in audios)
		{
			audioSource.volume = gameSettings.currentGameVolume;
		}

	}
	
	private void SetQuality(IUIObject obj)
	{
		// Maps the slider value in bands of 0.2: for example, 0.45 falls under 0.5 and selects
		// Simple, and 0.9 or above selects Fantastic.
		if(qualitySlider.Value < 0.1f)
		{
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}
		else if(qualitySlider.Value < 0.3f)
		{
			QualitySettings.currentLevel = QualityLevel.Fast;
		}
		else if(qualitySlider.Value < 0.5f)
		{
			QualitySettings.currentLevel = QualityLevel.Simple;
		}
		else if(qualitySlider.Value < 0.7f)
		{
			QualitySettings.currentLevel = QualityLevel.Good;
		}
		else if(qualitySlider.Value < 0.9f)
		{
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}
		else
		{
			QualitySettings.currentLevel = QualityLevel.Fantastic;
		}
		
		// Stores the raw slider value rather than the level, so Start can restore the slider's
		// exact position.
		gameSettings.currentGameGraphic = qualitySlider.Value;
		Debug.Log(QualitySettings.currentLevel);
	}
	
	private void SetEasy()
	{
		gameSettings.gameDifficulty = "Easy";
		// The coefficient scales enemy health and the damage and healing applied to HPBar.
		gameSettings.difficultyCoef = 0.5f;
		Application.LoadLevel("Game");
	}

	private void SetMedium()
	{
		gameSettings.gameDifficulty = "Medium";
		gameSettings.difficultyCoef = 1f;
		Application.LoadLevel("Game");
	}
	
	private void SetHard()
	{
		gameSettings.gameDifficulty = "Hard";
		gameSettings.difficultyCoef = 2.5f;
		Application.LoadLevel("Game");	
	}
}
