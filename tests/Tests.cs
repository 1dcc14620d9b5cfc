using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The stand-in keeps Unity's static state (scene, PlayerPrefs, Time, AudioListener): one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	Game game = new Game ();
	StringWriter log = new StringWriter ();

	public GameTests () {
		// Debug.Log writes to the console, so Google Play messages and the maze's "Finished" lines
		// end up in this log.
		Console.SetOut (log);
	}

	string Play (params string[] steps) {
		string screen = "";
		foreach (string step in steps) {
			screen = game.Step (step);
		}
		return screen;
	}

	string[] Logged () {
		return log.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	static void AssertNear (Vector3 expected, Vector3 actual) {
		Assert.True ((expected - actual).magnitude < 0.05f, expected + " expected, " + actual + " seen");
	}

	// The drawn maze: every cell reachable through exactly cells-1 broken walls, the entrance and the exit open,
	// the player in the entrance cell and the goal in the exit cell.
	static void AssertMaze (string screen, int xSize, int ySize) {
		// Takes the grid lines after the "maze" header and reverses them, so that index 0 is the
		// south row, as in Draw's grid.
		string[] rows = screen.Split ('\n').SkipWhile (line => !line.StartsWith ("maze")).Skip (1).Take (2 * ySize + 1).Reverse ().ToArray ();
		// For xSize 7 both the entrance and the exit are column 7; for xSize 4 they are columns 5
		// and 3.
		int entrance = 2 * (xSize / 2) + 1, exit = 2 * (xSize - 1 - xSize / 2) + 1, top = 2 * ySize;
		// A full grid has (xSize+1)*ySize north-south and xSize*(ySize+1) east-west walls, less
		// one removed per joined cell pair: 7 by 5 gives 40 + 42 - 34 = 48 walls left.
		Assert.Equal ((xSize + 1) * ySize + xSize * (ySize + 1) - (xSize * ySize - 1), GameObject.Find ("Maze").transform.childCount);
		Assert.Equal (" P", "" + rows [0] [entrance] + rows [1] [entrance]);
		Assert.Equal ("G ", "" + rows [top - 1] [exit] + rows [top] [exit]);
		// Breadth-first walk from the south-west cell: each move jumps two grid places and needs a
		// blank between them. With exactly cells-1 openings, reaching every cell means there are
		// no loops.
		HashSet<(int, int)> reached = new HashSet<(int, int)> { (1, 1) };
		Queue<(int, int)> next = new Queue<(int, int)> (reached);
		while (next.Count > 0) {
			(int row, int column) = next.Dequeue ();
			foreach ((int r, int c) in new[] { (0, 1), (0, -1), (1, 0), (-1, 0) }) {
				if (row + 2 * r > 0 && row + 2 * r < top && column + 2 * c > 0 && column + 2 * c < 2 * xSize && rows [row + r] [column + c] == ' ' && reached.Add ((row + 2 * r, column + 2 * c))) {
					next.Enqueue ((row + 2 * r, column + 2 * c));
				}
			}
		}
		Assert.Equal (xSize * ySize, reached.Count);
	}

	[Fact]
	public void MazeIsBuiltToTheSavedSize () {
		AssertMaze (Play ("xSize=7", "ySize=5", "1"), 7, 5);
		// The maze logs "Finished" once per build, and nothing else is logged.
		Assert.Equal (new[] { "Finished" }, Logged ());
		// The expected scales are a tenth of each size plus a half: 7 gives 0.75 and 5 gives 0.55.
		Assert.Equal (0.75f, Find<Transform> ("Floor").localScale.x, 3);
		Assert.Equal (0.55f, Find<Transform> ("Floor").localScale.z, 3);
		Assert.Equal (-90f, Find<Transform> ("FloorSide(Clone)").rotation.eulerAngles.x);
		Assert.Equal (2f, Find<Renderer> ("FloorSide(Clone)").material.mainTextureScale.x);
		Assert.Equal (20f, Find<Transform> ("GlobalCamera").position.y);
	}

	[Fact]
	public void EveryMazeOpensItsEntranceAndExit () {
		Play ("xSize=3", "ySize=3");
		for (int i = 0; i < 300; i++) {
			AssertMaze (Play ("1"), 3, 3);
		}
		// In one row the walk must back up to its first cell, or the maze is never finished.
		Play ("xSize=4", "ySize=1");
		// Runs the builds on a task with a 10 second limit, so a build that never ends fails the
		// test instead of hanging it.
		Assert.True (Task.Run (() => Play ("1", "1", "1", "1", "1", "1", "1", "1", "1", "1")).Wait (10000), "a one-row maze was never finished");
		// 300 builds of 3 by 3 plus 10 of 4 by 1.
		Assert.Equal (310, Logged ().Count (line => line == "Finished"));
	}

	[Theory]
	[InlineData ("2D", 1)]
	[InlineData ("3D", 2)]
	public void PlayLoadsTheModesMazeInItsMaterials (string mode, int level) {
		string screen = Play ("xSize=5", "ySize=5", "0", mode);
		// The loading line shows the Loading canvas and the menu's click sound as they stood
		// before the new level replaced them.
		Assert.StartsWith ("loading level " + level + ", canvases: Loading, sounds played: SocialConnection\nlevel " + level, screen);
		Assert.Equal (mode, PlayerPrefs.GetString ("Modo"));
		Assert.Contains ("maze, walls of " + mode + " wall", screen);
		Assert.Equal (mode + " floor", Find<Renderer> ("Floor").material.name);
	}

	[Theory]
	[InlineData ("Ranking2D", "YOUR_LEADERBOARD_2D_ID")]
	[InlineData ("Ranking3D", "YOUR_LEADERBOARD_3D_ID")]
	[InlineData ("RankingTotal", "YOUR_LEADERBOARD_TOTAL_ID")]
	public void RankingConnectsOnceAndShowsItsLeaderboard (string button, string id) {
		// The second press must not connect again: one connected line, then two shown lines.
		string screen = Play ("0", button, button);
		Assert.Contains ("sounds played: SocialConnection", screen);
		string shown = "Google Play: leaderboard " + id + " shown";
		Assert.Equal (new[] { "Google Play: connected", shown, shown }, Logged ());
	}

	[Fact]
	public void AchievementsAskToConnectUntilConnected () {
		string screen = Play ("0", "Logros");
		// Without a connection, Logros opens the confirm dialog and shows nothing.
		Assert.Contains ("canvases: Window, SureAchievements\n", screen);
		Assert.Contains ("sounds played: SocialConnection", screen);
		Assert.Empty (Logged ());
		screen = Play ("Escape", "Ranking2D", "Logros");
		Assert.DoesNotContain ("canvases", screen);
		Assert.Equal ("Google Play: achievements shown", Logged ().Last ());
	}

	[Fact]
	public void SalirQuits () {
		Assert.Contains ("sounds played: SocialConnection", Play ("0", "Salir"));
		Assert.True (Host.quit);
	}

	[Theory]
	[InlineData (0, "Mute")]
	[InlineData (1, "Music")]
	[InlineData (2, "Music")]
	public void SoundSwitchesOffAndOn (int level, string button) {
		Assert.StartsWith ("level " + level + ", time scale 1, sound paused, volume 0", Play ("xSize=5", "ySize=5", "" + level, button));
		Assert.StartsWith ("level " + level + ", time scale 1, sound on, volume 1", Play (button));
	}

	[Theory]
	[InlineData ("Size")]
	[InlineData ("Leaderboard")]
	[InlineData ("Connect")]
	[InlineData ("ConnectError")]
	[InlineData ("SureConnection")]
	[InlineData ("SureAchievements")]
	[InlineData ("Start")]
	public void EscapeClosesTheOpenDialog (string dialog) {
		Play ("xSize=9", "ySize=6", "0");
		// Opens the dialog directly, in place of a script doing it.
		Find<Canvas> ("Window").enabled = true;
		Find<Canvas> (dialog).enabled = true;
		string screen = Play ("Escape");
		// Only closing the Size dialog is expected to set the sliders, to 3 and 6 for the saved 9
		// by 6; no canvases line means every dialog closed.
		Assert.StartsWith ("level 0, time scale 1, sound on, volume 1\nsliders: AnchuraSlider " + (dialog == "Size" ? "3, AlturaSlider 6" : "0, AlturaSlider 0") + "\n", screen);
	}

	[Theory]
	[InlineData ("CanvasTutorial")]
	[InlineData ("Tutorial2")]
	public void EscapeIsIgnoredWhileATutorialShows (string tutorial) {
		Play ("0");
		Find<Canvas> (tutorial).enabled = true;
		Assert.StartsWith ("level 0, time scale 1, sound on, volume 1\ncanvases: " + tutorial + "\n", Play ("Escape"));
	}

	[Fact]
	public void EscapeOpensAndClosesTheOptions () {
		Assert.StartsWith ("level 0, time scale 0, sound on, volume 1\ncanvases: Window, Options\n", Play ("0", "Escape"));
		Assert.StartsWith ("level 0, time scale 1, sound on, volume 1\nsliders", Play ("Escape"));
	}

	[Theory]
	[InlineData (7, 5, "4.12")]
	[InlineData (3, 9, "5.29")]
	public void Level2DStartsLitWithTheMapCameraSizedToTheMaze (int xSize, int ySize, string cameraSize) {
		string screen = Play ("xSize=" + xSize, "ySize=" + ySize, "1");
		Assert.Contains ("GlobalCamera off (0.5, 20.0, ", screen);
		Assert.Contains (") size " + cameraSize + ", PlayerCamera on", screen);
		Assert.Contains ("skybox: White", screen);
		Assert.Equal (Color.white, RenderSettings.ambientLight);
		AssertMaze (screen, xSize, ySize);
	}

	[Theory]
	[InlineData (1, "Spanish", "Mapa|Musica On / Off|Salir|TIEMPO")]
	[InlineData (1, "English", "Map|Music On / Off|Leave|TIME")]
	[InlineData (1, "", "|||")]
	[InlineData (2, "Spanish", "Mapa|Musica On / Off|Salir|TIEMPO")]
	[InlineData (2, "English", "Map|Music On / Off|Leave|TIME")]
	[InlineData (2, "", "|||")]
	public void MazeLevelsTalkTheSavedLanguage (int level, string language, string texts) {
		Play ("xSize=5", "ySize=5", "Language=" + language, "" + level);
		Assert.Equal (texts, string.Join ("|", new[] { "MapText", "MusicText", "LeaveText", "TimeText" }.Select (name => Find<UnityEngine.UI.Text> (name).text)));
	}

	[Fact]
	public void Map2DShowsTheWholeMazeAndHidesItAgain () {
		string playing = Play ("xSize=7", "ySize=5", "1");
		string map = Play ("Map");
		Assert.Contains ("sounds played: MapButton\ncameras: GlobalCamera on", map);
		Assert.Contains ("PlayerCamera off", map);
		Assert.Contains ("shadows None", map);
		Assert.Contains ("texts: MapText \"\", MusicText \"\", LeaveText \"\"\n", map);
		Assert.DoesNotContain ("images", map);
		// The entrance and exit cells of a 7 by 5 maze have centres at z -2 and 2.
		Assert.Contains ("CircleRed(Clone) (0.5, 0.0, -2.0), CircleGreen(Clone) (0.5, 0.0, 2.0)", map);
		Assert.False (Find<ClickToMove2D> ("Player").enabled);
		// Closing the map restores the earlier screen apart from the map button's click.
		Assert.Equal (playing, Play ("Map").Replace ("sounds played: MapButton\n", ""));
		Assert.True (Find<ClickToMove2D> ("Player").enabled);
		Assert.Equal (2, Find<Setup2D> ("Setup2D").addedTime);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	public void PauseContinueEscapeAndLeave (int level) {
		Play ("xSize=5", "ySize=5", "" + level);
		Assert.StartsWith ("level " + level + ", time scale 0, sound on, volume 1\ncanvases: CanvasPause\n", Play ("Pause"));
		Assert.DoesNotContain ("canvases", Play ("Continuar"));
		Assert.StartsWith ("level " + level + ", time scale 0, sound on, volume 1\ncanvases: CanvasPause\n", Play ("Escape"));
		Assert.StartsWith ("level " + level + ", time scale 1", Play ("Escape"));
		Assert.StartsWith ("loading level 0, canvases: Loading\nlevel 0, time scale 1", Play ("Salir"));
	}

	[Fact]
	public void Level3DStartsWithTheCameraBehindThePlayer () {
		string screen = Play ("xSize=7", "ySize=5", "2");
		AssertMaze (screen, 7, 5);
		// The target is the player's (0.5, 0, -2) plus SmoothFollow's (0, 1.1, -1.2), which is z
		// -3.2; easing by 0.1 per frame leaves the camera short of that after 30 frames, so it
		// prints -3.1.
		Assert.Contains ("cameras: Main Camera on (0.5, 1.1, -3.1)", screen);
	}

	[Fact]
	public void Map3DLiftsTheCameraAndStopsTheJoystick () {
		Play ("xSize=7", "ySize=5", "2");
		SmoothFollow follow = Find<SmoothFollow> ("Main Camera");
		string map = Play ("Map", "stick:1,0");
		Assert.Equal ((5f, 5f), (follow.height, follow.distanceAway));
		// Player (0.5, 0, -2) plus the map's height 5 and distance 5.
		AssertNear (new Vector3 (0.5f, 5f, -7f), follow.transform.position);
		Assert.False (Find<JoystickMovement> ("Player").enabled);
		Assert.Contains ("Player (0.5, 0.0, -2.0)", map);
		Assert.DoesNotContain ("images", map);
		Assert.Contains ("images: Atras, MobileJoystick, MobileJoystickPad", Play ("Map"));
		Assert.Equal ((1.1f, 1.2f), (follow.height, follow.distanceAway));
		Assert.True (Find<JoystickMovement> ("Player").enabled);
	}

	[Theory]
	[InlineData ("Spanish", "Puntuacion:")]
	[InlineData ("English", "Score:")]
	[InlineData ("", "Score:")]
	public void ScoreScreenShowsTheScoresAndGoesBackToTheMenu (string language, string label) {
		string screen = Play ("Puntuacion=120", "PuntuacionTotal=900", "Language=" + language, "3");
		Assert.Contains ("texts: PuntuacionText \"120\", TotalScoreText \"900\", ScoreText \"" + label + "\"\n", screen);
		Assert.StartsWith ("loading level 0, canvases: Loading\nlevel 0", Play ("Menu"));
	}

	[Fact]
	public void PlayersGoWhereTheyAreSentAndThe3DCameraFollows () {
		// The click sends the 2D player one unit east; at two units a second it arrives within the
		// step's 30 frames.
		Play ("xSize=7", "ySize=5", "1", "click:460,180");
		AssertNear (new Vector3 (1.5f, 0f, -2f), GameObject.Find ("Player").transform.position);
		// One step with the stick held east moves 30 × 2 × 1/30 = 2 units, to x 2.5; the still
		// step lets the eased camera settle within 0.05 of the player plus (0, 1.1, -1.2).
		Play ("2", "stick:1,0", "stick:0,0");
		AssertNear (new Vector3 (2.5f, 0f, -2f), GameObject.Find ("Player").transform.position);
		AssertNear (new Vector3 (2.5f, 1.1f, -3.2f), Find<Transform> ("Main Camera").position);
	}
}
