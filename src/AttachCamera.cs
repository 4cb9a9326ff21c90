/*
 * Keeps the camera at a fixed world-space offset from the target and aimed at it, updating on
 * every physics step.
 */
using UnityEngine;

public class AttachCamera : MonoBehaviour {
	public Vector3 offset = new Vector3 (0, 5, -5);
	Transform myTransform;
	public Transform target;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// With no target the camera stays where it is.
		if(target != null){
			
			// compute position
			myTransform.position = target.position + offset;

			// compute rotation
			myTransform.LookAt(target.position, Vector3.up);
		}
	}
}
