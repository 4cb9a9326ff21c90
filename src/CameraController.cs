/*
 * The game camera: it follows the hero at a fixed offset, looking at it, after the hero has
 * moved each frame. m_Can is this camera for the screens that project onto it (name plates,
 * viewports); onCameraPosChange is raised whenever the camera has moved.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public delegate void CameraPosChange();

    public static Camera m_Can;
    public static CameraPosChange onCameraPosChange;

    public Vector3 m_Offset = new Vector3(0f, 10f, -8f);

    void Awake()
    {
        m_Can = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (m_Can == GetComponent<Camera>())
        {
            m_Can = null;
        }
    }

    void LateUpdate()
    {
        GameObject hero = Hero.MyHero.heroObj;
        if (hero == null)
        {
            return;
        }
        Vector3 pos = hero.transform.position + m_Offset;
        if (pos != transform.position)
        {
            transform.position = pos;
            transform.LookAt(hero.transform);
            if (onCameraPosChange != null)
            {
                onCameraPosChange();
            }
        }
    }
}
