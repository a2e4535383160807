/*
 * Wraps an MEC coroutine so that it ends once the given GameObjects are destroyed or inactive in
 * the hierarchy, passing each yielded float through unchanged.
 */
using UnityEngine;
using System.Threading;
using System.Collections.Generic;

namespace BraraNex.MEC{
    public static class MECExtensionMethods {
        // Stops a coroutine once a condition is met (eg. a GameObject being destroyed)
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject) {
            // Off the thread stored in Timing.MainThread, the check short-circuits: the object is
            // not tested, the inner coroutine is not advanced, and the last Current is yielded
            // again. On that thread, a destroyed object converts to false through Unity's bool
            // operator and ends the wrapper.
            while (Timing.MainThread != Thread.CurrentThread || gameObject && gameObject.activeInHierarchy && coroutine.MoveNext()) {
                yield return coroutine.Current;
            }
        }

        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2) {
            // Same rule, except that both objects must be alive and active in the hierarchy before
            // the inner coroutine advances.
            while (Timing.MainThread != Thread.CurrentThread || gameObject1 && gameObject1.activeInHierarchy && gameObject2 && gameObject2.activeInHierarchy && coroutine.MoveNext()) {
                yield return coroutine.Current;
            }
        }

        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject1, GameObject gameObject2, GameObject gameObject3) {
            // Same rule with three objects, and any one of them being destroyed or inactive ends
            // the wrapper.
            while (Timing.MainThread != Thread.CurrentThread || gameObject1 && gameObject1.activeInHierarchy && gameObject2 && gameObject2.activeInHierarchy && gameObject3 && gameObject3.activeInHierarchy && coroutine.MoveNext()) {
                yield return coroutine.Current;
            }
        }
    }
}
