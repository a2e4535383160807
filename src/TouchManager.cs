/*
 * Routes touch or mouse input through a platform helper and exposes the events and settings it
 * uses. Awake settles the single instance, caches the main camera and a reusable PointerEventData,
 * and creates either a TouchMobile or a TouchPlatform depending on Application.isMobilePlatform;
 * Update and offest then forward to whichever one was created. When offset checking is on, Awake
 * switches off object hits and switches on move tracking. isPointerOverUI lets callers test
 * whether a screen point lies over any UI raycast target, and the four UnityEvents carry results
 * out to listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;
using BraraNex.Touch;

namespace BraraNex
{
    /// <summary>
    /// 触摸管理器
    /// </summary>
    public class TouchManager : MonoBehaviour
    {
        #region Event
        [Title("响应事件")]

        [SerializeField]
        TouchDown2DEvent m_TouchDown2D = new TouchDown2DEvent();
        /// <summary>
        /// 2DObject触摸事件
        /// </summary>
        public TouchDown2DEvent onTouchDown2D { set => m_TouchDown2D = value; get => m_TouchDown2D; }
        /// <summary>
        /// 2DObject触摸事件
        /// </summary>
        public class TouchDown2DEvent : UnityEvent<Collider2D, int>
        {

        }

        [SerializeField]
        TouchDown3DEvent m_TouchDown3D = new TouchDown3DEvent();
        /// <summary>
        /// 3DObject触摸事件
        /// </summary>
        public TouchDown3DEvent onTouchDown3D { set => m_TouchDown3D = value; get => m_TouchDown3D; }
        /// <summary>
        /// 3Dbject触摸事件
        /// </summary>
        public class TouchDown3DEvent : UnityEvent<Collider, int>
        {
            
        }

        [SerializeField]
        TouchMoveEvent m_TouchMove = new TouchMoveEvent();
        /// <summary>
        /// 触摸移动事件,拖拽
        /// </summary>
        public TouchMoveEvent onTouchMove { set => m_TouchMove = value; get => m_TouchMove; }
        /// <summary>
        /// 移动触摸时间
        /// </summary>
        public class TouchMoveEvent : UnityEvent<Vector2, int>
        {
            
        }

        [SerializeField]
        TouchUpEvent m_TouchUp = new TouchUpEvent();
        /// <summary>
        /// 单指触摸抬起事件
        /// </summary>
        public TouchUpEvent onTouchUp { set => m_TouchUp = value; get => m_TouchUp; }
        /// <summary>
        /// 单指触摸抬起事件
        /// </summary>
        public class TouchUpEvent : UnityEvent<int>
        {
            
        }

        /// <summary>
        /// The null checks are needed because the public setters accept null.
        /// </summary>
        private void OnDestroy()
        {
            if (m_TouchUp != null)
            {
                m_TouchUp.RemoveAllListeners();
            }
            if (m_TouchMove != null)
            {
                m_TouchMove.RemoveAllListeners();
            }
            if (m_TouchDown2D != null)
            {
                m_TouchDown2D.RemoveAllListeners();
            }
            if (m_TouchDown3D != null)
            {
                m_TouchDown3D.RemoveAllListeners();
            } 
        }
        #endregion

        #region Param
        [Title("参数")]

        [Tooltip("是否判断UGUI阻拦")]
        [SerializeField]
        bool m_TouchOverUI = true;

        [SerializeField]
        bool m_DontDestroy = true;

        /// <summary>
        /// 2DObject是否可以点击
        /// </summary>
        public bool isTouchAbled2D { get => m_TouchAbled_2D; }

        /// <summary>
        /// 3DObject是否可以点击
        /// </summary>
        public bool isTouchAbled3D { get => m_TouchAbled_3D; }

        /// <summary>
        /// 拖拽移动
        /// </summary>
        public bool isDragMove { get => m_IsMove; }

        /// <summary>
        /// 当前摄像机
        /// </summary>
        public Camera mainCamera { get => m_MainCamera; }

        /// <summary>
        /// 检测碰触
        /// </summary>
        public bool isCheckTouchObject { get => m_IsCheckTocuhObject; }

        /// <summary>
        /// 检测触碰点位移
        /// </summary>
        public bool isCheckTouchOffest { get => m_IsCheckTouchOffest; }

        /// <summary>
        /// 当前位移
        /// </summary>
        public Vector2 offest
        {
            get
            {
                // Same test as Awake, so the helper read here is the one that was created.
                if (Application.isMobilePlatform)
                {
                    return m_Mobile.offest;
                }
                return m_Platform.offest;
            }
        }
        #endregion

        #region Method

        #region 单例
        void Awake()
        {
            // A persistent manager already there stays; a second one, from its scene loaded
            // again, goes, so touches are not handled twice.
            if (instance != null && instance != this && instance.m_DontDestroy)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            // Built once against the EventSystem current at Awake and reused by every
            // isPointerOverUI call, with only its position changing.
            m_EventDataCurrentPosition = new PointerEventData(EventSystem.current);

            // Camera.main is read only here, so mainCamera keeps this camera even if another one
            // becomes main later.
            m_MainCamera = Camera.main;

            // Exactly one helper exists afterwards, and Update picks it by a null check.
            if (Application.isMobilePlatform)
            {
                m_Mobile = new TouchMobile(this);
            }
            else
            {
                m_Platform = new TouchPlatform(this);
            }

            // Offset mode overrides the inspector values: object checks and both 2D and 3D hits
            // are forced off and move tracking on, whatever was set.
            if (m_IsCheckTouchOffest)
            {
                m_IsCheckTocuhObject = false;
                m_TouchAbled_2D = false;
                m_TouchAbled_3D = false;
                m_IsMove = true;
            }

            // Kept across scene loads; the guard at the top of Awake then removes copies that
            // later loads bring in.
            if(m_DontDestroy)
            {
                DontDestroyOnLoad (this);
            }
        }
        #endregion

        #region Update
        void Update()
        {
            // Nothing runs when neither helper exists, as on a duplicate whose Awake returned
            // early.
            if (m_Mobile != null)
            {
                m_Mobile.Update();
            }
            else if (m_Platform != null)
            {
                m_Platform.Update();
            }
        }
        #endregion

        #region UGUIPointer
        /// <summary>
        /// 判断是否触碰到UGUI上
        /// </summary>
        /// <param name="point">点</param>
        /// <returns></returns>
        public bool isPointerOverUI(Vector3 point)
        {
            // With UI blocking turned off, no point counts as over UI.
            if (!m_TouchOverUI)
                return false;

            m_EventDataCurrentPosition.position = point;
            // A fresh list each call keeps results from an earlier query out of the count; any hit
            // at all makes the method return true.
            m_RaycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(m_EventDataCurrentPosition, m_RaycastResults);
            return m_RaycastResults.Count > 0;
        }
        PointerEventData m_EventDataCurrentPosition;
        List<RaycastResult> m_RaycastResults;
        #endregion

        #region 私有成员
        Vector3 m_Point;
        RaycastHit2D m_Hit2D;
        RaycastHit m_Hit;
        #endregion

        #endregion

        #region 成员
        /// <summary>
        /// Set by the Awake of the manager that stays; a duplicate that destroys itself leaves it
        /// unchanged.
        /// </summary>
        public static TouchManager instance;

        /// <summary>
        /// 检测碰触物体
        /// </summary>
        [Title("操作")]
        [Tooltip("检测碰触物体")]
        [SerializeField]
        bool m_IsCheckTocuhObject = true;

        /// <summary>
        /// 允许碰触2D物体
        /// </summary>
        [Tooltip("2D部分是否可以点击")]
        [SerializeField]
        bool m_TouchAbled_2D;

        /// <summary>
        /// 允许碰触3D物体
        /// </summary>
        [Tooltip("3D部分是否可以点击")]
        [SerializeField]
        bool m_TouchAbled_3D;

        /// <summary>
        /// 是否移动
        /// </summary>
        [Tooltip("是否追踪点击移动")]
        [SerializeField]
        bool m_IsMove;

        /// <summary>
        /// 检测触碰点位移
        /// </summary>
        [Tooltip("检测触碰点位移")]
        [SerializeField]
        bool m_IsCheckTouchOffest;

        /// <summary>
        /// 当前摄像机
        /// </summary>
        Camera m_MainCamera;

        /// <summary>
        /// 移动端触摸
        /// </summary>
        TouchMobile m_Mobile;

        /// <summary>
        /// 非移动端触摸
        /// </summary>
        TouchPlatform m_Platform; 
        #endregion
    }
}
