namespace BraraNex.UI
{
    /// <summary>
    /// Entries ending in _all slide the panel a whole screen width or height; the other slides
    /// move it a short way and fade it.
    /// </summary>
    public enum PanelEffectType
    {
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
