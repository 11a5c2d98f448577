// Stand-in for NGUI (the Unity UI library): UIRoot, UICamera and UIEventListener, which turns the
// NGUI messages that its object receives (OnClick, OnPress) into calls of its delegates.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Top of an interface; list holds the enabled roots in the order they were enabled.</summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>Screen pixels to interface units; the stand-in's screen is not scaled.</summary>
    public float pixelSizeAdjustment
    {
        get { return 1f; }
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>The camera that sends the NGUI messages; here the host or a test sends them.</summary>
public class UICamera : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    /// <summary>The listener on the object, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }
}
