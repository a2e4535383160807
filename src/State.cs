namespace BraraNex
{
    /// <summary>
    /// Marks whether something is starting or finished.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// 开始
        /// </summary>
        start,

        /// <summary>
        /// 结束
        /// </summary>
        finish
    }
}
