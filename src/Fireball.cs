/*
 * A homing projectile built on EnemyWeapon. Each frame it moves horizontally along its forward
 * axis at speed and, until its first hit, turns its yaw toward the player. While it overlaps the
 * player it deals damage, then waiting blocks more hits for timeOut, so a lingering fireball hits
 * every 0.5 s. ExtraStart schedules Death, which spawns boom and destroys the fireball.
 */
using UnityEngine;

public class Fireball : EnemyWeapon 
{
    public bool waiting;
    public float timeOut = 0.5f;
    public bool alreadyHit;
    public float speed = 50f;
    public Transform target;
    public GameObject boom;
    
    private void OnTriggerStay(Collider hit)
    {
        if(hit.tag == tag && !waiting)
        {
			if(hitParticle)
			{
				Instantiate(hitParticle, transform.position, transform.rotation);
			}

			hit.GetComponent<PlayerController>().EnterGetHit(power);

			if(destroyOnHit)
			{
		                Destroy(gameObject);    
		        }

		        waiting = true;
		        // alreadyHit turns off homing for good after the first contact.
		        alreadyHit = true;
        }
    }

    public override void ExtraStart()
    {
    	Invoke("Death", lifeTime);
    	
    	// The scene needs a Player-tagged object when the fireball spawns.
    	target = GameObject.FindGameObjectWithTag("Player").transform;
    }
    
    public void Death()
    {
    	Instantiate(boom, transform.position, transform.rotation);
    	Destroy(gameObject);
    }
    
    private void Update()
    {
    	// The Y velocity is forced to zero, so the fireball stays level.
    	rigidbody.velocity = new Vector3(transform.forward.x * speed, 0f, transform.forward.z * speed);
    	
    	if(!alreadyHit)
    	{
		transform.LookAt(target.position);
	        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
	}
        
        if(waiting)
        {
            timeOut -= Time.deltaTime;

            if(timeOut <= 0f)
            {
                // The cooldown resets to 0.5 s, ignoring any inspector value of timeOut.
                timeOut = 0.5f;
                waiting = false;
            }
        }
    }
}
