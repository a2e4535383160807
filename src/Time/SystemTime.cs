namespace BraraNex.Time
{
    /// <summary>
    /// 系统时间体系
    /// </summary>
    public class SystemTime
    {
    }
}
