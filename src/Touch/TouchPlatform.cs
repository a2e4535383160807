using UnityEngine;

namespace BraraNex.Touch
{
    /// <summary>
    /// 鼠标触摸: the left mouse button, reported with id 0.
    /// </summary>
    public class TouchPlatform
    {
        private readonly TouchManager m_Manager;
        private bool m_IsPressed;
        private Vector2 m_LastPosition;

        /// <summary>
        /// 当前位移: the move since the last frame while pressed, in screen pixels.
        /// </summary>
        public Vector2 offest;

        public TouchPlatform(TouchManager manager)
        {
            m_Manager = manager;
        }

        public void Update()
        {
            Vector2 point = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                // A press over the UI is ignored until it is released.
                m_IsPressed = !m_Manager.isPointerOverUI(point);
                m_LastPosition = point;
                if (m_IsPressed)
                {
                    Press(m_Manager, point, 0);
                }
            }
            else if (m_IsPressed && Input.GetMouseButton(0))
            {
                offest = point - m_LastPosition;
                m_LastPosition = point;
                if (m_Manager.isDragMove && offest != Vector2.zero)
                {
                    m_Manager.onTouchMove.Invoke(offest, 0);
                }
            }
            else if (m_IsPressed && Input.GetMouseButtonUp(0))
            {
                m_IsPressed = false;
                offest = Vector2.zero;
                m_Manager.onTouchUp.Invoke(0);
            }
        }

        /// <summary>
        /// Hands the 2D and 3D objects under the point to the manager's down events.
        /// </summary>
        internal static void Press(TouchManager manager, Vector2 point, int id)
        {
            if (!manager.isCheckTouchObject)
            {
                return;
            }
            if (manager.isTouchAbled2D)
            {
                Collider2D collider = Physics2D.OverlapPoint(manager.mainCamera.ScreenToWorldPoint(point));
                if (collider != null)
                {
                    manager.onTouchDown2D.Invoke(collider, id);
                }
            }
            if (manager.isTouchAbled3D && Physics.Raycast(manager.mainCamera.ScreenPointToRay(point), out RaycastHit hit))
            {
                manager.onTouchDown3D.Invoke(hit.collider, id);
            }
        }
    }
}
