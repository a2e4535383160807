/*
 * Holds the root canvas parts other code needs and works out the usable UI size. Awake publishes
 * the instance that GetInstance returns. Start takes the scaler's reference resolution, rescales
 * it to the screen shape along the matched axis, then removes the side-band offset from the width.
 * Because of ExecuteInEditMode, this also runs in the editor.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BraraNex
{
    /// <summary>
    /// UICanvas扫描到UI容器，从中找到基础组件.
    /// </summary>
    [ExecuteInEditMode]
    public class UICanvas : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the most recent UICanvas to wake. GetInstance returns null before any
        /// has woken.
        /// </summary>
        private static UICanvas m_Instance;

        [FormerlySerializedAs("canvas")]
        [SerializeField]
        private Canvas m_Canvas;

        [FormerlySerializedAs("canvasScaler")]
        [SerializeField]
        private CanvasScaler m_CanvasScaler;

        [FormerlySerializedAs("uiCamera")]
        [SerializeField]
        private Camera m_UICamera;

        [FormerlySerializedAs("uiLayer")]
        [SerializeField]
        private RectTransform m_UILayer;

        [FormerlySerializedAs("uiSize")]
        [SerializeField]
        private Vector2 m_UISize;

        public static UICanvas GetInstance()
        {
            return m_Instance;
        }

        /// <summary>
        /// UICanvas组件.
        /// </summary>
        public Canvas canvas
        {
            get { return m_Canvas;}
            set { m_Canvas = value;}
        }

        /// <summary>
        /// UI缩放控制组件.
        /// </summary>
        public CanvasScaler canvasScaler
        {
            get { return m_CanvasScaler;}
            set { m_CanvasScaler = value;}
        }

        /// <summary>
        /// UI专用摄像机.
        /// </summary>
        public Camera uiCamera
        {
            get { return m_UICamera;}
            set { m_UICamera = value;}
        }

        /// <summary>
        /// UI层.
        /// </summary>
        public RectTransform uiLayer
        {
            get { return m_UILayer;}
            set { m_UILayer = value;}
        }

        /// <summary>
        /// UI层尺寸策划设计初衷尺寸.
        /// </summary>
        public Vector2 uiSize
        {
            get { return m_UISize;}
            set { m_UISize = value;}
        }

        private void Awake()
        {
            m_Instance = this;
        }

        private void InitEventSystem()
        {
            
        }

        //Unity引擎方法.

        private void Start() 
        {
            Vector2 designSize = m_CanvasScaler.referenceResolution;
            // Only the exact match values 0 (width) and 1 (height) recompute the size. Any value
            // in between keeps the serialized uiSize before the offset is subtracted.
            if (m_CanvasScaler.matchWidthOrHeight == 0)
            {
                m_UISize = MatchScreen(true,designSize);
            }
            else if (m_CanvasScaler.matchWidthOrHeight == 1)
            {
                m_UISize = MatchScreen(false, designSize);
            }

            // 屏幕左右两边都有灰色带,是和offset数据的存储方式有关,用offset的right和left实际上是存了右边和左边灰色带的长度，而不是UI宽度。
            // 所以屏幕真正可用的宽度是uiSize + 左右两边灰色带总长度 , 创建方法看MPlugEditor
            float offset = (m_UILayer != null) ? Mathf.Abs(m_UILayer.offsetMax.x) : 0;
            // The bands are at the sides, so only the width loses the offset; with uiSize 1280x720
            // and offsetMax.x of -40 the result is 1240x720.
            m_UISize.x -= offset;
        }

        /// <summary>
        /// Keeps the matched axis at design size and scales the other by the screen ratio. Example:
        /// a 1280x720 design matching width on a 1920x1200 screen gives rate 1.5 and a size of
        /// 1280x800.
        /// </summary>
        private Vector2 MatchScreen(bool matchWidth, Vector2 designSize)
        {
            Vector2 uiSize = Vector2.zero;
            if (matchWidth)
            {
                float rate = Screen.width/designSize.x;
                uiSize.x = designSize.x;
                uiSize.y = Screen.height / rate;
            }
            else
            {
                float rate = Screen.height/designSize.y;
                uiSize.y = designSize.y;
                uiSize.x = Screen.width / rate;
            }
            return uiSize;
        }

        private void Update()
        {

        }
    }
}
