using BraraNex;
using BraraNex.Pools;
using BraraNex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BraraNex.Tests
{
    /// <summary>
    /// The host's part: a fresh engine for each test, and the scene that the UI tests share.
    /// </summary>
    public abstract class Scene
    {
        protected Scene()
        {
            Host.Reset();
        }

        /// <summary>
        /// An inactive object with a RectTransform, as the inspector holds it before Awake.
        /// </summary>
        protected static GameObject Create(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// A camera, an EventSystem and a UICanvas with a UI layer; its scaler matches width or height.
        /// </summary>
        protected static UICanvas CreateCanvas(float match = 0, float layerOffset = 0)
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject canvasObject = Create("UICanvas");
            GameObject uiLayer = Create("UILayer", canvasObject.transform);
            ((RectTransform)uiLayer.transform).offsetMax = new Vector2(-layerOffset, -layerOffset);
            uiLayer.SetActive(true);
            UICanvas canvas = canvasObject.AddComponent<UICanvas>();
            CanvasScaler scaler = canvasObject.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(720, 1280);
            scaler.matchWidthOrHeight = match;
            Host.SetField(canvas, "m_Canvas", canvasObject.AddComponent<Canvas>());
            Host.SetField(canvas, "m_CanvasScaler", scaler);
            Host.SetField(canvas, "m_UILayer", uiLayer.transform);
            canvasObject.SetActive(true);
            return canvas;
        }

        /// <summary>
        /// A PanelManager with the pool "Dialog" of a panel prefab with a close button, after its Start.
        /// </summary>
        protected static GameObject CreatePanelManager(PanelEffectType show, PanelEffectType hide, bool effects = true)
        {
            CreateCanvas();
            GameObject prefab = Create("Dialog");
            Panel panel = prefab.AddComponent<Panel>();
            GameObject closeButton = Create("CloseButton", prefab.transform);
            closeButton.SetActive(true);
            Host.SetField(panel, "m_CloseButton", closeButton.AddComponent<Button>());
            Host.SetField(panel, "m_IsActivePanelEffect", effects);
            Host.SetField(panel, "m_ShowEffect", show);
            Host.SetField(panel, "m_HideEffect", hide);
            GameObject manager = Create("PanelManager");
            manager.AddComponent<PanelManager>();
            Host.SetField(manager.GetComponent<PoolManager>(), "m_Pools", new[] { new PoolManager.PoolItem { name = "Dialog", prefab = prefab } });
            manager.SetActive(true);
            Host.Step();
            return manager;
        }
    }
}
