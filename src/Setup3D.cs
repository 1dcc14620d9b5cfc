/*
 * Spawns the player and goal prefabs at opposite ends of a grid whose length is read from saved
 * preferences, labels the interface in the saved language, and handles the in-game buttons by mode
 * string. The map button switches the follow camera between a close view and a raised overview,
 * hiding the joystick and back-button images while raised. Pausing, the Escape key and leaving all
 * work through the global Time.timeScale, so they share one pause state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Setup3D : MonoBehaviour
{
	public GameObject player;
    public GameObject goal;
    public Camera camera;
   
    /// <summary>
    /// Follow script on the object tagged MainCamera; the map toggle edits its height and distance.
    /// </summary>
    private SmoothFollow scriptCamara;
    private int ySize;
    public float addedTime = 0;

    void Start()
    {
        scriptCamara = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SmoothFollow>();
        // GetInt returns 0 when the key is missing, which puts the player at z 0 and the goal at z
        // -1.
        ySize = PlayerPrefs.GetInt("ySize");

        // Integer division: ySize 10 gives player z -5 and goal z -5+9 = 4; ySize 7 gives -3 and
        // 3.
        GameObject playerGO = (GameObject) Instantiate(player, new Vector3(0.5f, 0, -ySize / 2), Quaternion.identity);
        GameObject goalGO = (GameObject)Instantiate(goal, new Vector3(0.5f, 0, -ySize / 2 + ySize - 1), Quaternion.identity);

        playerGO.name = "Player";
        goalGO.name = "Goal";

        SetText(PlayerPrefs.GetString("Language"));
    }


    private void SendMessage(string mode)
    {
        switch (mode)
        {
            case "Map":
                GameObject.Find("MapButton").GetComponent<AudioSource>().Play();
                // Counts every map press, whether it opens or closes the overview.
                addedTime++;
                // Exact float match against the close-view height set below; any other height is
                // treated as close view and switches to the overview.
                if (scriptCamara.height == 1.1f)
                {
                    scriptCamara.height = 5;
                    scriptCamara.distanceAway = 5;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<JoystickMovement>().enabled = false;
                    GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = false;
                    GameObject.Find("MobileJoystickPad").GetComponent<Image>().enabled = false;
                    GameObject.Find("Atras").GetComponent<Image>().enabled = false;
                }
                else
                {
                    scriptCamara.height = 1.1f;
                    scriptCamara.distanceAway = 1.2f;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<JoystickMovement>().enabled = true;
                    GameObject.Find("MobileJoystick").GetComponent<Image>().enabled = true;
                    GameObject.Find("MobileJoystickPad").GetComponent<Image>().enabled = true;
                    GameObject.Find("Atras").GetComponent<Image>().enabled = true;
                }
                break;
            case "Pause":
                GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled = true;
                Time.timeScale = 0;
                break;
            case "Continuar":
                GameObject.Find("CanvasPause").GetComponent<Canvas>().enabled = false;
                Time.timeScale = 1;
                break;
            case "Music":
                // Pause and volume are flipped together, so sound stays off until the next press.
                if (!AudioListener.pause)
                {
                    AudioListener.pause = true;
                    AudioListener.volume = 0;
                }
                else
                {
                    AudioListener.pause = false;
                    AudioListener.volume = 1;
                }
                break;
            case "Salir":
                // timeScale is global and survives scene loads, so it is restored before leaving a
                // paused game.
                Time.timeScale = 1;
                GameObject.Find("Loading").GetComponent<Canvas>().enabled = true;
                Application.LoadLevel(0);
                break;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape)) {
			// Any timeScale other than 1 counts as paused, so Escape resumes.
			if(Time.timeScale == 1) {
				GameObject.Find ("CanvasPause").GetComponent<Canvas> ().enabled = true;
				Time.timeScale = 0;
			} else {
				GameObject.Find ("CanvasPause").GetComponent<Canvas> ().enabled = false;
				Time.timeScale = 1;
			}
		}
    }

	private void SetText(string lang) {
		// An unknown or empty language matches no case and leaves the labels as they are.
		switch (lang) {
		case "Spanish":
			GameObject.Find ("MapText").GetComponent<Text> ().text = "Mapa";
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Musica On / Off";
			GameObject.Find ("LeaveText").GetComponent<Text> ().text = "Salir";
			GameObject.Find ("TimeText").GetComponent<Text> ().text = "TIEMPO";
			break;
		case "English":
			GameObject.Find ("MapText").GetComponent<Text> ().text = "Map";
			GameObject.Find ("MusicText").GetComponent<Text> ().text = "Music On / Off";
			GameObject.Find ("LeaveText").GetComponent<Text> ().text = "Leave";
			GameObject.Find ("TimeText").GetComponent<Text> ().text = "TIME";
			break;
		}
	}
}
