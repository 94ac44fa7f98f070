/*
 * A trigger damage dealer: when a collider whose tag equals the tag field enters, it spawns an
 * optional particle, calls EnterGetHit(power) on that collider's PlayerController and destroys
 * itself if destroyOnHit is set. It also self-destructs after lifeTime, but only when destroyOnHit
 * is set.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour 
{
	public float power = 1f;
	public GameObject hitParticle;
	public bool destroyOnHit;
	public string tag = "Player";
	public float lifeTime;

	// Use this for initialization
	private void Start () 
	{
		if(lifeTime != 0f && destroyOnHit)
		{
			Destroy(gameObject, lifeTime);
		}

		ExtraStart();
	}

	public virtual void ExtraStart()
	{

	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.tag == tag)
		{
	    		if(hitParticle)
			{
				Instantiate(hitParticle, transform.position, transform.rotation);
			}

			// The matching collider must carry a PlayerController.
			hit.GetComponent<PlayerController>().EnterGetHit(power);

			if(destroyOnHit)
			{
		                Destroy(gameObject);    
		        }
		}
	}
	
}
