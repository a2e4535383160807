// The host's part, as Unity would do it: build a scene, wake it, step frames, then open a panel
// through PanelManager and close it with its close button.
using BraraNex;
using BraraNex.Pools;
using BraraNex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Objects are built inactive so that components added afterwards do not wake until their
// serialized fields are filled in and the object is activated.
static GameObject Create(string name, Transform parent = null)
{
    var go = new GameObject(name);
    go.SetActive(false);
    go.AddComponent<RectTransform>();
    go.transform.SetParent(parent);
    return go;
}

Host.SetScreen(720, 1280);
new GameObject("Main Camera").AddComponent<Camera>();
new GameObject("EventSystem").AddComponent<EventSystem>();

GameObject canvasObject = Create("UICanvas");
GameObject uiLayer = Create("UILayer", canvasObject.transform);
uiLayer.SetActive(true);
UICanvas uiCanvas = canvasObject.AddComponent<UICanvas>();
CanvasScaler scaler = canvasObject.AddComponent<CanvasScaler>();
scaler.referenceResolution = new Vector2(720, 1280);
scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
scaler.matchWidthOrHeight = 0;
// Private serialized fields are filled by name, as the inspector would fill them; this has to
// happen before the canvas object is activated below.
Host.SetField(uiCanvas, "m_Canvas", canvasObject.AddComponent<Canvas>());
Host.SetField(uiCanvas, "m_CanvasScaler", scaler);
Host.SetField(uiCanvas, "m_UILayer", uiLayer.transform);
canvasObject.SetActive(true);

// The prefab stays inactive, as an asset outside the scene.
GameObject prefab = Create("Dialog");
Panel prefabPanel = prefab.AddComponent<Panel>();
GameObject closeButton = Create("CloseButton", prefab.transform);
closeButton.SetActive(true);
Host.SetField(prefabPanel, "m_CloseButton", closeButton.AddComponent<Button>());
Host.SetField(prefabPanel, "m_IsActivePanelEffect", true);
Host.SetField(prefabPanel, "m_ShowEffect", PanelEffectType.zoom);
Host.SetField(prefabPanel, "m_HideEffect", PanelEffectType.slide_left);

GameObject managerObject = Create("PanelManager");
managerObject.AddComponent<PanelManager>();
// The pool list goes on the PoolManager that GetComponent expects to find once PanelManager is
// added; its name Dialog is the one given to PanelManager.Show below.
Host.SetField(managerObject.GetComponent<PoolManager>(), "m_Pools", new[] { new PoolManager.PoolItem { name = "Dialog", prefab = prefab } });
managerObject.SetActive(true);

Host.Step();

Panel panel = PanelManager.Show("Dialog");
// Show is expected to have put a child named BlackBG under the UI layer; without it Find gives
// null and reading gameObject throws.
GameObject backdrop = uiLayer.transform.Find("BlackBG").gameObject;
void Print(string what)
{
    RectTransform rect = panel.rectTransform;
    System.Console.WriteLine($"{what}: scale {rect.localScale.x:F2}, position {rect.anchoredPosition}, backdrop active {backdrop.activeSelf}");
}
bool opened = false, closed = false;
// Each listener prints every state it gets but sets its flag only on State.finish, which RunUntil
// waits for.
panel.onOpen.AddListener(state => { Print("onOpen " + state); opened = state == State.finish; });
panel.onClose.AddListener(state => { Print("onClose " + state); closed = state == State.finish; });
Host.RunUntil(() => opened);

// Invoking onClick acts as a click on the close button.
panel.closeButton.onClick.Invoke();
Host.RunUntil(() => closed);
