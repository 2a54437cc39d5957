// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. World values are composed
// through the parents; a RectTransform's place on the screen follows its anchors, pivot and the grid
// layout of its parent. Written from what the game's scripts call; not Unity's source.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        Transform parentValue;

        internal virtual void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
            parentValue = other.parentValue;
            if (parentValue != null)
            {
                parentValue.children[parentValue.children.IndexOf(other)] = this;
            }
            children.AddRange(other.children);
            foreach (Transform child in children)
            {
                child.parentValue = this;
            }
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Runtime.ActiveChanged(gameObject, wasActive);
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public virtual Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public virtual Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(Vector3 eulers)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(eulers);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            if (this is RectTransform)
            {
                return position + rotation * Vector3.Scale(lossyScale, point);
            }
            Vector3 inParent = localRotationValue * Vector3.Scale(localScaleValue, point) + localPosition;
            return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (this is RectTransform)
            {
                Vector3 local = Quaternion.Inverse(rotation) * (point - position);
                Vector3 scale = lossyScale;
                return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
            Vector3 inParent = parentValue == null ? point : parentValue.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(localRotationValue) * (inParent - localPosition);
            return new Vector3(Divide(unrotated.x, localScaleValue.x), Divide(unrotated.y, localScaleValue.y), Divide(unrotated.z, localScaleValue.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            anchoredPosition = other.localPositionValue;
        }

        public Rect rect
        {
            get
            {
                Rect r = ScreenRect();
                return new Rect(-pivot.x * r.width, -pivot.y * r.height, r.width, r.height);
            }
        }

        // Where the rectangle lies on the screen, in pixels.
        internal Rect ScreenRect()
        {
            Rect p = parent is RectTransform pr ? pr.ScreenRect() : new Rect(0f, 0f, Screen.width, Screen.height);
            GridLayoutGroup grid = parent == null ? null : parent.GetComponent<GridLayoutGroup>();
            if (grid != null && grid.enabled && gameObject.activeSelf)
            {
                // Cell rectangles are worked out on every read, whereas Unity writes a layout
                // group's placement into the children's RectTransforms only when the layout is
                // rebuilt.
                return grid.CellRect(this, p);
            }
            Vector2 size = new Vector2(p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            float refX = p.x + p.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x);
            float refY = p.y + p.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y);
            return new Rect(refX + anchoredPosition.x - size.x * pivot.x, refY + anchoredPosition.y - size.y * pivot.y, size.x, size.y);
        }

        Vector2 PivotOnScreen()
        {
            Rect r = ScreenRect();
            return new Vector2(r.x + r.width * pivot.x, r.y + r.height * pivot.y);
        }

        public override Vector3 localPosition
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPositionValue.z); }
            set
            {
                // The stub treats localPosition and anchoredPosition as the same value; in Unity
                // they match only when the anchors sit at the parent's pivot, because
                // localPosition is measured from the parent's pivot and anchoredPosition from the
                // anchor reference point.
                anchoredPosition = value;
                localPositionValue = new Vector3(0f, 0f, value.z);
            }
        }

        // The canvases are drawn by the main camera: a UI element's world position is the world point under
        // its pivot.
        public override Vector3 position
        {
            get
            {
                Camera cam = Camera.main;
                Vector2 p = PivotOnScreen();
                return cam == null ? new Vector3(p.x, p.y, 0f) : cam.ScreenToWorldPoint(new Vector3(p.x, p.y, -cam.transform.position.z));
            }
            set
            {
                Camera cam = Camera.main;
                Vector2 target = cam == null ? (Vector2)value : (Vector2)cam.WorldToScreenPoint(value);
                anchoredPosition += target - PivotOnScreen();
            }
        }
    }
}
