/*
 * After each frame's updates, projects two marker transforms through a source camera and fits this
 * camera's viewport rect to the screen rectangle between them. The orthographic size scales with
 * that rect's height.
 */
using UnityEngine;

/// <summary>
/// Camera viewport control script -- used to create B/I/H style viewport controlling.
/// 将两个指针连线与 相机的视野相匹配
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour {
	
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

    void Start() {
        mCam = camera;
		if ( sourceCamera == null ) {
            // Falls back to CameraController.m_Can when no source camera is assigned.
            sourceCamera = CameraController.m_Can;
        }
	}
	
	void LateUpdate () {
		if ( topLeft != null && bottomRight != null ) {
			
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y grows upward, so the rect starts at the bottom-right marker; markers at y
			// 600 and 200 on an 800-high screen give height 0.5 and, with fullSize 1, an
			// orthographic size of 0.5.
			Rect property = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height );
			float orthographicSize = fullSize * property.height;
			
			if ( property != mCam.rect ) {
				mCam.rect = property;
			}
			if ( mCam.orthographicSize != orthographicSize ) {
				mCam.orthographicSize = orthographicSize;
			}
			
		}
	}
}
