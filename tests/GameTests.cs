/*
 * xUnit tests that play the game through Program.Run commands and direct scene loads, checking the
 * active scene, printed output and object state. Engine, scene, input and prefs state is static,
 * so tests run one at a time and each loads the scene it needs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	StringWriter output = new();
	string Printed => output.ToString();

	public GameTests() {
		Console.SetOut(output);
		// "wait 0" runs no frames. The call only ensures that Program's static constructor has
		// registered the scenes before any load.
		Program.Run("wait 0");
	}

	static void Load(string scene) {
		SceneManager.LoadScene(scene);
		// One frame performs the queued load, then wakes and starts the scene.
		Engine.Frame();
	}

	static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
	static string Scene => SceneManager.GetActiveScene().name;
	static T[] Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
	static ShipMovement Ship => ShipMovement.Instance;

	[Fact]
	public void FirstRunClickFadesToLevel1() {
		// PlayerPrefs is static, so entries left by earlier tests are cleared to get a first run.
		PlayerPrefs.DeleteAll();
		Load("Menu");
		Run("click", "wait 1");
		Assert.Equal("Level 1", Scene);
		Assert.Contains("analytics: LevelStarted level=_Level 1", Printed);
	}

	[Fact]
	public void ReachedLevelsAreListedAndChosen() {
		Load("Level 1");
		Load("Level 2");
		Load("Menu");
		Run("click");
		Assert.Equal(new[] { "Level 1", "Level 2" }, Find<LevelButton>().Select(b => b.levelName));
		Run("click Level 2", "wait 1");
		Assert.Equal("Level 2", Scene);
	}

	[Fact]
	public void IdleMenuPlaysCutsceneUntilClickEscapeOrEnd() {
		Load("Menu");
		Run("wait 31");
		Assert.Equal("Cutscene", Scene);
		// Each way out starts from a fresh cutscene; "wait 64" is 1920 frames.
		foreach (var leave in new[] { "click", "key Escape", "wait 64" }) {
			Load("Cutscene");
			Run(leave, "wait 1");
			Assert.Equal("Menu", Scene);
		}
	}

	[Fact]
	public void EscapeInMenuQuits() {
		Load("Menu");
		Run("key Escape");
		Assert.True(Engine.quit);
		Engine.quit = false;
	}

	[Fact]
	public void CrashCountsDownThenRestartsOnClickOrGoesToMenu() {
		Load("Level 2");
		// Six seconds at forwardSpeed 10 put the ship near z = 60, past the laser built at z = 55.
		Run("wait 6");
		var crashedAt = Ship.transform.position;
		var counts = "";
		// Samples the countdown every 0.5 s (15 frames) until the scene changes. Distinct folds
		// repeated digits, so each count appears once.
		for (; Scene == "Level 2"; Run("wait 0.5"))
			counts += LevelManager.Instance.countdownText.text;
		Assert.Equal("987654321", string.Concat(counts.Distinct()));
		// The crashed ship is disabled, so its Update no longer moves it.
		Assert.Equal(crashedAt, Ship.transform.position);
		Assert.Contains("DidLose_Level levelname=_Level 2", Printed);
		Assert.Equal("Menu", Scene);
		Load("Level 2");
		Run("wait 6", "click", "wait 1");
		Assert.InRange(Ship.transform.position.z, 0, 10);
	}

	[Fact]
	public void WinStopsShipAndGoesOnToNextLevelThenMenu() {
		Load("Level 1");
		// At 1/3 unit per frame, the ship's 0.25 collider meets the finish's radius 3 once z
		// passes 96.75: frame 291, about 9.7 s.
		Run("wait 10");
		Assert.False(Ship.enabled);
		Assert.False(Ship.GetComponent<Collider>().enabled);
		Assert.Contains("DidWin_Level levelname=_Level 1", Printed);
		Run("wait 1");
		Assert.Equal("Level 2", Scene);
		// Full right steer for 0.3 s (9 frames at 2/30 each) shifts the ship 0.6 sideways. That is
		// more than the 0.5 radius sum with the laser built on the axis.
		Run("steer 1 0", "wait 0.3", "steer 0 0", "wait 11");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void LevelKeysRestartAndLeaveButSkipOnlyInEditor() {
		Load("Level 1");
		Run("key F5", "wait 1", "key F2", "wait 1");
		Assert.DoesNotContain("LevelEnded", Printed);
		// Three pieces mean the line was printed twice, for the load and one reload, so only one
		// of F5 and F2 reloaded the level.
		Assert.Equal(3, Printed.Split("scene: Level 1").Length);
		Run("key Escape", "wait 1");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void GhostFollowsShipPathStartDelayBehind() {
		Load("Level 1");
		var ghost = Ghost.Instance;
		Assert.Equal(new Vector3(1000, 100, 0), ghost.transform.position);
		Run("wait 0.1");
		Assert.InRange(ghost.transform.position.z, 0, 1);
		Run("wait 8");
		// A 70-unit gap is 7 s of flight at forwardSpeed 10.
		Assert.InRange(Ship.transform.position.z - ghost.transform.position.z, 69.9, 70.1);
		Assert.True(ghost.streamEffect.isPlaying);
		Assert.True(ghost.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void LevelStyleColoursGridsAndParticles() {
		Load("Level 1");
		Run("wait 0.1");
		var style = Find<LevelStyle>()[0];
		var grids = Find<Renderer>().Select(r => r.sharedMaterial).ToArray();
		// Renderers come in creation order (Inner Grid, Outer Grid, Particles), since the finish's
		// renderer was destroyed on Start.
		Assert.Equal(new[] { style.GridColor, style.OuterGridColor, style.OuterGridColor }, new[] { grids[0].GetColor("_TintColor"), grids[1].GetColor("_TintColor"), grids[2].GetColor("_EmissionColor") });
		style.GridColor = Color.cyan;
		style.OuterGridColor = Color.magenta;
		Assert.Equal(new[] { Color.cyan, Color.magenta, Color.magenta }, new[] { style.inner.GetColor("_TintColor"), style.outer.GetColor("_TintColor"), style.particles.GetColor("_EmissionColor") });
	}

	[Fact]
	public void ObstaclesSitOffAxisAndSpinAndLaserScrollsAndPulses() {
		Load("Level 2");
		Run("wait 0.1");
		var rocks = Find<ObstacleSpawn>().Select(s => s.GetComponentsInChildren<ObstaclePositioning>().Single().transform).ToArray();
		Assert.All(rocks, r => Assert.InRange(((System.Numerics.Vector3)r.localPosition).Length(), 1.5f, 3.5f));
		var turn = rocks[0].rotation;
		var laser = Find<ObstacleLaser>()[0].effect.material;
		Run("wait 0.2");
		Assert.NotEqual(turn, rocks[0].rotation);
		Assert.True(laser.mainTextureOffset.x > 1);
		Assert.InRange(laser.color.a, 0.25f, 0.5f);
		Run("wait 0.27");
		Assert.InRange(laser.color.a, 0.75f, 1);
	}

	[Fact]
	public void DestroyOnStartRemovesTargetsAndItself() {
		Load("Level 1");
		var finish = Find<Collider>().Single(c => c.CompareTag("Finish"));
		Assert.Null(finish.GetComponent<MeshRenderer>());
		Assert.Null(finish.GetComponent<DestroyOn>());
	}

	[Fact]
	public void CrashSoundPlaysAtShipForClipLength() {
		Load("Level 2");
		Run("wait 6");
		var sound = Ship.GetComponentInChildren<AudioSource>();
		Assert.True(sound.isPlaying);
		Assert.Equal(Ship.crashSound, sound.clip);
		Assert.Equal(Ship.transform.position, sound.transform.position);
		Run("wait 1.5");
		// The sound object is gone once the clip's 1.5 s length has passed.
		Assert.Null(Ship.GetComponentInChildren<AudioSource>());
	}
}
