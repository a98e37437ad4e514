using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public GUIStyle m_BackgroundStyle = new GUIStyle();          //Style for background texture
    private Texture2D m_FadeTexture;                                //1x1px background texture used to do the fades
    private Color m_CurrentScreenOverlayColor = new Color(0, 0, 0, 0);  //default starting color: black and fully transparent
    private Color m_TargetScreenOverlayColor = new Color(0, 0, 0, 0);   //default target color: black and fully transparent
    private Color m_DeltaColor = new Color(0, 0, 0, 0);                 //the delta-color is basically the "speed / second" at which the current color should change
    /// <summary>
    /// A very negative GUI depth draws the fade above other OnGUI output.
    /// </summary>
    private int m_FadeGUIDepth = -1000;  
    public bool FadeComplete;
	
    /// <summary>
    /// Only the last CameraFade to wake is reachable from the static helpers.
    /// </summary>
    private static CameraFade instance;
    
	void Awake()
    {
    	instance = this;
        m_FadeTexture = new Texture2D(1, 1);
        m_BackgroundStyle.normal.background = m_FadeTexture;
        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

    void Start()
    {
    
    }

    void OnGUI()
    {
        //If the current color of the screen is not equal to the desired color: keep fading!
        if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
            //if the difference between the current alpha and the desired alpha is smaller than delta-alpha * deltaTime, then we're pretty much done fading:
            if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
            {
                m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
                SetScreenOverlayColor(m_CurrentScreenOverlayColor);
                m_DeltaColor = new Color(0, 0, 0, 0);
            }
            else
            {
                //Fade still needs to continue, so calculate and apply the current color, once a frame (on repaint)
                if (Event.current.type == EventType.Repaint) SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
            }
        }
        else
        {
            // Also true when no fade was ever started.
            FadeComplete = true;
        }

        //Only draw the texture when the alpha value is greater than 0:
        if (m_CurrentScreenOverlayColor.a > 0)
        {
            GUI.depth = m_FadeGUIDepth;
            // The rect is enlarged by 10 pixels on each side so no screen edge is left uncovered.
            GUI.Label(new Rect(-10, -10, Screen.width+10, Screen.height+10), m_FadeTexture, m_BackgroundStyle);
        }
    }

    public void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
    
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
        m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
        m_FadeTexture.Apply();
    }

    public void StartFade(Color newScreenOverlayColor, float fadeDuration)
    {
		FadeComplete = false;
		
        // A zero or negative duration applies the colour at once, avoiding a division by zero.
        if (fadeDuration <= 0)
        {
            m_TargetScreenOverlayColor = newScreenOverlayColor;
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_TargetScreenOverlayColor = newScreenOverlayColor;
            // Per-second rate, e.g. alpha 0 to 1 over 3 seconds is 0.333 per second.
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
        }
    }
    
    public static void FadeOut(float time)
    {
    	instance.SetScreenOverlayColor(new Color(0,0,0,0));
    	instance.StartFade(new Color(0,0,0,1), time);
    }
    
    public static void FadeIn(float time)
    {
    	instance.SetScreenOverlayColor(new Color(0,0,0,1));
    	instance.StartFade(new Color(0,0,0,0), time);
    }
}
