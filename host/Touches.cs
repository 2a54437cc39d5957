using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

namespace Host
{
    // Plays the player's touches, one line each (see README): tap NAME, tap X Y, drag NAME X Y, key KEY,
    // wait SECONDS, show, quit.
    public sealed class Touches
    {
        /// <summary>
        /// Every echo, message and listed text is written here; Program passes Console.Out.
        /// </summary>
        readonly TextWriter output;

        public Touches(TextWriter output)
        {
            this.output = output;
        }

        // Runs one line; false when the run is over.
        public bool Run(string line)
        {
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps, so "tap   3  4" gives exactly three words.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are not echoed and never end the run.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The command is echoed before any message it causes, so the output reads as a
            // transcript.
            output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "tap":
                    // Three words are read as world coordinates; "tap 3 x" fails here and also
                    // fails the two-word case, so it prints the usage line.
                    if (words.Length == 3 && TryPoint(words[1], words[2], out Vector2 point))
                    {
                        Touch(WorldToScreen(point));
                    }
                    else if (words.Length == 2)
                    {
                        // Target and Reached print their own reason, so a failed name gives
                        // neither a usage line nor a touch.
                        GameObject target = Target(words[1]);
                        if (target != null && Reached(target, words[1]))
                        {
                            Touch(Engine.ScreenPointOf(target));
                        }
                    }
                    else
                    {
                        Usage();
                    }
                    break;
                case "drag":
                    // The end point is in world units; it is converted to screen only after the
                    // target is found.
                    if (words.Length == 4 && TryPoint(words[2], words[3], out Vector2 to))
                    {
                        GameObject target = Target(words[1]);
                        if (target != null && Reached(target, words[1]))
                        {
                            Drag(target, WorldToScreen(to));
                        }
                    }
                    else
                    {
                        Usage();
                    }
                    break;
                case "key":
                    // Enum.TryParse without ignoreCase is case-sensitive, and it also accepts a
                    // numeric string as a raw enum value.
                    if (words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
                    {
                        Engine.PressKey(key);
                        Engine.Step();
                    }
                    else
                    {
                        Usage();
                    }
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same way under any locale.
                    if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        Engine.Run(seconds);
                    }
                    else
                    {
                        Usage();
                    }
                    break;
                case "show":
                    foreach (string text in VisibleTexts())
                    {
                        output.WriteLine(text);
                    }
                    break;
                case "quit":
                    return false;
                default:
                    Usage();
                    break;
            }
            // After any command, including an unknown one, the run ends as soon as the engine
            // reports a quit request.
            return !Engine.QuitRequested;
        }

        void Usage()
        {
            output.WriteLine("Touches: tap NAME | tap X Y | drag NAME X Y | key KEY | wait SECONDS | show | quit");
        }

        /// <summary>
        /// Both parses always run (&amp;= rather than &amp;&amp;); a coordinate that fails to parse
        /// leaves 0 in the point, so only the return value says whether the point can be used.
        /// </summary>
        static bool TryPoint(string x, string y, out Vector2 point)
        {
            bool ok = float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float px);
            ok &= float.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out float py);
            point = new Vector2(px, py);
            return ok;
        }

        static Vector2 WorldToScreen(Vector2 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        static bool OnScreen(Vector2 screen)
        {
            // Both edges count as on the screen: x from 0 to Screen.width inclusive, and likewise
            // for y.
            return screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
        }

        // The object a player can touch: shown and on the screen (of those with that name or path).
        GameObject Target(string name)
        {
            // Slashes at either end are trimmed, so "/Panel/Button/" becomes the parts Panel and
            // Button.
            string[] path = name.Trim('/').Split('/');
            bool shown = false;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy && EndsWith(go.transform, path))
                {
                    shown = true;
                    // The first match in LiveObjects order that passes wins; later objects with
                    // the same name are not looked at.
                    if (OnScreen(Engine.ScreenPointOf(go)) && !ScrolledAway(go))
                    {
                        return go;
                    }
                }
            }
            output.WriteLine(shown ? name + " is not on the screen" : "Nothing named " + name + " is shown");
            return null;
        }

        static bool EndsWith(Transform t, string[] path)
        {
            // Matching starts at the last part and the object itself and moves up one parent per
            // part. Only the tail must match, so "B/C" matches A/B/C, while a path longer than the
            // hierarchy fails when t runs out.
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != path[i])
                {
                    return false;
                }
            }
            return true;
        }

        // A touch at the object's centre reaches it when it, or something inside it, is what is on top there.
        bool Reached(GameObject target, string name)
        {
            // This tests the same screen point that Touch will press.
            GameObject hit = TopmostAt(Engine.ScreenPointOf(target));
            // Climbing from the hit up to the root means a hit on a child of the target counts,
            // but a hit on its parent does not.
            for (Transform t = hit == null ? null : hit.transform; t != null; t = t.parent)
            {
                if (t == target.transform)
                {
                    return true;
                }
            }
            output.WriteLine(name + " is covered");
            return false;
        }

        // What the engine hands a touch at the point: the topmost UI element, else the collider nearest the camera.
        static GameObject TopmostAt(Vector2 screen)
        {
            GameObject ui = TopmostUi(screen);
            if (ui != null)
            {
                return ui;
            }
            Collider2D best = null;
            // A radius of 0 tests the single point, and the mask leaves out layer 2, Unity's
            // Ignore Raycast layer.
            foreach (Collider2D c in Physics2D.OverlapCircleAll(Camera.main.ScreenToWorldPoint(screen), 0f, ~(1 << 2)))
            {
                // A smaller z counts as nearer the camera; on ties the first collider found is
                // kept.
                if (best == null || c.transform.position.z < best.transform.position.z)
                {
                    best = c;
                }
            }
            return best == null ? null : best.gameObject;
        }

        static GameObject TopmostUi(Vector2 screen)
        {
            // Without an EventSystem no UI can be hit, so only colliders are considered.
            EventSystem system = EventSystem.current;
            if (system == null)
            {
                return null;
            }
            List<RaycastResult> hits = new List<RaycastResult>();
            system.RaycastAll(new PointerEventData(system) { position = screen }, hits);
            // EventSystem.RaycastAll sorts its results, so the first one is the topmost element.
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        static void Touch(Vector2 screen)
        {
            // Press and release fall in separate frames, so the game sees both a down and an up.
            Engine.MovePointer(screen);
            Engine.PressPointer();
            Engine.Step();
            Engine.ReleasePointer();
            Engine.Step();
        }

        // Presses the object, slides out of it in a few frames and lets go at the point.
        static void Drag(GameObject target, Vector2 to)
        {
            Vector2 from = Engine.ScreenPointOf(target);
            Engine.MovePointer(from);
            Engine.PressPointer();
            Engine.Step();
            // With 10 frames the pointer moves 10%, 20% and so on to 100% of the way, landing
            // exactly on the point, and it is released one frame later.
            const int frames = 10;
            for (int i = 1; i <= frames; i++)
            {
                Engine.MovePointer(Vector2.Lerp(from, to, (float)i / frames));
                Engine.Step();
            }
            Engine.ReleasePointer();
            Engine.Step();
        }

        // Every text a player would see: shown, not faded out or covered, on the screen; with its object's path.
        public static List<string> VisibleTexts()
        {
            List<string> texts = new List<string>();
            // drawOrder holds every live hierarchy depth first; Covered uses it to tell which of
            // two elements is drawn later.
            List<GameObject> drawOrder = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                // Only roots start a walk and AddDrawn reaches their descendants, so each object
                // appears once.
                if (go.transform.parent == null)
                {
                    AddDrawn(go.transform, drawOrder);
                }
            }
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || !OnScreen(Engine.ScreenPointOf(go)) || ScrolledAway(go))
                {
                    continue;
                }
                Text ui = go.GetComponent<Text>();
                TextMesh mesh = go.GetComponent<TextMesh>();
                TextMeshPro pro = go.GetComponent<TextMeshPro>();
                string text = null;
                // A UI Text counts only when it is enabled, opaque, not faded by a CanvasGroup and
                // not covered. If it fails, the else-if chain goes on to a TextMesh or TextMeshPro
                // on the same object.
                if (ui != null && ui.enabled && ui.color.a > 0f && !FadedOut(go) && !Covered(go, drawOrder))
                {
                    text = ui.text;
                }
                else if (mesh != null && mesh.color.a > 0f && go.transform.lossyScale.x != 0f)
                {
                    text = mesh.text;
                }
                else if (pro != null)
                {
                    text = pro.text;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    // Newlines become spaces so each text stays on one output line, for example
                    // "Canvas/Title: Level 1".
                    texts.Add(PathOf(go.transform) + ": " + text.Replace("\n", " "));
                }
            }
            return texts;
        }

        // Outside the view of the scroll view it is in.
        static bool ScrolledAway(GameObject go)
        {
            Vector2 point = Engine.ScreenPointOf(go);
            // Only the nearest ScrollRect ancestor is checked, because the loop returns at the
            // first one found.
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<ScrollRect>() != null)
                {
                    Vector2 center = Engine.ScreenPointOf(t.gameObject);
                    Rect view = ((RectTransform)t).rect;
                    // The view is centred on the scroll view's screen point and sized by its rect;
                    // with a height of 400, a child more than 200 above or below the centre counts
                    // as scrolled away.
                    return Mathf.Abs(point.y - center.y) > view.height / 2f || Mathf.Abs(point.x - center.x) > view.width / 2f;
                }
            }
            return false;
        }

        // The UI as it is drawn: root after root, each element before its children.
        static void AddDrawn(Transform t, List<GameObject> drawOrder)
        {
            drawOrder.Add(t.gameObject);
            // Enumerating a Transform yields its children in sibling order, which matches UI
            // drawing, where later siblings are drawn over earlier ones.
            foreach (Transform child in t)
            {
                AddDrawn(child, drawOrder);
            }
        }

        // The topmost UI element at the text's centre is drawn over it and is not the text or one of its parents.
        static bool Covered(GameObject text, List<GameObject> drawOrder)
        {
            GameObject top = TopmostUi(Engine.ScreenPointOf(text));
            // If nothing is hit, the loop does not run and the text is not covered.
            for (Transform t = text.transform; t != null && top != null; t = t.parent)
            {
                if (t.gameObject == top)
                {
                    return false;
                }
            }
            // An element that is the text or one of its parents never covers it; any other topmost
            // element covers it only if it comes later in drawOrder.
            return top != null && drawOrder.IndexOf(top) > drawOrder.IndexOf(text);
        }

        static bool FadedOut(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                // An alpha at or below 0.01 on the object or on any ancestor counts as faded out,
                // so 0.005 hides the text and 0.02 does not.
                if (group != null && group.alpha <= 0.01f)
                {
                    return true;
                }
            }
            return false;
        }

        static string PathOf(Transform t)
        {
            // Builds the path root first, such as "Canvas/Panel/Title".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
