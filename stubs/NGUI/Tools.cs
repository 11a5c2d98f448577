// Stand-in for NGUI (the Unity UI library): NGUITools.AddChild and Localization, which has no
// table loaded and so gives every key back as it is.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of the prefab under parent, at its origin, unrotated, unscaled, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class Localization
{
    public static string language { get; set; }

    /// <summary>The text for the key; with no table loaded, the key itself.</summary>
    public static string Get(string key)
    {
        return key;
    }
}
