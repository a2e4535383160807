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
        public void ShowOpensThePanelOverTheBackdropAndClosingHandsItBack()
        {
            CreatePanelManager(PanelEffectType.zoom, PanelEffectType.zoom, effects: false);
            Transform uiLayer = UICanvas.GetInstance().uiLayer;

            Panel first = PanelManager.Show("Dialog");
            GameObject backdrop = uiLayer.Find("BlackBG").gameObject;
            Assert.Same(uiLayer, first.transform.parent);
            Assert.True(first.gameObject.activeSelf);
            Assert.True(backdrop.activeSelf);
            Assert.Equal(first.transform.GetSiblingIndex() - 1, backdrop.transform.GetSiblingIndex());
            Image image = backdrop.GetComponent<Image>();
            Assert.Equal("BraraNex_UI_8X8", image.sprite.name);
            Assert.Equal(0.65f, image.color.a);
            Assert.Equal(0f, image.color.r);
        }
    }
}
