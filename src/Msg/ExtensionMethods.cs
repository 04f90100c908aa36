/*
 * Adds a MakePixelPerfect overload that snaps a sprite to its native size and then scales it.
 */
using UnityEngine;

namespace Msg
{
    public static class ExtensionMethods
    {
        public static void MakePixelPerfect(this UISprite t, float scale)
        {
            t.MakePixelPerfect();
            // The cast truncates: a height of 37 at scale 0.5 becomes 18.
            t.height = (int)(t.height * scale);
            t.width = (int)(t.width * scale);
        }
    }
}
