/*
 * Each collision with an object named "Target" sends the seconds since Start to the web view demo,
 * flagging only the first hit.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	public UniWebDemo webViewDemo;
	
	float startTime;
	
	bool firstHit = true;
	
	void Start () {
		startTime = Time.time;
	}
	
	void OnCollisionEnter(Collision col) {
		if( col.gameObject.name == "Target"){	
			webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
			firstHit = false;
		}
	}
}
