/*
 * Plays single levels through Do commands and reads the outcome back from the HUD, the bike's
 * recorded forces and torques, the pickup container and AndroidDevice.Calls. The tests cover
 * building level 1 and the controls, pickups and mines, health drain and lost lives, falling off,
 * pause, a custom level file and all forty levels. The static helpers look up the scene objects
 * again on every read, so they follow whichever level is loaded.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static HudHandler Hud => Find<HudHandler>("Hud");
	static PlayerController Bike => Find<LevelControl>("Game").player;
	static float Health => Hud.healthBar.ClipRect.width;
	static int Lives => Hud.lifeSprites.Count(l => l.activeSelf);
	/// <summary>
	/// Gives the z of the last torque on the bike body; Last throws if no torque has been applied
	/// yet.
	/// </summary>
	static float Lean => Bike.body.torques.Last().z;
	/// <summary>
	/// One entry per pickup, in child order; an entry turns false once its pickup has been
	/// collected.
	/// </summary>
	static bool[] Pickups => Find("Pickup Container").transform.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray();
	static int Interstitials => AndroidDevice.Calls.Count(c => c == "ShowIntersitial()");

	[Fact]
	public void LevelIsBuiltAndTheBikeAnswersTouchSliderAndTilt()
	{
		Do("tap Play");
		GameDataCache.Instance.UnlockBike(2);
		Do("tap 3Bike", "tap 1", "tap Instructions", "wait 1");
		Assert.Equal("Bike2(Clone)", Bike.name);
		Assert.Equal(new Vector3(0, 1, 0), Bike.body.transform.position);
		// The terrain has two vertices per bezier point, as the all-levels test checks, so level 1
		// has seven points.
		Assert.Equal(14, Find<MeshCollider>("Terrain Container").sharedMesh.vertices.Length);
		Assert.Equal(14, Find<MeshFilter>("TerrainMesh(Clone)").mesh.vertices.Length);
		Assert.Equal(new Vector3(40, 1, 0.2f), Find("flag1.png").transform.position);
		Assert.Equal("rock", Find<tk2dSprite>("rock.png").spriteName);
		Assert.Equal(5, Pickups.Length);
		Assert.Equal("Level 1", Hud.LevelText.text);
		Assert.StartsWith("0:01.", Hud.TimeText.text);
		Assert.Equal(("0", 1f, 3), (Hud.scoreText.text, Health, Lives));

		Rigidbody wheel = Bike.rearWheel.rigidbody;
		Do("hold Go");
		// -80 × 0.02 gives -1.6 per step while Go is held, Stop gives +1.6, and after lift no
		// further torque is added.
		Assert.Equal(-80 * 0.02f, wheel.torques.Last().z, 3);
		Do("hold Stop");
		Assert.Equal(80 * 0.02f, wheel.torques.Last().z, 3);
		Do("lift");
		int n = wheel.torques.Count;
		Do("wait 0.2");
		Assert.Equal(n, wheel.torques.Count);

		Do("move 5 4", "hold LeanSlider", "slide 30");
		Assert.True(Lean < 0);
		Do("slide -60");
		Assert.True(Lean > 0);
		Do("lift");
		Bike.usingAccelerometer = true;
		Do("tilt 0.3");
		// -0.6 × 10 × 100 × 0.02 is -12 for a tilt of 0.3; the camera sits at the bike's x and y,
		// with z at -10.
		Assert.Equal(-0.6f * 10 * 100 * 0.02f, Lean, 3);
		Assert.Equal(new Vector3(5, 4, -10), Camera.main.transform.position);
	}

	[Fact]
	public void PickupsPayOnceAndAMineHurtsAndPushesAway()
	{
		PlayLevel("1");
		string log = Do("move 10 1", "move 10.3 1", "wait 0.2");
		Assert.Equal("100", Hud.scoreText.text);
		Assert.Single(Pickups, false);
		int torques = Bike.body.torques.Count;
		log += Do("move 24 1");
		// The mine at x 24 cuts health from 1 to 0.6 and pushes the bike toward -x, and the
		// torques it adds sum to zero.
		Assert.Equal(0.6f, Health, 3);
		Assert.True(Bike.body.forces.Last().x < -45);
		Assert.Equal(0, Bike.body.torques.Skip(torques).Sum(t => t.z), 3);
		Do("move 15 1");
		Assert.Equal(1, Health);
		Assert.Contains("coinPickup", log);
		Assert.Contains("mineExplosion", log);
	}

	[Fact]
	public void RiderOnTheGroundDrainsHealthAndALostLifeRestartsTheLevel()
	{
		PlayLevel("1");
		Do("move 10 1", "move 5 0.6 180", "wait 1");
		// On the ground, health drains to between 0.4 and 0.6 within 1 s and the bike has exploded
		// 1.2 s later. 2 s after that a life is gone and the level is reset, with every pickup
		// back.
		Assert.InRange(Health, 0.4f, 0.6f);
		Do("wait 1.2");
		Assert.True(Bike.explosion.gameObject.activeSelf);
		Do("wait 2");
		Assert.Equal(("0", 1f, 2), (Hud.scoreText.text, Health, Lives));
		Assert.Equal(new Vector3(0, 1, 0), Bike.body.transform.position);
		Assert.All(Pickups, Assert.True);
		Do("wait 0.5", "move 10 1");
		Assert.Equal("100", Hud.scoreText.text);
	}

	[Fact]
	public void FallingOffLosesLivesAndEveryOtherLevelFailedShowsAnInterstitial()
	{
		Do("tap Play");
		GameDataCache.Instance.UnlockLevel(7);
		Do("tap 1Bike", "tap 7", "tap Instructions", "wait 1");
		int ads = Interstitials;
		// The fall limit lies between y -10.49 and -10.51.
		Do("move 5 -10.49", "wait 0.2");
		Assert.False(Bike.explosion.gameObject.activeSelf);
		Do("move 5 -10.51", "wait 0.2");
		Assert.True(Bike.explosion.gameObject.activeSelf);
		Do("wait 2.5");
		Assert.Equal(2, Lives);
		EndLevelHandler end = Find<EndLevelHandler>("EndLevelScreen");
		// Round 1 takes the lives from 2 to 0, and that first failure adds one interstitial. The
		// restart and fall at the end of the loop start round 2 at 2 lives again, and its failure,
		// the second, adds none, so the count stays at ads + 1.
		for (int round = 1; round <= 2; round++)
		{
			Do("move 5 -11", "wait 2.7", "move 5 -11", "wait 2.5");
			Assert.Equal("LEVEL FAILED", end.titleText.text);
			Assert.True(end.FailedLayer.activeSelf && !end.CompleteLayer.activeSelf);
			Assert.Equal(ads + 1, Interstitials);
			Do("tap 1. Restart", "wait 0.6", "move 5 -11", "wait 2.7");
		}
	}

	[Fact]
	public void PauseFreezesTheGameResumeGoesOnAndLevelsLeaves()
	{
		PlayLevel("1");
		Do("tap Pause");
		string time = Hud.TimeText.text;
		Do("wait 1");
		Assert.Equal((0f, time), (Time.timeScale, Hud.TimeText.text));
		Assert.True(Find("PauseLayer").activeSelf);
		Do("tap Resume", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(time, Hud.TimeText.text);
		Assert.False(Find("PauseLayer").activeSelf);
		Do("tap Pause", "tap Levels");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Find("LevelSelectScreen").activeSelf);
		Assert.False(Find("Game").activeSelf || Find("PauseLayer").activeSelf);
	}

	[Fact]
	public void ACustomLevelLoadsFromItsFileAndPlaysAsCustomLvl()
	{
		File.WriteAllText(Path.Combine(Data, "MyTrack.xml"), "<level><start x=\"2\" y=\"1\"/><end x=\"8\" y=\"1\"/><ground x=\"-5\"/><ground x=\"20\"/>"
			+ "<pickup type=\"coin.png\"><position x=\"5\" y=\"1\"/><scale x=\"1\" y=\"1\" z=\"1\"/></pickup></level>");
		Do("tap Play", "tap 1Bike");
		Find<GameTransition>("Game").StartNextLevel("MyTrack");
		Do("wait 1");
		Assert.Equal("Custom Lvl", Hud.LevelText.text);
		Assert.Equal(new Vector3(2, 1, 0), Bike.body.transform.position);
		Do("move 5 1");
		Assert.Equal("100", Hud.scoreText.text);
		Do("move 10 1", "wait 2");
		EndLevelHandler end = Find<EndLevelHandler>("EndLevelScreen");
		Assert.Equal("LEVEL COMPLETE", end.titleText.text);
		Assert.Matches(@"^0:0\d\.\d\d$", end.timeText.text);
		Assert.Equal("100", end.scoreText.text);
		Assert.False(Find("3. Next").activeInHierarchy);
		Assert.All(end.starSprites, s => Assert.Equal("star_unobtained", s.spriteName));
		// A custom level saves nothing for level 1: its best time stays 9999, it has no stars, and
		// level 2 stays locked.
		Assert.True(GameDataCache.Instance.GetBestTimeForLevel(1) == 9999 && GameDataCache.Instance.GetStarsForLevel(1) == 0 && !GameDataCache.Instance.GetLevelUnlocked(2));
	}

	[Fact]
	public void AllFortyLevelsLoadAndBuild()
	{
		Do("tap Play", "tap 1Bike");
		GameTransition game = Find<GameTransition>("Game");
		for (int n = 1; n <= 40; n++)
		{
			// Each level is also parsed separately so the built scene can be checked against the
			// file: two terrain vertices per bezier point, one terrain child per mesh object plus
			// one, one pickup object each, the flag at the end x and the bike at the start.
			LevelParser level = new LevelParser();
			level.LoadLevelWithName("Level" + n, false);
			game.StartNextLevel(n.ToString());
			Do("wait 1");
			Assert.Equal("Level " + n, Hud.LevelText.text);
			Assert.Single(Host.All, g => g.name == "Terrain Container");
			Assert.Equal(level.levelBezierPoints.Count * 2, Find<MeshCollider>("Terrain Container").sharedMesh.vertices.Length);
			Assert.Equal(level.levelMeshObjects.Count + 1, Find("Terrain Container").transform.childCount);
			Assert.Equal(level.levelPickups.Count, Pickups.Length);
			Assert.Equal(level.endPosition.x, Find("flag1.png").transform.position.x);
			Assert.Equal(level.startPosition, Bike.body.transform.position);
			// Both wheels must be touching something once the level has run for 1 s.
			Assert.True(Hud.gameObject.activeSelf && Health == 1 && Bike.rearWheel.GetComponent<CollisionCount>().Count > 0 && Bike.frontWheel.GetComponent<CollisionCount>().Count > 0, "level " + n);
		}
	}
}
