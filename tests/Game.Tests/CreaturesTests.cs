using System.Linq;
using UnityEngine;
using Xunit;

// The things of "Chickyard" (Level_2_1) and "Pond" (Level_3_1) played through the example's scenes: the menu's
// AppManager loads the level that the saved progress has open, the tutorial tips are closed, and the player
// steers the fox by touch.
public class CreaturesTests
{
	static GameScreen Screen { get { return Managers.GetGUI().GetPage("GameScreen") as GameScreen; } }
	static FoxAI Fox { get { return GameObject.Find("Fox").GetComponent<FoxAI>(); } }

	// Saved progress that has the location open: 42 stars open "Chickyard", 81 open "Pond".
	static readonly string[] CHICKYARD = Session.Won("Forest glade", 1, 14).Concat(Session.Won("Chickyard", 1, 0)).ToArray();
	/// <summary>
	/// Each won level counts three stars: 14 levels make 42, and 21 + 6 = 27 levels make 81.
	/// </summary>
	static readonly string[] POND = Session.Won("Forest glade", 1, 21).Concat(Session.Won("Chickyard", 1, 6)).Concat(Session.Won("Pond", 1, 0)).ToArray();

	static void Play(string level)
	{
		// Every level not named "Level_2_…" gets the POND progress, so a "Level_1_…" scene would
		// load with it too.
		Session.Start(level, level.StartsWith("Level_2_") ? CHICKYARD : POND);
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != null && Screen != null, 10f));
		// The tips are clicked on every pass rather than once, because they can show after the
		// level is loaded; play only starts once they are closed.
		Assert.True(Session.RunUntil(() => {
			if (Screen.IsTutorial()) Player.Click("GameScreen/downLeftContainer/tips");
			return Managers.GetApp().isPlay;
		}, 15f));
	}

	static Vector3 OnScreen(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// The screen point is kept 10 pixels inside 1024 by 768, so a target off the screen is
		// tapped at the nearest edge point instead of being missed.
		return new Vector3(Mathf.Clamp(p.x, 10f, 1014f), Mathf.Clamp(p.y, 10f, 758f), 0f);
	}

	// A tap: the fox flies to the point, or at the prey or item tapped to catch it.
	static void TapAt(Vector3 world)
	{
		Vector3 p = OnScreen(world);
		Player.Touch(p.x, p.y, 0f);
		// The touch needs two frames to be read before the next input.
		Player.Run(Player.FRAME * 2);
	}

	// A double tap on the fox drops what it carries.
	static void DropLoad()
	{
		Vector3 p = OnScreen(Fox.transform.position);
		// Two touches two frames apart make the double tap; a longer gap would read as two single
		// taps.
		for (int i = 0; i < 2; i++) { Player.Touch(p.x, p.y, 0f); Player.Run(Player.FRAME * 2); }
		Assert.True(Session.RunUntil(() => !Fox.IsCargo(), 2f));
	}

	static void Catch(GameObject prey)
	{
		TapAt(prey.transform.position);
		Assert.True(Session.RunUntil(() => Fox.IsCargo(), 5f));
	}

	// The job: a duck swimming on the pond sees the fox come over it, dives and hides under the surface; when the
	// fox has gone it comes back up and swims. The bound under the surface stops the fox, not the duck.
	[Fact]
	public void AHuntedDuckInWaterDivesAndComesBackUp()
	{
		Play("Level_3_1");
		var duck = GameObject.Find("Duck1").GetComponent<DuckAI>();
		float surface = GameObject.Find("Water").GetComponent<Collider>().bounds.max.y;
		Assert.True(Session.RunUntil(() => duck.GetState() == AIState.swim, 2f));

		// The tap is 3 units above the duck so the fox flies over it; a tap on the duck itself
		// would send the fox to catch it.
		TapAt(duck.transform.position + new Vector3(0f, 3f, 0f));
		Assert.True(Session.RunUntil(() => duck.GetState() == AIState.hide, 5f));
		// The duck has to be more than 1.2 units under the surface, not just at it.
		Assert.True(duck.transform.position.y < surface - 1.2f, "under water: " + duck.transform.position.y);

		TapAt(duck.transform.position + new Vector3(-7f, 8f, 0f));	// away, out of the duck's sight
		// The duck counts as back up once it swims again within 0.3 of the surface.
		Assert.True(Session.RunUntil(() => duck.GetState() == AIState.swim && duck.transform.position.y > surface - 0.3f, 8f));
	}

	// The job: a chicken dropped into the pond swims, sinks and drowns; MessageOnDiePrey takes it off the number
	// to catch, which is again the preys left (the duck and the penguin), so catching them still wins the level.
	[Fact]
	public void ADrownedChickenLowersTheNumberToCatchSoTheLevelCanStillBeWon()
	{
		Play("Level_3_1");
		LevelManager level = Managers.GetLevel();
		GameObject chicken = GameObject.Find("Chicken1");
		Assert.Equal(3, level.GetTotalChickens());

		Catch(chicken);
		// The fox carries the chicken to this point before dropping it.
		TapAt(new Vector3(16f, 7f, Scenes.LEVEL_Z));
		Player.Run(1f);
		DropLoad();
		Assert.True(Session.RunUntil(() => chicken.GetComponent<ChickenAI>().GetState() == AIState.sink, 6f));
		// Unity's == reports a destroyed object as null, so this waits for the drowned chicken to
		// be destroyed.
		Assert.True(Session.RunUntil(() => chicken == null, 4f));
		// An exception thrown inside WaterZone would stop its later steps, so none may show up in
		// the stack traces.
		Assert.DoesNotContain(Host.Exceptions, x => x.StackTrace.Contains("WaterZone."));	// the water's steps all ran

		Assert.Equal(2, level.GetTotalChickens());
		// The number to catch must match the objects still tagged "Prey".
		Assert.Equal(level.GetTotalChickens(), GameObject.FindGameObjectsWithTag("Prey").Length);
		Player.Run(0.5f);
		// The half second lets the prey icons catch up; there is one icon for each prey still to
		// catch.
		Assert.Equal(2, ((pumpkin.display.DisplayObjectContainer)Player.Find("GameScreen/content/upCenterContainer/preyContainer")).numChildren);
		Assert.Null(Screen.messageEndGame);
	}

	// The job: the fox carrying a chicken bumps the beehive; a bee comes out, flies at the fox and stings it
	// (SharpObject, MessageOnPrick): the fox is knocked, cries out and drops the chicken.
	[Fact]
	public void ABeeStingHurtsTheFoxAndMakesItDropItsLoad()
	{
		Play("Level_2_1");
		// BeeAI.Count is static, so it keeps its value from an earlier test in the same process.
		BeeAI.Count = 0;
		Assert.True(Session.RunUntil(() => Time.timeSinceLevelLoad > 2.5f, 4f));	// the hive takes no knocks before
		GameObject chicken = GameObject.Find("Chicken1");
		Catch(chicken);
		Vector3 hive = GameObject.Find("Beehive").transform.position;
		// The tap is 2 units beyond the hive on the fox's line to it, so the fox is still moving
		// when it reaches the hive.
		TapAt(hive + (hive - Fox.transform.position).normalized * 2f);	// past the hive: the fox bumps it at speed
		Assert.True(Session.RunUntil(() => !Fox.IsCargo(), 6f));

		GameObject bee = GameObject.Find("Bee(Clone)");
		Assert.NotNull(bee);
		Assert.True((bee.transform.position - Fox.transform.position).magnitude < 1.5f, "the bee is on the fox");
		Assert.Null(chicken.transform.parent);
		Assert.Contains(Host.SceneObjects, go => go.name == "Audio:Sounds/sfx/fox/hurt");
		// A score of zero shows the dropped chicken was never counted.
		Assert.Equal(0, Managers.GetLevel().score);	// dropped, not scored
	}

	// The job: the axe dropped from high on the explosive box breaks it (noise); its shock wave breaks the crate
	// beside it, which lets out the chicken boxed in it.
	[Fact]
	public void ADestructibleHitHardEnoughBreaksAndSendsItsShockWave()
	{
		Play("Level_2_1");
		GameObject bomb = GameObject.Find("ExplosiveWoodBox"), crate = GameObject.Find("Crate"), boxed = GameObject.Find("BoxedChicken");
		Assert.Equal(crate.transform, boxed.transform.parent);
		// While boxed, the chicken is a kinematic child of the crate. Breaking the crate has to
		// unparent it, make it dynamic and enable its collider.
		Assert.True(boxed.GetComponent<Rigidbody>().isKinematic);

		Catch(GameObject.Find("Axe"));
		// The tap is 4 units above the box, so the axe falls from that height.
		TapAt(bomb.transform.position + new Vector3(0f, 4f, 0f));
		Player.Run(1f);
		DropLoad();
		Assert.True(Session.RunUntil(() => bomb == null, 3f));
		Assert.True(Managers.GetLevel().noise > 0.2f);

		// The crate goes within a second of the box, by the shock wave and not by the axe.
		Assert.True(Session.RunUntil(() => crate == null, 1f));
		Assert.Null(boxed.transform.parent);
		Assert.False(boxed.GetComponent<Rigidbody>().isKinematic);
		Assert.True(boxed.GetComponent<Collider>().enabled);
	}

	// A rope holds its balloon until a blade goes through it: the axe dropped on the rope cuts it (CuttingFace,
	// IndexRope, Rope) and the balloon (Fly) floats away.
	[Fact]
	public void TheRopeHoldsTheBalloonUntilTheAxeCutsIt()
	{
		Play("Level_2_1");
		Transform balloon = GameObject.Find("Balloon").transform;
		var rope = GameObject.Find("Rope").GetComponent<Rope>();
		Catch(GameObject.Find("Axe"));
		Assert.InRange(balloon.position.y, 8.9f, 9.1f);

		TapAt(new Vector3(25f, 8f, Scenes.LEVEL_Z));
		Player.Run(1f);
		TapAt(new Vector3(30f, 6f, Scenes.LEVEL_Z));
		Player.Run(1.5f);
		// The balloon still holding here shows that carrying the axe past the rope does not cut
		// it; only the dropped axe does.
		Assert.InRange(balloon.position.y, 8.9f, 9.1f);
		DropLoad();
		Assert.True(Session.RunUntil(() => rope.isDisconect, 2f));
		Player.Run(1f);
		// Once cut, the balloon rises from about 9 to above 11 within a second.
		Assert.True(balloon.position.y > 11f);
	}

	// A hunted penguin runs from the fox into the slide zone, slides down the icy bank and rams the loose ice block,
	// which breaks (MessageOnRam); then it stands again.
	[Fact]
	public void AHuntedPenguinSlidesAndRamsTheIceBlockToPieces()
	{
		Play("Level_3_1");
		var penguin = GameObject.Find("Penguin1").GetComponent<PenguinAI>();
		GameObject block = GameObject.Find("IceBlock");
		Vector3 over = penguin.transform.position + new Vector3(0f, 2.5f, 0f);
		// Up to 12 passes, half a second apart, tapping over the penguin until it notices the fox.
		for (int i = 0; i < 12 && penguin.GetState() != AIState.alert && penguin.GetState() != AIState.run; i++)
		{
			TapAt(over);
			Player.Run(0.5f);
		}
		Assert.True(Session.RunUntil(() => penguin.GetState() == AIState.slide, 4f));
		// While sliding, the penguin is tagged "Immortal" and cannot be taken; it is tagged "Prey"
		// again once it stands.
		Assert.Equal("Immortal", penguin.tag);
		Assert.True(Session.RunUntil(() => block == null, 3f));
		Assert.True(Session.RunUntil(() => penguin.GetState() != AIState.slide, 3f));
		Assert.Equal("Prey", penguin.tag);
	}

	// With the keyboard (the fox catches with Space; the option takes effect when the level is restarted from the
	// pause menu) the fox dives onto the hot drink under it: MessageOnTemperature warms it, the drink scores.
	[Fact]
	public void AHotDrinkWarmsTheFoxThatDivesOnIt()
	{
		Play("Level_3_1");
		Managers.GetApp().SetControl(Control.Keyboard);
		LevelManager before = Managers.GetLevel();
		// The button is clicked only while the pause is not yet seen, and the pause is checked
		// again after each click.
		Assert.True(Session.RunUntil(() => Managers.GetApp().isExplore || Player.Click("GameScreen/content/upLeftContainer/pauseButton") && Managers.GetApp().isExplore, 4f));
		// A new LevelManager also counts, in case the reload finished between two checks.
		Assert.True(Session.RunUntil(() => Application.isLoadingLevel || Managers.GetLevel() != before
			|| Player.Click("GameScreen/content/upLeftContainer/replayButton") && Application.isLoadingLevel, 4f));
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != before && Screen != null, 10f));
		Assert.True(Session.RunUntil(() => {
			if (Screen.IsTutorial()) Player.Click("GameScreen/downLeftContainer/tips");
			return Managers.GetApp().isPlay;
		}, 15f));
		LevelManager level = Managers.GetLevel();
		GameObject drink = GameObject.Find("HotDrink");
		Player.Run(1f);	// the frozen pond cools the fox
		float warmth = level.frozen;

		// A press of zero length is enough for the dive.
		Player.Key(KeyCode.Space, 0f);
		Assert.True(Session.RunUntil(() => drink == null, 3f));
		Assert.True(level.frozen > warmth);
		// The drink alone makes the score 50.
		Assert.Equal(50, level.score);
	}
}
