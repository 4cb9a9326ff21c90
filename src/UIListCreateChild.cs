/*
 * A list that makes its rows from a template row: Create(n) keeps n rows (clones of m_Template
 * under this object, made as needed, the extra ones hidden), AddChild adds one more. Childs holds
 * the rows made, in order; the owner may destroy them and clear it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIListCreateChild : MonoBehaviour
{
    public GameObject m_Template;

    private List<GameObject> m_Childs = new List<GameObject>();

    public List<GameObject> Childs
    {
        get { return m_Childs; }
    }

    public void Create(int count)
    {
        m_Childs.RemoveAll(delegate(GameObject go) { return go == null; });
        while (m_Childs.Count < count)
        {
            AddChild();
        }
        for (int i = 0; i < m_Childs.Count; i++)
        {
            m_Childs[i].SetActive(i < count);
        }
    }

    public GameObject AddChild()
    {
        if (m_Template.activeSelf)
        {
            m_Template.SetActive(false);
        }
        GameObject go = (GameObject)Instantiate(m_Template);
        go.name = m_Template.name + m_Childs.Count;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        m_Childs.Add(go);
        return go;
    }
}
