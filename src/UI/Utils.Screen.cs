/*
 * Converts the current touch or mouse position into canvas units that follow a CanvasScaler's
 * reference resolution and match mode, and pulls a RectTransform back inside the visible canvas
 * area. getTouchPosition feeds TouchToUGUI, which scales the touch's screen fraction by a canvas
 * size from GetUGUISize or GetContainerSize. GetContainerSize picks a side to match and hands it
 * to MatchScreen, and CheckUIIsOutScreen uses that size as its bounds. Nothing is cached: Screen
 * and Input are read on every call. Get-or-add component helpers close the file.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BraraNex.UI
{
    public partial class Utils
    {
        public static Vector3 getTouchPosition
        {
            get
            {
                Vector3 touchPos = Vector3.zero;
                if(Application.isMobilePlatform)
                {
                    // On mobile only the first touch, index 0, is read, so at least one touch must
                    // be active; other fingers are ignored.
                    touchPos = Input.GetTouch(0).position;
                }
                else
                {
                    touchPos = Input.mousePosition;
                }
                return touchPos;
            }
        }

        // 将当前屏幕触控转换为UGUI坐标 （考虑缩放）
        public static Vector2 TouchToUGUI(CanvasScaler canvasScaler)
        {
            Vector2 result = Vector2.zero;
            // 屏幕触摸坐标
            Vector3 touchPos = getTouchPosition;
            // UGUI屏幕大小
            Vector2 ugui_size = canvasScaler.screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight ? GetUGUISize(canvasScaler) : GetContainerSize(canvasScaler);
            // 触摸点占屏幕宽高的比例
            float screen_width_scale = touchPos.x/Screen.width;
            float screen_height_scale = touchPos.y / Screen.height;

            // Example: touch x 540 on a 1080-wide screen gives 0.5, and a canvas width of 720
            // turns it into 360; the origin stays bottom-left like screen coordinates.
            result.x = screen_width_scale * ugui_size.x;
            result.y = screen_height_scale * ugui_size.y;
            return result;
        }

        // 给出 CanvasScaler  调用GetUGUISize 计算正确UI屏幕坐标大小
        public static Vector2 GetUGUISize(CanvasScaler canvasScaler)
        {
            Vector2 result = Vector2.zero;
            result.x = canvasScaler.referenceResolution.x;
            result.y = canvasScaler.referenceResolution.y;

            CanvasScaler.ScreenMatchMode screenMatchMode = canvasScaler.screenMatchMode;
            // Only a match value of exactly 0 or 1 changes a side; values in between leave the
            // reference resolution untouched.
            if (screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight)
            {
                // 按屏幕宽高自动判断算法
                if (canvasScaler.matchWidthOrHeight == 0)
                {
                    // 匹配宽
                    result.y = Screen.height/ (Screen.width / result.x); 
                }
                else if (canvasScaler.matchWidthOrHeight == 1)
                {
                    // 匹配高
                    result.x = Screen.width / (Screen.height / result.y);
                }
            }
            else
            {
                // Any other mode still returns the unadjusted reference resolution after logging.
                Debug.LogError("对齐格式没有FIX");
            }

            return result;
        }

        // 用于检测 UI 移动出 屏幕范围，如果出了则将UI移动到屏幕内  anchoredPosition  要注意锚点要是 0,0  
        public static Tweener CheckUIIsOutScreen(RectTransform ui, CanvasScaler uiScaler,bool useTweenerBack = true)
        {
            return CheckUIIsOutScreen(ui,GetContainerSize(uiScaler),useTweenerBack);
        }
        public static Tweener CheckUIIsOutScreen(RectTransform ui, Vector2 containerSize, bool useTweenerBack = true)
        {
            Tweener tween = null;
            Vector2 uiSize = ui.sizeDelta;
            // Half extents are the bounds because the check treats anchoredPosition as an offset
            // from the container centre.
            Vector2 screenSize = new Vector2(containerSize.x * 0.5f,containerSize.y*0.5f);
            Vector2 uiPos = ui.anchoredPosition;
            // 计算偏移值
            float offsetX = Mathf.Abs(uiPos.x) + uiSize.x * 0.5f - screenSize.x;
            float offsetY = Mathf.Abs(uiPos.y) + uiSize.y * 0.5f - screenSize.y;
            if (offsetX > 0)
            {
                if (uiPos.x > 0) //如果 UI坐标是 正值则取反作用
                    offsetX *= -1;
            }
            else
            {
                offsetX = 0;
            }
            if (offsetY > 0)
            {
                if (uiPos.y > 0) //如果 UI坐标是 正值则取反作用
                    offsetY *= -1;
            }
            else
            {
                offsetY = 0;
            }
            if (useTweenerBack)
            {
                // No tween is created when nothing overflows, and the instant branch also returns
                // null, so callers must allow a null result.
                if (offsetY != 0 || offsetX != 0)
                {
                    // SetUpdate(true) lets the tween run while timeScale is zero.
                    tween = ui.DOAnchorPos(new Vector2(uiPos.x + offsetX, uiPos.y + offsetY), 0.5f).SetEase(Ease.OutCubic).SetUpdate(true);
                }
            }
            else
            {
                // The snap writes the position even when both offsets are zero.
                ui.anchoredPosition = new Vector2(uiPos.x + offsetX, uiPos.y + offsetY);
            }
            return tween;
        }

        // 获取当前UGUI 世界坐标大小
        public static Vector2 GetContainerSize(CanvasScaler uiScaler)
        {
            Vector2 designSize = uiScaler.referenceResolution;

            Vector2 containerSize = Vector2.zero;
            switch (uiScaler.screenMatchMode)
            {
                case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight:
                    // Match values strictly between 0 and 1 hit no branch, so the result stays
                    // Vector2.zero.
                    if (uiScaler.matchWidthOrHeight == 0)
                    {
                        containerSize = MatchScreen(true, designSize);
                    }
                    else if (uiScaler.matchWidthOrHeight == 1)
                    {
                        containerSize = MatchScreen(false, designSize);
                    }
                    break;
                case CanvasScaler.ScreenMatchMode.Expand:
                    {
                        // Example: design 1080x1920 on a 1440x1920 screen gives widthScale 1.33
                        // and heightScale 1.0, so height is matched and the container is
                        // 1440x1920. Expand matches the smaller factor so the whole design area
                        // stays visible.
                        float widthScale = Screen.width / designSize.x;
                        float heightScale = Screen.height / designSize.y;
                        if (widthScale < heightScale)
                        {
                            containerSize = MatchScreen(true, designSize);
                        }
                        else
                        {
                            containerSize = MatchScreen(false, designSize);
                        }
                    }
                    break;
                case CanvasScaler.ScreenMatchMode.Shrink:
                    {
                        float widthScale = Screen.width / designSize.x;
                        float heightScale = Screen.height / designSize.y;
                        // Shrink matches the larger factor, so the container never exceeds the
                        // design size on the unmatched side.
                        if (widthScale > heightScale)
                        {
                            containerSize = MatchScreen(true, designSize);
                        }
                        else
                        {
                            containerSize = MatchScreen(false, designSize);
                        }
                    }
                    break;
            }

            return containerSize;
        }

        static Vector2 MatchScreen(bool matchWidth, Vector2 designSize)
        {
            Vector2 screenSize = Vector2.zero;
            if (matchWidth)
            {
                // One side is fixed to the design size and the other scales by the same ratio.
                // Example: design width 1080 on a 1440x2560 screen gives scale 1.33 and height
                // 1920.
                float scaleValue = Screen.width / designSize.x;
                screenSize.x = designSize.x;
                screenSize.y = Screen.height / scaleValue;
            }
            else
            {
                float scaleValue = Screen.height / designSize.y;
                screenSize.y = designSize.y;
                screenSize.x = Screen.width / scaleValue;
            }

            return screenSize;
        }



        /// <summary>
        /// 扩展GameObject.GetComponent
        /// 如果有就直接返回，没有就创建组件
        /// </summary>
        public static T GetComponent<T>(GameObject go) where T :Component
        {
            T t = go.GetComponent<T>();
            // Unity's overloaded null check also treats a destroyed component as missing, so a new
            // one is added in that case.
            if(t == null)
            {
                t = go.AddComponent<T>();
            }
            return t;
        }
        /// <summary>
        /// 扩展Transform.GetComponent
        /// 如果有就直接返回，没有就创建组件
        /// </summary>
        public static T GetComponent<T>(Transform trans) where T : Component
        {
            // Forwards to the GameObject overload so the get-or-add rule lives in one place.
            return GetComponent<T>(trans.gameObject);
        }

        public static T GetComponent<T>(Component component) where T :Component
        {
            return GetComponent<T>(component.gameObject);
        }
    }
}
