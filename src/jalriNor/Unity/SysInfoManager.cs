/*
 * Rates the device as Low, Mid or High from AndroidManager version checks and screen size, and
 * flags one device model. The first read of GetSysLevel or IsXiaoY sets sInited and runs Init.
 * Every later read returns the cached results, so neither value changes afterwards.
 * IsSysLevelHigh, IsSysLevelMid and IsSysLevelHighOrMid all read through GetSysLevel, so any of
 * them can trigger that first Init.
 */
using UnityEngine;

namespace jalriNor.Unity
{
    public class SysInfoManager
    {
        public enum SysLevel
        {
            Low,
            Mid,
            High
        }

        static bool sInited = false;

        static SysLevel sSysLevel = SysLevel.High;

        static string sLowDeviceModels = "samsung GT-S5360,Sony ST26i";
        static string sLowGraphicsDeviceName = string.Empty;
        static string sLowProcessorType = "ARMv6-compatible processor";

        static bool isXiaoY = false;

        public static SysLevel GetSysLevel
        {
            get
            {
                if (!sInited)
                {
                    sInited = true;
                    Init();
                }

                return sSysLevel;
            }
        }

        public static bool IsSysLevelHighOrMid
        {
            get
            {
                return IsSysLevelHigh || IsSysLevelMid;
            }
        }

        public static bool IsSysLevelHigh
        {
            get
            {
                return GetSysLevel == SysLevel.High;
            }
        }

        public static bool IsSysLevelMid
        {
            get
            {
                return GetSysLevel == SysLevel.Mid;
            }
        }

        public static bool IsXiaoY()
        {
            if (!sInited)
            {
                sInited = true;
                Init();
            }

            return isXiaoY;
        }

        static void Init()
        {
            sSysLevel = SysLevel.High;

            // One small dimension is enough for each tier. On a device where IsHigherThan23 is
            // false, a 480-wide screen is Low. A 1280x720 screen skips Low, because 1280 is above
            // 854 and 720 is above 480, and becomes Mid if IsHigherThan50 is false. Otherwise the
            // level stays High.
            if (!AndroidManager.Instance.IsHigherThan23() &&
                (Screen.height <= 854 || Screen.width <= 480))
            {
                sSysLevel = SysLevel.Low;
            }
            else if (!AndroidManager.Instance.IsHigherThan50() &&
                (Screen.height <= 1280 || Screen.width <= 800))
            {
                sSysLevel = SysLevel.Mid;
            }

            // This is an exact, case-sensitive match on the model string, and it is set
            // independently of the level.
            if (SystemInfo.deviceModel.Equals("samsung GT-S5360"))
            {
                isXiaoY = true;
            }
        }
    }
}
