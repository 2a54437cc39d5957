/*
 * Builds scene objects in code. Each helper makes a named GameObject under an optional parent and
 * adds components, and the larger helpers (Sign, Image, Text, Button) are made from the smaller
 * ones (Go, Sprite, Label, Rect). Sprites come from Art, which keeps one placeholder per name and
 * size in a static cache that lasts until ResetArt empties it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;

namespace Host
{
    // What the Unity editor does by hand: makes objects, places them and sets their components.
    static class Build
    {
        /// <summary>
        /// MapBackground in GameData makes each map background twice this wide.
        /// </summary>
        public const float ScreenRight = 8.888889f;

        /// <summary>
        /// Holds placeholder sprites keyed by name and size. The cache is static, so it outlives
        /// any one scene's objects and is emptied only by ResetArt.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, Sprite> sprites = new System.Collections.Generic.Dictionary<string, Sprite>();

        public static void ResetArt()
        {
            // After clearing, Art makes fresh sprites even for a name and size it has returned
            // before.
            sprites.Clear();
        }

        // Art is a blank placeholder of the right size, in world units.
        public static Sprite Art(string name, float width = 1f, float height = 1f)
        {
            // The key joins the name and both sizes, so Art("Hammer", 0.5f, 0.5f) and
            // Art("Hammer") give two sprites, while calls with the same three values return the
            // same Sprite object.
            string key = name + "@" + width + "x" + height;
            if (!sprites.TryGetValue(key, out Sprite sprite))
            {
                sprite = Engine.NewSprite(name, width, height);
                sprites[key] = sprite;
            }
            return sprite;
        }

        public static GameObject Go(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                // Passing false keeps the child's local values instead of its world placement, so
                // the localPosition set next is relative to the parent.
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = localPosition;
            return go;
        }

        public static GameObject Go(string name, Transform parent)
        {
            return Go(name, parent, Vector3.zero);
        }

        public static SpriteRenderer Sprite(string name, Transform parent, Vector3 localPosition, float width = 1f, float height = 1f)
        {
            SpriteRenderer renderer = Go(name, parent, localPosition).AddComponent<SpriteRenderer>();
            renderer.sprite = Art(name, width, height);
            return renderer;
        }

        public static TextMesh Label(string name, Transform parent, Vector3 localPosition, string text)
        {
            TextMesh mesh = Go(name, parent, localPosition).AddComponent<TextMesh>();
            mesh.text = text;
            return mesh;
        }

        // A sign of the menu: a sprite with a collider that takes touches, and its label.
        public static GameObject Sign(string name, Transform parent, Vector3 localPosition, string label, float width = 1.6f, float height = 0.8f)
        {
            SpriteRenderer renderer = Sprite(name, parent, localPosition, width, height);
            // The collider takes the sprite's own width and height, so the touch area matches the
            // drawn sign.
            renderer.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            if (label != null)
            {
                // The label is a child with a small z offset, so it moves with the sign; a null
                // label leaves the sign bare.
                Label("Label", renderer.transform, new Vector3(0f, 0f, -0.01f), label);
            }
            return renderer.gameObject;
        }

        public static RectTransform Rect(string name, Transform parent, Vector2 anchor, Vector2 position, Vector2 size)
        {
            GameObject go = Go(name, parent);
            RectTransform rect = go.AddComponent<RectTransform>();
            // With both anchors on one point the rect does not stretch with its parent, and
            // sizeDelta is its whole size.
            rect.anchorMin = anchor;
            rect.anchorMax = anchor;
            rect.anchoredPosition = position;
            rect.sizeDelta = size;
            return rect;
        }

        // A canvas drawn over the whole screen.
        public static RectTransform Canvas(string name)
        {
            // It has no parent, a centre anchor and the screen's pixel size as read at this call.
            return Rect(name, null, new Vector2(0.5f, 0.5f), Vector2.zero, new Vector2(Screen.width, Screen.height));
        }

        public static Image Image(string name, Transform parent, Vector2 anchor, Vector2 position, Vector2 size)
        {
            Image image = Rect(name, parent, anchor, position, size).gameObject.AddComponent<Image>();
            image.sprite = Art(name);
            return image;
        }

        public static Text Text(string name, Transform parent, Vector2 position, string text, Vector2? anchor = null)
        {
            // Each text gets a fixed 300 by 60 box, centred unless an anchor is passed.
            Text t = Rect(name, parent, anchor ?? new Vector2(0.5f, 0.5f), position, new Vector2(300f, 60f)).gameObject.AddComponent<Text>();
            t.text = text;
            // With raycasts off, the label does not catch clicks, so a click on a button's label
            // still reaches the button's image.
            t.raycastTarget = false;
            return t;
        }

        public static Button Button(string name, Transform parent, Vector2 anchor, Vector2 position, Vector2 size, string label, UnityAction onClick)
        {
            Image image = Image(name, parent, anchor, position, size);
            Button button = image.gameObject.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            if (label != null)
            {
                Text("Label", image.transform, Vector2.zero, label);
            }
            return button;
        }

        public static Animator Animator(GameObject go, params (string state, float length)[] states)
        {
            Animator animator = go.AddComponent<Animator>();
            foreach ((string state, float length) in states)
            {
                // Each tuple goes to Engine.AddAnimatorState in the order given; with no tuples
                // the Animator gets no states.
                Engine.AddAnimatorState(animator, state, length);
            }
            return animator;
        }
    }
}
