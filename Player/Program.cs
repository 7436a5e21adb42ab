/*
 * Builds the game's scenes in code on the stub engine and drives them from text commands. The
 * static constructor makes a persistent scene switcher prefab and registers four scene builders
 * whose list order sets the build indices. Each builder creates fresh objects and wires the game
 * components' fields. Main loads scene 0 and passes each input line to Run, which sets input and
 * then advances frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class Program {
	static SceneSwitchingBehaviour switcher;
	/// <summary>
	/// Static field initializers run before the constructor body, so both rock prefabs exist first,
	/// and every spawn in both levels shares them.
	/// </summary>
	static GameObject[] rocks = { Rock(0.5f), Rock(0.3f) };

	static Program() {
		switcher = Make<SceneSwitchingBehaviour>("Scene Switcher");
		switcher.fadeImage = switcher.gameObject.AddComponent<Image>();
		// This removes the switcher from the live objects. It is never woken or found by searches
		// and serves only as a prefab for the components given it below.
		Engine.Prefab(switcher);
		// Build indices follow this order: Menu 0, Cutscene 1, Level 1 2, Level 2 3. Main relies
		// on Menu being first.
		SceneManager.scenes.AddRange([("Menu", Menu), ("Cutscene", () => Make<CutsceneController>("Cutscene").switcherPrefab = switcher),
			("Level 1", () => Level(false)), ("Level 2", () => Level(true))]);
	}

	public static void Main() {
		// LoadScene only queues the index; the Frame that follows builds and starts the scene.
		SceneManager.LoadScene(0);
		Engine.Frame();
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
			Run(line);
		if (Engine.quit)
			Console.WriteLine("quit");
	}

	public static void Run(string line) {
		// A count of 2 keeps the rest of the line whole, so "click Level 2" gives arg "Level 2".
		var words = line.Split(' ', 2);
		var arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "click":
				Input.keysDown.Add(KeyCode.Mouse0);
				Object.FindObjectsOfType<LevelButton>().FirstOrDefault(b => b.levelName == arg)?.OnClick();
				break;
			case "key":
				Input.keysDown.Add(Enum.Parse<KeyCode>(arg));
				break;
			case "steer":
				// This needs two numbers. The axes stay set until the next steer, since the engine
				// clears only keysDown each frame.
				var axes = arg.Split(' ').Select(float.Parse).ToArray();
				Input.axes["Horizontal"] = axes[0];
				Input.axes["Vertical"] = axes[1];
				break;
			case "show":
				foreach (var text in Object.FindObjectsOfType<Text>())
					if (text.enabled && text.color.a > 0)
						Console.WriteLine("text: " + text.text);
				foreach (var ship in Object.FindObjectsOfType<ShipMovement>())
					Console.WriteLine($"ship: {ship.transform.position} ghost: {Ghost.Instance.transform.position}");
				break;
		}
		// Every command advances at least one frame. "wait s" runs s*30 frames with fractions
		// rounded up: "wait 0.27" gives 8.1, so 9 frames.
		for (float frames = words[0] == "wait" ? float.Parse(arg) * 30 : 1; frames > 0; frames--)
			Engine.Frame();
	}

	static T Make<T>(string name, Component parent = null, float z = 0) where T : Component, new() {
		var go = new GameObject(name);
		go.transform.SetParent(parent?.transform);
		go.transform.position = new Vector3(0, 0, z);
		return go.AddComponent<T>();
	}

	static Text Label(string text, bool enabled = true) {
		var label = Make<Text>(text);
		label.text = text;
		label.enabled = enabled;
		return label;
	}

	static GameObject Rock(float radius) {
		var rock = Make<ObstaclePositioning>("Rock");
		rock.gameObject.AddComponent<Collider>().radius = radius;
		return Engine.Prefab(rock.gameObject);
	}

	static void Menu() {
		var menu = Make<MainMenuHandler>("Main Menu");
		menu.switcherPrefab = switcher;
		menu.startButton = Label("Click to start");
		menu.graphics = new GameObject("Graphics").transform;
		menu.levelSelection = Make<LevelSelection>("Level Selection");
		menu.levelSelection.gameObject.AddComponent<CanvasGroup>();
		var button = Make<LevelButton>("Level Button");
		Make<Text>("Label", button);
		menu.levelSelection.buttonPrefab = Engine.Prefab(button);
	}

	static void Level(bool laser) {
		var ship = Make<ShipMovement>("Ship");
		ship.gameObject.AddComponent<Collider>().radius = 0.25f;
		ship.streamEffect = Make<ParticleSystem>("Stream", ship);
		ship.streamEffect.Play();
		ship.crashSound = new AudioClip { name = "Crash", length = 1.5f };
		Make<Camera>("Camera", ship);

		var ghost = Make<Ghost>("Ghost");
		ghost.streamEffect = Make<ParticleSystem>("Stream", ghost);
		ghost.gameObject.AddComponent<AudioSource>().loop = true;

		var manager = Make<LevelManager>("Level Manager");
		// The active scene's name is set before its builder runs, so this label reads Level 1 or
		// Level 2.
		manager.levelText = Label(SceneManager.GetActiveScene().name);
		manager.continueText = Label("Click to continue", false);
		manager.countdownText = Label("", false);
		manager.sceneSwithcerPrefab = switcher;

		var style = Make<LevelStyle>("Level Style");
		Make<MeshRenderer>("Inner Grid").sharedMaterial = style.inner = new Material();
		Make<MeshRenderer>("Outer Grid").sharedMaterial = style.outer = new Material();
		Make<ParticleSystemRenderer>("Particles").sharedMaterial = style.particles = new Material();

		// Eight spawns, at z = 20, 30 ... 90.
		for (int z = 20; z < 100; z += 10)
			Make<ObstacleSpawn>("Obstacle Spawn", null, z).prefabs = rocks;

		// This is the Finish-tagged collider of radius 3 at z = 100 that the ship wins on
		// touching.
		var finish = Make<DestroyOn>("Finish", null, 100);
		finish.gameObject.tag = "Finish";
		finish.on = DestroyOn.On.Start;
		finish.targets = new Component[] { finish.gameObject.AddComponent<MeshRenderer>() };
		finish.gameObject.AddComponent<Collider>().radius = 3;

		if (laser) {
			var beam = Make<ObstacleLaser>("Laser", null, 55);
			beam.gameObject.AddComponent<Collider>().radius = 0.25f;
			beam.effect = beam.gameObject.AddComponent<LineRenderer>();
			beam.effect.sharedMaterial = new Material { color = Color.white };
		}
	}
}
