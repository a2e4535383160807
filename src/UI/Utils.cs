/*
 * Sets an Image's alpha, clamped to the range 0 to 1, and returns the resulting color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BraraNex.UI
{
    public partial class Utils
    {
        /// <summary>
        /// 修改UI组件Alpha
        /// </summary>
        /// <param name="image">IMAGE对象</param>
        /// <param name="alpha">Alpha通道</param>
        /// <returns>颜色的三基色加Alpha通道</returns>
        public static Color ChangeAlpha(Image image, float alpha)
        {
            Color col = image.color;
            // Color is a struct, so the copy is changed and then written back; an alpha of 1.5
            // becomes 1.
            col.a = Mathf.Clamp01(alpha);
            image.color = col;
            return col;
        }
    }
}
