// The host: plays the Unity engine's part for the game's scripts on the stand-in in stubs/. It keeps the prefabs,
// builds the four scenes when a level loads, runs frames, hands the buttons' words to the scene's script,
// and prints what a player would see after each step.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Game {
	/// <summary>
	/// Frames run per step; with Frame's deltaTime of timeScale / 30, one step at time scale 1 is
	/// one second of game time, so a speed of 2 moves 2 units a step.
	/// </summary>
	const int FramesPerStep = 30;
	/// <summary>
	/// Includes non-public instance methods, so Call also finds message methods such as Start or
	/// Update that a script declares private.
	/// </summary>
	const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public int level = -1;
	GameObject wall, floor, floorSide, player2D, player3D, goal, circleRed, circleGreen;
	Material[] materials;
	/// <summary>
	/// Scripts that have had Start called; Frame adds each one the first time it sees it enabled,
	/// so Start runs once per script instance.
	/// </summary>
	HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

	public static void Main (string[] steps) {
		Game game = new Game ();
		foreach (string step in steps) {
			Console.WriteLine ("> " + step);
			Console.Write (game.Step (step));
			if (Host.quit) {
				Console.WriteLine ("the application quit");
				return;
			}
		}
	}

	// A new run of the game: nothing saved, sound on, time running, Google Play not connected.
	public Game () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1;
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Host.quit = false;
		Input.axes.Clear ();
		Resources.assets ["White"] = new Material { name = "White" };
		// The order matters: Load hands indices 0 to 3 to the menu's 2D wall, 2D floor, 3D wall
		// and 3D floor fields.
		materials = "2D wall,2D floor,3D wall,3D floor".Split (',').Select (name => new Material { name = name }).ToArray ();
		wall = Add<MeshRenderer> ("Wall").gameObject;
		floor = Add<MeshRenderer> ("Floor").gameObject;
		floorSide = Add<MeshRenderer> ("FloorSide").gameObject;
		foreach (GameObject prefab in new[] { wall, floor, floorSide }) {
			prefab.GetComponent<Renderer> ().material = new Material { name = "Default" };
		}
		player2D = Add<ClickToMove2D> ("Player2D").gameObject;
		player3D = Add<JoystickMovement> ("Player3D", "Player").gameObject;
		goal = new GameObject ("Goal");
		circleRed = new GameObject ("CircleRed");
		circleGreen = new GameObject ("CircleGreen");
		Host.scene.Clear ();	// prefabs are assets, not scene objects
	}

	static T Add<T> (string name, string tag = "Untagged") where T : Component, new() {
		GameObject gameObject = new GameObject (name);
		gameObject.tag = tag;
		return gameObject.AddComponent<T> ();
	}

	static void Hidden (params string[] canvases) {
		foreach (string name in canvases) {
			Add<Canvas> (name).enabled = false;
		}
	}

	/// <summary>
	/// Rebuilds the scene from nothing; the order of the Add calls is the order of Host.scene,
	/// which fixes the order in which scripts get Start and Update and the order in which Show
	/// lists things, as in "canvases: Window, SureAchievements".
	/// </summary>
	public void Load (int index) {
		Host.scene.Clear ();
		Host.levelToLoad = -1;
		RenderSettings.skybox = null;	// each scene has its own lighting
		level = index;
		// Index 0 is the menu, 3 the score screen and 1 the 2D maze; any other index, 2 or not,
		// builds the 3D maze.
		if (index == 0) {
			ModeSelection menu = Add<ModeSelection> ("ModeSelection");
			menu.ground = floor;
			menu.wall = wall;
			menu.material2DWall = materials [0];
			menu.material2DFloor = materials [1];
			menu.material3DWall = materials [2];
			menu.material3DFloor = materials [3];
			Add<AudioSource> ("SocialConnection");
			Hidden ("Loading", "Window", "Size", "Leaderboard", "Connect", "ConnectError", "SureConnection", "SureAchievements", "Start", "CanvasTutorial", "Tutorial2", "Options");
			Add<Slider> ("AnchuraSlider");
			Add<Slider> ("AlturaSlider");
		} else if (index == 3) {
			Add<Recuento> ("Recuento");
			Add<Text> ("PuntuacionText");
			Add<Text> ("TotalScoreText");
			Add<Text> ("ScoreText");
			Hidden ("Loading");
		} else {
			Maze maze = Add<Maze> ("MazeBuilder");
			maze.wall = wall;
			maze.floor = floor;
			maze.floorSide = floorSide;
			Add<AudioSource> ("MapButton");
			Hidden ("CanvasPause", "Loading");
			foreach (string text in new[] { "MapText", "MusicText", "LeaveText", "TimeText" }) {
				Add<Text> (text);
			}
			Add<Image> ("Atras");
			if (index == 1) {
				Setup2D setup = Add<Setup2D> ("Setup2D");
				setup.player = player2D;
				setup.goal = goal;
				setup.circleRed = circleRed;
				setup.circleGreen = circleGreen;
				setup.global = Add<Camera> ("GlobalCamera");
				setup.global.enabled = false;
				// Tagged MainCamera so that Camera.main, which ClickToMove2D uses to turn a click
				// into a ground point, finds this camera.
				setup.camera = Add<Camera> ("PlayerCamera", "MainCamera");
				setup.camera.transform.position = new Vector3 (0.5f, 10f, 0f);
				Add<Light> ("Directional Light").shadows = LightShadows.Soft;
				Add<Text> ("Tiempo");
				Add<Image> ("Timer");
			} else {
				Setup3D setup = Add<Setup3D> ("Setup3D");
				setup.player = player3D;
				setup.goal = goal;
				setup.camera = Add<Camera> ("Main Camera", "MainCamera");
				setup.camera.gameObject.AddComponent<SmoothFollow> ();
				Add<Image> ("MobileJoystick");
				Add<Image> ("MobileJoystickPad");
			}
		}
	}

	// One step: name=value saves a preference; a number loads that level; Escape, click:X,Y and stick:H,V are the
	// player's keys, mouse and joystick; any other word is a button. Returns what the player then sees.
	public string Step (string step) {
		// One split serves every form: "xSize=7" gives xSize and 7, and "click:460,180" gives
		// click, 460 and 180.
		string[] parts = step.Split ('=', ':', ',');
		int number;
		// Preferences are handled first and run no frames; a value that is not a whole number is
		// saved as a string, so "Language=" saves an empty string.
		if (step.Contains ('=')) {
			if (int.TryParse (parts [1], out number)) {
				PlayerPrefs.SetInt (parts [0], number);
			} else {
				PlayerPrefs.SetString (parts [0], parts [1]);
			}
			return "";
		}
		// A number loads at once, so the new scene's scripts get Start in the first of this step's
		// frames.
		if (int.TryParse (step, out number)) {
			Load (number);
		} else if (step == "Escape") {
			// A key or a click lasts one frame, as Frame clears it; the stick's axes stay until
			// the next stick step.
			Input.keyDown = KeyCode.Escape;
		} else if (parts [0] == "click") {
			Input.mousePosition = new Vector3 (Number (parts [1]), Number (parts [2]), 0f);
			Input.mouseDown = true;
		} else if (parts [0] == "stick") {
			Input.axes ["Horizontal"] = Number (parts [1]);
			Input.axes ["Vertical"] = Number (parts [2]);
		} else {
			// Any other word goes to each script in the scene that has a SendMessage(string)
			// method; Call skips the others.
			foreach (MonoBehaviour script in Scripts ()) {
				Call (script, "SendMessage", step);
			}
		}
		string loading = "";
		// A button asked for a level: the loading screen is recorded now, before Frame replaces
		// the scene, and reading the sounds here clears them so the new scene does not report them
		// again.
		if (Host.levelToLoad >= 0) {
			string sounds = Sounds ();
			loading = "loading level " + Host.levelToLoad + ", canvases: " + List<Canvas> (c => c.enabled, c => "") + (sounds == "" ? "" : ", sounds played: " + sounds) + "\n";
		}
		for (int frame = 0; frame < FramesPerStep && !Host.quit; frame++) {
			Frame ();
		}
		return loading + Show ();
	}

	static float Number (string text) {
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static List<MonoBehaviour> Scripts () {
		return Host.scene.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
	}

	static void Call (MonoBehaviour script, string method, params object[] arguments) {
		// Parameter types come from the arguments' runtime types: no arguments finds the
		// parameterless Start or Update, and one string finds SendMessage(string).
		MethodInfo message = script.GetType ().GetMethod (method, AnyMethod, arguments.Select (a => a.GetType ()).ToArray ());
		if (message != null) {
			message.Invoke (script, arguments);
		}
	}

	void Frame () {
		if (Host.levelToLoad >= 0) {
			Load (Host.levelToLoad);
		}
		// Time scale 1 gives 1/30 per frame; a paused game at time scale 0 gets 0, so movement
		// scaled by deltaTime stops. A pending load above runs first, so the whole frame runs on
		// the new scene.
		Time.deltaTime = Time.timeScale / FramesPerStep;
		List<MonoBehaviour> scripts = Scripts ();
		// started.Add is true only for a script not seen before, so this both filters and records.
		// Every Start runs before any Update, and every Update before any LateUpdate.
		foreach (MonoBehaviour script in scripts.Where (s => s.enabled && started.Add (s))) {
			Call (script, "Start");
		}
		foreach (string method in new[] { "Update", "LateUpdate" }) {
			foreach (MonoBehaviour script in scripts.Where (s => s.enabled)) {
				Call (script, method);
			}
		}
		Input.keyDown = KeyCode.None;
		Input.mouseDown = false;
	}

	// What a player would see now.
	public string Show () {
		StringBuilder screen = new StringBuilder ("level " + level + ", time scale " + Time.timeScale + ", sound " + (AudioListener.pause ? "paused" : "on") + ", volume " + AudioListener.volume + "\n");
		Line (screen, "canvases", List<Canvas> (c => c.enabled, c => ""));
		Line (screen, "texts", List<Text> (t => t.enabled, t => " \"" + t.text + "\""));
		Line (screen, "images", List<Image> (i => i.enabled, i => ""));
		Line (screen, "sliders", List<Slider> (s => true, s => " " + s.value));
		Line (screen, "sounds played", Sounds ());
		Line (screen, "cameras", List<Camera> (c => true, c => (c.enabled ? " on " : " off ") + c.transform.position + " size " + c.orthographicSize.ToString ("0.00", CultureInfo.InvariantCulture)));
		Line (screen, "lights", List<Light> (l => true, l => " shadows " + l.shadows));
		Line (screen, "skybox", RenderSettings.skybox == null ? "" : RenderSettings.skybox.name);
		Line (screen, "on the ground", string.Join (", ", Host.scene.Where (o => o.name == "Player" || o.name == "Goal" || o.name.StartsWith ("Circle")).Select (o => o.name + " " + o.transform.position)));
		GameObject maze = GameObject.Find ("Maze");
		if (maze != null) {
			screen.Append (Draw (maze.transform));
		}
		return screen.ToString ();
	}

	static void Line (StringBuilder screen, string label, string items) {
		if (items != "") {
			screen.AppendLine (label + ": " + items);
		}
	}

	// The click sounds played since the last look: each lasts less than a step.
	static string Sounds () {
		string played = List<AudioSource> (a => a.isPlaying, a => "");
		foreach (AudioSource source in Host.scene.SelectMany (o => o.GetComponents<AudioSource> ())) {
			source.isPlaying = false;
		}
		return played;
	}

	/// <summary>
	/// Takes only the first T on each object, in scene order, and joins each name with its
	/// described text, as in "Window, Options".
	/// </summary>
	static string List<T> (Func<T, bool> shown, Func<T, string> describe) where T : Component {
		return string.Join (", ", Host.scene.Select (o => o.GetComponent<T> ()).Where (c => c != null && shown (c)).Select (c => c.gameObject.name + describe (c)));
	}

	// The maze seen from above, top row first: walls, openings, P the player, G the goal.
	static string Draw (Transform maze) {
		int xSize = PlayerPrefs.GetInt ("xSize"), ySize = PlayerPrefs.GetInt ("ySize");
		// These are integer halves: xSize 7 and ySize 5 give left -3 and bottom -2.5.
		float left = -xSize / 2, bottom = -ySize / 2 - 0.5f;	// the south-west corner, as Maze places it
		// Even rows and columns are wall lines, with '+' at their crossings; each cell sits at an
		// odd row and an odd column.
		char[,] grid = new char[2 * ySize + 1, 2 * xSize + 1];
		for (int row = 0; row <= 2 * ySize; row++) {
			for (int column = 0; column <= 2 * xSize; column++) {
				grid [row, column] = row % 2 == 0 && column % 2 == 0 ? '+' : ' ';
			}
		}
		for (int i = 0; i < maze.childCount; i++) {
			Transform wall = maze.GetChild (i);
			// Doubling the offset from the corner puts a wall on its grid line: with left -3 and
			// bottom -2.5, a wall at (-2.5, -2.5) lands at row 0, column 1. A wall whose renderer
			// is off stays blank, as an opening.
			int x = (int)Math.Round (2 * (wall.position.x - left)), z = (int)Math.Round (2 * (wall.position.z - bottom));
			if (wall.gameObject.GetComponent<Renderer> ().enabled) {
				grid [z, x] = wall.rotation.eulerAngles.y == 90 ? '-' : '|';
			}
		}
		foreach (string name in new[] { "Goal", "Player" }) {
			GameObject thing = GameObject.Find (name);
			// Floor finds the cell and 2n+1 gives its grid centre: the player at (0.5, 0, -2) in a
			// 7 by 5 maze gives column 7, row 1.
			int x = 2 * (int)Math.Floor (thing.transform.position.x - left) + 1, z = 2 * (int)Math.Floor (thing.transform.position.z - bottom) + 1;
			if (x > 0 && x < 2 * xSize && z > 0 && z < 2 * ySize) {
				grid [z, x] = name [0];
			}
		}
		StringBuilder text = new StringBuilder ("maze, walls of " + maze.GetChild (0).gameObject.GetComponent<Renderer> ().material.name + ":\n");
		// The row index grows northward with z, so rows are printed from the last one down.
		for (int row = 2 * ySize; row >= 0; row--) {
			for (int column = 0; column <= 2 * xSize; column++) {
				text.Append (grid [row, column]);
			}
			text.AppendLine ();
		}
		return text.ToString ();
	}
}
