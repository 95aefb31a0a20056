/*
 * Small static helpers: conversions between DateTime, tick counts and seconds, and UISprite
 * extensions that swap the sprite name, optionally the atlas too, and by default resize it to
 * pixel-perfect size.
 */
using System;
using UnityEngine;

namespace Assets.Plugins.Core
{
    public static class Utils
    {
        public static DateTime IntToDate(long dateTime)
        {
            return new DateTime(dateTime);
        }

        public static long DateToInt(DateTime dateTime)
        {
            return dateTime.Ticks;
        }

        public static long TicksToSeconds(long ticks)
        {
            // A tick is 100 ns, so 10,000,000 make a second; the result rounds up, e.g. 15,000,000
            // ticks give 2.
            return Mathf.CeilToInt(ticks / 10000000f);
        }

        public static long SecondsToTicks(long seconds)
        {
            return seconds * 1000 * 10000;
        }

        public static void SetSprite(this UISprite sprite, string spriteName, bool usePixelPerfect = true)
        {
            sprite.spriteName = spriteName;
            if (usePixelPerfect)
                sprite.MakePixelPerfect();
        }

        public static void SetSprite(this UISprite sprite, UIAtlas atlas, string spriteName, bool usePixelPerfect = true)
        {
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            if (usePixelPerfect)
                sprite.MakePixelPerfect();
        }

    }
}
