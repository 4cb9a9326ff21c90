/*
 * Shows a tap marker. The instance registers itself as Me in Awake and hides in Start. ShowPoint
 * activates it, moves it to a world position, zeroes its local z and restarts its animation from
 * the beginning.
 */
using UnityEngine;

public class MousePointControllerManager : MonoBehaviour {
	public Animation anis;
	Vector3 mPos; 
	
	public static MousePointControllerManager Me=null;// static
	
	void Awake(){
		Me=this;
	}
	
	// Use this for initialization
	void Start () {	
		
		gameObject.SetActive(false);
	}
	
	public void ShowPoint(Vector3 pos){
		if(!gameObject.activeSelf)gameObject.SetActive(true);
		gameObject.transform.position =pos;
		pos = gameObject.transform.localPosition;
		pos.z = 0f;
		gameObject.transform.localPosition = pos;
		
		anis.Rewind();
		anis.Play();
	}
}
