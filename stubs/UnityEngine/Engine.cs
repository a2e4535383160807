// Stand-in for the Unity engine (not Unity's code): log, screen, input, time, yield instructions,
// JSON, resources, layers, camera, canvas parts, colliders with their hit tests, and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>
    /// Writes to the console and to Host.logs.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Host.Log(LogType.Log, message?.ToString());
        public static void LogWarning(object message) => Host.Log(LogType.Warning, message?.ToString());
        public static void LogError(object message) => Host.Log(LogType.Error, message?.ToString());
        public static void LogErrorFormat(string format, params object[] args) => Host.Log(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Host.Log(LogType.Exception, exception.ToString());
    }

    public static class Screen
    {
        public static int width => Host.screenWidth;
        public static int height => Host.screenHeight;
    }

    public static class Application
    {
        public static bool isMobilePlatform => Host.isMobilePlatform;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Reads the pointer and touches that the host's part sets (Host.SetMouse, Host.SetTouches).
    /// </summary>
    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static bool s_Pressed;
        internal static bool s_WasPressed;
        internal static List<Touch> s_Touches = new List<Touch>();

        public static Vector3 mousePosition => s_MousePosition;

        /// <summary>
        /// Only button 0 is tracked here, so any other button gives false, unlike Unity, which also
        /// reads the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Pressed && !s_WasPressed;
        public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_Pressed && s_WasPressed;

        public static int touchCount => s_Touches.Count;

        public static Touch GetTouch(int index) => s_Touches[index];

        internal static void EndFrame()
        {
            s_WasPressed = s_Pressed;
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch t = s_Touches[i];
                t.phase = TouchPhase.Stationary;
                s_Touches[i] = t;
            }
        }
    }

    /// <summary>
    /// Game time runs at timeScale; real time runs whatever timeScale is. Host.Step advances both.
    /// </summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Host.time;
        public static float realtimeSinceStartup => (float)Host.realtime;
        public static int frameCount => Host.frameCount;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Waits seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Waits seconds of real time.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Parses with Json.NET, which also fills properties and dictionaries that Unity's
        /// JsonUtility leaves untouched.
        /// </summary>
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: an object named after the file found.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(full) + ".*").Length == 0)
            {
                return null;
            }
            // The object is created empty with just its name set; unlike Unity, no asset data is
            // read from the file.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(full);
            return asset;
        }
    }

    public static class LayerMask
    {
        static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in names are known, so a layer added in the project's settings gives -1
        /// here, where Unity would give its index.
        /// </summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_BuiltIn, layerName);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        float m_Alpha = 1;
        [SerializeField]
        bool m_Interactable = true;

        /// <summary>
        /// Kept within 0 and 1.
        /// </summary>
        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z; the screen's centre is at its position.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_OrthographicSize = 5;

        /// <summary>
        /// The first active, enabled camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                // The tag is not checked here, unlike Unity, where only a camera tagged MainCamera
                // counts.
                foreach (Camera camera in Host.Components<Camera>())
                {
                    return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera is always treated as orthographic and unrotated here, unlike Unity, which
            // uses the camera's projection and rotation.
            float unitsPerPixel = m_OrthographicSize * 2 / Screen.height;
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - Screen.width * 0.5f) * unitsPerPixel, origin.y + (position.y - Screen.height * 0.5f) * unitsPerPixel, origin.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider : Behaviour
    {
        /// <summary>
        /// Every Collider is a box with a size here; in Unity the base Collider has no size and the
        /// shape comes from the subclass.
        /// </summary>
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        [SerializeField]
        Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box that the ray meets.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (Collider box in Host.Components<Collider>())
            {
                // Because near starts at 0, a box that holds the ray's origin is hit at distance
                // 0, whereas Unity's Raycast does not report a collider the ray starts inside.
                float near = 0, far = float.MaxValue;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float origin = ray.origin[axis], direction = ray.direction[axis];
                    float min = box.transform.position[axis] - box.size[axis] * 0.5f;
                    float max = min + box.size[axis];
                    if (direction == 0)
                    {
                        if (origin < min || origin > max)
                        {
                            near = float.PositiveInfinity;
                        }
                        continue;
                    }
                    float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first box that holds the point.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D box in Host.Components<Collider2D>())
            {
                Vector2 centre = box.transform.position;
                if (Math.Abs(point.x - centre.x) <= box.size.x * 0.5f && Math.Abs(point.y - centre.y) <= box.size.y * 0.5f)
                {
                    return box;
                }
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order = 0)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : System.Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
