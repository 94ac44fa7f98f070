// Does the engine's part on the stand-in engine, and no more: builds the Menu level, presses the
// difficulty button named on the command line, builds the Game level once it is loaded, and runs
// ten seconds of frames. Blank placeholders stand for art and sound.
using UnityEngine;

public static class Program
{
	const float Frame = .02f;

	public static int Main(string[] args)
	{
		string[] difficulties = { "Easy", "Medium", "Hard" };
		if(args.Length != 1 || System.Array.IndexOf(difficulties, args[0]) < 0)
		{
			System.Console.WriteLine("Give one difficulty: " + string.Join(", ", difficulties));
			return 1;
		}

		var settings = new GameObject("GameSettings") { tag = "GameSettings" }.AddComponent<GameSettingsScript>();
		settings.currentGameVolume = 1f;
		settings.currentGameGraphic = .5f;
		var menu = new GameObject("Menu").AddComponent<Menu>();
		menu.qualitySlider = new GameObject("QualitySlider").AddComponent<UISlider>();
		menu.volumeSlider = new GameObject("VolumeSlider").AddComponent<UISlider>();
		menu.audios = new[] { new GameObject("Music").AddComponent<AudioSource>() };
		Engine.Frame(Frame);
		menu.Invoke("Set" + args[0], 0f);
		Engine.Frame(Frame);
		if(Application.loadedLevelName != "Game")
		{
			return 1;
		}

		var player = BuildGame();
		var enemy = GameObject.FindWithTag("Enemy").GetComponent<EnemyController>();
		var hp = GameObject.Find("Hp").GetComponent<HPBar>();
		for(int frame = 1; frame <= 500; frame++)
		{
			Engine.Frame(Frame);
			if(frame % 50 == 1)
			{
				System.Console.WriteLine("{0,4:0.0}s  enemy {1,-12} distance {2,5:0.00}  player hp {3,5:0.00}", frame * Frame, enemy.state,
					Vector3.Distance(enemy.transform.position, player.transform.position), hp.currentHp);
			}
		}
		System.Console.WriteLine("difficulty {0}, coefficient {1}", settings.gameDifficulty, settings.difficultyCoef);
		return 0;
	}

	static GameObject BuildGame()
	{
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Collider>();
		player.AddComponent<PlayerController>();
		var hp = new GameObject("Hp").AddComponent<HPBar>();
		hp.hpTexture = new Texture2D();
		hp.emptyHp = new Texture2D();
		hp.recoveryRate = .2f;

		var body = new GameObject("Enemy") { tag = "Enemy" };
		body.transform.position = new Vector3(8f, 0f, 0f);
		body.AddComponent<Collider>().size = new Vector3(1f, 2f, 1f);
		var enemy = body.AddComponent<EnemyController>();
		enemy.nav = body.AddComponent<NavMeshAgent>();
		body.AddComponent<AudioSource>();
		var clips = body.AddComponent<Animation>();
		clips.AddClip("idle", 1f);
		clips.AddClip("walk", 1f);
		clips.AddClip("attack", .8f, (.2f, "EnableCombo", null), (.5f, "DisableCombo", null));
		clips.AddClip("getHit", .3f);
		clips.AddClip("die", 1f);
		enemy.renderers = new[] { body.AddComponent<SkinnedMeshRenderer>() };
		enemy.maxHealth = 10;
		enemy.speed = 3f;
		enemy.attackDelay = 1f;
		enemy.detectionDistance = 10f;
		enemy.attackDistance = 1.5f;
		enemy.swingAudio = new AudioClip();
		enemy.hitAudio = new AudioClip();

		var weapon = new GameObject("Weapon");
		weapon.transform.parent = body.transform;
		weapon.transform.position = new Vector3(7f, 0f, 0f);
		weapon.AddComponent<OffsetParenting>().offset = new Vector3(-1f, 0f, 0f);
		weapon.AddComponent<EnemyWeapon>();
		enemy.weapon = weapon.AddComponent<Collider>();
		weapon.SetActive(false);

		var pauseMenu = new GameObject("PauseMenu");
		pauseMenu.SetActive(false);
		new GameObject("Pause").AddComponent<Pause>().pauseMenu = pauseMenu;
		return player;
	}
}
