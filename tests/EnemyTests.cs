using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	/// <summary>An enemy as a level holds it: agent, clips, sound, skin, collider, and a weapon child that starts off.</summary>
	static EnemyController Enemy()
	{
		var body = Make("Enemy", tag: "Enemy");
		body.AddComponent<Collider>().size = new Vector3(1f, 2f, 1f);
		var enemy = body.AddComponent<EnemyController>();
		enemy.nav = body.AddComponent<NavMeshAgent>();
		body.AddComponent<AudioSource>();
		var clips = body.AddComponent<Animation>();
		clips.AddClip("attack", .75f, (0f, "EnableCombo", null), (.5f, "DisableCombo", null));
		clips.AddClip("getHit", .25f);
		clips.AddClip("die", .25f);
		enemy.renderers = new[] { body.AddComponent<SkinnedMeshRenderer>() };
		var blade = Make("Blade", 1f);
		blade.transform.parent = body.transform;
		blade.AddComponent<OffsetParenting>().offset = new Vector3(1f, 0f, 0f);
		blade.AddComponent<EnemyWeapon>().power = 2f;
		enemy.weapon = blade.AddComponent<Collider>();
		blade.SetActive(false);
		enemy.gunPoint = Make("Gun").transform;
		enemy.gunPoint.position = new Vector3(0f, 1f, 0f);
		enemy.maxHealth = 10;
		enemy.speed = 4f;
		enemy.attackDelay = 1f;
		enemy.detectionDistance = 10f;
		enemy.attackDistance = 2f;
		enemy.bulletSpeed = 100f;
		enemy.swingAudio = new AudioClip();
		enemy.hitAudio = new AudioClip();
		enemy.hitParticle = new GameObject("Spark", true);
		enemy.damageText = new GameObject("Text", true) { tag = "DamageText" };
		enemy.damageText.AddComponent<TextMesh>();
		enemy.damageText.AddComponent<Renderer>();
		return enemy;
	}

	static float Gap(Component a, GameObject b)
	{
		return Vector3.Distance(a.transform.position, b.transform.position);
	}

	[Fact]
	public void EnemyChasesAttacksWaitsInStanceSwingsAgainAndGivesUp()
	{
		Settings(1f);
		Bar();
		var player = Player(6f);
		var enemy = Enemy();
		Run(1, .25f);
		Assert.Equal(0f, enemy.renderers[0].material.color.a);
		Assert.Equal(BossAngelStates.Idle, enemy.state);
		Run(1, .25f);
		Assert.Equal(BossAngelStates.Chase, enemy.state);
		for (float gap = 5f; gap >= 2f; gap--)
		{
			Run(1, .25f);
			Assert.Equal(gap, Gap(enemy, player), 3);
		}
		Assert.Equal(90f, enemy.transform.eulerAngles.y, 3);
		Assert.Empty(enemy.audio.played);
		Run(1, .25f);
		Assert.Equal(BossAngelStates.Attack, enemy.state);
		Assert.Same(enemy.swingAudio, enemy.audio.played[0].clip);
		Assert.Equal(.1f, enemy.audio.played[0].volumeScale, 5);
		Run(3, .25f);
		Assert.Equal(BossAngelStates.AttackStance, enemy.state);
		Run(4, .25f);
		Assert.Single(enemy.audio.played);
		Run(1, .25f);
		Assert.Equal(BossAngelStates.Attack, enemy.state);
		Assert.Equal(2, enemy.audio.played.Count);

		player.transform.position = new Vector3(30f, 0f, 0f);
		Run(5, .25f);
		Assert.Equal(BossAngelStates.Idle, enemy.state);
	}

	[Fact]
	public void ChaseAndStanceKeepTheirMarginsAndAuraMissesOutOfRange()
	{
		Settings(1f);
		var bar = Bar();
		var player = Player(14.9f);
		var enemy = Enemy();
		enemy.speed = 0f;
		Run(1);
		enemy.state = BossAngelStates.Chase;
		Run(1);
		Assert.Equal(BossAngelStates.Chase, enemy.state);
		player.transform.position = new Vector3(15.1f, 0f, 0f);
		Run(1);
		Assert.Equal(BossAngelStates.Idle, enemy.state);

		enemy.state = BossAngelStates.AttackStance;
		player.transform.position = new Vector3(2.1f, 0f, 0f);
		Run(1);
		Assert.Equal(BossAngelStates.AttackStance, enemy.state);
		player.transform.position = new Vector3(2.3f, 0f, 0f);
		Run(1);
		Assert.Equal(BossAngelStates.Chase, enemy.state);

		player.transform.position = new Vector3(4.6f, 0f, 0f);
		enemy.AuraAttack(3);
		Assert.Equal(10f, bar.currentHp);
		Assert.Empty(enemy.audio.played);
	}

	[Fact]
	public void NothingRunsOffScreenOrWithoutAPlayer()
	{
		Settings(1f);
		Bar();
		var alone = Enemy();
		Run(2);
		Assert.Equal(BossAngelStates.Birth, alone.state);
		Player(3f);
		var hidden = Enemy();
		hidden.renderers[0].isVisible = false;
		Run(2);
		Assert.Equal(BossAngelStates.Birth, hidden.state);
	}

	[Fact]
	public void EnemyShowsDamageGetsHitDiesFadesAndDropsItsPrize()
	{
		Settings(2.5f);
		Bar();
		Player(1.5f);
		var enemy = Enemy();
		enemy.prize = new GameObject("Prize", true);
		enemy.prizeDropRate = 100f;
		Run(1, .25f);
		enemy.attackDelayTimer = .5f;
		enemy.EnterGetHit(3.4f);
		var text = GameObject.FindWithTag("DamageText");
		Assert.Equal("-3", text.GetComponent<TextMesh>().text);
		Assert.Equal(Color.black, text.renderer.material.color);
		Assert.Equal(2f, text.transform.position.y);
		Assert.Equal(0f, enemy.attackDelayTimer);
		Assert.Equal(BossAngelStates.GetHit, enemy.state);
		Run(2, .25f);
		Assert.Equal(BossAngelStates.AttackStance, enemy.state);

		enemy.EnterGetHit(-2f);
		text = GameObject.FindGameObjectsWithTag("DamageText")[1];
		Assert.Equal("2", text.GetComponent<TextMesh>().text);
		Assert.Equal(Color.yellow, text.renderer.material.color);
		enemy.EnterGetHit(23.5f);
		Assert.Equal(BossAngelStates.GetHit, enemy.state);
		enemy.EnterGetHit(.2f);
		Assert.Equal(BossAngelStates.Die, enemy.state);
		Assert.Equal("Transparent/Diffuse", enemy.renderers[0].material.shader.name);
		Assert.True(enemy.collider == null);
		Assert.True(enemy.nav == null);
		Assert.Equal("None", enemy.tag);

		Run(2, .25f);
		Assert.Equal(.75f, enemy.renderers[0].material.color.a);
		Assert.False(GameObject.Find("Prize(Clone)"));
		Run(3, .25f);
		Assert.True(enemy == null);
		Assert.True(GameObject.Find("Prize(Clone)"));
	}

	[Fact]
	public void RagdollReplacesTheEnemyAndANullPrizeDropsNothing()
	{
		Settings(1f);
		Bar();
		Player(5f);
		var plain = Enemy();
		plain.prizeDropRate = 100f;
		var withRagdoll = Enemy();
		withRagdoll.transform.position = new Vector3(0f, 0f, 3f);
		withRagdoll.ragdoll = new GameObject("Ragdoll", true);
		Run(1, .25f);
		plain.EnterGetHit(1f);
		Run(2, .25f);
		Assert.Equal(BossAngelStates.Idle, plain.state);

		var at = withRagdoll.transform.position;
		withRagdoll.EnterGetHit(10f);
		Assert.True(withRagdoll == null);
		Assert.Equal(at, GameObject.Find("Ragdoll(Clone)").transform.position);
		plain.EnterGetHit(10f);
		Run(5, .25f);
		Assert.True(plain == null);
	}

	[Fact]
	public void AttackClipEventsSwingTheWeaponStrikeWithTheAuraAndShoot()
	{
		Settings(1f);
		var bar = Bar();
		var player = Player(1.5f);
		var enemy = Enemy();
		var bolt = new GameObject("Bolt", true);
		bolt.AddComponent<Rigidbody>().mass = 2f;
		enemy.animation.AddClip("attack", .75f, (0f, "EnableCombo", null), (.25f, "AuraAttack", 3), (.25f, "RangedAttack", bolt), (.5f, "DisableCombo", null));
		Run(3, .25f);
		Assert.Equal(BossAngelStates.Attack, enemy.state);
		Assert.True(enemy.weapon.gameObject.activeSelf);
		Run(1, .25f);
		Assert.Equal(7f, bar.currentHp);
		Assert.Same(enemy.hitAudio, enemy.audio.played[1].clip);
		Assert.True(GameObject.Find("Spark(Clone)"));
		var shot = GameObject.Find("Bolt(Clone)");
		Assert.Equal(enemy.gunPoint.position, shot.transform.position);
		Assert.Equal(90f, shot.transform.eulerAngles.y, 3);
		float gap = Gap(shot.transform, player);
		Run(1, .25f);
		Assert.False(enemy.weapon.gameObject.activeSelf);
		Assert.True(Gap(shot.transform, player) < gap);
		Assert.Equal(7f, bar.currentHp);
		Run(7, .25f);
		Assert.Equal(4f, bar.currentHp);
	}

	static EnemyWeapon Weapon(string name, float x)
	{
		var weapon = Make(name, x).AddComponent<EnemyWeapon>();
		weapon.gameObject.AddComponent<Collider>();
		weapon.power = 2f;
		weapon.destroyOnHit = true;
		weapon.hitParticle = new GameObject("Spark", true);
		return weapon;
	}

	[Fact]
	public void WeaponHitsThePlayerOnContactAndIsConsumed()
	{
		Settings(2f);
		var bar = Bar();
		Player();
		var arrow = Weapon("Arrow", .5f);
		Run(1);
		Assert.Equal(6f, bar.currentHp);
		Assert.True(GameObject.Find("Spark(Clone)"));
		Assert.True(arrow == null);
	}

	[Fact]
	public void WeaponIgnoresOtherTagsAndExpiresOnlyWhenConsumedOnHit()
	{
		Settings(1f);
		Make("Rock", 20f).AddComponent<Collider>();
		var spent = Weapon("Spent", 20f);
		spent.lifeTime = 1f;
		var kept = Weapon("Kept", 20f);
		kept.lifeTime = 1f;
		kept.destroyOnHit = false;
		Run(1, .5f);
		Assert.True(spent != null);
		Assert.False(GameObject.Find("Spark(Clone)"));
		Run(2, .5f);
		Assert.True(spent == null);
		Assert.True(kept != null);
	}

	static Fireball Fireball(Vector3 at, float speed)
	{
		var prefab = new GameObject("Fireball", true);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<Collider>();
		var ball = prefab.AddComponent<Fireball>();
		ball.speed = speed;
		ball.lifeTime = 2f;
		ball.boom = new GameObject("Boom", true);
		return ((GameObject)Object.Instantiate(prefab, at, Quaternion.identity)).GetComponent<Fireball>();
	}

	[Fact]
	public void FireballTurnsToThePlayerFliesFlatHitsAndBurnsOut()
	{
		Settings(1f);
		var bar = Bar();
		Player(4f);
		var ball = Fireball(new Vector3(0f, .5f, 0f), 4f);
		Run(1, .25f);
		Assert.Equal(90f, ball.transform.eulerAngles.y, 3);
		for (int i = 0; i < 7; i++)
		{
			Run(1, .25f);
			Assert.Equal(0f, ball.rigidbody.velocity.y);
		}
		Assert.True(bar.currentHp < 10f);
		Assert.True(ball.alreadyHit);
		Assert.True(ball != null);
		Run(1, .25f);
		Assert.True(ball == null);
		Assert.True(GameObject.Find("Boom(Clone)"));
	}

	[Fact]
	public void FireballStayingOnThePlayerWaitsOutItsTimeOut()
	{
		Settings(1f);
		var bar = Bar();
		Player();
		Fireball(Vector3.zero, 0f);
		Run(2, .25f);
		Assert.Equal(8f, bar.currentHp);
		Run(1, .25f);
		Assert.Equal(8f, bar.currentHp);
		Run(1, .25f);
		Assert.Equal(7f, bar.currentHp);
	}
}
