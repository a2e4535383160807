/*
 * Tests MSceneManager over the scene-loading stub with two scenes in the build, the first of them
 * loaded at the start. An additive async load must report progress about 30 times a second, allow
 * activation at 0.9 and end with two scenes loaded. While the low-FPS coroutine still runs,
 * another load is refused with a warning. A scene that is not in the build logs an error, and in
 * each refused case the scene count stays unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BraraNex.Tests
{
    public class MSceneManagerTests : Scene
    {
        [Fact]
        public void AsyncLoadReportsAtTheLowFPSAndAddsTheScene()
        {
            // Main starts loaded, so the additive load of Level brings the count to 2.
            Host.SetBuildScenes("Main", "Level");
            MSceneManager manager = MSceneManager.Instance;
            var times = new List<float>();
            bool done = false;
            manager.progressCallback = operation =>
            {
                times.Add(UnityEngine.Time.time);
                if (operation.progress >= 0.9f)
                {
                    // Activation is allowed once progress reaches 0.9, so the load can end on a
                    // later frame.
                    operation.allowSceneActivation = true;
                }
                if (operation.isDone)
                {
                    done = true;
                    // Removing the coroutine is what lets the next Load go through; the second
                    // test shows a load refused while it still runs.
                    manager.RemoveLowFPSCoroutine();
                }
            };

            manager.Load("Level", LoadSceneMode.Additive);
            Assert.True(Host.RunUntil(() => done, 5));
            Assert.Equal(2, manager.sceneCount);
            Assert.True(times.Count >= 4);
            for (int i = 1; i < times.Count; i++)
            {
                // Each gap between callbacks must lie between 1/30 s less a millisecond and 1/30 +
                // 1/60 s, about 33 to 50 ms.
                Assert.InRange(times[i] - times[i - 1], 1f / 30 - 0.001f, 1f / 30 + 1f / 60);
            }

            // The next load is taken; without async it loads at once.
            manager.Load("Main", LoadSceneMode.Single, false);
            Assert.Equal(1, manager.sceneCount);
        }

        [Fact]
        public void RefusedLoadsLogAndLoadNothing()
        {
            Host.SetBuildScenes("Main", "Level");
            MSceneManager manager = MSceneManager.Instance;
            manager.Load("Level", LoadSceneMode.Additive, false);

            manager.Load("Main", LoadSceneMode.Single, false);
            // The refused Single load would have cleared Level, yet Main and Level are both still
            // loaded.
            Assert.Equal(LogType.Warning, Host.logs[^1].type);
            Assert.Equal(2, manager.sceneCount);

            manager.RemoveLowFPSCoroutine();
            // With the coroutine gone, only the missing build entry stops this load.
            manager.Load("Nowhere", LoadSceneMode.Single, false);
            Assert.Equal(LogType.Error, Host.logs[^1].type);
            Assert.Equal(2, manager.sceneCount);
        }
    }
}
