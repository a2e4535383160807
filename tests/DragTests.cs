/*
 * Drives the Drag component by calling its begin, drag and end handlers directly, with the mouse
 * position set through Host, then steps frames and reads the part's anchoredPosition. CreateDrag
 * puts a 100 × 100 part under the canvas's UI layer, sets the private m_IsInScreen flag and counts
 * the three events. DragPointer runs one frame between press and move. The cases cover moving in
 * UI units, a part anchored at a corner, a part pulled back onto the screen, and a part that is
 * not interactable.
 */
using BraraNex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace BraraNex.Tests
{
    public class DragTests : Scene
    {
        Drag m_Drag;
        RectTransform m_Part;
        int m_Begins, m_Drags, m_Ends;

        void CreateDrag(bool isInScreen = false)
        {
            Transform uiLayer = CreateCanvas().uiLayer;
            GameObject go = Create("Part", uiLayer);
            m_Part = (RectTransform)go.transform;
            m_Part.sizeDelta = new Vector2(100, 100);
            m_Drag = go.AddComponent<Drag>();
            // The flag is set before the object is activated, so it is in place when the component
            // starts.
            Host.SetField(m_Drag, "m_IsInScreen", isInScreen);
            m_Drag.onBeginDrag.AddListener(() => m_Begins++);
            m_Drag.onDrag.AddListener(() => m_Drags++);
            m_Drag.onEndDrag.AddListener(() => m_Ends++);
            // Activation comes only after the listeners are added, and one frame runs before any
            // drag begins.
            go.SetActive(true);
            Host.Step();
        }

        /// <summary>
        /// Presses at from, moves to to in a frame, and releases; positions in screen pixels.
        /// </summary>
        void DragPointer(Vector2 from, Vector2 to)
        {
            var data = new PointerEventData(EventSystem.current);
            Host.SetMouse(from, true);
            ((IBeginDragHandler)m_Drag).OnBeginDrag(data);
            // One frame passes with the pointer held at the start point before it moves.
            Host.Step();
            Host.SetMouse(to, true);
            ((IDragHandler)m_Drag).OnDrag(data);
            Host.SetMouse(to, false);
            ((IEndDragHandler)m_Drag).OnEndDrag(data);
        }

        static void AssertAt(Vector2 expected, RectTransform part)
        {
            // Positions are compared to three decimals to absorb float rounding.
            Assert.Equal(expected.x, part.anchoredPosition.x, 3);
            Assert.Equal(expected.y, part.anchoredPosition.y, 3);
        }

        [Fact]
        public void ThePartFollowsThePointerInUIUnits()
        {
            // On a 1440 × 2560 screen, a (+200, −100) pixel move becomes (+100, −50) UI units,
            // half the pixel distance with the sign kept.
            Host.SetScreen(1440, 2560);
            CreateDrag();

            DragPointer(new Vector2(200, 400), new Vector2(400, 300));
            // The end event has not come by the time OnEndDrag returns; it arrives in a later
            // frame, which RunUntil must see within its limit of 1.
            Assert.Equal((1, 1, 0), (m_Begins, m_Drags, m_Ends));
            Assert.True(Host.RunUntil(() => m_Ends == 1, 1));
            Host.Run(0.2f);
            AssertAt(new Vector2(100, -50), m_Part);
            Assert.Equal((1, 1, 1), (m_Begins, m_Drags, m_Ends));
        }

        [Fact]
        public void APartAnchoredAtACornerMovesFromWhereItIs()
        {
            // With the layer at 720 × 1280, the (+200, −100) pixel move lands as the same number
            // of units, so (100, 100) becomes (300, 0).
            CreateDrag();
            UICanvas.GetInstance().uiLayer.sizeDelta = new Vector2(720, 1280);
            m_Part.anchorMin = m_Part.anchorMax = Vector2.zero;
            // A z of 5 shows that the drag moves only x and y and leaves the local depth alone.
            m_Part.localPosition = new Vector3(0, 0, 5);
            m_Part.anchoredPosition = new Vector2(100, 100);

            DragPointer(new Vector2(360, 640), new Vector2(560, 540));
            Host.Run(0.2f);
            AssertAt(new Vector2(300, 0), m_Part);
            Assert.Equal(5, m_Part.localPosition.z);
        }

        [Fact]
        public void WithIsInScreenAPartDraggedOffScreenComesBack()
        {
            CreateDrag(isInScreen: true);

            DragPointer(new Vector2(360, 640), new Vector2(760, 540));
            Assert.True(Host.RunUntil(() => m_Ends == 1, 1));
            // The part first stops where the pointer left it, beyond the right edge, then slides
            // back over the following frames; y stays at −100 because it is in range.
            AssertAt(new Vector2(400, -100), m_Part);
            Host.Run(0.6f);
            // Half of the 720 wide screen less half of the part's width.
            AssertAt(new Vector2(310, -100), m_Part);
        }

        [Fact]
        public void NotInteractableNothingMovesAndNoEventComes()
        {
            CreateDrag();
            // Interaction is turned off after the listeners are registered, so the zero counts
            // show that Drag itself raised nothing.
            m_Drag.interactable = false;

            DragPointer(new Vector2(100, 100), new Vector2(300, 300));
            Host.Run(0.5f);
            AssertAt(Vector2.zero, m_Part);
            Assert.Equal((0, 0, 0), (m_Begins, m_Drags, m_Ends));
        }
    }
}
