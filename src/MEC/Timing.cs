using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace BraraNex.MEC
{
    /// <summary>
    /// Runs the coroutines handed to RunCoroutine on its Update. A yielded value is the Time.time
    /// at which the coroutine goes on.
    /// </summary>
    public class Timing : MonoBehaviour
    {
        /// <summary>
        /// Goes on at the next frame.
        /// </summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        /// <summary>
        /// The thread on which Timing started.
        /// </summary>
        public static Thread MainThread { get; private set; }

        private static Timing m_Instance;

        /// <summary>
        /// Each waiting coroutine with the frame in which it last yielded.
        /// </summary>
        private List<KeyValuePair<IEnumerator<float>, int>> m_Running = new List<KeyValuePair<IEnumerator<float>, int>>();

        /// <summary>
        /// Runs the coroutine up to its first yield at once, and the rest on the frames after.
        /// </summary>
        public static void RunCoroutine(IEnumerator<float> coroutine)
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("Timing").AddComponent<Timing>();
            }
            m_Instance.Run(coroutine);
        }

        private void Awake()
        {
            MainThread = Thread.CurrentThread;
        }

        private void Run(IEnumerator<float> coroutine)
        {
            if (coroutine.MoveNext())
            {
                m_Running.Add(new KeyValuePair<IEnumerator<float>, int>(coroutine, UnityEngine.Time.frameCount));
            }
        }

        private void Update()
        {
            // A copy is walked, so a coroutine that throws ends alone and the others stay listed.
            foreach (KeyValuePair<IEnumerator<float>, int> coroutine in m_Running.ToArray())
            {
                if (coroutine.Value < UnityEngine.Time.frameCount && UnityEngine.Time.time >= coroutine.Key.Current)
                {
                    m_Running.Remove(coroutine);
                    Run(coroutine.Key);
                }
            }
        }
    }
}
