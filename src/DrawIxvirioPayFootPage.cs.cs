/*
 * Draws a bottom footer over the payment web view while the shared purchase state is BUYING. Each
 * of the three buttons clears the web view's cache, stops it, hides it and sets the state back to
 * IDLE, so the footer disappears on the next GUI pass. Two of the buttons then open a localized
 * link in the system browser. Other code turns the footer on by calling the static SetState.
 */
using UnityEngine;

public class DrawIxvirioPayFootPage : MonoBehaviour
{
	public Texture				closeTex;
	public Texture				logoTex;
	public Texture				bgTex;
	public Texture				mailTex;
	public Texture				questionTex;
	
	[SerializeField] private UniWebView   m_pWebView;	
    public enum PurchaseState
    {
        IDLE,
        BUYING
    }
	
	private enum Section
	{
		NONE,
		USER,
		INVENTORY,
		STORE,
		CREATING_ORDER
	}

    private Section m_eSection;
    /// <summary>
    /// This field is static, so all instances share one state, and a SetState call from anywhere
    /// shows or hides every footer at once.
    /// </summary>
    private static PurchaseState m_eCurrentState = PurchaseState.IDLE;

    void Start()
    {
        m_eSection = Section.NONE;
    }

    void Update()
    {
		
    }
	
	void OnGUI()
	{
		// All five skin styles get font size 20 in the editor and 30 on a device.
		if (Application.isEditor)
		{
			GUI.skin.label.fontSize = GUI.skin.textArea.fontSize = GUI.skin.textField.fontSize = GUI.skin.button.fontSize = GUI.skin.box.fontSize =
			GUI.skin.label.fontSize = GUI.skin.textArea.fontSize = GUI.skin.textField.fontSize = GUI.skin.button.fontSize = GUI.skin.box.fontSize = 20;
		}
		else
		{
			GUI.skin.label.fontSize = GUI.skin.textArea.fontSize = GUI.skin.textField.fontSize = GUI.skin.button.fontSize = GUI.skin.box.fontSize =
			GUI.skin.label.fontSize = GUI.skin.textArea.fontSize = GUI.skin.textField.fontSize = GUI.skin.button.fontSize = GUI.skin.box.fontSize = 30;
		}

        if(m_eCurrentState == PurchaseState.BUYING)
        {
			// The strip starts at 80% of the screen height and is 30% tall, so it runs past the
			// bottom edge: on a 1080-pixel-high screen it spans 864 to 1188.
			GUI.DrawTexture(new Rect(0f, (float)Screen.height * 0.8f, (float)Screen.width, (float)Screen.height * 0.3f), bgTex);
			// Both logo sides scale with screen height, so it keeps a shape of 0.26 by 0.078,
			// about 10:3, whatever the width.
			GUI.DrawTexture(new Rect((float)Screen.width * 0.48f, (float)Screen.height * 0.9f, (float)Screen.height * 0.26f, (float)Screen.height * 0.078f), logoTex);
			// Buttons are squares 7% of the width on a side, placed at 88% of the height, for
			// example about 134 pixels on a 1920-wide screen. GUIStyle.none draws only the
			// texture.
			if(GUI.Button(new Rect((float)Screen.width * 0.92f, (float)Screen.height * 0.88f, (float)Screen.width * 0.07f, (float)Screen.width * 0.07f), closeTex, GUIStyle.none))
			{	
				m_pWebView.CleanCache();
				m_pWebView.Stop();
				m_pWebView.Hide();
				SetState(DrawIxvirioPayFootPage.PurchaseState.IDLE);
			}
			if(GUI.Button(new Rect((float)Screen.width * 0.09f, (float)Screen.height * 0.88f, (float)Screen.width * 0.07f, (float)Screen.width * 0.07f), mailTex, GUIStyle.none))
			{
				m_pWebView.CleanCache();
				m_pWebView.Stop();
				m_pWebView.Hide();
				SetState(DrawIxvirioPayFootPage.PurchaseState.IDLE);
				string str = Localization.Localize("IxviRioContact");
				Application.OpenURL(str);
			}
			if(GUI.Button(new Rect((float)Screen.width * 0.01f, (float)Screen.height * 0.88f, (float)Screen.width * 0.07f, (float)Screen.width * 0.07f), questionTex, GUIStyle.none))
			{
				m_pWebView.CleanCache();
				m_pWebView.Stop();
				m_pWebView.Hide();
				SetState(DrawIxvirioPayFootPage.PurchaseState.IDLE);
				string str = Localization.Localize("IxviRioFaq");
				Application.OpenURL(str);
			}
        }		
	}
	
	public static void SetState(PurchaseState eState)
	{
		m_eCurrentState = eState;
	}
}
