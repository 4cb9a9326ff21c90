/*
 * Registers with MissionPlane from Awake until destroyed, carrying mission number m_nMission.
 */
using UnityEngine;

public class UIMissionBtn : MonoBehaviour
{
    public int m_nMission;

	public void Awake()
	{
		MissionPlane.Instance.AddMissionBtn(this);
	}

	private void OnDestroy()
	{
		MissionPlane.Instance.RmMissionBtn(this);
	}
}
