/*
 * Checks the static BraraNex.UI.Utils helpers: pointer-to-canvas conversion, the canvas size each
 * CanvasScaler match mode gives, pulling an overhanging RectTransform back inside its container,
 * get-or-add of components, and clamped alpha writes. CreateScaler builds a scaler for a 720 by
 * 1280 design, the reference the size math divides against.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Utils = BraraNex.UI.Utils;

namespace BraraNex.Tests
{
    public class UtilsTests : Scene
    {
        static CanvasScaler CreateScaler(CanvasScaler.ScreenMatchMode mode, float match = 0)
        {
            CanvasScaler scaler = Create("Canvas").AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(720, 1280);
            scaler.screenMatchMode = mode;
            scaler.matchWidthOrHeight = match;
            return scaler;
        }

        [Fact]
        public void TouchToUGUIScalesThePointerOrFirstTouchToUIUnits()
        {
            Host.SetScreen(1440, 2560);
            // At 1440 by 2560, matching width gives a scale of 2. The mouse at 360, 640 becomes
            // 180, 320, and a touch at 1440, 200 becomes 720, 100.
            CanvasScaler scaler = CreateScaler(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight);
            Host.SetMouse(new Vector2(360, 640), false);
            Assert.Equal(new Vector2(180, 320), Utils.TouchToUGUI(scaler));

            Host.isMobilePlatform = true;
            Host.SetTouches(new UnityEngine.Touch { position = new Vector2(1440, 200) });
            Assert.Equal(new Vector2(720, 100), Utils.TouchToUGUI(scaler));

            // Expand on a wide screen: 4551 x 1280 UI units, as GetContainerSize gives.
            Host.isMobilePlatform = false;
            Host.SetScreen(2560, 720);
            Host.SetMouse(new Vector2(1280, 360), false);
            // Expand takes the smaller scale, 720 / 1280 = 0.5625 against 2560 / 720. The width is
            // then 2560 / 0.5625 = 4551.1, and the mouse at 1280, 360 maps to 2275.56, 640.
            Vector2 expand = Utils.TouchToUGUI(CreateScaler(CanvasScaler.ScreenMatchMode.Expand));
            Assert.Equal(2275.556f, expand.x, 2);
            Assert.Equal(640, expand.y, 2);
            // None of these conversions logs anything.
            Assert.Empty(Host.logs);
        }

        /// <summary>
        /// Shrink takes the larger scale. On 2560 by 720 that is 2560 / 720 = 3.556, giving 720 by
        /// 202.5. On 1080 by 2400 it is 1.875, giving 576 by 1280.
        /// </summary>
        [Theory]
        [InlineData(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 0, 1080, 2400, 720, 1600)]
        [InlineData(CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 1, 1080, 2400, 576, 1280)]
        [InlineData(CanvasScaler.ScreenMatchMode.Expand, 0, 1080, 2400, 720, 1600)]
        [InlineData(CanvasScaler.ScreenMatchMode.Expand, 0, 2560, 720, 4551.111, 1280)]
        [InlineData(CanvasScaler.ScreenMatchMode.Shrink, 0, 1080, 2400, 576, 1280)]
        [InlineData(CanvasScaler.ScreenMatchMode.Shrink, 0, 2560, 720, 720, 202.5)]
        public void GetContainerSizeFollowsTheMatchMode(CanvasScaler.ScreenMatchMode mode, float match, int screenWidth, int screenHeight, float width, float height)
        {
            Host.SetScreen(screenWidth, screenHeight);
            Vector2 size = Utils.GetContainerSize(CreateScaler(mode, match));
            Assert.Equal(width, size.x, 2);
            Assert.Equal(height, size.y, 2);
        }

        [Fact]
        public void CheckUIIsOutScreenMovesAnOverhangingPartBackInside()
        {
            var ui = (RectTransform)Create("Part").transform;
            ui.sizeDelta = new Vector2(200, 100);
            var container = new Vector2(1080, 1920);

            ui.anchoredPosition = new Vector2(-440, 900);
            // The container's half-extents are 540 and 960. At -440, 900 the part's left edge is
            // at -540 and its top at 950, both inside, so no tween is returned.
            Assert.Null(Utils.CheckUIIsOutScreen(ui, container));
            ui.anchoredPosition = new Vector2(-500, 1000);
            // At -500, 1000 the left edge at -600 and the top at 1050 overhang, so a tween moves
            // the centre to -440, 910, putting both edges on the border.
            Tweener tween = Utils.CheckUIIsOutScreen(ui, container);
            Assert.True(Host.RunUntil(tween.IsComplete, 1));
            Assert.Equal(-440, ui.anchoredPosition.x, 3);
            Assert.Equal(910, ui.anchoredPosition.y, 3);
        }

        [Fact]
        public void CheckUIIsOutScreenWithoutATweenMovesThePartAtOnce()
        {
            var ui = (RectTransform)Create("Part").transform;
            ui.sizeDelta = new Vector2(100, 60);
            ui.anchoredPosition = new Vector2(-300, -500);
            // With no tween, the call returns null and moves the part at once. The half-extents
            // 270 and 480 put the 100 by 60 part's centre at -270 + 50 = -220 and -480 + 30 =
            // -450.
            Assert.Null(Utils.CheckUIIsOutScreen(ui, new Vector2(540, 960), false));
            Assert.Equal(new Vector2(-220, -450), ui.anchoredPosition);
        }

        [Fact]
        public void GetComponentGetsTheExistingOneOrAddsOne()
        {
            GameObject go = Create("Part");
            Image image = go.AddComponent<Image>();
            Assert.Same(image, Utils.GetComponent<Image>(go));

            // The Transform and Component overloads reach the same GameObject, so the group added
            // by the first call is returned by the second.
            CanvasGroup group = Utils.GetComponent<CanvasGroup>(go.transform);
            Assert.NotNull(group);
            Assert.Same(group, Utils.GetComponent<CanvasGroup>(image));
        }

        [Fact]
        public void ChangeAlphaClampsAndWritesBack()
        {
            Image image = Create("Image").AddComponent<Image>();
            image.color = new Color(1, 0.5f, 0, 1);
            // Alpha is clamped into 0 to 1, written back to the image, and the new colour
            // returned, with the other channels kept.
            Assert.Equal(0, Utils.ChangeAlpha(image, -0.2f).a);
            Assert.Equal(new Color(1, 0.5f, 0, 0), image.color);
            Utils.ChangeAlpha(image, 1.5f);
            Assert.Equal(1, image.color.a);
            Utils.ChangeAlpha(image, 0.3f);
            Assert.Equal(0.3f, image.color.a);
        }
    }
}
