/*
 * Keeps a UI widget over a scene object: each LateUpdate projects m_Follow's position through the
 * scene camera to the screen and back through the UI camera of this object's layer, and lays the
 * widget there (local z 0). Nothing moves until both cameras exist.
 */
using UnityEngine;

public class UITransformFollow : MonoBehaviour
{
    public Transform m_Follow;

    Camera mUICamera;

    void LateUpdate()
    {
        if (m_Follow == null)
        {
            return;
        }
        Camera sceneCamera = CameraController.m_Can;
        if (sceneCamera == null)
        {
            return;
        }
        if (mUICamera == null)
        {
            UICamera ui = UICamera.FindCameraForLayer(gameObject.layer);
            if (ui != null)
            {
                mUICamera = ui.camera;
            }
        }
        if (mUICamera == null)
        {
            return;
        }
        Vector3 screen = sceneCamera.WorldToScreenPoint(m_Follow.position);
        transform.position = mUICamera.ScreenToWorldPoint(screen);
        Vector3 local = transform.localPosition;
        local.z = 0f;
        transform.localPosition = local;
    }
}
