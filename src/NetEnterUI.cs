/*
 * The local-play button hides this entry panel; the OK handler does nothing.
 */
using UnityEngine;
public class NetEnterUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	void ClickOK()
	{
	}
	
	void ClickLocal()
	{
		print ("ClickLocal ");
		gameObject.SetActive(false);
	}
	
}
