using UnityEngine;

namespace BraraNex
{
    /// <summary>
    /// 组件基类: Awake and OnDestroy for derived components to override, calling base.
    /// </summary>
    public class MComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
