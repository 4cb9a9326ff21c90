/*
 * A button that opens a screen by its ID when clicked (the main screen's mail button).
 */
using UnityEngine;

public class UIOpenFrameBtn : MonoBehaviour
{
    public ID_FRAME m_Frame = ID_FRAME.ID_NONE;

    void OnClick()
    {
        CommonUIManager.Instance.ShowUI(m_Frame);
    }
}
