/*
 * Shows a health bar for the most recently announced monster and follows that monster's hurt and
 * die events until it dies. The bar starts hidden; once shown, Update keeps it hidden whenever the
 * end boss has appeared or the separate boss bar is active.
 */
using UnityEngine;
public class MonsterBloodBar : MonoBehaviour {
	
	public UILabel lb_name;
	
	public UISlider2 slider;
	
	public GameObject bossBloodBar;

	private Health currentHealth;

	// Use this for initialization
	void Start () {
		GlobalTools.Instance.OnMonsterApear+=OnMonsterApear;
		gameObject.SetActive(false);
	}
	
	private void OnMonsterApear(Health h,string szName,int lv,int BarNum)
	{
		gameObject.SetActive(true);
		if (currentHealth != null)
		{
			currentHealth.OnHurt-=OnHurt;
			currentHealth.OnDie-=OnDie;
		}
		currentHealth = h;
		h.OnHurt+=OnHurt;
		h.OnDie+=OnDie;
		UpdateHeath(h);
	}
	
	private void OnHurt(Health h)
	{
		UpdateHeath (h);
	}
	
	private void OnDie(Health h)
	{
		UpdateHeath(h);
		h.OnHurt-=OnHurt;
		h.OnDie-=OnDie;		
	}
	
	private void UpdateHeath(Health h)
	{
		slider.Set(h.health,h.maxHealth);
	}
	
	// Update is called once per frame
	void Update () {
		if (GlobalTools.Instance.isEndBossAppear ||
            (bossBloodBar != null && bossBloodBar.activeSelf))
        {
			gameObject.SetActive(false);
		}
		else
        {
			gameObject.SetActive(true);
		}
	}
	
	
	void OnDestroy()
	{
		GlobalTools.Instance.OnMonsterApear-=OnMonsterApear;
	}
}
