/*
 * Tests PanelManager.Show with a panel manager that the test base builds with zoom effects, turned
 * off in the first case. Shown panels go under the canvas's UI layer, with a black BlackBG
 * backdrop at 0.65 alpha placed just below the top panel. Hiding a panel moves the backdrop under
 * the remaining one and hides it when no panel is left, and a later Show gives back one of the
 * hidden panels. Pool.Spawn of a name that has no pool logs an error naming it and gives null.
 */
using BraraNex.Pools;
using BraraNex.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BraraNex.Tests
{
    public class PanelManagerTests : Scene
    {
        [Fact]
        public void ShowOpensPanelsOverTheBackdropAndClosingHandsThemBack()
        {
            CreatePanelManager(PanelEffectType.zoom, PanelEffectType.zoom, effects: false);
            Transform uiLayer = UICanvas.GetInstance().uiLayer;

            Panel first = PanelManager.Show("Dialog");
            int opened = 0;
            // The listener is added after Show has returned, and it sees no call until the next
            // frame, when it is called twice.
            first.onOpen.AddListener(state => opened++);
            GameObject backdrop = uiLayer.Find("BlackBG").gameObject;
            Assert.Same(uiLayer, first.transform.parent);
            Assert.True(first.gameObject.activeSelf);
            Assert.True(backdrop.activeSelf);
            // The backdrop sits one sibling below the panel, so it covers everything drawn behind
            // that panel.
            Assert.Equal(first.transform.GetSiblingIndex() - 1, backdrop.transform.GetSiblingIndex());
            Image image = backdrop.GetComponent<Image>();
            Assert.Equal("BraraNex_UI_8X8", image.sprite.name);
            Assert.Equal((0f, 0f, 0f, 0.65f), (image.color.r, image.color.g, image.color.b, image.color.a));
            Assert.Equal(0, opened);
            Host.Step();
            Assert.Equal(2, opened);

            Panel second = PanelManager.Show("Dialog", new Vector2(30, 40));
            Host.Step();
            Assert.NotSame(first, second);
            // The position given to Show becomes the panel's anchoredPosition.
            Assert.Equal(new Vector2(30, 40), second.rectTransform.anchoredPosition);
            Assert.Equal(second.transform.GetSiblingIndex() - 1, backdrop.transform.GetSiblingIndex());

            bool activeAtFinish = false;
            second.onClose.AddListener(state => activeAtFinish = second.gameObject.activeSelf);
            second.Hide();
            // The close event runs while the panel is still active; with effects off, Hide
            // deactivates the panel without a frame being stepped.
            Assert.True(activeAtFinish);
            Assert.False(second.gameObject.activeSelf);
            Assert.True(backdrop.activeSelf);
            Assert.Equal(first.transform.GetSiblingIndex() - 1, backdrop.transform.GetSiblingIndex());
            first.Hide();
            Assert.False(backdrop.activeSelf);

            Panel again = PanelManager.Show("Dialog");
            // A third Show hands back one of the two hidden panels instead of making a new one,
            // parented again under the UI layer.
            Assert.True(again == first || again == second);
            Assert.Same(uiLayer, again.transform.parent);
        }

        [Fact]
        public void SpawnOfAnUnknownPoolLogsAndGivesNull()
        {
            CreatePanelManager(PanelEffectType.zoom, PanelEffectType.zoom);
            // No pool named Shop was ever set up.
            Assert.Null(Pool.Spawn("Shop"));
            Assert.Contains(Host.logs, log => log.type == LogType.Error && log.message.Contains("Shop"));
        }
    }
}
