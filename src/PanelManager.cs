/*
 * Spawns panels from the pool on request and keeps a dimming block mask just below the newest
 * panel. The static Show overloads spawn the object and parent it to the UI layer, optionally
 * register it and raise the mask, then wait one frame through MEC before calling the panel's own
 * Show. Remove, called from Panel.OnCloseFinish, reverses this: it unregisters the object, hides
 * the mask or moves it under the newest remaining panel, and returns the object to the pool. The
 * list and the mask are built in Start, so a started PanelManager must be in the scene.
 */
using System.Collections.Generic;
using BraraNex.Pools;
using UnityEngine;
using UnityEngine.UI;
using BraraNex.MEC;

namespace BraraNex
{

    [RequireComponent(typeof(PoolManager))]
    public class PanelManager : MComponent {
        /// <summary>
        /// CreatePanel fills this lazily. Remove reads it without a lookup, so it relies on an
        /// earlier CreatePanel.
        /// </summary>
        private static PanelManager m_Instance;
        [Tooltip("是否使用阻挡遮罩。")]
        [SerializeField]
        private bool m_UseBlock = true;
        [Tooltip("阻挡遮罩的颜色。")]
        [SerializeField]
        private Color m_BlockColor = Color.black;
        [Tooltip("阻挡遮罩的透明度。")]
        [SerializeField]
        private float m_BlockAlpha = 0.65f;
        /// <summary>
        /// Panels opened while blocking is on, in opening order. The last entry counts as the
        /// topmost panel.
        /// </summary>
        private List<GameObject> m_Panels;
        private GameObject m_BlackBG;
        private RectTransform m_UILayer;
        private PoolManager m_PoolManager;

        public static Panel Show(string panelPoolName) {
            Panel panel = CreatePanel(panelPoolName);
            // Show runs one frame later. The caller gets an active but not yet shown panel, so it
            // can add onOpen listeners before the start stage fires.
            Timing.RunCoroutine (ShowPanelWithNoPosition (panel));
            return panel;
        }

        private static IEnumerator<float> ShowPanelWithNoPosition(Panel panel)
        {
            yield return Timing.WaitForOneFrame;
            panel.Show ();
        }

        public static Panel Show(string panelPoolName, Vector2 position)
        {
            Panel panel = CreatePanel (panelPoolName);
            Timing.RunCoroutine (ShowPanel(panel, position));
            return panel;
        }

        private static IEnumerator<float> ShowPanel(Panel panel, Vector2 position)
        {
            yield return Timing.WaitForOneFrame;
            panel.Show (position);
        }

        private static Panel CreatePanel(string panelPoolName)
        {
            if (m_Instance == null) {
                m_Instance = FindObjectOfType<PanelManager> ();
            }
            if (m_Instance == null) {
                Debug.LogError ("PanelManager并没有初始化!");
            }        
            GameObject go = Pool.Spawn (panelPoolName);
            go.transform.SetParent (m_Instance.m_UILayer);
            Panel panel = go.GetComponent<Panel> ();
            // Contains prevents a respawned panel from being listed twice.
            if (m_Instance.m_UseBlock) {
                if (!m_Instance.m_Panels.Contains (panel.gameObject)) {
                    m_Instance.m_Panels.Add (panel.gameObject);
                }
                m_Instance.m_BlackBG.SetActive(true);
                m_Instance.m_BlackBG.transform.SetAsLastSibling ();
            }          
            // The panel moves to the end after the mask, so it draws directly above the mask.
            panel.transform.SetAsLastSibling ();
            panel.gameObject.SetActive (true);
            return panel;
        }

        public void Remove(GameObject go) {
            // Example: with A and B listed and B closing, the list becomes [A] and the mask stays
            // on. The mask and then A move to the end, so A sits above the mask. Closing A next
            // empties the list and hides the mask.
            if (m_Instance.m_UseBlock) {
                if (!m_Instance.m_Panels.Contains (go)) {
                    Debug.LogError (go.name + "并不在界面列表中，查看是否出现错误!");
                } else {
                    m_Instance.m_Panels.Remove (go);
                }
                int count = m_Instance.m_Panels.Count;
                m_Instance.m_BlackBG.SetActive (count > 0);
                if (count > 0) {
                    m_Instance.m_BlackBG.transform.SetAsLastSibling ();
                    m_Instance.m_Panels [count - 1].transform.SetAsLastSibling ();
                }         
            }
            // Returned to the pool whether or not it was in the list.
            Pool.Remove (go);
        }

        //Unity引擎方法.
        private void Start() {
            if (m_UILayer == null) {
                m_UILayer = UICanvas.GetInstance().uiLayer;
            }
            if (m_UILayer == null) {
                Debug.LogError ("uiLayer丢失，请查找原因!");
            }           
            CreateBlackBG ();
            m_Panels = new List<GameObject> ();
        }

        /// <summary>
        /// The mask stretches across the UI layer and 60 units beyond each edge. Its colour is
        /// m_BlockColor with alpha replaced by m_BlockAlpha, for example black at 0.65.
        /// </summary>
        private void CreateBlackBG() {          
            m_BlackBG = new GameObject ("BlackBG");          
            RectTransform trans = m_BlackBG.AddComponent<RectTransform> ();
            m_BlackBG.transform.SetParent (m_UILayer);
            m_BlackBG.layer = LayerMask.NameToLayer ("UI");
            Image image = m_BlackBG.AddComponent<Image> ();
            image.sprite = Resources.Load<Sprite> ("BraraNex_UI_8X8");
            m_BlockColor.a = m_BlockAlpha;
            image.color = m_BlockColor;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.anchorMax = new Vector2 (1, 1);
            trans.anchorMin = new Vector2 (0, 0);
            trans.offsetMax = new Vector2 (60, 60);
            trans.offsetMin = new Vector2 (-60, -60);
            m_BlackBG.SetActive (false);
        }
    }
}
