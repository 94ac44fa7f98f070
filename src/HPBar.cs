/*
 * Draws a bar through OnGUI, laid out for 1920×1080 and scaled to the screen. GetDamaged subtracts
 * damage times the difficulty coefficient, clamps to the range 0 to maxHp and returns true at
 * zero. Update regenerates the bar continuously.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
	public float currentHp;
	public float maxHp = 10f;
	public Rect hpPosition = new Rect(100f, 100f, 50f, 50f);
	public Texture2D hpTexture;
	public Texture2D emptyHp;
	public float recoveryRate = 10f;
	private float recoveryTimer;
	
	public float difficultCoef;
	
	// Use this for initialization
	private void Start ()
	{
		recoveryTimer = recoveryRate;
		currentHp = maxHp;
		difficultCoef = GameObject.FindGameObjectWithTag("GameSettings").GetComponent<GameSettingsScript>().difficultyCoef;
	}
	
	private void OnGUI()
	{
	
		// Width grows with maxHp: maxHp 10 and width 50 on a 1080-pixel-tall screen give a
		// 500-pixel bar.
		Rect pos = new Rect(hpPosition.x * Screen.width / 1920f, hpPosition.y * Screen.height / 1080f, maxHp * hpPosition.width * Screen.height / 1080f, hpPosition.height *  Screen.height / 1080f);
	 GUI.DrawTexture(pos, hpTexture);
	 GUI.DrawTexture(new Rect(pos.x + pos.width, pos.y, (currentHp - maxHp) * hpPosition.width * Screen.height / 1080f, pos.height), emptyHp);
	}
	
	public bool GetDamaged(float damage)
	{
		// Negative damage heals, and the heal is also multiplied by the difficulty coefficient.
		currentHp -= damage * difficultCoef;
		
		if(currentHp > maxHp)
		{
			currentHp = maxHp;
		}
		
		if(currentHp <= 0f)
		{
			currentHp = 0f;
			return true;
		}

		return false;
	}

	// Update is called once per frame
	private void Update ()
	{
		if(recoveryTimer != 0f)
		{
			// Restores recoveryTimer times the coefficient per second; for example 10 × 1 = 10 HP
			// per second.
			GetDamaged(-recoveryTimer*Time.deltaTime);
		}
	}
}
