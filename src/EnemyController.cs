/*
 * Runs an enemy as a state machine over BossAngelStates. Each frame, as long as the first renderer
 * is visible and a target exists, Update calls the handler for the current state. Handlers change
 * state only through EnterState, which parses the name into the enum, cross-fades an animation and
 * can stop the NavMeshAgent. Start scales health by the shared difficulty coefficient and makes
 * the renderers fully transparent. EnterGetHit takes damage, shows a floating number and then
 * plays a hit reaction or starts death, either by ragdoll or by a fade-out that may drop a prize.
 * Subclasses extend it through ExtraStart and the virtual state handlers.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	public NavMeshAgent nav;
	public Transform target;
	/// <summary>
	/// Starting in Birth means the first visible frame runs BirthState, which moves straight to
	/// Idle.
	/// </summary>
	public BossAngelStates state = BossAngelStates.Birth;
	public Collider weapon;
	
	/// <summary>
	/// Starts at newMaxHealth, which is maxHealth times the difficulty coefficient; for example,
	/// maxHealth 10 with a coefficient of 2.5 gives 25.
	/// </summary>
	private float currentHealth;
	public int maxHealth;
	private float newMaxHealth;
	public float speed;
	public float attackDelay;
	/// <summary>
	/// Counts up in AttackStanceState toward attackDelay, and goes back to zero after each stance
	/// attack and on every hit taken.
	/// </summary>
	[System.NonSerialized]
	public float attackDelayTimer;
	
	public float detectionDistance;
	public float attackDistance;
	public float power = 1f;
	
	public SkinnedMeshRenderer[] renderers;
	/// <summary>
	/// A percent chance compared with Random.Range(0, 100), which returns 0 to 99; because the test
	/// is &lt;=, a value of 30 passes on 31 of the 100 outcomes.
	/// </summary>
	public float prizeDropRate = 30f;
	public GameObject prize;
	public GameObject damageText;
	public GameObject ragdoll;
	public GameObject hitParticle;
	public Transform gunPoint;
	public float bulletSpeed = 500f;

	public AudioClip swingAudio;
	public AudioClip hitAudio;

	private float currentDifficultCoef;
	[System.NonSerialized]
	public GameSettingsScript gameSettings;

	// Use this for initialization
	private void Start ()
	{
		// The scene needs an object tagged GameSettings with a GameSettingsScript, or Start fails
		// here.
		gameSettings = GameObject.FindGameObjectWithTag("GameSettings").GetComponent<GameSettingsScript>();

		// With no Player in the scene, target stays null and Update returns before doing anything.
		if(GameObject.FindWithTag("Player"))
		{
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}

		currentDifficultCoef = gameSettings.difficultyCoef;
		newMaxHealth = maxHealth * currentDifficultCoef;
		currentHealth = newMaxHealth;

		nav.speed = speed;

		// The renderers start invisible; the death path sets alpha back to 1 before DieState fades
		// it out.
		foreach(SkinnedMeshRenderer render in renderers)
		{
			Color color = render.material.color;
			color.a = 0f;
			render.material.color = color;
		}

		// The subclass hook runs after the target, health and agent speed are set.
		ExtraStart();
	}

	public virtual void ExtraStart()
	{

	}
	
	// Update is called once per frame
	private void Update ()
	{
		// The enemy is frozen whenever its first renderer is off every camera, so renderers must
		// have at least one entry.
		if(!renderers[0].isVisible || (target == null))
		{
			return;
		}

		switch(state)
		{
		        case BossAngelStates.Idle:
		                IdleState();
		                break;

		        case BossAngelStates.Chase:
		                ChaseState();
		                break;

		        case BossAngelStates.AttackStance:
		                AttackStanceState();
		                break;

		        case BossAngelStates.Attack:
		                AttackState();
		                break;

		        case BossAngelStates.GetHit:
		                GetHitState();
		                break;

		        case BossAngelStates.Die:
		                DieState();
		                break;

		        case BossAngelStates.Birth:
		                BirthState();
		                break;
		}
	}

	public virtual void IdleState()
	{
	        if(Vector3.Distance(target.position, transform.position) <= detectionDistance)
	        {
	                // Switches to the Chase state but plays the "walk" clip, and leaves the agent
	                // moving.
	                EnterState("chase", .3f, false, false, "walk");
	                return;
	        }
	}

	public virtual void ChaseState()
	{
	        transform.LookAt(target.position);
	        // Keeps only the yaw, so the enemy never tilts toward a target at a different height.
	        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
	        
	        nav.SetDestination(target.position);
	        
	        // Gives a margin: chase starts at detectionDistance but ends only beyond
	        // detectionDistance + 5. With a distance of 10, chase begins at 10 and gives up past
	        // 15, so a target near the edge doesn't flip the state every frame.
	        if(Vector3.Distance(target.position, transform.position) > detectionDistance + 5f)
	        {
	                EnterState("idle", .3f, false, true, string.Empty);
	                return;
	        }
	        
	        if(Vector3.Distance(target.position, transform.position) <= attackDistance)
	        {
				audio.PlayOneShot(swingAudio, gameSettings.currentGameVolume * .2f);
	                EnterState("attack", .1f, false, true, "attack");
	                return;
	        }
	}

	public virtual void AttackState()
	{
	        // The attack lasts exactly as long as its animation plays.
	        if(!animation.isPlaying)
	        {
	                EnterState("attackStance", .5f, false, true, "idle");
	                return;
	        }
	}

	public virtual void AttackStanceState()
	{
	        transform.LookAt(target.position);
	        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
	        
	        // The 0.2 margin stops a target standing right at attackDistance from bouncing the
	        // enemy between stance and chase.
	        if(Vector3.Distance(target.position, transform.position) > attackDistance + .2f)
	        {
	                EnterState("chase", .3f, false, false, "walk");
	                return;
	        }
	        
	        // With attackDelay 1.5, deltaTime builds up for about 1.5 s of stance, then the timer
	        // resets and the next swing starts.
	        if(attackDelayTimer < attackDelay)
	        {
	                attackDelayTimer += Time.deltaTime;
	        }
	        else
	        {
	                attackDelayTimer = 0f;

					audio.PlayOneShot(swingAudio, gameSettings.currentGameVolume * .2f);

	                EnterState("attack", .1f, false, true, "attack");
	                return;
	        }
	}

	private void GetHitState()
	{
	        if(!animation.isPlaying)
	        {
	                if(Vector3.Distance(target.position, transform.position) <= attackDistance)
	                {
	                        // "attackstance" matches AttackStance because EnterState parses with
	                        // ignoreCase.
	                        EnterState("attackstance", .5f, false, true, "idle");
	                        return;
	                }
	                else
	                {
	                        EnterState("idle", .3f, false, true, string.Empty);
	                        return;
	                }
	        }
	}

	public void DieState()
	{
	        // The fade waits for the die animation to finish. Alpha then drops by deltaTime each
	        // frame, so going from 1 to 0 takes about one second.
	        if(!animation.isPlaying)
	        {
	                foreach(SkinnedMeshRenderer render in renderers)
	                {
	                        Color color = render.material.color;
	                        color.a -= Time.deltaTime;
	                        render.material.color = color;
	                        
	                        // Every renderer starts at alpha 1 and loses the same amount each
	                        // frame, so the first one to reach zero ends the enemy; break stops
	                        // the loop after Destroy.
	                        if(color.a <= 0f)
	                        {
	                                if(Random.Range(0, 100) <= prizeDropRate && prize)
	                                {
	                                        Instantiate(prize, transform.position, Quaternion.identity);
	                                }
	                                
	                                Destroy(gameObject);
	                                break;
	                        }
	                }   
	        }
	}

	public void BirthState()
	{
		// Queues the idle cross-fade and leaves the agent running.
		EnterState("idle", 0.1f, true);
	}

	public void EnableCombo()
	{
	        weapon.gameObject.SetActive(true);
	}

	public void DisableCombo()
	{
	        weapon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Searches a sphere of radius range around the weapon. The damage goes to target's
	/// PlayerController, not to the collider that was found.
	/// </summary>
	public virtual void AuraAttack(int range)
	{
	        // Only the first Player-tagged collider in range counts, so target takes one hit however
	        // many of its colliders are in range.
	        Collider[] hits = Physics.OverlapSphere(weapon.transform.position, range);
	        
	        foreach(Collider hit in hits)
	        {
	                if(hit.transform.tag == "Player")
	                {
						audio.PlayOneShot(hitAudio, gameSettings.currentGameVolume * .2f);

	                        target.GetComponent<PlayerController>().EnterGetHit(power);
	                        Instantiate(hitParticle, weapon.transform.position, weapon.transform.rotation);
	                        break;
	                }
	        }
	}

	public void RangedAttack(GameObject projectile)
	{
	        // The bullet faces the target before the force is applied, so target must not be null
	        // here.
	        GameObject bullet = Instantiate(projectile, gunPoint.position, gunPoint.rotation) as GameObject;
	        bullet.transform.LookAt(target);
	        // Multiplying by the rigidbody's mass makes the velocity change independent of the
	        // bullet prefab's mass.
	        bullet.rigidbody.AddForce(bullet.rigidbody.mass * bullet.transform.forward * bulletSpeed);
	}

	public void EnterGetHit(float damage)
	{
	        Vector3 pos = transform.position;
	        // The damage text appears one collider-height above the enemy's pivot.
	        pos.y += collider.bounds.size.y;
	        
	        GameObject textDamage = Instantiate(damageText, pos, transform.rotation) as GameObject;
	        // The value is shown negated and rounded: damage 3.4 shows "-3", and a negative damage
	        // of -2 (healing) shows "2" in yellow.
	        textDamage.GetComponent<TextMesh>().text = Mathf.RoundToInt(damage * -1f).ToString();
	        if(damage < 0f)
	        {
	                textDamage.renderer.material.color = Color.yellow;
	        }
	        else
	        {
	                textDamage.renderer.material.color = Color.black;
	        }
	        
	        // Negative damage raises currentHealth, with no cap at newMaxHealth.
	        currentHealth -= damage;
	        if(currentHealth <= 0f)
	        {
	                // With a ragdoll prefab, the enemy is swapped out at once and DieState never
	                // runs.
	                if(ragdoll)
	                {
	                        Instantiate(ragdoll, transform.position, transform.rotation);
	                        Destroy(gameObject);
	                }
	                else
	                {
	                        foreach(SkinnedMeshRenderer render in renderers)
	                        {
	                                // A transparent shader is needed for the alpha fade in
	                                // DieState to show, and the fade starts from full alpha,
	                                // not from the zero that Start set.
	                                render.material.shader = Shader.Find("Transparent/Diffuse");
	                                Color color = render.material.color;
	                                color.a = 1f;
	                                render.material.color = color;
	                        }
	                        // Removing the collider and retagging mean tag checks such as "Player"
	                        // or other tags no longer match this object.
	                        Destroy(collider);
	                        transform.tag = "None";
	                        // EnterState runs before the agent is destroyed, because with
	                        // stopMovement set it calls Stop on nav.
	                        EnterState("die", .1f, true, true);
	                        Destroy(nav);
	                }
	        }
	        else
	        {
	                EnterGetHitState();
	        }

	        // Any hit, fatal or not, restarts the wait before the next stance attack.
	        attackDelayTimer = 0f;
	}

	public virtual void EnterGetHitState()
	{
	        EnterState("getHit", .1f, true, true, "getHit");
	}

	/// <summary>
	/// newState must name a BossAngelStates value (case ignored), or Enum.Parse throws. The same
	/// string is also the animation clip name unless differentAnimation is non-empty. Queued
	/// cross-fades use PlayNow, and stopMovement halts the agent.
	/// </summary>
	public void EnterState(string newState, float fadeDuration, bool queueAnimation = false, bool stopMovement = false, string differentAnimation = "")
	{
	        state = (BossAngelStates)System.Enum.Parse(typeof(BossAngelStates), newState, true);
	        if(queueAnimation)
	        {
	                if(differentAnimation == string.Empty)
	                        animation.CrossFadeQueued(newState, fadeDuration, QueueMode.PlayNow);
	                else
	                        animation.CrossFadeQueued(differentAnimation, fadeDuration, QueueMode.PlayNow);
	        }
	        else
	        {
	                if(differentAnimation == string.Empty)
	                        animation.CrossFade(newState, fadeDuration);
	                else
	                        animation.CrossFade(differentAnimation, fadeDuration);
	        }
	        
	        if(stopMovement)
	        {
	                nav.Stop();
	                // Velocity is cleared as well, so the agent stops at once instead of sliding
	                // on after Stop.
	                nav.velocity = Vector3.zero;
	        }
	}

	public void EnterStun()
	{
	}
}
