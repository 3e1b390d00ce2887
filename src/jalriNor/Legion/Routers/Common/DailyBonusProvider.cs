/*
 * Provider with one routed action for a daily bonus check; the register and unregister names have
 * no action here, so routing them finds nothing in this provider.
 */
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// Daily Bonus Provider
    /// </summary>
    public class DailyBonusProvider : AbsProvider
    {
        // 每日领取提供器名称
        public const string PROVIDER_DAILY = "PROVIDER_DAILY";
        // 每日领取检查动作
        public const string ACTION_DAILY_CHECK = "ACTION_DAILY_CHECK";
        // 每日领取注册动作
        public const string ACTION_DAILY_REGISTER = "ACTION_DAILY_REGISTER";
        // 每日领取注销动作
        public const string ACTION_DAILY_UNREGISTER = "ACTION_DAILY_UNREGISTER";

        /// <summary>
        /// Called from AbsProvider's constructor, before any constructor body of this class runs.
        /// </summary>
        protected override void RegisterActions()
        {
            RegisterAction(ACTION_DAILY_CHECK, new CheckAction());
        }

        public abstract class AbsDailyBonusAction
        {
            protected AbsDailyBonusAction()
            {

            }
        }

        /// <summary>
        /// Check Daily Bonus
        /// </summary>
        public class CheckAction : AbsDailyBonusAction, IAction_Result_0
        {
            public CheckAction() : base() { }

            public object ActWithResult(params object[] data)
            {
                // data[0] must be a boxed long; a boxed int fails the unboxing cast with
                // InvalidCastException.
                return Check((long)data[0]);
            }

            public bool Check(long seconds)
            {
                return false;
            }
        }
    }
}
