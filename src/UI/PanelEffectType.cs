namespace BraraNex.UI
{
    public enum PanelEffectType
    {
        /// <summary>
        /// Entries ending in _all likely apply the slide to every element.
        /// </summary>
        zoom,// 缩小  
        slide_left,
        slide_right,
        slide_up,
        slide_down,
        slide_random,
        slide_left_all,
        slide_right_all,
        slide_up_all,
        slide_down_all,
        slide_random_all,
    }
}
