// Stand-ins for outside plug-ins: the gallery plug-in (LukeWaffel.AndroidGallery), a device's
// stand-in that "picks" a new blank sprite; the ad call GMHZ_Show, which only logs; and the ad
// SDK's namespace FyberPlugin, which only a using names.
using System;
using UnityEngine;

namespace LukeWaffel.AndroidGallery
{
    public class AndroidGallery
    {
        public static AndroidGallery Instance { get; } = new AndroidGallery();

        Sprite sprite;
        int pickedCount;

        public void OpenGallery(Action callback)
        {
            pickedCount++;
            sprite = new Sprite("picked image " + pickedCount);
            callback();
        }

        public Sprite GetSprite()
        {
            return sprite;
        }
    }
}

namespace FyberPlugin
{
    // A namespace needs a type to exist in an assembly.
    internal class Marker
    {
    }
}

public class GMHZ_Show
{
    public static GMHZ_Show Instance { get; } = new GMHZ_Show();

    public void ShowNow()
    {
        Debug.Log("Ad shown (ad service stand-in)");
    }
}
