// Stand-in for NGUI (the Unity UI library): the widgets (UIWidget, UILabel, UISprite, UITexture)
// as plain data, and the tweens TweenAlpha and TweenPosition, which do not animate.
using UnityEngine;

/// <summary>Base of the drawn elements: colour, alpha and size, kept as data.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>Nothing is drawn, so there is no native size to take: the size stays as it is.</summary>
    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>Fades the widget on an object; the stand-in sets the end alpha at once.</summary>
public class TweenAlpha : MonoBehaviour
{
    public static void Begin(GameObject go, float duration, float alpha)
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = alpha;
        }
    }
}

/// <summary>Slides an object between two positions; nothing is animated, so playing does nothing.</summary>
public class TweenPosition : MonoBehaviour
{
    public void PlayForward()
    {
    }

    public void PlayReverse()
    {
    }
}
