/*
 * Tests MTime's static tick and slow-motion helpers by running the host's clock. Turning ticking
 * on reports 0 at once and then a rising count each real second, even with the time scale at 0,
 * and turning it off stops the count. Serialized fields set before activation start ticking in the
 * same way. SlowTimeForSeconds sets the time scale and puts back the earlier scale after the given
 * real seconds; a newer call replaces a pending restore, and a call without seconds sets the scale
 * that later restores return to.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class MTimeTests : Scene
    {
        [Fact]
        public void TickCountsRealSecondsUntilTurnedOff()
        {
            // With game time stopped, any tick that still arrives must be counting unscaled
            // seconds.
            UnityEngine.Time.timeScale = 0;
            var ticks = new List<ulong>();
            MTime.onTick.AddListener(ticks.Add);

            MTime.isTick = true;
            Assert.Equal(new ulong[] { 0 }, ticks);
            Host.Run(1);
            Assert.Equal(new ulong[] { 0, 1 }, ticks);
            // Two more seconds bring two more ticks, 2 and 3.
            Host.Run(2);
            Assert.Equal(new ulong[] { 0, 1, 2, 3 }, ticks);
            MTime.isTick = false;
            Host.Run(2);
            Assert.Equal(4, ticks.Count);
        }

        [Fact]
        public void TickSetInTheInspectorStartsOnAwake()
        {
            var ticks = new List<ulong>();
            var onTick = new MTime.TickTime();
            onTick.AddListener(ticks.Add);
            GameObject go = Create("Time");
            MTime time = go.AddComponent<MTime>();
            // Both fields are set before activation; m_OnTick is swapped for a TickTime that
            // already holds the listener.
            Host.SetField(time, "m_IsTick", true);
            Host.SetField(time, "m_OnTick", onTick);

            go.SetActive(true);
            Assert.Equal(new ulong[] { 0 }, ticks);
            Host.Run(1);
            Assert.Equal(new ulong[] { 0, 1 }, ticks);
        }

        [Fact]
        public void SlowTimeRestoresTheScaleAfterRealSeconds()
        {
            UnityEngine.Time.timeScale = 0.8f;

            // Slowed to 0.5 for 2 s: the scale is still 0.5 at 1.9 s and back to 0.8 by 2.1 s.
            MTime.SlowTimeForSeconds(0.5f, 2);
            Assert.Equal(0.5f, UnityEngine.Time.timeScale);
            Host.Run(1.9f);
            Assert.Equal(0.5f, UnityEngine.Time.timeScale);
            Host.Run(0.2f);
            Assert.Equal(0.8f, UnityEngine.Time.timeScale);

            // The newest call wins: the first restore no longer comes.
            MTime.SlowTimeForSeconds(0.5f, 2);
            Host.Run(1);
            // This call comes at 1 s. At 2.5 s the first restore, due at 2 s, has not happened; by
            // 3.1 s, past 1 + 2 = 3 s, the scale is back to 0.8, the scale from before either
            // slowdown.
            MTime.SlowTimeForSeconds(0.3f, 2);
            Host.Run(1.5f);
            Assert.Equal(0.3f, UnityEngine.Time.timeScale);
            Host.Run(0.6f);
            Assert.Equal(0.8f, UnityEngine.Time.timeScale);
        }

        [Fact]
        public void SlowTimeWithoutSecondsSetsTheScaleToGoBackTo()
        {
            // Without seconds, 0.2 is never undone, and the timed 0.5 later returns to 0.2 rather
            // than 1.
            MTime.SlowTimeForSeconds(0.2f);
            Host.Run(3);
            Assert.Equal(0.2f, UnityEngine.Time.timeScale);

            MTime.SlowTimeForSeconds(0.5f, 1);
            Host.Run(1.1f);
            Assert.Equal(0.2f, UnityEngine.Time.timeScale);
        }
    }
}
