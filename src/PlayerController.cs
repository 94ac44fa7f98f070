using UnityEngine;

public class PlayerController : MonoBehaviour
{
	private HPBar hp;
	
	private void Start()
	{
		// Finds the bar by object name, as Item does.
		hp = GameObject.Find("Hp").GetComponent<HPBar>();
	}
	
	public void EnterGetHit(float damage)
	{
		hp.GetDamaged(damage);
	}
}
