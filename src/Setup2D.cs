/*
 * Sets up the 2D maze scene. Start applies white lighting, sizes the global orthographic camera
 * from the larger maze side, and spawns the player and goal. SendMessage handles the HUD buttons,
 * where "Map" swaps cameras, disables player movement and marks the player and goal with circles.
 * Update toggles the pause canvas on Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.MiniJSON;
using System.Text;

public class Setup2D : MonoBehaviour {
	public GameObject player;
	public GameObject goal;
	public Camera camera;
	public Camera global;
	bool vis= true;
	int xSize;
	int ySize;
	float cameraSize;

	public GameObject circleRed;

	public GameObject circleGreen;

	Object circleRedClone;

	Object circleGreenClone;

	public float addedTime;

	void Start () {
		RenderSettings.skybox = (Material)Resources.Load ("White", typeof(Material));
		RenderSettings.ambientLight = Color.white;
		xSize = PlayerPrefs.GetInt ("xSize");
		ySize = PlayerPrefs.GetInt ("ySize");
		if (xSize >= ySize) {
			// For a 9 by 7 maze the camera size is 9 / 1.7, about 5.3.
			cameraSize = xSize / 1.7f;
		} else {
			cameraSize = ySize/1.7f;
		}
		GameObject.Find ("GlobalCamera").GetComponent<Camera> ().orthographicSize = cameraSize;

		// With Maze's wallLength at 1, the player lands in column xSize/2 of the first row and the
		// goal in the top row of that same column, next to the openings Maze hides. For ySize 7,
		// their z positions are -3 and 3.
		GameObject playerClone = Instantiate (player, new Vector3 ( 0.5f, 0.0f ,-ySize/2 ), Quaternion.identity) as GameObject;
		GameObject goalClone = Instantiate (goal, new Vector3 (0.5f, 0.0f, -ySize / 2 + ySize-1), Quaternion.identity) as GameObject;
		playerClone.name = "Player";
		goalClone.name = "Goal";
		SetText (PlayerPrefs.GetString ("Language"));
	}

	void SendMessage(string mode){
		switch (mode) {
		case "Map":
			GameObject.Find("MapButton").GetComponent<AudioSource>().Play();
				// addedTime grows on every toggle, whether the map is opening or closing.
				addedTime++;

			if (GameObject.Find ("Directional Light").GetComponent<Light> ().shadows == LightShadows.None) {
				GameObject.Find ("Directional Light").GetComponent<Light> ().shadows = LightShadows.Soft;
			} else {
				GameObject.Find ("Directional Light").GetComponent<Light> ().shadows = LightShadows.None;
			}
			vis=!vis;
			GameObject.Find ("Player").GetComponent<ClickToMove2D>().enabled=vis;
			// The cameras are flipped rather than set, so they stay opposite only if they start
			// that way.
			camera.enabled=!camera.enabled;
			global.enabled=!global.enabled;

			GameObject.Find("Tiempo").GetComponent<Text>().enabled=vis;

			GameObject.Find("TimeText").GetComponent<Text>().enabled=vis;
			GameObject.Find("Timer").GetComponent<Image>().enabled=vis;

			GameObject.Find("Atras").GetComponent<Image>().enabled=vis;
			
			if (!vis) {
				circleRedClone=Instantiate(circleRed, GameObject.Find("Player").transform.position, Quaternion.identity);
					circleGreenClone=Instantiate(circleGreen, GameObject.Find("Goal").transform.position, Quaternion.identity);
			} else {
					Destroy(circleRedClone);
					Destroy(circleGreenClone);
			}
			break;
		case "Pause":
			GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled=true;
			Time.timeScale=0;
			break;
		case "Continuar":
			GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled=false;
			Time.timeScale=1;
			break;
		case "Music":
			if (!AudioListener.pause){
				AudioListener.pause=true;
				AudioListener.volume=0;
			}else{
				AudioListener.pause=false;
				AudioListener.volume=1;
			}
			break;
		case "Salir":
			// Time.timeScale persists across scene loads, so it is reset before leaving.
			Time.timeScale=1;
			GameObject.Find("Loading").GetComponent<Canvas>().enabled=true;
			Application.LoadLevel(0);
			break;
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Time.timeScale==1){
				GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled=true;
				Time.timeScale=0;
			} else{
				GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled=false;
				Time.timeScale=1;
			}
		}
	}

	/// <summary>
	/// Languages other than Spanish and English keep the scene's texts.
	/// </summary>
	void SetText(string lang){
		switch (lang) {
			case "Spanish":
			GameObject.Find ("MapText").GetComponent<Text> ().text = "Mapa";
			GameObject.Find ("MusicText").GetComponent<Text>().text = "Musica On / Off";
			GameObject.Find ("LeaveText").GetComponent<Text>().text = "Salir";
			GameObject.Find ("TimeText").GetComponent<Text>().text = "TIEMPO";
			break;

			case "English":
			GameObject.Find ("MapText").GetComponent<Text> ().text = "Map";
			GameObject.Find ("MusicText").GetComponent<Text>().text = "Music On / Off";
			GameObject.Find ("LeaveText").GetComponent<Text>().text = "Leave";
			GameObject.Find ("TimeText").GetComponent<Text>().text = "TIME";
			break;



		}


	}

}
