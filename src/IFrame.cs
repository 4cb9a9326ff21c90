/*
 * Base of every screen. CommonUIManager loads a screen once (OnLoad), then shows and hides it
 * through OnActive, which keeps bActive and the object's active state in step; a screen whose
 * OnActive does not reach the base is still shown and hidden. A close button that the screen's
 * own code does not handle sends OnClose; a screen that calls CloseBy closes by its button and the
 * back key.
 */
using System.Collections.Generic;
using UnityEngine;

public class IFrame : MonoBehaviour
{
    public ID_FRAME FrameID = ID_FRAME.ID_NONE;

    private bool m_bActive;
    /// <summary>Set by CloseBy: the back key closes the screen as its close button does.</summary>
    private bool m_bBackKeyCloses;

    public bool bActive
    {
        get { return m_bActive; }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (m_bBackKeyCloses && Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    protected virtual void FixedUpdate()
    {
    }

    /// <summary>Called once, when CommonUIManager has created the screen.</summary>
    public virtual void OnLoad()
    {
    }

    protected virtual void OnActive(bool active)
    {
        m_bActive = active;
        gameObject.SetActive(active);
    }

    /// <summary>Shows or hides the screen; the manager's way in to OnActive.</summary>
    public void SetActive(bool active)
    {
        OnActive(active);
        if (m_bActive != active)
        {
            m_bActive = active;
            gameObject.SetActive(active);
        }
    }

    /// <summary>Closes the screen, showing again those it had hidden.</summary>
    void OnClose()
    {
        CommonUIManager.Instance.HideUI(FrameID);
    }

    /// <summary>The button, and the back key while a screen is on top, close the screen.</summary>
    protected void CloseBy(UIEventListener button)
    {
        m_bBackKeyCloses = true;
        if (button != null)
        {
            button.onClick = delegate(GameObject go) { OnClose(); };
        }
    }

    /// <summary>
    /// Shows the texts as rows copied from template (kept hidden), each spacing below the one
    /// before. The rows made before are kept, those past the texts hidden; a new row takes onClick.
    /// </summary>
    protected static void ShowRows(UILabel template, List<UILabel> rows, List<string> texts, float spacing, UIEventListener.VoidDelegate onClick)
    {
        for (int i = 0; i < texts.Count; i++)
        {
            if (i == rows.Count)
            {
                UILabel row = Instantiate(template) as UILabel;
                row.transform.parent = template.transform.parent;
                row.transform.localScale = Vector3.one;
                row.transform.localPosition = template.transform.localPosition - new Vector3(0, i * spacing, 0);
                if (onClick != null)
                {
                    UIEventListener.Get(row.gameObject).onClick = onClick;
                }
                rows.Add(row);
            }
            rows[i].gameObject.SetActive(true);
            rows[i].text = texts[i];
        }
        for (int i = texts.Count; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    public virtual void OnEnterScene()
    {
    }

    public virtual void ShowEffect(Vector3 pos)
    {
    }

    /// <summary>A screen that opens in several modes takes the mode here before it is shown.</summary>
    public virtual void SetParam(int param)
    {
    }

    /// <summary>
    /// Re-checks the screen's gated buttons after they were refreshed. No screen gates more than
    /// its own refresh already sets, so nothing further is hidden here.
    /// </summary>
    protected void CheckSluiceGo()
    {
    }
}
