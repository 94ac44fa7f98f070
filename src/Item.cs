/*
 * A pickup that, when touched by the Player, spawns boom, heals the HPBar named "Hp" (or "Sp" when
 * isHp is false) by healAmount, and destroys itself.
 */
using UnityEngine;

public class Item : MonoBehaviour 
{
	public GameObject boom;
	public HPBar hp;
	public float healAmount = 3f;
	public bool isHp = true;
	
	private void Start()
	{
		if(isHp)
		{
			hp = GameObject.Find("Hp").GetComponent<HPBar>();
		}
		else
		{
			hp = GameObject.Find("Sp").GetComponent<HPBar>();
		}
	}
	
	private void OnTriggerEnter(Collider hit)
	{
		if(hit.tag == "Player")
		{
			if(boom)
			{
				Instantiate(boom, transform.position, transform.rotation);
			}
			
			if(hp)
			{
				// The heal is passed as negative damage, so GetDamaged scales it by difficulty and
				// caps it at maxHp.
				hp.GetDamaged(-healAmount);
			}
			
			Destroy(gameObject);
		}
	}
}
