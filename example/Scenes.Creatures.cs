// The level scenes of "Chickyard" (Level_2_n) and "Pond" (Level_3_n), built from the level helper's pieces
// (Scenes.Level.cs) and the things of each location:
// - Chickyard: a chicken, a crate holding a boxed chicken (Container, Destructible), an explosive box that breaks
//   with a shock wave, an axe to drop or throw (it also cuts ropes: CuttingFace), a balloon on a rope (Fly, Rope,
//   IndexRope) and a beehive that lets bees out when hit (Beehive, BeeAI, BeeOpticZone, SharpObject).
// - Pond: a chicken on the bank (it drowns in the water), ducks in the water (they dive and hide), and the things of
//   the "Frozen" location, which AppManager.winterEnable keeps switched off: an icy bank where a penguin slides on
//   a slide zone and rams an ice block, the wind (Blizzard), a hot drink (TemperatureItem) and a snowball.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterCreatures()
	{
		for (uint n = 1; n <= 21; n++)
		{
			uint level = n;
			Host.RegisterScene("Level_2_" + level, () => BuildChickyard(level));
			Host.RegisterScene("Level_3_" + level, () => BuildPond(level));
		}
		RegisterCreaturePrefabs();
		// The project's layer collision matrix: the bound under the water surface (WaterZone's "FakeBound") stops
		// only the fox, so preys float, dive and hide below it.
		int underwater = LayerMask.NameToLayer("UnderwaterBound"), fox = LayerMask.NameToLayer("Fox");
		for (int layer = 0; layer < 32; layer++)
			if (layer != fox) Physics.IgnoreLayerCollision(underwater, layer, true);
	}

	// "Chickyard": a yard 40 wide and 20 high, the checkpoint line at 12. One more chicken every 7 levels.
	static void BuildChickyard(uint level)
	{
		int chickens = 1 + (int)(level - 1) / 7;
		var bounds = new Rect(0f, 0f, 40f, 20f);
		LevelManagers(bounds, 12f, 70 + 15 * chickens, 0);
		Ground("Ground", new Vector3(20f, 0.5f, LEVEL_Z), new Vector3(40f, 1f, 4f));
		var fox = Fox(new Vector3(6f, 6f, LEVEL_Z));
		LevelCamera(fox.transform.position, 5f);
		Parallax();
		for (int i = 0; i < chickens; i++)
			Chicken("Chicken" + (i + 1), new Vector3(10f + 2f * i, 1.5f, LEVEL_Z));

		// The crate holds a chicken until it breaks; the explosive box beside it (AchiManager counts the breaking of
		// "ExplosiveWoodBox"es) breaks with a shock wave.
		var boxed = Chicken("BoxedChicken", new Vector3(24f, 2f, LEVEL_Z));
		var crate = Breakable("Crate", new Vector3(24f, 2f, LEVEL_Z), 15f, 0.2f);
		crate.transform.localScale = new Vector3(2f, 2f, 1f);	// sized as in the editor: Scaler makes it the sprite's size
		crate.AddComponent<Scaler>();
		crate.AddComponent<Container>().@object = boxed;
		var bomb = Breakable("ExplosiveWoodBox", new Vector3(21f, 1.75f, LEVEL_Z), 8f, 0.3f);
		bomb.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1f);
		var blast = bomb.GetComponent<Destructible>();
		blast.isExplosive = true;
		blast.explosionForce = 8f;
		blast.explosionRadius = 5f;

		var axe = Item("Axe", new Vector3(17f, 1.5f, LEVEL_Z), 0.5f);
		axe.AddComponent<BoxCollider>().size = new Vector3(1f, 0.6f, 1f);
		var blade = Child(axe, "Blade", typeof(SphereCollider), typeof(CuttingFace));
		blade.transform.localPosition = Vector3.zero;
		Trigger(blade, 0.5f, Vector3.zero);

		// A balloon tied by a rope to a peg: the rope's link (IndexRope) points to the rope (Rope).
		var rope = New("Rope", typeof(Rope), typeof(IndexRope));
		rope.transform.position = new Vector3(30f, 1f, LEVEL_Z);
		rope.GetComponent<IndexRope>().indexRope = rope;
		var link = Child(rope, "Link", typeof(BoxCollider));
		link.transform.localPosition = new Vector3(0f, 3.5f, 0f);
		link.GetComponent<BoxCollider>().size = new Vector3(0.3f, 7f, 1f);
		link.GetComponent<BoxCollider>().isTrigger = true;
		var balloon = New("Balloon", typeof(Rigidbody), typeof(SphereCollider), typeof(PackedSprite), typeof(Fly));
		balloon.transform.position = new Vector3(30f, 9f, LEVEL_Z);
		balloon.layer = LayerMask.NameToLayer("Physics");
		balloon.GetComponent<Rigidbody>().useGravity = false;
		balloon.GetComponent<Rigidbody>().drag = 2f;
		balloon.GetComponent<Fly>().rope = rope;
		rope.GetComponent<Rope>().hanging = balloon.GetComponent<Rigidbody>();
		rope.GetComponent<Rope>().length = 8f;

		// The beehive hangs over the yard; hit, it lets a bee out that chases the fox.
		var hive = New("Beehive", typeof(BoxCollider), typeof(PackedSprite), typeof(Beehive));
		hive.transform.position = new Vector3(15f, 6.5f, LEVEL_Z);
		hive.layer = LayerMask.NameToLayer("Physics");
		hive.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.5f, 1f);
		var beehive = hive.GetComponent<Beehive>();
		beehive.@object = (GameObject)Resources.Load("Bee");
		beehive.timeInterval = 2f;
		beehive.beeOnLvlMax = 2 + (int)(level - 1) / 7;
		beehive.ttlBee = 8f;
		beehive.startMoveOption = BeeAIOpt.ToFox;
	}

	// "Pond": 40 wide and 20 high, the checkpoint line at 12. A bank with a chicken, a hot drink and a snowball, the
	// pond (3 deep) with ducks (one more every 7 levels) and the wind blowing to and fro over it, an icy bank with a
	// penguin, a slide zone and an ice block.
	static void BuildPond(uint level)
	{
		int ducks = 1 + (int)(level - 1) / 7;
		var bounds = new Rect(0f, 0f, 40f, 20f);
		LevelManager manager = LevelManagers(bounds, 12f, 80 + 15 * ducks, 0);
		manager.isFrozen = true;	// the frozen bank: the fox cools down, hot drinks warm it
		manager.frozenSpeed = 0.02f;
		var bank = Ground("Bank", new Vector3(5f, 2f, LEVEL_Z), new Vector3(10f, 4f, 4f));
		var snow = new PhysicMaterial("Snow");	// a snowball rolling on snow grows
		bank.GetComponent<BoxCollider>().material = snow;
		bank.GetComponent<LevelObject>().fakeMass = 2f;
		Ground("PondBed", new Vector3(17f, 0.25f, LEVEL_Z), new Vector3(14f, 0.5f, 4f));
		var ice = Ground("IceBank", new Vector3(32f, 2f, LEVEL_Z), new Vector3(16f, 4f, 4f));
		ice.GetComponent<BoxCollider>().material = new PhysicMaterial("Ice") { dynamicFriction = 0.05f };
		ice.GetComponent<LevelObject>().fakeMass = 2f;	// frozen hard: a snowball thrown at the banks breaks
		var fox = Fox(new Vector3(5f, 10f, LEVEL_Z));
		LevelCamera(fox.transform.position, 5f);
		Parallax();

		var water = New("Water", typeof(BoxCollider), typeof(WaterZone), typeof(Renderer), typeof(UVScroller));
		water.transform.position = new Vector3(17f, 2f, LEVEL_Z);
		water.GetComponent<BoxCollider>().size = new Vector3(14f, 3f, 4f);
		var zone = water.GetComponent<WaterZone>();
		zone.wave = new WaterZone.Wave();
		zone.accuracy = new WaterZone.Accuracy();
		zone.splashes = new Transform[0];
		zone.sounds = new WaterZone.Sounds();
		zone.sounds.splashes = new[] { Clip("Sounds/sfx/effects/splash") };
		water.GetComponent<UVScroller>().scrollSpeedX = 0.5f;

		var chicken = Chicken("Chicken1", new Vector3(7.5f, 4.6f, LEVEL_Z));
		chicken.AddComponent<LevelObject>().density = 1.5f;	// heavier than water: it drowns
		chicken.GetComponent<Rigidbody>().mass = 25f;		// (WaterZone's lift is an impulse a step: it takes weight)
		chicken.GetComponent<ChickenAI>().behaviour = ChickenAI.PredefinedBehaviour.standAndPeck;
		for (int i = 0; i < ducks; i++)
			Duck("Duck" + (i + 1), new Vector3(15f + 4f * i, 3.2f, LEVEL_Z));

		Penguin("Penguin1", new Vector3(38f, 4.6f, LEVEL_Z));
		var slide = New("SlideZone", typeof(BoxCollider), typeof(SlideZone));
		slide.transform.position = new Vector3(34f, 4.6f, LEVEL_Z);
		slide.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 4f);
		slide.GetComponent<BoxCollider>().isTrigger = true;
		slide.GetComponent<SlideZone>().slideAngle = 180f;	// down the bank towards the pond
		slide.GetComponent<SlideZone>().slideForce = 8f;
		var block = Breakable("IceBlock", new Vector3(27.5f, 4.5f, LEVEL_Z), 12f, 0.2f);
		block.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		block.AddComponent<Rigidbody>();	// a loose block: a ram's blow is the rammer's and its speed together

		var drink = New("HotDrink", typeof(BoxCollider), typeof(PackedSprite), typeof(ScoreItem), typeof(TemperatureItem));
		drink.transform.position = new Vector3(5f, 4.5f, LEVEL_Z);
		drink.GetComponent<BoxCollider>().isTrigger = true;
		drink.GetComponent<ScoreItem>().score = 50f;
		drink.GetComponent<ScoreItem>().sparkle = Sparkle();
		drink.GetComponent<TemperatureItem>().temperature = 0.3f;
		drink.GetComponent<TemperatureItem>().sounds = new TemperatureItem.Sounds();
		drink.GetComponent<TemperatureItem>().sounds.drink = Clip("Sounds/sfx/effects/drink");

		var wind = New("Blizzard", typeof(BoxCollider), typeof(PackedSprite), typeof(Blizzard));
		wind.transform.position = new Vector3(13f, 9f, LEVEL_Z);
		wind.GetComponent<BoxCollider>().size = new Vector3(6f, 8f, 4f);
		wind.GetComponent<BoxCollider>().isTrigger = true;
		wind.GetComponent<PackedSprite>().width = 6f;
		wind.GetComponent<PackedSprite>().height = 8f;
		var blizzard = wind.GetComponent<Blizzard>();
		blizzard.power = 12f;
		blizzard.speed = 2f;
		blizzard.start = new Vector3(13f, 9f, LEVEL_Z);
		blizzard.end = new Vector3(21f, 9f, LEVEL_Z);

		var snowball = Item("Snowball", new Vector3(2f, 4.6f, LEVEL_Z), 1f);
		snowball.AddComponent<SphereCollider>();
		var melt = snowball.AddComponent<Destructible>();
		melt.durability = 2;
		var ball = snowball.AddComponent<Snowball>();
		ball.startSize = ball.endSize = 0.4f;
		ball.startMass = ball.endMass = 1f;
		ball.startDurability = ball.endDurability = 2f;
		ball.material = snow;
		ball.dieAnimation = ((GameObject)Resources.Load("SnowPuff")).transform;
	}

	// A duck: swims on the pond, hunted it dives and hides under water, then comes back up.
	public static GameObject Duck(string name, Vector3 at)
	{
		var go = Animal(name, typeof(DuckAI), at, 50f);
		var ai = go.GetComponent<DuckAI>();
		ai.moveSpeed = 1f;
		ai.behaviour = DuckAI.PredefinedBehaviour.standAndPlume;
		ai.sounds.move = Clip("Sounds/sfx/duck/move");
		ai.sounds.run = Clip("Sounds/sfx/duck/run");
		ai.sounds.fly = Clip("Sounds/sfx/duck/fly");
		ai.sounds.alert = Clip("Sounds/sfx/duck/alert");
		ai.sounds.catched = Clip("Sounds/sfx/duck/catched");
		ai.sounds.score = Clip("Sounds/sfx/duck/score");
		go.GetComponent<LevelObject>().density = 0.6f;	// floats high; diving it takes density 1
		return go;
	}

	// A penguin: walks on the ice; walking into a slide zone it slides on its belly and rams what it meets.
	public static GameObject Penguin(string name, Vector3 at)
	{
		var go = Animal(name, typeof(PenguinAI), at, 1f);
		var ai = go.GetComponent<PenguinAI>();
		ai.moveSpeed = 1f;
		ai.behaviour = PenguinAI.PredefinedBehaviour.standAndDance;
		ai.minSlideSpeed = 5f;
		ai.minSlideTime = 0.4f;
		ai.physicMaterials.standart = new PhysicMaterial("Penguin");
		ai.physicMaterials.slide = new PhysicMaterial("PenguinSlide") { dynamicFriction = 0f };
		go.GetComponent<BoxCollider>().material = ai.physicMaterials.standart;
		ai.sounds.move = Clip("Sounds/sfx/penguin/move");
		ai.sounds.run = Clip("Sounds/sfx/penguin/run");
		ai.sounds.alert = Clip("Sounds/sfx/penguin/alert");
		ai.sounds.catched = Clip("Sounds/sfx/penguin/catched");
		ai.sounds.score = Clip("Sounds/sfx/penguin/score");
		return go;
	}

	// A prey with the given AI, as Chicken() makes one, with a LevelObject (water and density need it).
	static GameObject Animal(string name, System.Type ai, Vector3 at, float mass)
	{
		var go = New(name, typeof(Rigidbody), typeof(BoxCollider), typeof(PackedSprite), ai, typeof(LevelObject),
			typeof(PickableItem), typeof(ScoreItem), typeof(Targetable), typeof(Marked));
		go.tag = "Prey";
		go.layer = LayerMask.NameToLayer("Preys");
		go.GetComponent<Rigidbody>().mass = mass;
		var sprite = go.GetComponent<PackedSprite>();
		sprite.width = 1.2f; sprite.height = 1.2f;
		go.GetComponent<PickableItem>().center = new Vector3(0f, -0.9f, 0f);
		go.GetComponent<ScoreItem>().score = 250f;
		go.GetComponent<ScoreItem>().sparkle = Sparkle();
		go.GetComponent<Marked>().markedType = GameScreen.MarkerInfo.MarkedType.YELLOW;
		Trigger(Child(go, "OpticZone", typeof(SphereCollider), typeof(OpticZone)), 3f, Vector3.zero);
		go.transform.position = at;
		return go;
	}

	// An item the fox can pick up, carry, drop and throw: a body on the "Physics" layer.
	static GameObject Item(string name, Vector3 at, float mass)
	{
		var go = New(name, typeof(Rigidbody), typeof(PackedSprite), typeof(LevelObject), typeof(PickableItem));
		go.tag = "Item";
		go.layer = LayerMask.NameToLayer("Physics");
		go.GetComponent<Rigidbody>().mass = mass;
		go.GetComponent<LevelObject>().autoSizeCollider = false;
		go.GetComponent<PickableItem>().center = new Vector3(0f, -0.8f, 0f);
		go.transform.position = at;
		return go;
	}

	// Something that breaks: a static box on the "Physics" layer with Destructible.
	static GameObject Breakable(string name, Vector3 at, float durability, float noise)
	{
		var go = New(name, typeof(BoxCollider), typeof(PackedSprite), typeof(Destructible));
		go.layer = LayerMask.NameToLayer("Physics");
		go.transform.position = at;
		var sprite = go.GetComponent<PackedSprite>();
		sprite.width = 1f; sprite.height = 1f;
		var d = go.GetComponent<Destructible>();
		d.durability = (int)durability;
		d.destructionNoise = noise;
		d.wreckSound = Clip("Sounds/sfx/effects/wreck");
		d.wreckSmoke = ((GameObject)Resources.Load("ImpactSmoke")).transform;
		return go;
	}

	// The hills far behind: the main camera's CameraParallax moves them slower than the level.
	static void Parallax()
	{
		var hills = New("Hills");
		hills.tag = "Background";
		hills.layer = LayerMask.NameToLayer("ParallaxHorizontal");
		hills.transform.position = new Vector3(20f, 8f, 90f);
		GameObject.FindWithTag("MainCamera").AddComponent<CameraParallax>();
	}

	static Transform Sparkle()
	{
		return ((GameObject)Resources.Load("Sparkle")).transform;
	}

	// A bee's body (the main game's and the runner's): a small flying sphere with a LevelObject (the bee's AI moves
	// it into the sky when its time is up), the given components and an optic zone of the given kind.
	static GameObject Bee(System.Type opticZone, params System.Type[] components)
	{
		var go = New("Bee", typeof(Rigidbody), typeof(SphereCollider), typeof(PackedSprite), typeof(LevelObject));
		foreach (System.Type t in components) go.AddComponent(t);
		go.GetComponent<LevelObject>().autoSizeCollider = false;
		go.GetComponent<Rigidbody>().useGravity = false;
		go.GetComponent<Rigidbody>().mass = 0.1f;
		go.GetComponent<SphereCollider>().radius = 0.3f;
		Trigger(Child(go, "OpticZone", typeof(SphereCollider), opticZone), 0.3f, Vector3.zero);
		return go;
	}

	static void RegisterCreaturePrefabs()
	{
		// A bee: flies at the fox and stings it (SharpObject); its optic zone turns it away from what it meets.
		Host.RegisterPrefab("Bee", () => {
			var go = Bee(typeof(BeeOpticZone), typeof(BeeAI), typeof(SharpObject));
			var bee = go.GetComponent<BeeAI>();
			bee.speed = 2f;
			bee.speedMax = 6f;
			bee.sounds = new BeeAI.Sounds();
			bee.sounds.buzz = Clip("Sounds/sfx/bee/buzz");
			go.GetComponent<SharpObject>().isCheckAchievementBee = true;
			return go;
		});
		// The sparkle of a scored prey or drink: it goes after half a second.
		Host.RegisterPrefab("Sparkle", () => New("Sparkle", typeof(PackedSprite), typeof(ScoreParticle)));
		Host.RegisterPrefab("SnowPuff", () => Puff("SnowPuff"));
	}
}
