/*
 * Maps an owner point value to the color used to show it, and holds a fan count limit constant.
 * Point values go through a switch into a three-entry color table, with white as the fallback.
 */
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus
{
    public static class OwnerVersusHelper
    {
        private static UnityEngine.Color[] OwnerVSPointColors = new UnityEngine.Color[] {
            UnityEngine.Color.blue,     // 0
            UnityEngine.Color.yellow,   // 1
            UnityEngine.Color.red,      // 2
        };

        public static UnityEngine.Color GetOwnerVSPointDispColor(int ownerPoint)
        {
            // Points 0 and 3 each have their own color, and 1 and 2 share yellow. Any other value,
            // such as 4 or -1, returns white.
            switch(ownerPoint)
            {
                case 0:
                    return OwnerVSPointColors[0];
                case 1:
                case 2:
                    return OwnerVSPointColors[1];
                case 3:
                    return OwnerVSPointColors[2];
                default:
                    return UnityEngine.Color.white;
            }
        }
    }

    public static class OwnerVersusDefine
    {
        public static readonly int MaxFanNum = 9999999;
    }
}
