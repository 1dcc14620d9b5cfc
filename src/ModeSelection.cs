/*
 * Drives the main menu. SendMessage takes a mode string and either starts a 2D or 3D game, opens
 * Google Play leaderboards or achievements, quits, or toggles sound. A game starts by setting the
 * floor and wall materials, saving the mode and loading scene 1 or 2. Update handles Escape: it
 * closes the first open dialog, or otherwise opens Options and freezes time; when time is already
 * frozen, Escape closes Options again. Dialogs are Canvas components found by name, each shown or
 * hidden together with a shared "Window" canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.MiniJSON;
using System.Xml.Serialization;
using Assets.SimpleAndroidNotifications;

public class ModeSelection : MonoBehaviour {

	public GameObject ground, wall;

	GPLeaderBoard loadedLeaderBoard;

	GPBoardTimeSpan displayTime;
	GPCollectionType displayCollection;

	public Material material2DWall;

	public Material material2DFloor;

	public Material material3DWall;

	public Material material3DFloor;

	public Sprite mute;

	public Sprite sound;

	Slider anchuraSlider;

	Slider alturaSlider;



	/// <summary>
	/// This private method has the same name and signature as Component.SendMessage.
	/// </summary>
	void SendMessage(string mode){
		switch (mode){
		case "2D":
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			// The 2D and 3D branches differ only in the materials, the saved "Modo" value and the
			// scene index loaded.
			ground.GetComponent<Renderer>().material = material2DFloor;
			wall.GetComponent<Renderer>().material = material2DWall;
			PlayerPrefs.SetString("Modo","2D");
			GameObject.Find("Loading").GetComponent<Canvas>().enabled=true;
			Application.LoadLevel(1);
			break;

		case "3D":
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			ground.GetComponent<Renderer>().material = material3DFloor;
			wall.GetComponent<Renderer>().material = material3DWall;
			PlayerPrefs.SetString("Modo","3D");
			GameObject.Find("Loading").GetComponent<Canvas>().enabled=true;
			Application.LoadLevel(2);
			break;

		case "Ranking2D":
			// The leaderboard request follows the connect call without checking the connection
			// state again.
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {

				// ...and attempt to connect
				SA_Singleton<GooglePlayConnection>.instance.connect();

				
			}
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById("YOUR_LEADERBOARD_2D_ID");

			break;
		case "Ranking3D":
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
				
				// ...and attempt to connect
				SA_Singleton<GooglePlayConnection>.instance.connect();
				
				
			}
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById("YOUR_LEADERBOARD_3D_ID");

			break;

		case "RankingTotal":
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
				
				// ...and attempt to connect
				SA_Singleton<GooglePlayConnection>.instance.connect();
				
				
			}
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById("YOUR_LEADERBOARD_TOTAL_ID");

			break;
			case "Logros":
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			// Without a connection, the SureAchievements prompt is shown over the Window backdrop
			// instead of the achievements screen.
			if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				
				SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
			} else {
				GameObject.Find("Window").GetComponent<Canvas>().enabled=true;
				GameObject.Find("SureAchievements").GetComponent<Canvas>().enabled=true;
			}
			break;

		case "Salir":
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
		
			Application.Quit();
			break;

		case "Mute":
			GameObject.Find("SocialConnection").GetComponent<AudioSource>().Play();
			Debug.Log("Click");
			// AudioListener.pause alone decides the direction, and volume is switched along with
			// it.
			if (!AudioListener.pause){
				AudioListener.pause=true;
				AudioListener.volume=0;
			}else{
				AudioListener.pause=false;
				AudioListener.volume=1;
			}
			break;
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Dialogs are closed only while timeScale is 1. The canvases are checked in a fixed
			// order, and only the first enabled one is closed.
			if (Time.timeScale==1){
				if (GameObject.Find ("Size").GetComponent<Canvas> ().enabled) {
					anchuraSlider=GameObject.Find("AnchuraSlider").GetComponent<Slider>();
					alturaSlider=GameObject.Find("AlturaSlider").GetComponent<Slider>();
					
					// Closing the size dialog reloads the saved values, which discards slider
					// changes. The width slider holds (xSize - 3) / 2, so xSize 9 shows as 3.
					alturaSlider.value = PlayerPrefs.GetInt("ySize");
					anchuraSlider.value = (PlayerPrefs.GetInt("xSize")-3)/2;

					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("Size").GetComponent<Canvas>().enabled=false;
				} else if (GameObject.Find ("Leaderboard").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("Leaderboard").GetComponent<Canvas>().enabled=false;
				} else if (GameObject.Find ("Connect").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("Connect").GetComponent<Canvas>().enabled=false;
				}else if (GameObject.Find ("ConnectError").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("ConnectError").GetComponent<Canvas>().enabled=false;
				}else if (GameObject.Find ("SureConnection").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("SureConnection").GetComponent<Canvas>().enabled=false;
				}else if (GameObject.Find ("SureAchievements").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("SureAchievements").GetComponent<Canvas>().enabled=false;
				}else if (GameObject.Find ("Start").GetComponent<Canvas> ().enabled) {
					GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
					GameObject.Find("Start").GetComponent<Canvas>().enabled=false;
				}else if (GameObject.Find ("CanvasTutorial").GetComponent<Canvas> ().enabled || GameObject.Find ("Tutorial2").GetComponent<Canvas> ().enabled) {
					
				}else{
					GameObject.Find("Window").GetComponent<Canvas>().enabled=true;
					GameObject.Find("Options").GetComponent<Canvas>().enabled=true;
					// Because time is now frozen, the next Escape takes the else branch and
					// resumes.
					Time.timeScale=0;
				}
					
			} else{
				GameObject.Find("Window").GetComponent<Canvas>().enabled=false;
				GameObject.Find("Options").GetComponent<Canvas>().enabled=false;
				Time.timeScale=1;
			}
		}
	}
}
