/*
 * Serializable pair of float coordinates, x and y.
 */
namespace BraraNex
{
    /// <summary>
    /// 点-坐标
    /// </summary>
    [System.Serializable]
    public class Point
    {
        public float x;
        public float y;
    }
}
