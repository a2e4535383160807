/*
 * Drives one UI panel through its open and close cycle. Show enables the effect and drag
 * components according to their flags and raises onOpen with State.start. It then activates the
 * object and either hands the move to the PanelEffect or sets alpha, scale and position itself and
 * raises the finish stage. Hide blocks input and raises onClose with State.start, then either runs
 * the effect or calls OnCloseFinish, which gives the object to PanelManager.Remove. Show(Vector2)
 * and ClosePanel store a target position and turn on fixed-position mode before calling the plain
 * versions.
 */
using BraraNex.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BraraNex
{
    /// <summary>
    /// Panel面板.
    /// 所有UI的祖宗.
    /// 通过PanelEffect控制面板效果,如果不选择效果,那么就用默认效果.
    /// Drag控制界面拖拽
    /// UnityEvent为对外接口事件,可用于自定义打开完成后与关闭完成流程后要执行的事件.
    /// </summary>
    [AddComponentMenu("BraraNex/UI/Panel", 30)]
    [RequireComponent(typeof(Drag))]
    public class Panel : MComponent
    {
        /// <summary>
        /// Close reads only whether this is zoom. Zoom selects the SlideOut overload that takes a
        /// position; every other value uses the overload without arguments.
        /// </summary>
        [FormerlySerializedAs("hideEffect")]
        [SerializeField]
        private PanelEffectType m_HideEffect;

        [FormerlySerializedAs("showEffect")]
        [SerializeField]
        private PanelEffectType m_ShowEffect;

        /// <summary>
        /// Show and Hide animate only when this is true and a PanelEffect is assigned. Otherwise
        /// they change state at once.
        /// </summary>
        [FormerlySerializedAs("isActivePanelEffect")]
        [SerializeField]
        private bool m_IsActivePanelEffect;

        /// <summary>
        /// Awake replaces any Inspector value with the PanelEffect found on this GameObject, then
        /// passes this panel to it through InitView.
        /// </summary>
        [FormerlySerializedAs("panelEffect")]
        [SerializeField]
        private PanelEffect m_PanelEffect;

        /// <summary>
        /// Optional. When assigned, Awake adds Hide as its click listener.
        /// </summary>
        [FormerlySerializedAs("closeButton")]
        [SerializeField]
        private Button m_CloseButton;

        /// <summary>
        /// Each Show copies this onto the Drag component's enabled flag. Hide turns drag off
        /// whatever this holds.
        /// </summary>
        [FormerlySerializedAs("isActiveDrag")]
        [SerializeField]
        private bool m_IsActiveDrag = false;

        /// <summary>
        /// Awake replaces this with the Drag on this GameObject, which RequireComponent adds
        /// alongside the panel.
        /// </summary>
        [FormerlySerializedAs("dragPart")]
        [SerializeField]
        private Drag m_DragPart;

        /// <summary>
        /// May be null. The interactable toggles in Show and Hide are then skipped, and the alpha
        /// property reports 1.
        /// </summary>
        [FormerlySerializedAs("canvasGroup")]
        [SerializeField]
        private CanvasGroup m_CanvasGroup;

        /// <summary>
        /// Awake sets this from this transform; it is null if the transform is not a RectTransform.
        /// </summary>
        [FormerlySerializedAs("rectTransform")]
        [SerializeField]
        private RectTransform m_RectTransform;

        [FormerlySerializedAs("clickSound")]
        [SerializeField]
        private AudioClip m_ClickSound;

        /// <summary>
        /// When true, opening uses panelOpenPosition and a zoom close uses panelClosePosition. When
        /// false, opening targets (0, 0) and a zoom close uses the current anchored position.
        /// Show(Vector2) and ClosePanel set it to true and nothing here sets it back, so later
        /// plain calls keep using the stored positions.
        /// </summary>
        [FormerlySerializedAs("isUseStuckPosition")]
        [SerializeField]
        private bool m_IsUseStuckPosition;

        /// <summary>
        /// Anchored position the panel ends at when it opens in fixed-position mode.
        /// </summary>
        [FormerlySerializedAs("panelOpenPosition")]
        [SerializeField]
        private Vector2 m_PanelOpenPosition = Vector2.zero;

        [FormerlySerializedAs("panelClosePosition")]
        [SerializeField]
        private Vector2 m_PanelClosePosition = Vector2.zero;

        [FormerlySerializedAs("onClose")]
        [SerializeField]
        private CloseEvent m_OnClose = new CloseEvent();

        [FormerlySerializedAs("onOpen")]
        [SerializeField]
        private OpenEvent m_OnOpen = new OpenEvent();

        /// <summary>
        /// Looked up with FindObjectOfType the first time a close finishes, then reused.
        /// </summary>
        private PanelManager m_PanelManager;

        /// <summary>
        /// 界面隐藏动效类型.
        /// </summary>
        public PanelEffectType hideEffect
        {
            get { return m_HideEffect;}
            set { m_HideEffect = value;}
        }

        /// <summary>
        /// 界面显示动效类型.
        /// </summary>
        public PanelEffectType showEffect
        {
            get { return m_ShowEffect;}
            set { m_ShowEffect = value;}
        }

        /// <summary>
        /// 是否激活界面动效.
        /// </summary>
        public bool isActivePanelEffect
        {
            get { return m_IsActivePanelEffect;}
            set
            {
                // Besides storing the flag, the setter pushes it onto the effect component at once
                // instead of waiting for the next Show.
                m_IsActivePanelEffect = value;
                if (m_PanelEffect != null)
                {
                    m_PanelEffect.enabled = m_IsActivePanelEffect;
                }
            }
        }

        /// <summary>
        /// 界面动效组建.
        /// </summary>
        public PanelEffect panelEffect
        {
            get { return m_PanelEffect;}
            set { m_PanelEffect = value;}
        }

        /// <summary>
        /// 界面关闭按钮.
        /// </summary>
        public Button closeButton
        {
            get { return m_CloseButton;}
            set { m_CloseButton = value;}
        }

        /// <summary>
        /// 是否激活拖拽功能.
        /// </summary>
        public bool isActiveDrag
        {
            get { return m_IsActiveDrag;}
            set
            {
                // Pushes the flag onto the Drag component at once when one is assigned.
                m_IsActiveDrag = value;
                if (m_DragPart != null)
                {
                    m_DragPart.enabled = m_IsActiveDrag;
                }
            }
        }

        /// <summary>
        /// 界面拖拽组建.
        /// </summary>
        public Drag dragPart
        {
            get { return m_DragPart;}
            set { m_DragPart = value;}
        }

        /// <summary>
        /// 面板展示控制组件.
        /// </summary>
        public CanvasGroup canvasGroup
        {
            get { return m_CanvasGroup;}
            set { m_CanvasGroup = value;}
        }

        /// <summary>
        /// 界面透明度.
        /// </summary>
        public float alpha
        {
            get
            {
                // Without a CanvasGroup the panel reports full opacity and the setter discards the
                // value.
                if (m_CanvasGroup == null)
                {
                    return 1;
                }
                return m_CanvasGroup.alpha;
            }
            set
            {
                if (m_CanvasGroup != null)
                {
                    m_CanvasGroup.alpha = value;
                }
            }
        }

        /// <summary>
        /// 界面基础组件.
        /// </summary>
        public RectTransform rectTransform
        {
            get { return m_RectTransform;}
            set { m_RectTransform = value;}
        }

        /// <summary>
        /// 界面点击的声音.
        /// </summary>
        public AudioClip clickSound
        {
            get { return m_ClickSound;}
            set { m_ClickSound = value;}
        }

        /// <summary>
        /// 是否使用固定位置.
        /// </summary>
        public bool isUseStuckPosition
        {
            get { return m_IsUseStuckPosition;} 
            set { m_IsUseStuckPosition = value;} 
        }

        /// <summary>
        /// 界面打开的位置.
        /// </summary>
        public Vector2 panelOpenPosition
        {
            get { return m_PanelOpenPosition;}
            set { m_PanelOpenPosition = value;}
        }

        /// <summary>
        /// 界面关闭的位置.
        /// </summary>
        public Vector2 panelClosePosition
        {
            get { return m_PanelClosePosition;}
            set { m_PanelClosePosition = value;}
        }

        public CloseEvent onClose
        {
            get { return m_OnClose;}
            set { m_OnClose = value;}
        }

        public OpenEvent onOpen
        {
            get { return m_OnOpen;}
            set { m_OnOpen = value;}
        }

        /// <summary>
        /// Raises only the finish stage of onOpen. The instant path in Show raises that stage
        /// itself, but Open does not, so an animated open needs this method to mark its end.
        /// </summary>
        public void OnOpenFinish()
        {
            if (m_OnOpen != null)
            {
                m_OnOpen.Invoke(State.finish);
            }
        }

        /// <summary>
        /// Ends a close. It first unregisters the object from PanelManager, which updates the block
        /// mask and returns the object to the pool. It then raises the finish stage of onClose. The
        /// instant path of Hide calls this directly.
        /// </summary>
        public void OnCloseFinish()
        {
            if (m_PanelManager == null)
            {
                m_PanelManager = FindObjectOfType<PanelManager>();
            }
            m_PanelManager.Remove(gameObject);
            if (m_OnClose != null)
            {
                m_OnClose.Invoke(State.finish);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // These lookups overwrite whatever was assigned to the fields in the Inspector.
            m_RectTransform = this.transform as RectTransform;
            m_DragPart = Utils.GetComponent<Drag>(gameObject);
            m_PanelEffect = Utils.GetComponent<PanelEffect>(gameObject);
            m_CanvasGroup = Utils.GetComponent<CanvasGroup>(gameObject);
            // The effect receives this panel before any Show or Hide can start it.
            m_PanelEffect.InitView(this);
            // Awake runs once per instance, so a pooled panel that is spawned again does not
            // collect a second Hide listener.
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.AddListener(Hide);
            }
        }

        /// <summary>
        /// 隐藏界面.
        /// Close界面并带动效播放 (关闭动效)
        /// </summary>
        public void Hide()
        {
            // Input is blocked first, so the panel stops taking clicks while it closes.
            if (m_CanvasGroup != null)
            {
                m_CanvasGroup.interactable = false;
            }
            m_DragPart.enabled = false;
            PlayClickSound();
            // The start stage fires before the close path is chosen, so listeners receive it with
            // or without animation.
            if (m_OnClose != null)
            {
                m_OnClose.Invoke(State.start);
            }
            // Uses the same condition as Show: the animated path needs both the flag and a
            // PanelEffect.
            if (m_IsActivePanelEffect && m_PanelEffect != null)
            {
                Close(m_PanelClosePosition);
            }
            else
            {
                // OnCloseFinish runs before SetActive(false), so the finish listeners fire while
                // the object is still active.
                OnCloseFinish();
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 隐藏界面,并指定具体位置.
        /// ClosePanel界面并带动效播放 (关闭动效) ,可根据具体情况动态指定关闭后的位置.
        /// isUseStuckPosition = true 有效.
        /// </summary>
        /// <param name="position">关闭后显示的位置.</param>
        public void ClosePanel(Vector2 position)
        {
            // Fixed-position mode stays on after this call, so a later plain Hide with a zoom
            // effect reuses this close position.
            m_IsUseStuckPosition = true;
            m_PanelClosePosition = position;
            Hide();
        }

        /// <summary>
        /// Only the fixed-position zoom case uses the argument; the other three combinations ignore
        /// it.
        /// </summary>
        private void Close(Vector2 position)
        {
            if (m_IsUseStuckPosition)
            {
                // Only the zoom hide uses the target position; any other hide effect takes the
                // parameterless SlideOut.
                if (m_HideEffect == PanelEffectType.zoom)
                {
                    m_PanelEffect.SlideOut(position);
                }
                else
                {
                    m_PanelEffect.SlideOut();
                }
            }
            else
            {
                if (m_HideEffect == PanelEffectType.zoom)
                {
                    // Without a fixed position the zoom shrinks toward the current anchored
                    // position, so the panel closes where it was dragged to.
                    m_PanelEffect.SlideOut(rectTransform.anchoredPosition);
                }
                else
                {
                    m_PanelEffect.SlideOut();
                }
            }
        }

        /// <summary>
        /// 显示界面.
        /// Open界面并带动效播放 (打开动效)
        /// </summary>
        public void Show()
        {
            if (m_CanvasGroup != null)
            {
                // Hide turned interactable off, so opening must turn it back on.
                m_CanvasGroup.interactable = true;
            }
            // Effect and drag are reset from their flags on every open. This undoes Hide's
            // unconditional disabling of drag.
            if (m_PanelEffect != null)
            {
                m_PanelEffect.enabled = m_IsActivePanelEffect;
            }
            if (m_DragPart != null)
            {
                m_DragPart.enabled = m_IsActiveDrag;
            }
            if (m_OnOpen != null)
            {
                // The start stage can fire while the object is still inactive; activation comes
                // next.
                m_OnOpen.Invoke(State.start);
            }
            // The instant path of Hide deactivates the object, so a panel hidden that way is
            // switched back on here.
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            if (m_IsActivePanelEffect && m_PanelEffect != null)
            {
                Open(m_PanelOpenPosition);
            }
            else
            {
                // Without animation the panel is put straight into its final state: opacity 1,
                // scale (1, 1, 1), and either the stored open position or (0, 0).
                m_CanvasGroup.alpha = 1;
                rectTransform.localScale = Vector3.one;
                if (m_IsUseStuckPosition)
                {
                    rectTransform.anchoredPosition = m_PanelOpenPosition;
                }
                else
                {
                    rectTransform.anchoredPosition = Vector2.zero;
                }
                if (m_OnOpen != null)
                {
                    m_OnOpen.Invoke(State.finish);
                }
            }
            
            // Runs after positioning and only when drag is on. It takes the canvas scaler from the
            // UICanvas singleton, so UICanvas must have run Awake first.
            if (m_IsActiveDrag && m_DragPart != null)
            {
                Utils.CheckUIIsOutScreen(rectTransform, UICanvas.GetInstance().canvasScaler, false);
            }
        }

        /// <summary>
        /// 显示界面,并指定具体位置.
        /// ShowPanel界面并带动效播放 (打开动效) ,可根据具体情况动态指定打开后的位置.
        /// isUseStuckPosition = true 有效.
        /// </summary>
        /// <param name="position">打开后显示的位置.</param>
        public void Show(Vector2 position)
        {
            // Example: Show(new Vector2(100, 0)) and then later Show() opens at (100, 0) both
            // times, because the mode and position persist.
            m_IsUseStuckPosition = true;
            m_PanelOpenPosition = position;
            Show();
        }

        /// <summary>
        /// Example: with fixed-position mode off, SlideIn always targets (0, 0), whatever position
        /// is passed.
        /// </summary>
        private void Open(Vector2 position)
        {
            if (m_IsUseStuckPosition)
            {
                m_PanelEffect.SlideIn(position);
            }
            else
            {
                m_PanelEffect.SlideIn(Vector2.zero);
            }
        }

        private void PlayClickSound()
        {
            if (m_ClickSound == null)
            {
                m_ClickSound = Resources.Load<AudioClip>("SoundManager_sounds/click");
            }
        }

        /// <summary>
        /// Clearing the listeners drops the events' references to subscribers once this panel is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_OnClose != null)
            {
               m_OnClose.RemoveAllListeners(); 
            }
            if (m_OnOpen != null)
            {
                m_OnOpen.RemoveAllListeners(); 
            }
        }

        /// <summary>
        /// Both event types carry a State, so one listener can tell the start of a transition from
        /// its finish.
        /// </summary>
        [System.Serializable]
        public class CloseEvent : UnityEvent<State> { }

        [System.Serializable]
        public class OpenEvent : UnityEvent<State> { }
    }
}
