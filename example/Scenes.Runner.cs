// The endless runner's scene (Scenes.RUNNER) and its prefabs: plain GameObjects with the *Runner components
// and the Inspector values their jobs need. Awake runs in creation order, so the camera and "_Managers"
// (ManagersRunner) come first: MoveToCameraRunner and the generation objects ask ManagersRunner for the camera.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterRunner()
	{
		Host.RegisterScene(RUNNER, BuildRunner);

		// Preys: walk on the ground, are caught by the fox's PickableZone and scored at once. Ducks and penguins
		// keep their density in a LevelObjectRunner (their code reads it).
		Host.RegisterPrefab("Runner/Chicken", () => Prey("Chicken", typeof(ChickenAIRunner), 200));
		Host.RegisterPrefab("Runner/Duck", () => Prey("Duck", typeof(DuckAIRunner), 250, typeof(LevelObjectRunner)));
		Host.RegisterPrefab("Runner/Penguin", () => Prey("Penguin", typeof(PenguinAIRunner), 300, typeof(LevelObjectRunner)));

		// A bee: flies at the fox, slower than the camera scrolls, and stings it (SharpObjectRunner); after 8 s it
		// flies off into the sky.
		Host.RegisterPrefab("Runner/Bee", () => {
			var bee = Bee(typeof(BeeOpticZoneRunner), typeof(BeeAIRunner), typeof(SharpObjectRunner), typeof(OutScreenDestroy))
				.GetComponent<BeeAIRunner>();
			bee.moveOption = BeeAIOpt.ToFox;
			bee.speed = 2f;
			bee.speedMax = 4f;
			bee.ttl = 8f;
			bee.sounds = new BeeAIRunner.Sounds();
			return bee.gameObject;
		});

		// Things standing on the ground: the wind blowing to and fro, thorns that prick the fox, a crate that
		// breaks when a body on the "Physics" layer hits it hard, and a log (a level object) that the fox picks up.
		Host.RegisterPrefab("Runner/Wind", () => {
			var wind = Thing("Wind", new Vector3(4f, 8f, 4f), false, typeof(BlizzardRunner)).GetComponent<BlizzardRunner>();
			wind.side = BlizzardRunner.Side.Left;
			wind.speed = 1f;
			wind.start = new Vector3(-3f, 0f, 0f);
			wind.end = new Vector3(3f, 0f, 0f);
			return wind.gameObject;
		});
		Host.RegisterPrefab("Runner/Thorns", () => Thing("Thorns", new Vector3(1f, 1f, 4f), true, typeof(SharpObjectRunner)));
		Host.RegisterPrefab("Runner/Crate", () => {
			var go = Thing("Crate", new Vector3(1.5f, 1.5f, 4f), true, typeof(DestructibleRunner));
			var crate = go.GetComponent<DestructibleRunner>();
			crate.durability = 10;
			crate.wreckSmoke = ((GameObject)Resources.Load("ImpactSmoke")).transform;
			return go;
		});
		Host.RegisterPrefab("Runner/Log", () => {
			var go = Thing("Log", new Vector3(1.2f, 0.5f, 1f), true, typeof(Rigidbody), typeof(LevelObjectRunner), typeof(PickableItem));
			go.tag = "Item";
			go.GetComponent<Rigidbody>().mass = 0.5f;
			go.GetComponent<LevelObjectRunner>().sounds = new LevelObjectRunner.Sounds();
			go.GetComponent<PickableItem>().center = new Vector3(0f, -0.8f, 0f);
			return go;
		});

		// A piece of ground 20 wide, put at the bottom of the screen ("Down"), with spawn points for what each
		// backdrop location brings: a prey, things on the ground and in the air.
		Host.RegisterPrefab("Runner/Ground", () => {
			var go = New("Ground", typeof(BoxCollider), typeof(GenerationObjectRunner));
			go.tag = "Ground";
			go.layer = LayerMask.NameToLayer("Physics");
			var box = go.GetComponent<BoxCollider>();
			box.center = new Vector3(10f, 0.5f, 0f);
			box.size = new Vector3(20f, 1f, 4f);
			var gen = go.GetComponent<GenerationObjectRunner>();
			gen.width = 20f; gen.height = 1f;
			gen.placeOption = GenerationObjectRunner.PlaceOption.UP_DOWN;	// put at "Down", and alone
			Spawn(go, "PreySpawn", new Vector3(14f, 1.6f, 0f), "Chicken", "Chicken", "Duck", "Penguin");
			Spawn(go, "SpawnA", new Vector3(4f, 1f, 0f), null, null, "Log", "Wind");
			Spawn(go, "SpawnB", new Vector3(9f, 1f, 0f), null, null, "Thorns", "Crate");
			Spawn(go, "SkySpawn", new Vector3(10f, 6f, 0f), null, "Bee", null, null);
			return go;
		});
		Host.RegisterPrefab("Runner/GroundUnion", () => Union("GroundUnion", typeof(GenerationUnionGroundRunner), "Runner/Ground"));

		// A cloud far behind (z 80), scrolling slower than the camera.
		Host.RegisterPrefab("Runner/Cloud", () => {
			var go = New("Cloud", typeof(GenerationObjectRunner), typeof(ParallaxRunner));
			var gen = go.GetComponent<GenerationObjectRunner>();
			gen.width = 12f; gen.height = 3f;
			gen.placeOption = GenerationObjectRunner.PlaceOption.NONE;
			return go;
		});
		Host.RegisterPrefab("Runner/CloudUnion", () => {
			var go = Union("CloudUnion", typeof(GenerationUnionCloudRunner), "Runner/Cloud");
			var cloud = go.GetComponent<GenerationUnionCloudRunner>();
			cloud.scaleMin = 0.8f; cloud.scaleMax = 1.2f;
			cloud.yDeltaMin = 0f; cloud.yDeltaMax = 4f;
			go.AddComponent<AddSpaceRunner>().spaceMax = 6f;
			return go;
		});
	}

	// A prey with the given AI (and more components), worth the given score.
	static GameObject Prey(string name, System.Type ai, float score, params System.Type[] more)
	{
		var go = New(name, typeof(Rigidbody), typeof(BoxCollider), typeof(PackedSprite), ai, typeof(PickableItem),
			typeof(ScoreItem), typeof(OutScreenDestroy));
		foreach (System.Type t in more) go.AddComponent(t);
		go.tag = "Prey";
		go.layer = LayerMask.NameToLayer("Preys");
		go.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		var sprite = go.GetComponent<PackedSprite>();
		sprite.width = 1.2f; sprite.height = 1.2f;
		go.GetComponent<PickableItem>().center = new Vector3(0f, -0.9f, 0f);
		go.GetComponent<ScoreItem>().score = score;
		return go;
	}

	// A box of the given size standing on its point, drawn by a PackedSprite of its size: solid on the "Physics"
	// layer, or else a trigger.
	static GameObject Thing(string name, Vector3 size, bool solid, params System.Type[] components)
	{
		var go = New(name, components);
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, size.y / 2f, 0f);
		box.size = size;
		box.isTrigger = !solid;
		if (solid) go.layer = LayerMask.NameToLayer("Physics");
		var sprite = go.AddComponent<PackedSprite>();
		sprite.width = size.x; sprite.height = size.y;
		go.AddComponent<OutScreenDestroy>();
		return go;
	}

	// A spawn point on a piece of ground: for each backdrop location (0 to 3) the prefab "Runner/<name>" it puts,
	// or nothing for null.
	static void Spawn(GameObject ground, string name, Vector3 at, params string[] perLocation)
	{
		var spawn = Child(ground, name, typeof(SpawnByLocationRunner)).GetComponent<SpawnByLocationRunner>();
		spawn.transform.localPosition = at;
		var lists = new GameObject[4][];
		for (int i = 0; i < 4; i++)
			lists[i] = perLocation[i] == null ? new GameObject[0] : new[] { (GameObject)Resources.Load("Runner/" + perLocation[i]) };
		spawn.location_0 = lists[0]; spawn.location_1 = lists[1]; spawn.location_2 = lists[2]; spawn.location_3 = lists[3];
	}

	// A generation union: GenerationObjectRunner (its width is worked out from what it puts) and the union kind,
	// with the points "Up", "Down" and "None" it puts its objects at.
	static GameObject Union(string name, System.Type kind, string objectPrefab)
	{
		var go = New(name, typeof(GenerationObjectRunner), kind);
		Child(go, "Up");
		Child(go, "Down");
		Child(go, "None");
		go.GetComponent<GenerationUnionRunner>().objects = new[] { ((GameObject)Resources.Load(objectPrefab)).GetComponent<GenerationObjectRunner>() };
		return go;
	}

	static void BuildRunner()
	{
		// The camera scrolls right on its own; the world is made ahead of it and removed behind it.
		var cam = New("_MainCameraRunner", typeof(Camera), typeof(CameraHandlerRunner));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = 7.5f;
		cam.GetComponent<CameraHandlerRunner>().speedX = 5f;
		cam.transform.position = new Vector3(0f, 0f, -50f);

		var go = New("_Managers", typeof(ManagersRunner), typeof(AppManagerRunner), typeof(GUIManager2Runner), typeof(LevelManagerRunner));
		go.GetComponent<ManagersRunner>().singletonMode = false;	// replay reloads the scene with fresh managers
		var gui = go.GetComponent<GUIManager2Runner>();
		gui.cameraGUI = (GameObject)Resources.Load("GUI/_CameraGUI");
		gui.initPage = new List<string> { "GameScreenRunner" };
		gui.initLoadingPage = "LoadingScreen";
		var level = go.GetComponent<LevelManagerRunner>();
		level.timeToNextLocation = 20f;
		level.activeLocation = 0;

		// The backdrop: one child per location, the active one shown; it changes every timeToNextLocation.
		var backdrop = New("Backdrop", typeof(LocationSwitchRunner), typeof(LocationAlphaRunner), typeof(MoveToCameraRunner));
		backdrop.transform.position = new Vector3(0f, 0f, 100f);
		for (int i = 0; i < 4; i++)
		{
			var location = Child(backdrop, "Location_" + i, typeof(Renderer));
			location.transform.localPosition = Vector3.zero;
			location.SetActive(i == 0);
		}

		// Above and below the screen: boxes that keep the fox in view.
		var border = New("Border", typeof(BorderRunner));
		border.transform.position = cam.transform.position;
		foreach (string box in new[] { "UpBox", "DownBox" })
			Child(border, box, typeof(BoxCollider)).layer = LayerMask.NameToLayer("Bounds");

		var ground = New("GroundLine", typeof(GenerationLineRunner));
		ground.GetComponent<GenerationLineRunner>().generationUnion = (GameObject)Resources.Load("Runner/GroundUnion");
		var clouds = New("CloudLine", typeof(GenerationLineRunner));
		clouds.transform.position = new Vector3(0f, 0f, 80f);
		clouds.GetComponent<GenerationLineRunner>().generationUnion = (GameObject)Resources.Load("Runner/CloudUnion");

		Fox();
	}

	// The fox: climbs while a touch (or the mouse) is held, falls when let go, keeps up with the camera and
	// catches the prey its PickableZone meets.
	static void Fox()
	{
		var fox = New("Fox", typeof(Rigidbody), typeof(SphereCollider), typeof(CombinedSprite), typeof(FoxHandlerRunner), typeof(FoxAIRunner));
		fox.tag = "Fox";
		fox.layer = LayerMask.NameToLayer("Fox");
		fox.transform.position = new Vector3(-2f, 0f, 0f);
		fox.GetComponent<Rigidbody>().useGravity = false;
		fox.GetComponent<SphereCollider>().radius = 0.6f;
		var ai = fox.GetComponent<FoxAIRunner>();
		ai.sounds = new FoxAIRunner.Sounds();
		ai.sounds.hitItem = new AudioClip[0];
		ai.sounds.startMove = new AudioClip[0];

		var sprites = new PackedSprite[3];
		for (int i = 0; i < 3; i++) sprites[i] = FoxChild(fox, "Sprite" + i, typeof(PackedSprite)).GetComponent<PackedSprite>();
		fox.GetComponent<CombinedSprite>().sprites = sprites;

		var propeller = FoxChild(fox, "Propeller", typeof(PackedSprite), typeof(SphereCollider), typeof(PropellerHandlerRunner));
		propeller.transform.localPosition = new Vector3(0f, 0.66f, 0f);
		propeller.GetComponent<SphereCollider>().isTrigger = true;
		propeller.GetComponent<SphereCollider>().radius = 0.4f;
		propeller.GetComponent<PropellerHandlerRunner>().sounds = new PropellerHandlerRunner.Sounds();

		var zone = FoxChild(fox, "PickableZone", typeof(SphereCollider), typeof(PickableZone));
		zone.GetComponent<SphereCollider>().isTrigger = true;
		zone.GetComponent<SphereCollider>().radius = 2.5f;

		var item = FoxChild(fox, "ItemZone", typeof(SphereCollider), typeof(ItemZone));
		item.GetComponent<SphereCollider>().isTrigger = true;
		item.GetComponent<SphereCollider>().radius = 0.1f;
	}

	static GameObject FoxChild(GameObject fox, string name, params System.Type[] components)
	{
		var go = Child(fox, name, components);
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
