/*
 * Calls MakePixelPerfect once at start on this object's UISprite, if it has one.
 */
using UnityEngine;
public class MakePixelPerfect : MonoBehaviour
{

    void Start()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.MakePixelPerfect();
        }
    }
}
