namespace BraraNex
{

    /// <summary>
    /// 加密类型
    /// </summary>
    public enum ObscureType
    {
        /// <summary>
        /// 易混淆（使用配置表内容加密，易于客户端反编译破解）
        /// </summary>
        easy,
        /// <summary>
        /// 难混淆（使用配置表加密，优于反编译破解）
        /// </summary>
        hard,
        /// <summary>
        /// 加密
        /// </summary>
        des,
    }
}
