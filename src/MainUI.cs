/*
 * Scene-switch and quit handlers for the main screen: each help handler forces a garbage
 * collection, then asks the bundle controller to load the scene named in its inspector field, and
 * skips only when that field is null.
 */
using UnityEngine;
public class MainUI : MonoBehaviour {
	public Health healthController;
	
	public string sNextScene1 = null;
	public string sNextScene2 = null;
	
	private float fhealth = 0;
	private int nnums = 0;
	private string preEnemyInfo = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void SetLocalPlayer(GameObject pl)
	{
		healthController = pl.GetComponent<Health>();
	}
	
	void ClickSys()
	{
		Application.Quit();
	}
	
	void ClickHelp()
	{
		if (sNextScene1 != null)
		{
			System.GC.Collect();
			BundlesController.m_Instance.LoadLevel(sNextScene1);
		}
	}
	
	void ClickHelp2()
	{
		if (sNextScene2 != null)
		{
			System.GC.Collect();
			BundlesController.m_Instance.LoadLevel(sNextScene2);
		}
	}	
	
	void ShowHeroSkill()
	{
	}
	
	public void SetEnemyInfo(string inf)
	{

		if (inf != preEnemyInfo)
		{
			preEnemyInfo = inf;
		}
	}
}
