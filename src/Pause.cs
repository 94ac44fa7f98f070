/*
 * Escape toggles the pause menu: opening it freezes game time with timeScale 0, and Resume
 * restores 1 and hides the menu.
 */
using UnityEngine;

public class Pause : MonoBehaviour 
{
	public GameObject pauseMenu;
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(pauseMenu.activeSelf)
			{
				Resume();
			}
			else
			{
				Time.timeScale = 0f;
				pauseMenu.SetActive(true);
			}
		}
	}
	
	private void Resume()
	{
		Time.timeScale = 1f;
		pauseMenu.SetActive(false);
	}
}
