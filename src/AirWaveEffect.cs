/*
 * Drives a distortion material on this renderer. It bounces _BumpAmt between 0 and 128 at a fixed
 * interval and walks _ForwardStep through Steps, switching on each step's object as it is reached.
 * Start and OnEnable reset both timers; only Start also hides the step objects. Values go to
 * sharedMaterial, so every renderer using that material shows them.
 */
using UnityEngine;

/// <summary>
/// One stage: the _ForwardStep value it sets and an optional object it reveals.
/// </summary>
[System.Serializable]
public class AirWaveStep
{
    public float step;
    public GameObject showGo;
}

public class AirWaveEffect : MonoBehaviour
{
    public float TimeGap = 1.0f;
    private float m_LastTime = 0.0f;
    public AirWaveStep[] Steps;
    private int m_CurStep = 0;
    public bool m_IsLoop = true;

    public bool m_IsChangeBumpArt = true;
    public float BumpArtTimeGap = 2.0f;
    private float m_cureentBumpTime = 0.0f;
    /// <summary>
    /// Update overwrites this as the value moves, so OnEnable restores the last value reached, not
    /// the inspector value.
    /// </summary>
    public float m_Init_BumpAmt;
    public float m_BumpStep = 1.0f;
    private float m_BumpSpeed = 0.0f;

    // Use this for initialization
    void Start()
    {
        m_LastTime = Time.time;
        m_CurStep = 0;
        m_cureentBumpTime = Time.time;
        renderer.sharedMaterial.SetFloat("_BumpAmt", m_Init_BumpAmt);
        m_BumpSpeed = m_BumpStep;

        HideTriggerGo();
    }

    void HideTriggerGo()
    {
        foreach (AirWaveStep step in Steps)
        {
            if (null != step.showGo)
            {
                step.showGo.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        m_LastTime = Time.time;
        m_CurStep = 0;
        m_cureentBumpTime = Time.time;
        renderer.sharedMaterial.SetFloat("_BumpAmt", m_Init_BumpAmt);
        m_BumpSpeed = m_BumpStep;
    }
    // Update is called once per frame
    void Update()
    {
        //扭曲
        if (m_IsChangeBumpArt)
        {
            if ((Time.time - m_cureentBumpTime) > BumpArtTimeGap)
            {
                // With m_BumpStep 10, 125 becomes 135, is clamped to 128 and turns around; on the
                // way down 0 itself is kept, and the next step to -10 is clamped back to 0 and
                // turns around.
                m_Init_BumpAmt += m_BumpSpeed;
                if (m_Init_BumpAmt >= 128.0f)
                {
                    m_BumpSpeed = -m_BumpStep;
                    m_Init_BumpAmt = 128.0f;
                }
                if (m_Init_BumpAmt < 0.0f)
                {
                    m_BumpSpeed = m_BumpStep;
                    m_Init_BumpAmt = 0.0f;
                }
                renderer.sharedMaterial.SetFloat("_BumpAmt", m_Init_BumpAmt);
                m_cureentBumpTime = Time.time;
            }
        }

        if (Steps.Length <= 0) return;

        if (m_CurStep < Steps.Length)
        {
            // Written every frame while a step is current; reveals add up, so earlier steps'
            // objects stay on until the wrap hides them.
            renderer.sharedMaterial.SetFloat("_ForwardStep", Steps[m_CurStep].step);
            if (null != Steps[m_CurStep].showGo)
            {
                Steps[m_CurStep].showGo.SetActive(true);
            }
        }

        if ((Time.time - m_LastTime) > TimeGap)
        {
            m_CurStep++;
            m_LastTime = Time.time;
        }

        // With m_IsLoop off the index stays past the end, leaving the last step's value and all
        // revealed objects in place.
        if (m_CurStep > Steps.Length - 1)
        {
            if (m_IsLoop)
            {
                m_CurStep = 0;
                HideTriggerGo();
            }
        }
    }
}
