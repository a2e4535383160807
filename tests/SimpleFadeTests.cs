/*
 * Checks SimpleFade, which fades a node's CanvasGroup in steps driven by hand-called Update. A
 * show jumps alpha to 1 on the next Update, while a hide lowers it by a hundredth per Update.
 * UpdateUntil counts the calls until a callback sets its flag, giving how many updates a fade
 * took, or -1 if it never finished within the limit.
 */
using BraraNex.Effect;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class SimpleFadeTests : Scene
    {
        /// <summary>
        /// Calls Update until the fade calls back; the number of calls, or -1 past the limit.
        /// </summary>
        static int UpdateUntil(SimpleFade fade, ref bool done, int limit = 200)
        {
            for (int i = 1; i <= limit; i++)
            {
                fade.Update();
                if (done)
                {
                    return i;
                }
            }
            return -1;
        }

        [Fact]
        public void FadesInAtOnceThenOutOverAHundredUpdates()
        {
            Transform node = Create("Node").transform;
            var fade = new SimpleFade();
            bool shown = false, hidden = false;

            // When the node has no CanvasGroup, Play adds one and starts it at alpha 0.
            fade.Play(node, true, () => shown = true);
            CanvasGroup group = node.GetComponent<CanvasGroup>();
            Assert.Equal(0, group.alpha);
            Assert.Equal(1, UpdateUntil(fade, ref shown));
            Assert.Equal(1, group.alpha);

            fade.Play(node, false, () => hidden = true);
            for (int i = 0; i < 50; i++)
            {
                fade.Update();
            }
            // Fifty updates take alpha from 1 to 0.5, so each one lowers it by 0.01 and a full
            // hide takes about a hundred.
            Assert.Equal(0.5f, group.alpha, 3);
            Assert.False(hidden);
            // The remaining half ends after fifty more updates, with one update of slack.
            Assert.InRange(UpdateUntil(fade, ref hidden), 50, 51);
            Assert.Equal(0, group.alpha);
            // The hide keeps the group the show added instead of adding another.
            Assert.Same(group, node.GetComponent<CanvasGroup>());
        }

        [Fact]
        public void IgnoresAPlayDuringAShowAndAHideAfterAHide()
        {
            Transform node = Create("Node").transform;
            var fade = new SimpleFade();
            bool shown = false, ignored = false;

            fade.Play(node, true, () => shown = true);
            // A hide requested while a show is running is dropped, and its callback never runs.
            fade.Play(node, false, () => ignored = true);
            Assert.Equal(1, UpdateUntil(fade, ref shown));
            Assert.Equal(1, node.GetComponent<CanvasGroup>().alpha);

            bool hidden = false;
            // This overload takes no node, so it fades the node given to the earlier Play.
            fade.Play(false, () => hidden = true);
            Assert.InRange(UpdateUntil(fade, ref hidden), 100, 101);
            // A hide on a node that has already finished hiding is ignored: alpha stays 0 and the
            // callback does not run.
            fade.Play(node, false, () => ignored = true);
            fade.Update();
            Assert.Equal(0, node.GetComponent<CanvasGroup>().alpha);
            Assert.False(ignored);
        }

        [Fact]
        public void ShowsAgainAfterAFinishedHide()
        {
            Transform node = Create("Node").transform;
            var fade = new SimpleFade();
            bool hidden = false;
            int shown = 0;

            fade.Play(node, false, () => hidden = true);
            Assert.InRange(UpdateUntil(fade, ref hidden), 100, 101);
            // A finished hide does not block a show: alpha returns to 1 and the callback runs
            // exactly once within three updates.
            fade.Play(node, true, () => shown++);
            for (int i = 0; i < 3; i++)
            {
                fade.Update();
            }
            Assert.Equal(1, node.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(1, shown);
        }

        [Fact]
        public void StopHaltsAFadeWithoutItsCallback()
        {
            Transform node = Create("Node").transform;
            // A CanvasGroup added beforehand is the one the fade uses, and its default alpha of 1
            // is where the hide starts.
            CanvasGroup group = node.gameObject.AddComponent<CanvasGroup>();
            var fade = new SimpleFade();
            bool hidden = false;

            fade.Play(node, false, () => hidden = true);
            for (int i = 0; i < 10; i++)
            {
                fade.Update();
            }
            fade.Stop();
            // After Stop, two hundred updates neither finish the hide nor call back, and alpha
            // keeps the 0.9 reached in ten steps.
            Assert.Equal(-1, UpdateUntil(fade, ref hidden));
            Assert.Equal(0.9f, group.alpha, 3);

            bool shown = false;
            fade.Play(node, true, () => shown = true);
            // A stopped hide does not block a later show, which still completes on the first
            // update.
            Assert.Equal(1, UpdateUntil(fade, ref shown));
            Assert.Equal(1, group.alpha);
        }
    }
}
