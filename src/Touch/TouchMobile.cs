using System.Collections.Generic;
using UnityEngine;

namespace BraraNex.Touch
{
    /// <summary>
    /// 移动端触摸: every finger followed on its own, reported with its fingerId.
    /// </summary>
    public class TouchMobile
    {
        private readonly TouchManager m_Manager;

        /// <summary>
        /// The last position of each finger whose press was taken.
        /// </summary>
        private readonly Dictionary<int, Vector2> m_LastPositions = new Dictionary<int, Vector2>();

        /// <summary>
        /// 当前位移: the last move of a finger since the frame before, in screen pixels.
        /// </summary>
        public Vector2 offest;

        public TouchMobile(TouchManager manager)
        {
            m_Manager = manager;
        }

        public void Update()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                UnityEngine.Touch touch = Input.GetTouch(i);
                int id = touch.fingerId;
                if (touch.phase == TouchPhase.Began)
                {
                    // A press over the UI is ignored until it is released.
                    if (!m_Manager.isPointerOverUI(touch.position))
                    {
                        m_LastPositions[id] = touch.position;
                        TouchPlatform.Press(m_Manager, touch.position, id);
                    }
                }
                else if (m_LastPositions.TryGetValue(id, out Vector2 last))
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        m_LastPositions.Remove(id);
                        offest = Vector2.zero;
                        m_Manager.onTouchUp.Invoke(id);
                        continue;
                    }
                    offest = touch.position - last;
                    m_LastPositions[id] = touch.position;
                    if (m_Manager.isDragMove && offest != Vector2.zero)
                    {
                        m_Manager.onTouchMove.Invoke(offest, id);
                    }
                }
            }
        }
    }
}
