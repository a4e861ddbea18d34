// The host's part of the five scenes: what Unity's scene files hold, made from the project's own
// classes with the objects and field values that their scripts use. Art, sounds and effects are
// blank placeholders named after their field.
using System.Reflection;
using com.ootii.Cameras;
using GlobalInfo;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// Per mission: how far the near and the far enemy stand, and their health, attack, looking area and hidden time.
	static readonly float[,] missions = {
		{ 20, 30, 30, 1, 10, 3 },
		{ 20, 45, 30, 20, 60, 4 },
		{ 20, 26, 60, 1, 10, 3 },
		{ 5, 30, 30, 2, 10, 3 },
		{ 20, 40, 50, 2, 30, 3 },
		{ 20, 40, 50, 2, 30, 3 },
		{ 20, 40, 60, 2, 30, 3 },
	};
	static readonly string[] surfaces = { "Wood", "Metal", "Sand", "Wood", "Metal", "Sand", "Wood" };

	/// <summary>
	/// Maps build indices 0 to 4 to their builders; Host.Start calls this before Engine.Load(0),
	/// and each builder runs while loading, so nothing it makes is printed or awakened until the
	/// scene is complete.
	/// </summary>
	public static void Register()
	{
		Engine.scenes[0] = () => new GameObject("Splash").AddComponent<SplashBehaviour>();
		Engine.scenes[1] = MainMenu;
		Engine.scenes[2] = () => Fill(new GameObject("LevelSelect").AddComponent<LevelSelectBehaviour>());
		Engine.scenes[3] = () => new GameObject("Loading").AddComponent<LoadingBehaviour>();
		Engine.scenes[4] = MainGame;
	}

	static void MainMenu()
	{
		// Fill runs first so that soundImg and menuPanel exist; the Image goes on the object Fill
		// made for soundImg.
		MainMenuBehaviour menu = Fill(new GameObject("MainMenu").AddComponent<MainMenuBehaviour>());
		menu.soundImg.gameObject.AddComponent<Image>();
		// Fill leaves every GameObject placeholder hidden, so the menu panel must be shown here to
		// be visible when the scene starts.
		menu.menuPanel.SetActive(true);
	}

	static void MainGame()
	{
		GameObject ground = new GameObject("ground") { tag = "Sand" };
		Box(ground, new Vector3(2000, 1, 2000));
		// Lowering the centre by half the 1-metre height puts the top face at y = 0, the height
		// where the walls, enemies and vehicle are placed.
		ground.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.transform.position = Origin(MainGameInfo.currentMission) + new Vector3(0, 3, -4);
		new GameObject("ButtonSound").AddComponent<AudioSource>().clip = new AudioClip { name = "buttonSound" };

		GameObject player = new GameObject("Player") { tag = "MainPlayer", layer = 10 };
		CharacterController body = player.AddComponent<CharacterController>();
		// With height 3.9 around a centre 1.9 up, the body spans y = -0.05 to 3.85 relative to the
		// player's position.
		body.height = 3.9f;
		body.center = new Vector3(0, 1.9f, 0);
		player.AddComponent<Animator>();
		player.AddComponent<AnimationManager>();
		player.AddComponent<com.ootii.AI.Controllers.AdventureController>().enabled = false;
		PlayerBehaviour shooter = player.AddComponent<PlayerBehaviour>();
		// Prefabs are outside the scene, so components added to them run nothing; only copies made
		// by Object.Instantiate get Awake and frames.
		shooter.grenade = Engine.Prefab("grenade");
		shooter.grenade.AddComponent<Rigidbody>().mass = 5;
		Box(shooter.grenade, new Vector3(0.3f, 0.3f, 0.3f));
		shooter.grenade.AddComponent<GrenadeBehaviour>().explosion = Engine.Prefab("explosion");
		shooter.mgCatridge = Engine.Prefab("mgCatridge");
		shooter.hdBloodSplat = new GameObject[3];
		// Set before Fill, which fills only null fields and would have made seven items; these
		// three are hidden GameObjects under the player.
		for (int i = 0; i < 3; i++) shooter.hdBloodSplat[i] = (GameObject)Placeholder(typeof(GameObject), "hdBloodSplat[" + i + "]", player.transform);
		Fill(shooter).grenadeThrowPos.localPosition = new Vector3(0, 2, 1);
		shooter.m4.SetActive(true);
		// A hidden player's behaviours get no Awake, Start or Update until some script shows it.
		player.SetActive(false);

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.mainCharacter = player.transform;
		// Assigned before Fill so these fields hold prefabs outside the scene instead of hidden
		// placeholders inside it.
		foreach (string name in new[] { "concreteImpactParticle", "metalImpactParticle", "woodImpactParticle", "railwaystationImpactParticle" })
			typeof(GameManager).GetField(name).SetValue(game, Engine.Prefab(name));
		Fill(game);
		game.cameraHandler.SetActive(true);
		game.cameraHandler.AddComponent<AdventureRig>().enabled = false;
		game.aimSprite.AddComponent<UISprite>();
		// TweenAlpha's to defaults to 1 and its duration to 1, so each panel's tween fades from 0
		// to 1 over one second.
		foreach (GameObject panel in new[] { game.pausePanel, game.clearPanel, game.failPanel, game.backgroundPanel, game.comingSoonPanel })
			panel.AddComponent<TweenAlpha>().from = 0;
		// Reparenting keeps world position, and these widgets then share the main UI panel's
		// visibility through activeInHierarchy.
		foreach (Component widget in new Component[] { game.bulletAmmo_Label, game.grenadeAmmo_Label, game.time_Label, game.healthBar })
			widget.transform.parent = game.mainUIPanel.transform;
		foreach (Component label in new Component[] { game.missionNumber, game.level_Fails_no_Health, game.level_Fails_no_Time })
			label.gameObject.SetActive(false);

		GameObject bullet = Engine.Prefab("bulletLine");
		bullet.AddComponent<Rigidbody>();
		// Seven missions, matching the rows of missions and surfaces and the seven items Fill
		// gives each array; mission 3's wall, for example, stands at (300, 0, 70).
		for (int m = 0; m < 7; m++)
		{
			game.initPos[m].position = Origin(m);
			GameObject wall = new GameObject("wall") { tag = surfaces[m] };
			Place(wall, game.levelEnvironment[m], Origin(m) + new Vector3(0, 0, 70));
			Box(wall, new Vector3(30, 10, 1));
			Enemy(game.levelMembers[m], m, 0, AILevel.Easy, player.transform, bullet);
			Enemy(game.levelMembers[m], m, 1, AILevel.Normal, player.transform, bullet);
		}

		// Only mission 2 has a vehicle, at (203, 0, 22) among its members.
		GameObject vehicle = new GameObject("vehicle") { tag = "AIPlayer" };
		Place(vehicle, game.levelMembers[2], Origin(2) + new Vector3(3, 0, 22));
		Box(vehicle, new Vector3(3, 3, 5));
		// A Component placeholder gets an active object of its own, so the explosion is hidden
		// here explicitly.
		Fill(vehicle.AddComponent<MilitaryVehicleBehaviour>()).explosion.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds enemy far (0 near, 1 far) of mission m: its distance comes from column far, the rest
	/// from columns 2 to 5; m = 1, far = 1 gives "enemy 2.2" at (100, 0, 45) with health 30.
	/// </summary>
	static void Enemy(GameObject members, int m, int far, AILevel level, Transform player, GameObject bullet)
	{
		GameObject enemy = new GameObject("enemy " + (m + 1) + "." + (far + 1)) { tag = "AIPlayer" };
		Place(enemy, members, Origin(m) + new Vector3(0, 0, missions[m, far]));
		CapsuleCollider body = enemy.AddComponent<CapsuleCollider>();
		body.height = 3.6f;
		body.center = new Vector3(0, 1.8f, 0);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<AudioSource>();
		if (level == AILevel.Normal) enemy.AddComponent<NavMeshAgent>();
		AIBehaviour ai = enemy.AddComponent<AIBehaviour>();
		ai.aiLevel = level;
		ai.mainPlayer = player;
		ai.bulletLine = bullet;
		ai.health = missions[m, 2];
		ai.attackValue = missions[m, 3];
		ai.lookingArea = missions[m, 4];
		ai.hiddenTime = missions[m, 5];
		Fill(ai).machineGunPos.localPosition = new Vector3(0, 2, 0);
	}

	// Each mission has its own ground, a hundred metres east of the one before.
	static Vector3 Origin(int mission) { return new Vector3(100 * mission, 0, 0); }

	static void Place(GameObject g, GameObject parent, Vector3 position)
	{
		g.transform.parent = parent.transform;
		g.transform.position = position;
	}

	static void Box(GameObject g, Vector3 size) { g.AddComponent<BoxCollider>().size = size; }

	// Fills each public field still empty with a placeholder named after it: arrays get one per
	// mission; objects start hidden, points and components in place, under the behaviour's own object.
	static T Fill<T>(T behaviour) where T : MonoBehaviour
	{
		// typeof(T) lists the declared type's public fields; value-type fields and those already
		// set are left alone, so anything assigned before Fill survives.
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.GetValue(behaviour) == null) f.SetValue(behaviour, Placeholder(f.FieldType, f.Name, behaviour.transform));
		return behaviour;
	}

	/// <summary>
	/// Arrays get seven items named name[0] to name[6], built recursively; a type that is neither
	/// AudioClip, Sprite, GameObject nor Component gives null.
	/// </summary>
	static object Placeholder(System.Type type, string name, Transform parent)
	{
		if (type.IsArray)
		{
			System.Array items = System.Array.CreateInstance(type.GetElementType(), 7);
			for (int i = 0; i < 7; i++) items.SetValue(Placeholder(type.GetElementType(), name + "[" + i + "]", parent), i);
			return items;
		}
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = Vector3.zero;
		if (type == typeof(GameObject))
		{
			g.SetActive(false);
			return g;
		}
		if (type == typeof(Transform)) return g.transform;
		Component c = g.AddComponent(type);
		// The clip named after the field lets AudioSource.Play print a sound line.
		if (c is AudioSource) ((AudioSource)c).clip = new AudioClip { name = name };
		return c;
	}
}
