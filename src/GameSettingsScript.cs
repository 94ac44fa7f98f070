/*
 * Keeps one settings object alive across scene loads. On Awake, if more than one
 * GameSettings-tagged object exists, this one destroys itself; otherwise it is kept with
 * DontDestroyOnLoad. It holds the volume, quality slider value and difficulty that other scripts
 * read.
 */
using UnityEngine;

public class GameSettingsScript : MonoBehaviour 
{	
	public float currentGameVolume;
	public float currentGameGraphic;
	public string gameDifficulty;
	public float difficultyCoef;
	
	private void Awake()
	{
		GameObject[] gameSettings =  GameObject.FindGameObjectsWithTag("GameSettings");
		if(gameSettings.Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(transform.gameObject);
		}
	}
}
