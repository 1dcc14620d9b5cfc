/*
 * Moves its object over the ground by the joystick's two axes, at two units per second.
 */
using UnityEngine;

public class JoystickMovement : MonoBehaviour {
	float speed = 2f;

	void Update () {
		Vector3 move = new Vector3 (Input.GetAxis ("Horizontal"), 0f, Input.GetAxis ("Vertical"));
		transform.position = transform.position + move * (speed * Time.deltaTime);
	}
}
