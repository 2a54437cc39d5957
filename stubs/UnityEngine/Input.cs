// Stand-in for the Unity engine (UnityEngine): Input (one pointer, keys, a gyroscope at rest) and Camera.
// The pointer is moved and pressed only by UnityStandIn.Engine; each frame the pointer's events go to
// OnMouseDown/OnMouseUp/OnMouseUpAsButton of the collider under it and to the UI event handlers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Only three keys exist here, numbered 0, 1 and 2 by declaration order. Unity's KeyCode has
    /// many more members and gives Escape the value 27 and S the value 115.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape,
        S,
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRate { get { return Vector3.zero; } }
    }

    public static class Input
    {
        static readonly Gyroscope gyroscope = new Gyroscope();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Vector3 pointer;
        static bool held;
        static bool pressedThisFrame;
        static bool releasedThisFrame;
        static Collider2D pressedCollider;
        static GameObject pressedHandler;
        static GameObject clickHandler;
        static readonly List<GameObject> hovered = new List<GameObject>();

        public static Vector3 mousePosition { get { return pointer; } }
        /// <summary>
        /// Always 0 here, so code that loops over touches never runs. Unity counts the touches
        /// actually on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Gyroscope gyro { get { return gyroscope; } }

        /// <summary>
        /// Only button 0 can ever be held here. Unity also reports the right button (1) and the
        /// middle button (2).
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && releasedThisFrame;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void Reset()
        {
            keysDown.Clear();
            pointer = Vector3.zero;
            held = false;
            pressedThisFrame = false;
            releasedThisFrame = false;
            pressedCollider = null;
            pressedHandler = null;
            clickHandler = null;
            hovered.Clear();
        }

        internal static void MovePointer(Vector2 screen)
        {
            pointer = new Vector3(screen.x, screen.y, 0f);
        }

        internal static void Press()
        {
            held = true;
            pressedThisFrame = true;
        }

        internal static void Release()
        {
            held = false;
            releasedThisFrame = true;
        }

        internal static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            pressedThisFrame = false;
            releasedThisFrame = false;
            keysDown.Clear();
        }

        // The topmost UI element under the pointer, else null.
        static GameObject UiUnderPointer()
        {
            EventSystem system = EventSystem.current;
            if (system == null)
            {
                return null;
            }
            List<RaycastResult> hits = new List<RaycastResult>();
            system.RaycastAll(new PointerEventData(system) { position = pointer }, hits);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        // The collider under the pointer nearest to the camera, else null.
        static Collider2D ColliderUnderPointer()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Collider2D best = null;
            foreach (Collider2D c in Physics2D.OverlapCircleAll(cam.ScreenToWorldPoint(pointer), 0f, ~(1 << 2)))
            {
                if (best == null || c.transform.position.z < best.transform.position.z)
                {
                    best = c;
                }
            }
            return best;
        }

        static GameObject FindHandler<T>(GameObject from)
        {
            for (Transform t = from == null ? null : from.transform; t != null; t = t.parent)
            {
                foreach (T handler in t.gameObject.GetComponents<T>())
                {
                    if (handler is Behaviour b && b.isActiveAndEnabled)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        static void Execute<T>(GameObject target, System.Action<T> call)
        {
            if (target == null)
            {
                return;
            }
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && b.isActiveAndEnabled)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (System.Exception e)
                    {
                        Runtime.LogException(e);
                    }
                }
            }
        }

        static void SendMouse(Collider2D target, string message)
        {
            if (target == null || target.isDestroyed)
            {
                return;
            }
            foreach (MonoBehaviour mb in target.gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled)
                {
                    Runtime.Message(mb, message);
                }
            }
        }

        internal static void DeliverEvents()
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = pointer };
            GameObject ui = UiUnderPointer();
            UpdateHover(ui, data);
            if (pressedThisFrame)
            {
                pressedCollider = ColliderUnderPointer();
                SendMouse(pressedCollider, "OnMouseDown");
                pressedHandler = FindHandler<IPointerDownHandler>(ui);
                clickHandler = FindHandler<IPointerClickHandler>(ui);
                Execute<IPointerDownHandler>(pressedHandler, h => h.OnPointerDown(data));
            }
            if (releasedThisFrame)
            {
                Collider2D under = ColliderUnderPointer();
                SendMouse(pressedCollider, "OnMouseUp");
                if (pressedCollider != null && under == pressedCollider)
                {
                    SendMouse(pressedCollider, "OnMouseUpAsButton");
                }
                Execute<IPointerUpHandler>(FindHandler<IPointerUpHandler>(pressedHandler), h => h.OnPointerUp(data));
                if (clickHandler != null && FindHandler<IPointerClickHandler>(ui) == clickHandler)
                {
                    Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
                }
                pressedCollider = null;
                pressedHandler = null;
                clickHandler = null;
            }
        }

        static void UpdateHover(GameObject ui, PointerEventData data)
        {
            List<GameObject> now = new List<GameObject>();
            for (Transform t = ui == null ? null : ui.transform; t != null; t = t.parent)
            {
                now.Add(t.gameObject);
            }
            foreach (GameObject left in hovered.ToArray())
            {
                if (!now.Contains(left))
                {
                    Execute<IPointerExitHandler>(left, h => h.OnPointerExit(data));
                }
            }
            foreach (GameObject entered in now)
            {
                if (!hovered.Contains(entered))
                {
                    Execute<IPointerEnterHandler>(entered, h => h.OnPointerEnter(data));
                }
            }
            hovered.Clear();
            hovered.AddRange(now);
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.LiveObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Treats the camera as orthographic and ignores its rotation. Unity's ScreenToWorldPoint
        /// also applies the camera's rotation and, for a perspective camera, its projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                cam.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                cam.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                ((position.x - cam.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - cam.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                position.z - cam.z);
        }
    }
}
