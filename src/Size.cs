namespace BraraNex
{
    /// <summary>
    /// 大小
    /// </summary>
    [System.Serializable]
    public class Size
    {
        /// <summary>
        /// 宽
        /// </summary>
        public float width;
        /// <summary>
        /// 高
        /// </summary>
        public float height;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        public Size(float width = 720, float height = 1280)
        {
            // Defaults give a 720 by 1280 portrait size when no arguments are passed.
            this.width = width;
            this.height = height;
        }
    }
}
