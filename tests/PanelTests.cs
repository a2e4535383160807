/*
 * Drives pooled dialog panels through their open and close effects and checks the events, final
 * pose and visibility each one leaves. Listen records each onOpen and onClose call as text, so a
 * whole open-close cycle can be compared against one expected list. Each test waits on the event
 * count through Host.RunUntil rather than a fixed number of frames.
 */
using System;
using System.Collections.Generic;
using BraraNex.UI;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class PanelTests : Scene
    {
        static List<string> Listen(Panel panel)
        {
            var events = new List<string>();
            // Entries read like "open start". A close entry would gain an "inactive" suffix if the
            // panel were already deactivated, which the expected list rules out.
            panel.onOpen.AddListener(state => events.Add("open " + state));
            // A close-finish listener still sees the panel active.
            panel.onClose.AddListener(state => events.Add("close " + state + (panel.gameObject.activeSelf ? "" : " inactive")));
            return events;
        }

        [Fact]
        public void EveryEffectOpensAtItsPositionAndTheCloseButtonHidesItAtTimeScaleZero()
        {
            foreach (PanelEffectType effect in Enum.GetValues<PanelEffectType>())
            {
                // The base constructor resets the host only once per test, so each effect needs
                // its own reset before a new canvas and manager are built.
                Host.Reset();
                // At time scale zero, each effect must still finish within two seconds of host
                // time, or the failure message names the effect.
                UnityEngine.Time.timeScale = 0;
                CreatePanelManager(effect, effect);
                Panel panel = PanelManager.Show("Dialog", new Vector2(10, 20));
                List<string> events = Listen(panel);
                // Anchored at the UI layer's bottom-left corner, the position is still anchored.
                UICanvas.GetInstance().uiLayer.sizeDelta = new Vector2(720, 1280);
                panel.rectTransform.anchorMin = panel.rectTransform.anchorMax = Vector2.zero;

                Assert.True(Host.RunUntil(() => events.Count == 2, 2), effect + " opens");
                Assert.Equal(new Vector2(10, 20), panel.rectTransform.anchoredPosition);
                Assert.Equal(Vector3.one, panel.rectTransform.localScale);
                Assert.Equal(1f, panel.alpha);

                panel.closeButton.onClick.Invoke();
                Assert.True(Host.RunUntil(() => events.Count == 4, 2), effect + " closes");
                Assert.Equal(new[] { "open start", "open finish", "close start", "close finish" }, events);
                Assert.False(panel.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ZoomGrowsToThePositionAndClosePanelShrinksTowardItsOwn()
        {
            CreatePanelManager(PanelEffectType.zoom, PanelEffectType.zoom);
            Panel panel = PanelManager.Show("Dialog", new Vector2(-50, 60));
            List<string> events = Listen(panel);
            Host.Run(0.1f);
            // A tenth of a second in, the scale lies part-way between its ends, so the zoom grows
            // over time rather than at once.
            Assert.InRange(panel.rectTransform.localScale.x, 0.05f, 0.99f);
            Assert.True(Host.RunUntil(() => events.Count == 2, 1));
            Assert.Equal(new Vector2(-50, 60), panel.rectTransform.anchoredPosition);

            // The panel ends at the position passed here, at zero scale, not at the position it
            // opened at.
            panel.ClosePanel(new Vector2(100, -200));
            Assert.True(Host.RunUntil(() => events.Count == 4, 1));
            Assert.Equal("close finish", events[3]);
            Assert.Equal(Vector3.zero, panel.rectTransform.localScale);
            Assert.Equal(new Vector2(100, -200), panel.rectTransform.anchoredPosition);
        }
    }
}
