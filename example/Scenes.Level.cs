// The level scenes "Level_<location>_<level>" and the prefabs they load: "_Managers" (Managers, LevelManager,
// GUIManager2 in GAME mode with GameScreen), the main camera with CameraHandler, the fox with its propeller and
// zones, the prey, the ground and a star gate. The pieces are static methods so other locations can reuse them.
// World: the level lies at z = 50 (LevelManager.zPosition) and the orthographic camera at z = 0, so a finger's
// world point (GUIManager2 takes it 50 in front of the camera) is on the level's plane.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const float LEVEL_Z = 50f;

	static void RegisterLevels()
	{
		for (uint n = 1; n <= 21; n++)
		{
			uint level = n;
			Host.RegisterScene("Level_1_" + level, () => BuildForestGlade(level));
		}
		RegisterLevelPrefabs();
	}

	// "Forest glade": a glade 40 wide and 20 high, the checkpoint line at 12, a star gate above it and
	// 1 to 3 chickens on the grass (one more every 7 levels). After the first level the camera flies over
	// the glade from its far end to the fox before play starts.
	static void BuildForestGlade(uint level)
	{
		int chickens = 1 + (int)(level - 1) / 7;
		var bounds = new Rect(0f, 0f, 40f, 20f);
		LevelManagers(bounds, 12f, 60 + 15 * (chickens - 1), 1);
		Ground("Ground", new Vector3(20f, 0.5f, LEVEL_Z), new Vector3(40f, 1f, 4f));
		var fox = Fox(new Vector3(6f, 6f, LEVEL_Z));
		if (level > 1) CameraPath(4f, new Vector3(32f, 10f, 0f), new Vector3(20f, 8f, 0f), fox.transform.position);
		LevelCamera(fox.transform.position, 5f);
		for (int i = 0; i < chickens; i++)
			Chicken("Chicken" + (i + 1), new Vector3(13f + 9f * i, 1.5f, LEVEL_Z));
		StarGate("StarGate", new Vector3(24f, 16f, LEVEL_Z), 100f);
		if (level == 1) Tutorial(fox, GameObject.Find("Chicken1"));
	}

	// "_Managers" of a level: Managers, LevelManager (bounds, checkpoint line, timer, noise) and GUIManager2 in
	// GAME mode. starGates is the number of star gates: LevelManager counts them as targets (fakeTargets).
	public static LevelManager LevelManagers(Rect bounds, float checkpointHeight, int timeForLevel, int starGates)
	{
		// "Particles", the pool SoundManager2 plays through (it makes one of 3 when a scene has none): room for the
		// music, the three effects of a catch and a voice line.
		var audio = new PathologicalGames.PrefabPool(((GameObject)Resources.Load("AudioObject")).transform);
		audio.limitInstances = true;
		audio.limitAmount = 5;
		New("ParticlesPool", typeof(PathologicalGames.SpawnPool)).GetComponent<PathologicalGames.SpawnPool>().CreatePrefabPool(audio);
		var level = Managers(TypeActGui.GAME, "GameScreen").GetComponent<LevelManager>();
		level.bounds = bounds;
		level.zPosition = LEVEL_Z;
		level.checkpointHeight = checkpointHeight;
		level.timeForLevel = timeForLevel;
		level.alarmTimeout = 3f;
		level.fakeTargets = starGates;
		level.levelMusic = (AudioClip)Resources.Load("Sounds/music/level_theme", typeof(AudioClip));
		level.timeLowSound = (AudioClip)Resources.Load("Sounds/sfx/effects/time_low", typeof(AudioClip));
		level.checkpointPrefab = (GameObject)Resources.Load("CheckpointLine");
		return level;
	}

	// The main camera (made by Managers) gets CameraHandler: it follows the fox, zooms, and explores while paused.
	public static CameraHandler LevelCamera(Vector3 at, float zoomMin)
	{
		var cam = GameObject.FindWithTag("MainCamera");
		cam.transform.position = new Vector3(at.x, at.y, 0f);
		var handler = cam.AddComponent<CameraHandler>();
		handler.zoom = new CameraHandler.Zoom(zoomMin, zoomMin * 2f, 10f, 0.5f, CameraHandler.ZoomType.auto);
		return handler;
	}

	// "CameraPath": the fly-over CameraHandler plays while the level is first shown (explore mode); its
	// children are the points in order, and play starts at the last one.
	public static CameraPathBezierAnimator CameraPath(float seconds, params Vector3[] points)
	{
		var go = New("CameraPath", typeof(CameraPathBezierAnimator));
		for (int i = 0; i < points.Length; i++)
			Child(go, "Point" + i).transform.position = points[i];
		var path = go.GetComponent<CameraPathBezierAnimator>();
		path.pathTime = seconds;
		return path;
	}

	// Ground or a wall: a static box on the "Physics" layer; LevelObject makes a crash into it noisy.
	public static GameObject Ground(string name, Vector3 center, Vector3 size)
	{
		var go = New(name, typeof(BoxCollider), typeof(LevelObject));
		go.tag = "Ground";
		go.layer = LayerMask.NameToLayer("Physics");
		go.transform.position = center;
		go.GetComponent<BoxCollider>().size = size;
		var obj = go.GetComponent<LevelObject>();
		obj.zPosition = LEVEL_Z;
		obj.noise = 0.05f;
		return go;
	}

	// The fox: FoxAI and FoxHandler on a body without gravity, three sprites (fly, stand, cargo) joined by
	// CombinedSprite, the propeller, the item zone (holds a carried prey), the pickable zone (catching reach
	// below the fox) and the skin zone (a prey it touches takes fright).
	public static GameObject Fox(Vector3 at)
	{
		var go = New("Fox", typeof(Rigidbody), typeof(SphereCollider), typeof(CombinedSprite), typeof(FoxAI), typeof(FoxHandler));
		go.tag = "Fox";
		go.layer = LayerMask.NameToLayer("Fox");
		var body = go.GetComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 1f;
		go.GetComponent<SphereCollider>().radius = 0.6f;
		var sprites = new List<PackedSprite>();
		foreach (string name in new[] { "FlySprite", "StandSprite", "CargoSprite" })
		{
			var sprite = Child(go, name, typeof(PackedSprite)).GetComponent<PackedSprite>();
			sprite.width = 1.6f; sprite.height = 1.6f;
			sprites.Add(sprite);
		}
		go.GetComponent<CombinedSprite>().sprites = sprites.ToArray();

		var ai = go.GetComponent<FoxAI>();
		ai.sounds = new FoxAI.Sounds();
		ai.sounds.hitItem = new[] { Clip("Sounds/sfx/fox/hit1"), Clip("Sounds/sfx/fox/hit2") };
		ai.sounds.startMove = new[] { Clip("Sounds/sfx/fox/go1"), Clip("Sounds/sfx/fox/go2") };
		ai.sounds.hurt = Clip("Sounds/sfx/fox/hurt");
		ai.sounds.success = Clip("Sounds/sfx/fox/success");
		ai.sounds.targetSelection = Clip("Sounds/sfx/fox/target");
		ai.sounds.catchPrey = Clip("Sounds/sfx/fox/catch");
		ai.sounds.pickItem = Clip("Sounds/sfx/fox/pick");
		ai.touchSelectionSfx = ((GameObject)Resources.Load("TouchSelection")).transform;

		var propeller = Child(go, "Propeller", typeof(SphereCollider), typeof(PackedSprite), typeof(PropellerHandler));
		propeller.transform.localPosition = new Vector3(0f, 0.66f, 0f);
		Trigger(propeller, 0.4f, Vector3.zero);

		Trigger(Child(go, "ItemZone", typeof(SphereCollider), typeof(ItemZone)), 0.1f, Vector3.zero);
		Trigger(Child(go, "PickableZone", typeof(SphereCollider), typeof(PickableZone)), 1.5f, new Vector3(0f, -0.6f, 0f));
		Trigger(Child(go, "SkinZone", typeof(SphereCollider), typeof(SkinZone)), 0.7f, Vector3.zero);
		go.transform.position = at;	// the children were made at the origin: they move with it
		return go;
	}

	// A chicken: a prey on the "Preys" layer that walks, pecks and, hunted, runs off making noise; caught and
	// carried over the checkpoint line it scores its ScoreItem's points. OpticZone: it sees the fox coming.
	public static GameObject Chicken(string name, Vector3 at)
	{
		var go = New(name, typeof(Rigidbody), typeof(BoxCollider), typeof(PackedSprite), typeof(ChickenAI),
			typeof(PickableItem), typeof(ScoreItem), typeof(Targetable), typeof(Marked));
		go.tag = "Prey";
		go.layer = LayerMask.NameToLayer("Preys");
		go.GetComponent<Rigidbody>().mass = 0.3f;
		go.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		var sprite = go.GetComponent<PackedSprite>();
		sprite.width = 1.2f; sprite.height = 1.2f;
		var ai = go.GetComponent<ChickenAI>();
		ai.moveSpeed = 1.5f;
		ai.sounds.move = Clip("Sounds/sfx/chicken/move");
		ai.sounds.run = Clip("Sounds/sfx/chicken/run");
		ai.sounds.fly = Clip("Sounds/sfx/chicken/fly");
		ai.sounds.alert = Clip("Sounds/sfx/chicken/alert");
		ai.sounds.catched = Clip("Sounds/sfx/chicken/catched");
		ai.sounds.score = Clip("Sounds/sfx/chicken/score");
		go.GetComponent<PickableItem>().center = new Vector3(0f, -0.9f, 0f);
		go.GetComponent<ScoreItem>().score = 200f;
		go.GetComponent<Marked>().markedType = GameScreen.MarkerInfo.MarkedType.YELLOW;
		Trigger(Child(go, "OpticZone", typeof(SphereCollider), typeof(OpticZone)), 3f, Vector3.zero);
		go.transform.position = at;
		return go;
	}

	// A star gate: flying through it adds its ScoreItem's points and counts as a target.
	public static GameObject StarGate(string name, Vector3 at, float score)
	{
		var go = New(name, typeof(BoxCollider), typeof(ScoreItem), typeof(TriggerZone));
		go.transform.position = at;
		var box = go.GetComponent<BoxCollider>();
		box.size = new Vector3(1.5f, 3f, 4f);
		box.isTrigger = true;
		go.GetComponent<ScoreItem>().score = score;
		go.GetComponent<TriggerZone>().sounds.score = Clip("Sounds/sfx/effects/star");
		return go;
	}

	static void Trigger(GameObject go, float radius, Vector3 center)
	{
		var sphere = go.GetComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.center = center;
		sphere.isTrigger = true;
	}

	static AudioClip Clip(string path)
	{
		return (AudioClip)Resources.Load(path, typeof(AudioClip));
	}

	static void RegisterLevelPrefabs()
	{
		// The voice coach (AppManager makes it in every level). Its lines are paths under SoundManager2.pathAudio.
		Host.RegisterPrefab("_Assistant", () => {
			var go = New("_Assistant", typeof(Assistant));
			var s = go.GetComponent<Assistant>().sounds;
			s.success = new string[8];
			for (int i = 0; i < 8; i++) s.success[i] = "voice/success" + (i + 1);
			s.cheerUp = new[] { "voice/cheer_up1", "voice/cheer_up2" };
			s.lostItem = new[] { "voice/lost_item" };
			s.newHighScore = new[] { "voice/new_highscore" };
			s.catchNextPrey = "voice/catch_next";
			s.catchLastPrey = "voice/catch_last";
			s.timeIsUp30 = "voice/time30";
			s.timeIsUp20 = "voice/time20";
			s.timeIsUp10 = "voice/time10";
			s.gotOneStar = "voice/star1";
			s.gotTwoStars = "voice/star2";
			s.gotThreeStars = "voice/star3";
			s.madeSomeNoise = "voice/noise";
			s.failedByNoise = "voice/failed_noise";
			s.stopNoising = "voice/stop_noise";
			s.preyInWater = "voice/prey_in_water";
			s.preyDrowned = "voice/prey_drowned";
			return go;
		});
		// A side of the level's box (LevelManager sizes and places four of them).
		Host.RegisterPrefab("Bound", () => {
			var go = New("Bound", typeof(BoxCollider));
			go.layer = LayerMask.NameToLayer("Bounds");
			return go;
		});
		// The zone above the checkpoint line: a carried prey entering it is scored.
		Host.RegisterPrefab("Checkpoint", () => {
			var go = New("Checkpoint", typeof(BoxCollider), typeof(Checkpoint));
			go.GetComponent<BoxCollider>().isTrigger = true;
			return go;
		});
		// The checkpoint line shown while the fox carries a prey.
		Host.RegisterPrefab("CheckpointLine", () => New("CheckpointLine", typeof(PackedSprite)));
		// Puffs spawned from the "Particles" pool; they go back to the pool when their animation ends.
		Host.RegisterPrefab("ImpactSmoke", () => Puff("ImpactSmoke"));
		Host.RegisterPrefab("TouchSelection", () => Puff("TouchSelection"));
	}

	static GameObject Puff(string name)
	{
		var go = New(name, typeof(PackedSprite), typeof(DespawnObject));
		go.GetComponent<DespawnObject>().type = DespawnObject.DespawnType.animationEnd;
		return go;
	}
}
