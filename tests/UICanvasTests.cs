/*
 * Checks UICanvas.uiSize on a 1080 by 2400 screen. Matching width scales by 1.5, to 720 by 1600,
 * and matching height scales by 1.875, to 576 by 1280. The layer's 20-unit offset then trims only
 * the width.
 */
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class UICanvasTests : Scene
    {
        [Theory]
        [InlineData(0, 700, 1600)]
        [InlineData(1, 556, 1280)]
        public void UISizeKeepsTheMatchedDesignSideAndTheBandsNarrowOnlyTheWidth(float match, float width, float height)
        {
            // A 1080 x 2400 screen for a 720 x 1280 design.
            Host.SetScreen(1080, 2400);
            UICanvas canvas = CreateCanvas(match, layerOffset: 20);
            Assert.Same(canvas, UICanvas.GetInstance());

            Host.Step();
            Assert.Equal(width, canvas.uiSize.x, 3);
            Assert.Equal(height, canvas.uiSize.y, 3);
        }
    }
}
