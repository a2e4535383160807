/*
 * Lists the update-loop segments, with Invalid at -1 so Update is 0, and the debug info grouping
 * modes.
 */
namespace BraraNex.MEC
{
    public enum Segment
    {
        Invalid = -1,
        Update,
        FixedUpdate,
        LateUpdate,
        SlowUpdate,
    }

    public enum DebugInfoType
    {
        None,
        SeperateCoroutines,
        SeperateTags,
    }
}
