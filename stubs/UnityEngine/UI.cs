// Stand-in for the Unity engine (not Unity's code): the UI parts that the library calls.
namespace UnityEngine.UI
{
    /// <summary>
    /// This stub only stores its settings and never scales a canvas, unlike Unity's CanvasScaler,
    /// which sets the canvas scale factor from the screen size each frame.
    /// </summary>
    public class Image : Behaviour
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        [SerializeField]
        bool m_Interactable = true;

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink,
        }

        [SerializeField]
        Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField]
        ScreenMatchMode m_ScreenMatchMode;
        [SerializeField]
        float m_MatchWidthOrHeight;

        public Vector2 referenceResolution
        {
            get => m_ReferenceResolution;
            set => m_ReferenceResolution = value;
        }

        public ScreenMatchMode screenMatchMode
        {
            get => m_ScreenMatchMode;
            set => m_ScreenMatchMode = value;
        }

        public float matchWidthOrHeight
        {
            get => m_MatchWidthOrHeight;
            set => m_MatchWidthOrHeight = value;
        }
    }
}
