/*
 * Shared UI settings: a pixel scale and the panel show and hide durations, in seconds.
 */
namespace BraraNex.UI
{
    public class AppConst
    {
        public static float pixPerUnity = 100;

        public static readonly float panel_showTime = 0.5f;

        public static readonly float panel_hideTime = 0.5f;
    }
}
