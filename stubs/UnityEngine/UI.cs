// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// CanvasGroup): value holders, Button clicks, a grid layout and the event system's raycast, which answers
// from the screen rectangles of the UI elements under the pointer. No drawing.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;

        // Listeners are not serialized: the clicks wired by the scene are kept with the button's copies.
        [System.NonSerialized]
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Only the button's own flag is checked here; in Unity a parent CanvasGroup with
        /// interactable off also stops the click, and this stub's CanvasGroup has no such setting.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public sealed class ScrollRect : Behaviour
    {
    }

    public sealed class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public int constraintCount = 2;

        // Children fill the rows from the top left, constraintCount to a row.
        internal Rect CellRect(RectTransform child, Rect area)
        {
            int index = 0;
            foreach (Transform sibling in transform.children)
            {
                if (sibling == child)
                {
                    break;
                }
                if (sibling.gameObject.activeSelf)
                {
                    index++;
                }
            }
            // Rows are always constraintCount cells wide, with no padding, start corner or
            // alignment; in Unity this holds only when the grid's constraint is set to a fixed
            // column count.
            int column = index % constraintCount;
            int row = index / constraintCount;
            return new Rect(
                area.x + column * (cellSize.x + spacing.x),
                area.y + area.height - (row + 1) * cellSize.y - row * spacing.y,
                cellSize.x,
                cellSize.y);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public sealed class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (GameObject go in Runtime.LiveObjects())
                {
                    EventSystem system = go.GetComponent<EventSystem>();
                    if (system != null && system.isActiveAndEnabled)
                    {
                        return system;
                    }
                }
                return null;
            }
        }

        // The graphics under the point, the topmost (drawn last) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (go.transform.parent == null && go.activeSelf)
                {
                    roots.Add(go);
                }
            }
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, eventData.position, hits);
            }
            // Results follow hierarchy order reversed, unlike Unity, which sorts them by canvas
            // sort order and depth.
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                raycastResults.Add(new RaycastResult { gameObject = hits[i] });
            }
        }

        static void Collect(GameObject go, Vector2 point, List<GameObject> hits)
        {
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts)
            {
                return;
            }
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget && go.transform is RectTransform rt && rt.ScreenRect().Contains(point))
            {
                hits.Add(go);
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, point, hits);
                }
            }
        }

        public bool IsPointerOverGameObject()
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// The pointer id is ignored and the mouse position is tested, whereas Unity looks up that
        /// pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return IsPointerOverGameObject();
        }
    }
}
