/*
 * Checks TouchManager, which turns mouse or finger input into touch-down events for 2D and 3D
 * colliders, move events carrying the offset since the press, and release events, each tagged with
 * a pointer id. Each test builds a camera, two colliders and a manager, feeds one input state per
 * host frame, and compares the recorded event strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace BraraNex.Tests
{
    public class TouchManagerTests : Scene
    {
        // On a 720x1280 screen, a camera of size 5 at the origin shows 128 pixels a unit.
        static readonly Vector2 Box2D = new Vector2(616, 640);
        /// <summary>
        /// At 128 pixels a unit, the 2D box at world x 2 sits at 360 + 256 = 616 pixels, and the 3D
        /// box at x -2 sits at 360 - 256 = 104, both at mid height 640.
        /// </summary>
        static readonly Vector2 Box3D = new Vector2(104, 640);

        readonly List<string> m_Events = new List<string>();
        Collider2D m_Collider2D;
        Collider m_Collider3D;

        /// <summary>
        /// Each call builds another camera, event system, pair of colliders and manager, which the
        /// reload test uses to make a second manager.
        /// </summary>
        TouchManager CreateTouchManager(bool offset = false)
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.localPosition = new Vector3(0, 0, -10);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            m_Collider2D = new GameObject("Box2D").AddComponent<Collider2D>();
            m_Collider2D.transform.localPosition = new Vector3(2, 0, 0);
            m_Collider3D = new GameObject("Box3D").AddComponent<Collider>();
            m_Collider3D.transform.localPosition = new Vector3(-2, 0, 0);

            GameObject go = Create("TouchManager");
            TouchManager manager = go.AddComponent<TouchManager>();
            // Both collider kinds, move events and, when asked, offset checking are switched on
            // through private fields while the object is still inactive.
            Host.SetField(manager, "m_TouchAbled_2D", true);
            Host.SetField(manager, "m_TouchAbled_3D", true);
            Host.SetField(manager, "m_IsMove", true);
            Host.SetField(manager, "m_IsCheckTouchOffest", offset);
            go.SetActive(true);
            // Touch-downs record the collider name and id, and moves record the offset vector and
            // id.
            manager.onTouchDown2D.AddListener((c, id) => m_Events.Add($"2D {c.name} {id}"));
            manager.onTouchDown3D.AddListener((c, id) => m_Events.Add($"3D {c.name} {id}"));
            manager.onTouchMove.AddListener((v, id) => m_Events.Add($"move {v} {id}"));
            manager.onTouchUp.AddListener(id => m_Events.Add($"up {id}"));
            return manager;
        }

        static void Mouse(Vector2 position, bool pressed)
        {
            Host.SetMouse(position, pressed);
            Host.Step();
        }

        [Fact]
        public void MouseClicksHitTheBoxesAndMovesAndReleasesAreReported()
        {
            TouchManager manager = CreateTouchManager();
            Mouse(Box2D, true);
            Mouse(Box2D, false);
            Mouse(Box3D, true);
            // A drag of 10, -5 after pressing the 3D box sets offest and reports one move with
            // that vector.
            Mouse(Box3D + new Vector2(10, -5), true);
            Assert.Equal(new Vector2(10, -5), manager.offest);
            // Holding still at the same point reports no second move, as the expected list shows.
            Mouse(Box3D + new Vector2(10, -5), true);
            Mouse(Box3D, false);
            // Release resets offest to zero and reports up for mouse id 0.
            Assert.Equal(Vector2.zero, manager.offest);
            Assert.Equal(new[] { "2D Box2D 0", "up 0", "3D Box3D 0", "move (10.00, -5.00) 0", "up 0" }, m_Events);
        }

        [Fact]
        public void AManagerFromASceneLoadedAgainGoesAndTouchesComeOnce()
        {
            TouchManager first = CreateTouchManager();
            TouchManager second = CreateTouchManager();
            Assert.Same(first, TouchManager.instance);
            // Comparing with == uses Unity's null check for destroyed objects: the second manager
            // has removed itself, and the first stays the instance.
            Assert.True(second == null);
            Mouse(Box2D, true);
            Assert.Equal(new[] { "2D Box2D 0" }, m_Events);
        }

        [Fact]
        public void PressOverUIIsIgnoredAndOffsetTrackingHitsNothing()
        {
            CreateTouchManager();
            GameObject button = new GameObject("Button");
            ((RectTransform)button.AddComponent<RectTransform>()).sizeDelta = new Vector2(100, 100);
            button.transform.localPosition = Box2D;
            button.AddComponent<Image>();
            // A press under the 100 by 100 Image at the 2D box counts as over UI, so no down, move
            // or up event is raised.
            Mouse(Box2D, true);
            Mouse(Box2D + new Vector2(10, 0), true);
            Mouse(Box2D, false);
            Assert.Empty(m_Events);

            // Host.Reset clears the scene but not this test object's event list, which is still
            // empty at this point.
            Host.Reset();
            TouchManager manager = CreateTouchManager(offset: true);
            // With offset checking on, pressing the 3D box raises no touch-down event, yet the
            // drag still sets offest and reports a move.
            Mouse(Box3D, true);
            Mouse(Box3D + new Vector2(0, 7), true);
            Assert.Equal(new Vector2(0, 7), manager.offest);
            Assert.Equal(new[] { "move (0.00, 7.00) 0" }, m_Events);
        }

        static UnityEngine.Touch Finger(int id, Vector2 position, TouchPhase phase)
        {
            return new UnityEngine.Touch { fingerId = id, position = position, phase = phase };
        }

        [Fact]
        public void EachFingerIsFollowedOnItsOwnOnMobile()
        {
            // On a mobile platform, touches take the place of the mouse, and finger ids 3 and 7
            // tag their own events.
            Host.isMobilePlatform = true;
            CreateTouchManager();
            Host.SetTouches(Finger(3, Box2D, TouchPhase.Began), Finger(7, Box3D, TouchPhase.Began));
            Host.Step();
            Host.SetTouches(Finger(3, Box2D + new Vector2(4, 0), TouchPhase.Moved), Finger(7, Box3D, TouchPhase.Ended));
            Host.Step();
            // Finger 7 has already ended, so only finger 3 is passed for the last frame.
            Host.SetTouches(Finger(3, Box2D, TouchPhase.Ended));
            Host.Step();
            Assert.Equal(new[] { "2D Box2D 3", "3D Box3D 7", "move (4.00, 0.00) 3", "up 7", "up 3" }, m_Events);
        }
    }
}
