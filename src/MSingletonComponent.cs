/*
 * Gives each derived component type its own shared instance, because the static field exists once
 * per closed generic type. Instance returns the object that registered itself, else one found in
 * the scene, else a new GameObject named after the type. Awake registers whichever object wakes,
 * so a later one replaces an earlier one. OnDestroy clears the slot only for the object that is
 * registered.
 */
using UnityEngine;

namespace BraraNex
{
    /// <summary>
    /// 单例组件: Instance gives the registered object, else the one in the scene, else a new one.
    /// </summary>
    public class MSingletonComponent<T> : MComponent where T : MSingletonComponent<T>
    {
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<T>();
                }
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_Instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_Instance = (T)this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }
    }
}
