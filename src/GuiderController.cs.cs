/*
 * Starting the tutorial clears chat records, disables the UI manager, sets IsGuider, and gives the
 * layer-10 camera a solid-colour clear.
 */
using UnityEngine;

public class GuiderController : MonoBehaviour {
	
	public GuiderFrame guiderFrame;
	// Use this for initialization
	void Start () {
		GlobalTools.Instance.chatRecordList.Clear ();
		UIManager.Instance.Enable = false;
		Game.Instance.IsGuider = true;
		UICamera.FindCameraForLayer(10).camera.clearFlags = CameraClearFlags.SolidColor;
	}
	

}
