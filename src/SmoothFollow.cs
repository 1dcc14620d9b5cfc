/*
 * After each frame's updates, moves the camera part of the way toward a point above and behind the
 * object tagged Player.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public float height = 1.1f;
	public float distanceAway = 1.2f;
	float smooth = 3f;

	void LateUpdate () {
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player != null) {
			Vector3 target = player.transform.position + new Vector3 (0f, height, -distanceAway);
			transform.position = Vector3.Lerp (transform.position, target, Time.deltaTime * smooth);
		}
	}
}
