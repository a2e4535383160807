/*
 * Fades a node in or out through its CanvasGroup alpha, using the node, state and callback fields
 * of the MEffect base. Play selects the node, adds a CanvasGroup if it has none, sets the starting
 * alpha and switches to play. Each Update call then steps the alpha toward its end value. When it
 * gets there, Update stops the effect and runs the callback.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BraraNex.Effect
{
    public class SimpleFade : MEffect
    {
        private CanvasGroup m_CanvasGroup;
        private float m_Alpha = -1;
        private bool m_Show;

        public override void Update()
        {
            if (m_Node == null) return;
            if (m_State != EffectState.play) return;
            // A show goes from 0 to 1 in one Update, while a hide loses 0.01 per call, so a full
            // hide takes about 100 calls.
            m_Alpha += m_Show ? 1 : -0.01f;
            if ((m_Show == false && m_Alpha <= 0) || ((m_Show && m_Alpha >= 1)))
            {
                // Clamps any overshoot so the CanvasGroup only ever gets 0 or 1 at the end.
                m_Alpha = m_Show ? 1 : 0;
                m_State = EffectState.stop;
                if (m_Callback != null) m_Callback();
            }

            m_CanvasGroup.alpha = m_Alpha;
        }

        /// <summary>
        /// Reuses the node from an earlier Play, so it does nothing until one has been set.
        /// </summary>
        public void Play(bool show, UnityAction callback = null)
        {
            if (m_Node == null) return;
            Play(m_Node, show, callback);
        }

        public void Play(Transform node, bool show, UnityAction callback = null)
        {
            if (node == null) return;
            // A running show is not restarted, and a hide after a stopped hide is ignored.
            if (m_Show && isPlaying) return;
            if (!m_Show && !show && m_State == EffectState.stop) return;
            m_Callback = callback;
            m_Show = show;
            m_Node = node;
            m_CanvasGroup = m_Node.GetComponent<CanvasGroup>();
            if (m_CanvasGroup == null) m_CanvasGroup = m_Node.gameObject.AddComponent<CanvasGroup>();
            m_Alpha = m_Show ? 0 : 1;
            m_CanvasGroup.alpha = m_Alpha;
            m_State = EffectState.play;
        }

        /// <summary>
        /// Halts the fade where it is, without calling the callback.
        /// </summary>
        public override void Stop()
        {
            m_State = EffectState.stop;
        }
    }
}
