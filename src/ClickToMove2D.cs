/*
 * Moves its object toward the ground point under the last mouse click at two units per second of
 * game time, so a time scale of 0 stops it.
 */
using UnityEngine;

public class ClickToMove2D : MonoBehaviour {
	float speed = 2f;
	Vector3 destination;

	void Start () {
		destination = transform.position;
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Vector3 mouse = Input.mousePosition;
			mouse.z = Camera.main.transform.position.y - transform.position.y;
			destination = Camera.main.ScreenToWorldPoint (mouse);
		}
		transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);
	}
}
