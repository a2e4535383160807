/*
 * Checks the Timing scheduler. RunCoroutine runs a coroutine's first step at once and then one
 * step per host frame, and CancelWith ties a coroutine to one, two or three GameObjects. Counter
 * and Stepper record their steps in shared state, so the asserts read how many frames each
 * coroutine actually ran.
 */
using System.Collections.Generic;
using BraraNex.MEC;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class TimingTests : Scene
    {
        int m_Steps;

        IEnumerator<float> Counter()
        {
            while (true)
            {
                m_Steps++;
                yield return Timing.WaitForOneFrame;
            }
        }

        [Fact]
        public void CancelWithStepsOnceAFrameAndStopsForGoodWhenInactive()
        {
            var go = new GameObject("Enemy");

            // RunCoroutine takes the first step immediately, so the count is 1 before any frame
            // has run.
            Timing.RunCoroutine(Counter().CancelWith(go));
            Assert.Equal(1, m_Steps);
            // Fifty milliseconds of host time give three more frames here, taking the count to 4.
            Host.Run(0.05f);
            Assert.Equal(4, m_Steps);
            // Deactivating the object for a single frame ends the coroutine for good, and
            // reactivating it does not resume the count.
            go.SetActive(false);
            Host.Step();
            go.SetActive(true);
            Host.Run(0.05f);
            Assert.Equal(4, m_Steps);
        }

        static IEnumerator<float> Stepper(int[] steps, int index, int throwAt)
        {
            // The pre-increment makes the throw happen on step throwAt. A throwAt of -1 is never
            // reached, so that coroutine runs forever.
            while (++steps[index] != throwAt)
            {
                yield return Timing.WaitForOneFrame;
            }
            throw new System.InvalidOperationException("step " + throwAt);
        }

        [Fact]
        public void ACoroutineThatThrowsEndsAloneAndIsLogged()
        {
            var steps = new int[3];
            Timing.RunCoroutine(Stepper(steps, 0, -1));
            Timing.RunCoroutine(Stepper(steps, 1, 5));
            Timing.RunCoroutine(Stepper(steps, 2, -1));
            // Nine frames after the immediate first step give the first coroutine ten steps, while
            // the second stops at its throwing step 5.
            for (int i = 0; i < 9; i++)
            {
                Host.Step();
            }
            Assert.Equal(5, steps[1]);
            Assert.Equal(new[] { 10, 5, 9 }, steps);
            (LogType type, string message) = Assert.Single(Host.logs);
            Assert.Equal(LogType.Exception, type);
            Assert.Contains("step 5", message);
        }

        [Fact]
        public void CancelWithStopsWhenTheObjectIsDestroyed()
        {
            var go = new GameObject("Enemy");
            Timing.RunCoroutine(Counter().CancelWith(go));
            Host.Step();

            // Object here is UnityEngine.Object. Destroying the object holds the count at the two
            // steps already run.
            Object.Destroy(go);
            Host.Run(0.05f);
            Assert.Equal(2, m_Steps);
        }

        [Fact]
        public void TwoAndThreeObjectFormsStopWhenAnyOneGoes()
        {
            // Each object position in turn is the one removed. The two-object form is cancelled by
            // deactivation and the three-object form by destruction.
            for (int n = 2; n <= 3; n++)
            {
                for (int gone = 0; gone < n; gone++)
                {
                    var objects = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
                    m_Steps = 0;
                    Timing.RunCoroutine(n == 2
                        ? Counter().CancelWith(objects[0], objects[1])
                        : Counter().CancelWith(objects[0], objects[1], objects[2]));
                    Host.Step();
                    Assert.Equal(2, m_Steps);

                    if (n == 2)
                    {
                        objects[gone].SetActive(false);
                    }
                    else
                    {
                        Object.Destroy(objects[gone]);
                    }
                    Host.Run(0.05f);
                    Assert.Equal(2, m_Steps);
                }
            }
        }
    }
}
