/*
 * Checks SimpleAnimation, a player stepped by hand-called Update that scales a node through a
 * table of poses. It restores the node's own position and scale when a pass ends, or when play is
 * replaced or stopped. Steps are counted in calls. With a repeat count of one, the callback fires
 * on the forty-third Update, after the pose is restored.
 */
using BraraNex.Effect;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class SimpleAnimationTests : Scene
    {
        /// <summary>
        /// This is the number of Update calls in one pass. OnePass waits two, then Entries minus
        /// three, and sees the callback only on the next one.
        /// </summary>
        const int Entries = 43;

        static Transform CreateNode(string name)
        {
            Transform node = Create(name).transform;
            // A non-default position and scale make the restored pose distinguishable from the
            // animated ones. Animated values are checked as multiples of this scale of 2.
            node.localPosition = new Vector3(5, 6, 7);
            node.localScale = new Vector3(2, 2, 1);
            return node;
        }

        static void Update(SimpleAnimation animation, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                animation.Update();
            }
        }

        static void AssertCorePose(Transform node)
        {
            Assert.Equal(new Vector3(5, 6, 7), node.localPosition);
            Assert.Equal(new Vector3(2, 2, 1), node.localScale);
        }

        [Fact]
        public void OnePassCallsBackThenRestoresThePose()
        {
            Transform node = CreateNode("Bubble");
            var animation = new SimpleAnimation();
            int calls = 0;
            Vector3 scaleInCallback = Vector3.one;
            animation.Play(node, AnimationType.bubbleJump, 1, () =>
            {
                calls++;
                scaleInCallback = node.localScale;
            });

            Update(animation, 2);
            // After two updates, x is the core 2 times 1.054 while y shrinks to 2 times 0.953.
            Assert.Equal(2 * 1.054f, node.localScale.x, 4);
            Assert.Equal(2 * 0.953f, node.localScale.y, 4);
            Update(animation, Entries - 3);
            Assert.Equal(0, calls);
            Update(animation, 1);
            Assert.Equal(1, calls);
            // The callback already sees the core scale, so the restore happens before the
            // callback, not after it.
            Assert.Equal(new Vector3(2, 2, 1), scaleInCallback);
            AssertCorePose(node);
            // Further updates after the single pass neither call back again nor move the node.
            Update(animation, 5);
            Assert.Equal(1, calls);
            AssertCorePose(node);
        }

        [Fact]
        public void ACallbackCanChainAnotherPlayFromTheCorePose()
        {
            Transform node = CreateNode("Bubble");
            var animation = new SimpleAnimation();
            int chained = 0;
            animation.Play(node, AnimationType.bubbleJump, 1, () =>
                animation.Play(node, AnimationType.bubbleJump, 1, () => chained++));

            // Forty-five updates pass here. The first pass ends on the forty-third, whose callback
            // starts a new Play, and the two updates after that give the same scale as two updates
            // into a fresh pass.
            Update(animation, Entries + 2);
            Assert.Equal(2 * 1.054f, node.localScale.x, 4);
            Update(animation, Entries - 2);
            Assert.Equal(1, chained);
            AssertCorePose(node);
        }

        [Fact]
        public void NegativeRepeatTimesLoopsUntilStopOrAnotherPlay()
        {
            Transform first = CreateNode("First");
            Transform second = CreateNode("Second");
            var animation = new SimpleAnimation();
            // Stop with nothing playing is allowed and leaves the later Play working.
            animation.Stop();
            int calls = 0;
            animation.Play(first, AnimationType.bubbleJump, -1, () => calls++);

            // This runs three loops plus two updates. A repeat count of -1 restarts the pass
            // without calling back, and it lands on the same scale as two updates into a single
            // pass.
            Update(animation, Entries * 3 + 2);
            Assert.Equal(0, calls);
            Assert.Equal(2 * 1.054f, first.localScale.x, 4);

            // Another Play restores the first node and drops its callback.
            animation.Play(second, AnimationType.bubbleJump, -1, () => calls++);
            AssertCorePose(first);
            Update(animation, Entries + 2);
            // Stop restores the second node's pose, and later updates change neither node. Neither
            // dropped callback ever runs.
            animation.Stop();
            AssertCorePose(second);
            Update(animation, 3);
            AssertCorePose(second);
            AssertCorePose(first);
            Assert.Equal(0, calls);
        }

        [Fact]
        public void PauseHoldsTheEntryUntilResume()
        {
            Transform node = CreateNode("Bubble");
            var animation = new SimpleAnimation();
            int calls = 0;
            animation.Play(node, AnimationType.bubbleJump, 1, () => calls++);
            Update(animation, 2);

            animation.Pause();
            // While paused, updates keep the two-update scale and do not advance the pass toward
            // its callback.
            Update(animation, Entries * 2);
            Assert.Equal(2 * 1.054f, node.localScale.x, 4);
            Assert.Equal(0, calls);

            animation.Resume();
            Update(animation, 1);
            // The first update after Resume applies the next pose rather than restarting. The
            // callback comes after forty-three active updates in all.
            Assert.Equal(2 * 1.108f, node.localScale.x, 4);
            Update(animation, Entries - 3);
            Assert.Equal(1, calls);
            AssertCorePose(node);
        }
    }
}
