/*
 * Base for components attached next to a Panel. Awake fills the panel field by GetComponent when
 * it is unset and logs an error if no Panel is found.
 */
using UnityEngine;

namespace BraraNex
{
    public abstract class Panel_Core : MComponent
    {
        /// <summary>
        /// UI组件.
        /// </summary>
        [HideInInspector]
        public Panel panel;

        //Unity引擎方法.

        protected override void Awake()
        {
            base.Awake();
            if (panel == null)
            {
                panel = GetComponent<Panel>();
            }
            if (panel == null)
            {
                Debug.LogError("没有绑定Panel界面");
            }
        }
    }
}
