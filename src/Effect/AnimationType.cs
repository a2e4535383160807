namespace BraraNex.Effect
{
    /// <summary>
    /// The trailing numbers in the comments do not match the enum values, which start at 0.
    /// </summary>
    public enum AnimationType
    {
        bubbleJump,//气泡跳动1
        itemGetJump,//获得物跳动2
        itemWave,//获得物波纹3
        onAppearGrowSuperFast,//弹出窗｜超快（产生绽放感，不能上下颠倒）4
        bubbleShake,//气泡震动5
        buttonIdle,//按钮Idle6
        onDialogShow,//弹窗介绍0.4秒7
        onDialogHide,//弹窗消失8
        itemBubbleShake,//气泡震动9
    }
}
