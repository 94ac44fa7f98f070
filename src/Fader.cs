/*
 * Draws a full-screen texture fade with immediate-mode GUI. While delay counts down, it draws the
 * texture solid if alpha is at 1. After that, FadeOut raises alpha toward 1 and FadeIn lowers it,
 * over fadeTime seconds. With fadeInOut, a finished fade-out calls SwapFadeType after
 * timeBetweenFades to fade back in. The object destroys itself twice fadeTime after Start.
 */
using UnityEngine;

public class Fader : MonoBehaviour {
  
  public FadeType Fade;
  public Texture blackTexture;
  public float alphaFadeValue = 1.0f;
  public float fadeTime = 5.0f;
  public float delay = 2.0f;
  public bool fadeInOut;
  public float timeBetweenFades = 2.0f;
  private bool waiting;
  
	private float deathTimer;
	
  	public void Start() 
	{
		Destroy(gameObject, fadeTime * 2f);
  	}
	
	public void OnGUI()
	{
		// A negative depth draws this GUI on top of GUI code with a higher depth.
		GUI.depth = -10;
		
		if(delay > 0.0f)
		{
			// OnGUI runs several times per frame, so delay and the fade steps advance on the
			// repaint event alone, once per frame.
			if(Event.current.type == EventType.Repaint)
				delay -= Time.deltaTime;
			
			if(alphaFadeValue >= 1.0f)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
			}
		}
		else
		{
			if(Fade == FadeType.FadeOut)
			{
				if(alphaFadeValue >= 1.0f)
				{
					if(fadeInOut && !waiting)
					{
						// waiting makes sure SwapFadeType is scheduled only once, even though
						// OnGUI keeps running.
						waiting = true;
						Invoke("SwapFadeType", timeBetweenFades);
					}
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
				}
				else
				{
					if(Event.current.type == EventType.Repaint)
						alphaFadeValue += Mathf.Clamp01(Time.deltaTime / fadeTime);
					GUI.color = new Color(alphaFadeValue, alphaFadeValue, alphaFadeValue, alphaFadeValue);
      						GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
				}
				
			}

			if(Fade == FadeType.FadeIn && alphaFadeValue >= 0.0f)
			{
				if(Event.current.type == EventType.Repaint)
					alphaFadeValue -= Mathf.Clamp01(Time.deltaTime / fadeTime);
				GUI.color = new Color(alphaFadeValue, alphaFadeValue, alphaFadeValue, alphaFadeValue);
    				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
			} 
		}
    	}
    	
    	public void SwapFadeType()
    	{
    		Fade = FadeType.FadeIn;
    	}
}
