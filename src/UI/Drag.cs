/*
 * Lets a UI element be dragged with the pointer, moving a target RectTransform by the pointer's
 * change in canvas coordinates. Each drag step adds the pointer delta to a target position and
 * eases the element there with a short DOTween tween that runs on unscaled time. At drag end it
 * waits for that tween to finish, then, if pulling back is enabled, gets a return tween from
 * Utils.CheckUIIsOutScreen, and raises the end event. All three handlers do nothing while the
 * object is inactive or not interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace BraraNex.UI
{
    /// <summary>
    /// 拖动
    /// </summary>
    [AddComponentMenu("BraraNex/UI/Drag", 30)]
    public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [FormerlySerializedAs("interactable")]
        [SerializeField]
        bool m_Interactable = true;
        /// <summary>
        /// 是否可以点击
        /// </summary>
        public bool interactable
        {
            set
            {
                m_Interactable = value;

                // Keeps a Button on the same object in step, so it stops taking clicks when
                // dragging is disabled.
                var button = GetComponent<Button>();
                if (button != null)
                {
                    button.interactable = m_Interactable;
                }
            }
            get => m_Interactable;
        }

        [FormerlySerializedAs("isInScreen")]
        [SerializeField]
        bool m_IsInScreen;
        /// <summary>
        /// 是否出屏后拉回屏幕
        /// </summary>
        public bool isInScreen { set => m_IsInScreen = value; get => m_IsInScreen; }

        [FormerlySerializedAs("activeDragPart")]
        [SerializeField]
        RectTransform m_ActiveDragPart;
        /// <summary>
        /// 响应接触RectTransform的区域
        /// </summary>
        public RectTransform activeDragPart { set => m_ActiveDragPart = value; get => m_ActiveDragPart; }

        [FormerlySerializedAs("dragPart")]
        [SerializeField]
        RectTransform m_DragPart;
        /// <summary>
        /// 拖拽目标的RectTransform
        /// </summary>
        public RectTransform dragPart { set => m_DragPart = value; get => m_DragPart; }

        /// <summary>
        /// UI 拖拽开始
        /// </summary>
        [System.Serializable]
        public class TouchBeginDrag : UnityEvent
        {
            
        }

        [FormerlySerializedAs("onBeginDrag")]
        [SerializeField]
        TouchBeginDrag m_OnBeginDrag = new TouchBeginDrag();

        /// <summary>
        /// 拖拽开始事件
        /// </summary>
        public TouchBeginDrag onBeginDrag { set => m_OnBeginDrag = value; get => m_OnBeginDrag; }

        /// <summary>
        /// UI 拖拽中
        /// </summary>
        [System.Serializable]
        public class TouchDrag : UnityEvent
        {
            
        }

        [FormerlySerializedAs("onDrag")]
        [SerializeField]
        TouchDrag m_OnDrag = new TouchDrag();

        /// <summary>
        /// 拖拽中 事件
        /// </summary>
        public TouchDrag onDrag { set => m_OnDrag = value; get => m_OnDrag; }

        /// <summary>
        /// UI 拖拽结束
        /// </summary>
        [System.Serializable]
        public class TouchEndDrag : UnityEvent
        {
           
        }

        [FormerlySerializedAs("onEndDrag")]
        [SerializeField]
        TouchEndDrag m_OnEndDrag = new TouchEndDrag();

        /// <summary>
        /// 拖拽结束事件
        /// </summary>
        public TouchEndDrag onEndDrag { set => m_OnEndDrag = value; get => m_OnEndDrag; }


        /// <summary>
        /// One tween at a time: MoveToTarget and CheckIsOutScreen both store theirs here, and
        /// OnDestroy kills it.
        /// </summary>
        Tweener m_Tweener;
        RectTransform m_RectTransform;
        /// <summary>
        /// m_TargetLastPos is where the element should end up and m_DragMouseLastPosition is the
        /// pointer's previous canvas position; their difference drives every step.
        /// </summary>
        Vector2 m_TargetLastPos;
        Vector2 m_DragMouseLastPosition;
        void Awake()
        {
            m_RectTransform = transform as RectTransform;
            // Both parts default to this element itself when left empty.
            if (m_ActiveDragPart == null)
            {
                m_ActiveDragPart = m_RectTransform;
            }
            if (m_DragPart == null)
            {
                m_DragPart = m_RectTransform;
            }
        }


        void MoveToTarget()
        {
            if (m_Tweener != null)
            {
                // Killing the previous tween keeps two tweens from moving the element at once.
                m_Tweener.Kill();
            }
            // SetUpdate(true) runs the 0.1 second tween on unscaled time, so the element still
            // follows when Time.timeScale is slowed or zero; on completion m_Tweener is cleared,
            // which sends the next OnDrag to MoveToTarget.
            m_Tweener = m_DragPart.DOAnchorPos(m_TargetLastPos, 0.1f).SetUpdate(true).OnComplete(() =>
            {
                m_Tweener.Kill();
                m_Tweener = null;
            });
        }

        bool CanActive()
        {
            // activeSelf tests only this object's own flag, not its parents'.
            if (!gameObject.activeSelf || !m_Interactable)
            {
                return false;
            }

            return true;
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (!CanActive())
            {
                return;
            }

            var pointer = Utils.TouchToUGUI(UICanvas.GetInstance().canvasScaler);

            // Tweening to the current position stops any running pull-back tween and holds the
            // element where it is.
            m_TargetLastPos = m_DragPart.anchoredPosition;
            MoveToTarget();

            m_DragMouseLastPosition = pointer;

            m_OnBeginDrag.Invoke();
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!CanActive())
            {
                return;
            }

            var pointer = Utils.TouchToUGUI(UICanvas.GetInstance().canvasScaler);
            // Example: the pointer was at (100, 200) and is now at (130, 190), so the offset is
            // (30, -10) and a target at (0, 0) moves to (30, -10).
            var offset = pointer - m_DragMouseLastPosition;
            m_TargetLastPos += offset;
            if (m_Tweener != null)
            {
                // Restarts the running tween from the element's current position toward the new
                // target, so fast moves chain smoothly.
                m_Tweener.ChangeEndValue(m_TargetLastPos, true).Restart();
            }
            else
            {
                MoveToTarget();
            }

            m_DragMouseLastPosition = pointer;

            m_OnDrag.Invoke();
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (!CanActive())
            {
                return;
            }

            if (m_Tweener != null)
            {
                if (m_Tweener.IsComplete())
                {
                    m_Tweener.Kill();
                    CheckIsOutScreen();
                    onEndDrag.Invoke();
                }
                else
                {
                    // The check and event wait until the element reaches its last target, so the
                    // out-of-screen test sees the final position; this callback replaces the one
                    // set in MoveToTarget.
                    m_Tweener.OnComplete(() =>
                    {
                        m_Tweener.Kill();
                        CheckIsOutScreen();
                        onEndDrag.Invoke();
                    });
                }
            }
            else
            {
                CheckIsOutScreen();
                onEndDrag.Invoke();
            }
        }

        private void OnDestroy()
        {
            if (m_OnBeginDrag != null)
            {
                m_OnBeginDrag.RemoveAllListeners();
            }
            if (m_OnDrag != null)
            {
                m_OnDrag.RemoveAllListeners();
            }
            if (m_OnEndDrag != null)
            {
                m_OnEndDrag.RemoveAllListeners();
            }
            if (m_Tweener != null)
            {
                // Killing the tween stops it writing to a destroyed RectTransform.
                m_Tweener.Kill();
                m_Tweener = null;
            }
        }

        /// <summary>
        /// 检测拖动的物体是否越界
        /// </summary>
        void CheckIsOutScreen()
        {
            if (!m_IsInScreen)
            {
                return;
            }

            // The returned tween is stored so that the next drag or OnDestroy kills it.
            m_Tweener = Utils.CheckUIIsOutScreen(m_DragPart, UICanvas.GetInstance().uiSize, true);
        }
    }
}
