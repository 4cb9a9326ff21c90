/*
 * Each TargetsFindLogic subclass implements one target-finding shape: its constructor fixes a
 * LogicID, and its Find override takes the caster, a distance and a shape parameter and returns
 * the GameObjects hit. Init or SetFindLayer must set the layer mask first, because the field
 * starts at 0, which matches no layers in Unity physics queries. Most shapes gather colliders with
 * Physics.OverlapSphere around the caster and then filter them by direction; the line shapes use
 * RaycastAll or CapsuleCastAll instead. With the bullet flag set, a shape faces along the caster's
 * -right axis rather than forward. The filtering loops skip objects tagged TreasureCase.
 */
using UnityEngine;

//目标查找方式
public class TargetsFindLogic
{
    /// <summary>
    /// Each subclass sets this in its constructor, e.g. Sector 1, rectangle 8, Sputtering 15.
    /// </summary>
    public int LogicID;

    /// <summary>
    /// Layer mask passed to every physics query a shape runs.
    /// </summary>
    public int m_LayerMask;

    /// <summary>
    /// When true, shapes face along -right, and Line_One and Line skip the upward origin offset.
    /// </summary>
    public bool m_bIsBulet;

    /// <summary>
    /// Only Line_One reads this, to prefer this transform among its ray hits.
    /// </summary>
    public Transform m_Target;

    /// <summary>
    /// 辅助向量
    /// </summary>
    public Vector3 m_tmpAdd;

	
	public TargetsFindLogic()
	{
        // One unit up: Line_One and Line add it to the ray origin when the bullet flag is off.
        m_tmpAdd = new Vector3(0,1,0);
	}
    /// <summary>
    /// 初始化搜索信息
    /// </summary>
    public void Init(int nLayer,Transform target = null,bool bIsBulet = false)
    {
        m_LayerMask = nLayer;
        m_bIsBulet = bIsBulet;
        m_Target =target;
    }

    /// <summary>
    /// Changes only the mask; the target and the bullet flag stay as they were.
    /// </summary>
    public void SetFindLayer(int  nLayer)
    {
        m_LayerMask = nLayer;
    }
    /// <summary>
    /// 查找目标
    /// </summary>
    public virtual System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
    {

        // The base returns null rather than an empty list, so callers must hold a subclass.
        return null;
    }
 
	
}
/// <summary>
/// 扇形
/// </summary>
public class Sector : TargetsFindLogic
{
	public Sector()
	{
		LogicID = 1;
	}
	/// <summary>
	/// Keeps Health-bearing targets inside a cone: nFanDegree is the cosine threshold for the angle
	/// from the facing, so 0.5 accepts up to 60° either side. The angle uses the target's transform
	/// position, not its collider.
	/// </summary>
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();

		Collider[] colliders= Physics.OverlapSphere(obj.transform.position, nDist,m_LayerMask);
		Vector3 directionToTarget = Vector3.zero;
		Vector3 VForward = obj.transform.forward;
		if (m_bIsBulet)
		{
			VForward = -obj.transform.right;
		}
		float dot = 0;
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].collider)
			{
                if (colliders[i].collider.gameObject.tag == "TreasureCase")
                    continue;

				if(!colliders[i].collider.gameObject.GetComponent<Health>())
					continue;

				directionToTarget = colliders[i].collider.gameObject.transform.position - obj.transform.position;
				
				// Both vectors are normalized, so dot is the cosine of the angle. A target at the
				// caster's exact position yields a zero vector and a dot of 0.
				dot = Vector3.Dot(VForward.normalized, directionToTarget.normalized);
				if (dot >= nFanDegree)
				{
					ret.Add(colliders[i].collider.gameObject);		
				}
			}
		}
		return ret;
		
	}
}

/// <summary>
/// 圆形
/// </summary>
public class Circle : TargetsFindLogic
{
	public Circle()
	{
		LogicID = 2;
	}
	/// <summary>
	/// Returns every object within nDist except TreasureCase ones. It does not require Health and
	/// ignores direction and nFanDegree.
	/// </summary>
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		
		Collider[] colliders= Physics.OverlapSphere(obj.transform.position, nDist,m_LayerMask);

        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].collider)
            {
                if (colliders[i].collider.gameObject.tag == "TreasureCase")
                    continue;

                ret.Add(colliders[i].collider.gameObject);
            }
        }
		return ret;
		
	}
}

/// <summary>
/// 单线
/// </summary>
public class Line_One : TargetsFindLogic
{
	public Line_One()
	{
		LogicID = 3;
	}
	/// <summary>
	/// Casts one ray of length nDist and returns at most one object: m_Target when a
	/// non-TreasureCase hit lies on it, otherwise the first element of the hit array. An empty list
	/// means nothing was hit.
	/// </summary>
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		Vector3 VForward = obj.transform.forward;
		Vector3 VPosition = obj.transform.position;
		if (m_bIsBulet)
		{
			VForward =  -obj.transform.right;
		}else
			VPosition += m_tmpAdd;
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		RaycastHit[] hits = Physics.RaycastAll(VPosition, VForward, nDist, m_LayerMask);

        GameObject tmp1 = null;

        if (hits != null && hits.Length >= 1)
        {
            tmp1 = hits[0].collider.gameObject;
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform == m_Target && m_Target != null)
                {
                    if (hit.collider.gameObject.tag != "TreasureCase")
                    {
                        tmp1 = hit.collider.gameObject;
                        break;
                    }
                }
            }
            ret.Add(tmp1);
        }
		return ret;
		
	}
}

/// <summary>
/// 单线
/// </summary>
public class Line : TargetsFindLogic
{
	public Line()
	{
		LogicID = 4;
		
	}
	/// <summary>
	/// Returns every object the ray meets within nDist, skipping TreasureCase ones and not
	/// requiring Health.
	/// </summary>
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		Vector3 VForward = obj.transform.forward;
		Vector3 VPosition = obj.transform.position;
		if (m_bIsBulet)
		{
			VForward =  -obj.transform.right;
		}else
			VPosition += m_tmpAdd;
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		
		RaycastHit[] hits = Physics.RaycastAll(VPosition, VForward, nDist, m_LayerMask);

        // Draws only in the Unity editor's Scene view, and always with length 10000 whatever nDist
        // is.
        Debug.DrawRay(VPosition, VForward * 10000, Color.white);

		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].collider)
			{
                if (hits[i].collider.gameObject.tag == "TreasureCase")
                    continue;

				ret.Add(hits[i].collider.gameObject);
			}
		}
        
		return ret;
		
	}
}


/// <summary>
/// Casts from the caster's own position along forward, ignoring the bullet flag and the upward
/// offset, and returns every hit except TreasureCase ones.
/// </summary>
public class Sputtering : TargetsFindLogic
{
    public Sputtering()
    {
        LogicID = 15;
    }
    public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
    {
        System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();

        RaycastHit[] hits = Physics.RaycastAll(obj.transform.position, obj.transform.forward, nDist, m_LayerMask);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider)
            {
                if (hits[i].collider.gameObject.tag == "TreasureCase")
                    continue;

                ret.Add(hits[i].collider.gameObject);
            }
        }
        return ret;
    }
}

/// <summary>
/// 正方形 线
/// </summary>
public class SquareLine : TargetsFindLogic
{
	public SquareLine()
	{
		LogicID = 5;
	}


	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		// 0 returns early because it would be the divisor in width2 below.
		if(nFanDegree == 0)
			return ret;

		Collider[] colliders= Physics.OverlapSphere(obj.transform.position, nDist,m_LayerMask);
		Vector3 directionToTarget =  obj.transform.forward.normalized;//必须保持1个的长度
        Vector3 position = obj.transform.position;

		float distance2 = nDist*nDist;
		float degree2 = nFanDegree * nFanDegree;
		// Taking nFanDegree as the cosine from the facing to the far corner, cos² = d²/(d²+w²)
		// gives the squared half-width w² = d²(1−cos²)/cos². With nDist 4 and nFanDegree 0.8: 16 ×
		// 0.36 / 0.64 = 9, a half-width of 3.
		float width2 = distance2 * (1 - degree2)/degree2;
		if (m_bIsBulet)
		{
			directionToTarget =  -obj.transform.right;
		}

		float dot = 0;
		float fDot = 0;
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].collider)
			{
                if (colliders[i].collider.gameObject.tag == "TreasureCase")
                    continue;

				if(!colliders[i].collider.gameObject.GetComponent<Health>())
					continue;

				Vector3 target = colliders[i].collider.gameObject.transform.position;
				Vector3 direToTarget = ( target - position);
				float dist = direToTarget.sqrMagnitude; //求得差值向量的模长平方

				// The facing is unit length, so dot is the distance along it, and a negative value
				// (behind the facing) is rejected below.
				dot =  Vector3.Dot(directionToTarget, direToTarget);//点积
				fDot = dot * dot;
				//判断是否大于  第一个满足y=kx，表示在直线上  后一个表示满足最长距离<=nDist
				if (dot < 0 || fDot < dist - width2 || fDot > distance2)
				{
					continue;
				}
				{
					ret.Add(colliders[i].collider.gameObject);		
				}
			}
		}
		return ret;
		
	}

}

/// <summary>
/// 正方形 圆
/// </summary>
public class SquareCircle : TargetsFindLogic
{
	public SquareCircle()
	{
		LogicID = 6;
	}
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		// The shape parameter is overwritten, so only nDist shapes this query.
		nFanDegree = 0.0f;
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		
		Collider[] colliders= Physics.OverlapSphere(obj.transform.position, nDist,m_LayerMask);
		Vector3 directionToTarget =  obj.transform.forward;
		Vector3 position = obj.transform.position;
		float distance2 = nDist*nDist;
		if (m_bIsBulet)
		{
			directionToTarget =  -obj.transform.right;
		}
		float dot = 0;
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].collider)
			{
                if (colliders[i].collider.gameObject.tag == "TreasureCase" )
                    continue;

				if(!colliders[i].collider.gameObject.GetComponent<Health>())
					continue;

				Vector3 target = colliders[i].collider.gameObject.transform.position;
				// Points from the target back to the caster; the sign does not matter because only
				// squares of its projection are compared.
				Vector3 direToTarget = (position -target);
				
				dot = Vector3.Dot(directionToTarget.normalized, direToTarget);
				// dot² is the squared distance along the facing and sqrMagnitude − dot² the
				// squared sideways distance, so a target stays only when both are at most nDist².
				// With nDist 3 and a target 2 ahead and 2 aside: 4 ≤ 9 and 4 ≥ 8 − 9, so it is
				// kept.
				if (dot * dot > distance2 || dot * dot < direToTarget.sqrMagnitude - distance2)
				{
					continue;
				}
				{
					ret.Add(colliders[i].collider.gameObject);
				}
			}
		}
		return ret;
		
	}
}


/// <summary>
/// 自身
/// </summary>
public class Self : TargetsFindLogic
{
	public Self()
	{
		LogicID = 7;
	}
	/// <summary>
	/// Returns the caster alone, with no physics query and no mask or tag check.
	/// </summary>
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();
		ret.Add(obj);
		return ret;
		
	}
}
/// <summary>
/// Keeps Health-bearing targets in the OverlapSphere radius whose computed width2 stays below a
/// limit derived from nDist and nFanDegree, treating front and back alike.
/// </summary>
public class rectangle : TargetsFindLogic
{
	public rectangle()
	{
		LogicID = 8;
	}
	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{
		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();

		Collider[] colliders= Physics.OverlapSphere(obj.transform.position, nDist,m_LayerMask);
		Vector3 directionToTarget = Vector3.zero;
		Vector3 position = obj.transform.position;
		float distance2 = nDist*nDist;

		for (int i = 0, length =colliders.Length; i < length; i++)
		{
			if (colliders[i].collider)
			{
                if (colliders[i].collider.gameObject.tag == "TreasureCase")
                    continue;

				if(!colliders[i].collider.gameObject.GetComponent<Health>())
					continue;

				Vector3 target = colliders[i].collider.gameObject.transform.position;
				directionToTarget = target - position;
				float dist = directionToTarget.sqrMagnitude;
				
				Vector3 directionTmp =  obj.transform.forward.normalized;
				if (m_bIsBulet)
				{
					directionTmp = -obj.transform.right;
				}
				float dot = Vector3.Dot(directionTmp.normalized, directionToTarget);
				
				// Flipping the axis for targets behind makes dot non-negative, so the test is
				// symmetric front and back.
				if (dot < 0)
				{
					directionTmp =  -directionTmp;
					dot = Vector3.Dot(directionTmp.normalized, directionToTarget);
				}
				float dot2 = dot*dot;
				float width2 = dist - dot2;

				// The limit is the same for every target: nDist 5 and nFanDegree 0.6 give 25 ×
				// 0.64 = 16.
				float width = distance2 * (1 - nFanDegree * nFanDegree);

                // Logs once for each candidate that passed the tag and Health checks.
                UTools.__LogInfo("rectangle width:" + width + " " + Mathf.Sqrt(width));

				if(width2 < width)
				{
					ret.Add(colliders[i].collider.gameObject);
				}
			}
		}
		return ret;
		
	}
}
/// <summary>
/// Sweeps a vertical capsule of radius nFanDegree, running from the caster's position down to the
/// same x and z at height 0, along the facing for nDist. It returns every hit except TreasureCase
/// ones.
/// </summary>
public class Line_Capsule : TargetsFindLogic
{
	public Line_Capsule()
	{
		LogicID = 9;
	}

	public override System.Collections.Generic.List<GameObject> Find(GameObject obj, int nType, float nDist, float nFanDegree)
	{

		System.Collections.Generic.List<GameObject> ret = new System.Collections.Generic.List<GameObject>();

		Vector3 point0 = obj.transform.position;
		// When the caster stands at height 0, both ends coincide and the capsule is a sphere.
		Vector3 point1 = new Vector3(point0.x, 0, point0.z);

		Vector3 VForward = obj.transform.forward;
		if (m_bIsBulet)
		{
			VForward =  -obj.transform.right;
		}

		RaycastHit[] hits = Physics.CapsuleCastAll(point0, point1,nFanDegree, VForward, nDist, m_LayerMask);
		
		for (int i = 0; i < hits.Length; i++)
		{
            if (hits[i].collider)
            {
                if (hits[i].collider.gameObject.tag == "TreasureCase")
                    continue;

                ret.Add(hits[i].collider.gameObject);   
            }
		}

		return ret;
		
		
	}
}
