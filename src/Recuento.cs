/*
 * Fills in the results screen: Start copies the last score and the total score from PlayerPrefs
 * into labels and localizes the score label. SendMessage returns to scene 0 on "Menu".
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public class Recuento : MonoBehaviour {
	

	void Start () {

		//-------------------------------------------------------RANKING-----------------------

		GameObject.Find ("PuntuacionText").GetComponent<Text> ().text = "" + PlayerPrefs.GetInt ("Puntuacion");
		GameObject.Find ("TotalScoreText").GetComponent<Text> ().text = "" + PlayerPrefs.GetInt ("PuntuacionTotal");

		SetText (PlayerPrefs.GetString ("Language"));
	}

	void Update () {
		
	}

	void SendMessage(string mode){
		switch (mode) {
		case "Menu":
			GameObject.Find ("Loading").GetComponent<Canvas> ().enabled = true;
			Application.LoadLevel (0);
			break;
		}
	}


	void SetText(string lang){
		switch (lang) {
		case "Spanish":
			GameObject.Find ("ScoreText").GetComponent<Text> ().text = "Puntuacion:";
			break;

		case "English":
			GameObject.Find ("ScoreText").GetComponent<Text> ().text = "Score:";
			break;

		// Any other or unset language falls back to English.
		default:
			GameObject.Find ("ScoreText").GetComponent<Text> ().text = "Score:";
			break;

		}


	}
}
