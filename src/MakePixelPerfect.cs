/*
 * At start, calls MakePixelPerfect on this object's UISprite, if it has one.
 */
using UnityEngine;

public class MakePixelPerfect : MonoBehaviour
{
    void Start()
    {
        var spr = gameObject.GetComponent<UISprite>();
        if (spr != null)
        {
            spr.MakePixelPerfect();
        }
    }
}
