/*
 * Base for effects that track a play, pause or stop state. Pause and Resume move only between play
 * and pause, and Stop and Update are empty virtual hooks for subclasses to override.
 */
using UnityEngine;

namespace BraraNex.Effect
{
    public abstract class MEffect:IEffect
    {
        protected enum EffectState
        {
            /// <summary>
            /// 播放
            /// </summary>
            play,
            /// <summary>
            /// 结束
            /// </summary>
            stop,
            /// <summary>
            /// 暂停
            /// </summary>
            pause
        }
        /// <summary>
        /// Defaults to play, the enum's first member, so a new effect counts as playing until a
        /// subclass changes it.
        /// </summary>
        protected EffectState m_State;
        protected Transform m_Node;
        protected UnityEngine.Events.UnityAction m_Callback;
        
        protected bool isPlaying { get { return m_State == EffectState.play; } }


        public virtual void Pause()
        {
            if (m_State != EffectState.play) return;
            m_State = EffectState.pause;
        }

        public virtual void Resume()
        {
            if (m_State != EffectState.pause) return;
            m_State = EffectState.play;
        }

        public virtual void Stop()
        {
        }

        public virtual void Update()
        {
        }
    }
}
