/*
 * A scene-wide singleton that reads tuning rows from GameDefine.dic, keyed by the enum's int
 * value. A missing row gives -1, null or 0.
 */
using UnityEngine;

public class SceneDefine : MonoBehaviour {

	public static SceneDefine instance = null;
	public bool m_bCity = false;//城墙可变不可变状态
	
	public float DefineCoefficients(GameDefineNum nType, int nIndex = 0)
	{
		// The length check turns an index past the row's end into -1, which looks the same as a
		// stored -1.
		if(GameDefine.dic.ContainsKey((int)nType)&&GameDefine.dic[(int)nType].Num.Length>nIndex)
		{
			return GameDefine.dic[(int)nType].Num[nIndex];
		}
		return -1.0f;
	}
	public float[] f_DefineCoefficients(GameDefineNum nType)
	{
		if(GameDefine.dic.ContainsKey((int)nType))
		{
			return GameDefine.dic[(int)nType].Num;
		}
		return null;
	}
	public int DefineNum(GameDefineNum nType)
	{
		if(GameDefine.dic.ContainsKey((int)nType))
		{
			return GameDefine.dic[(int)nType].Num.Length;
		}
		return 0;
	}
	
	void Awake()
	{
		// Only the first Awake sets instance.
		if(null==instance)
		{
			instance = this;
		}
	}
}
