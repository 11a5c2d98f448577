// Stand-in for NGUI (the Unity UI library): UIGrid, UIScrollView, UIScrollBar, UIDragScrollView and
// the EventDelegate lists through which a scroll bar reports a change of its value.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in NGUI; nothing is drawn here, so Reposition leaves them where they are.</summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;

    public void Reposition()
    {
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>A value from 0 to 1, snapped to numberOfSteps when that is above 1; a change runs onChange.</summary>
public class UIScrollBar : MonoBehaviour
{
    [SerializeField] private float _value = 1f;

    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return _value;
        }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (_value == clamped)
            {
                return;
            }
            _value = clamped;
            if (isActiveAndEnabled)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }
}

/// <summary>A callback kept in a list that a widget runs when its state changes.</summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    private EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>Adds the callback to the list unless the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list.Exists(d => d._callback == callback))
        {
            return;
        }
        list.Add(new EventDelegate(callback));
    }

    public static void Remove(List<EventDelegate> list, Callback callback)
    {
        list.RemoveAll(d => d._callback == callback);
    }

    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate d in list.ToArray())
        {
            d._callback();
        }
    }
}
