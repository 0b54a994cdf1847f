// Stand-in of QuickEngine's ColorExtensions: a colour from 0-255 components.
using UnityEngine;

namespace QuickEngine.Extensions
{
    public static class ColorExtensions
    {
        public static Color ColorFrom256(int r, int g, int b, int a = 255)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
