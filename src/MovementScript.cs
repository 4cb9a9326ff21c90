/*
 * Moves the character from the Horizontal and Vertical input axes, scaled by speed, on every
 * physics step.
 */
using UnityEngine;

public class MovementScript : MonoBehaviour {
	CharacterController cc;
	public float speed = 10;

	// Use this for initialization
	void Awake () {
		cc = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		Vector3 forward = Vector3.zero;

		forward.x = Input.GetAxis ("Horizontal") * speed;
		forward.z = Input.GetAxis("Vertical") * speed;

		// SimpleMove treats this as units per second and applies gravity itself.
		cc.SimpleMove( forward );
	}
}
