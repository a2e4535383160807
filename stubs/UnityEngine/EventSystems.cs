// Stand-in for the Unity engine (not Unity's code): the event system's UI hit test and the drag
// handler interfaces. UI is laid out in screen pixels: an Image's rect is its sizeDelta around
// its object's position.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void Awake()
        {
            current = this;
        }

        /// <summary>
        /// Every active Image whose rect holds the pointer's position.
        /// </summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 point = eventDataCurrentPosition.position;
            foreach (Image image in Host.Components<Image>())
            {
                Vector2 centre = image.transform.position;
                Vector2 size = image.transform is RectTransform rect ? rect.sizeDelta : Vector2.zero;
                if (Mathf.Abs(point.x - centre.x) <= size.x * 0.5f && Mathf.Abs(point.y - centre.y) <= size.y * 0.5f)
                {
                    raycastResults.Add(new RaycastResult { gameObject = image.gameObject });
                }
            }
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
