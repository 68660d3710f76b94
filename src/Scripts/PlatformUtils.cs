/*
 * Reports an iPad when the device model contains "iPad", matched case-sensitively.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class PlatformUtils
    {
        public static bool IsIpad()
        {
            return SystemInfo.deviceModel.Contains("iPad");
        }
    }
}
