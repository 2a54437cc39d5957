// The controls of the engine stand-in that only host/ and the tests use: not part of Unity's API.
// They build assets, register and load scenes, step frames of game time, move and press the pointer,
// press keys, and read what the game logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace UnityStandIn
{
    public static class Engine
    {
        // Starts a fresh world: no objects, time zero, no tweens, stores and ads reset, PlayerPrefs re-read.
        public static void Reset()
        {
            Runtime.Reset();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            DG.Tweening.DOTween.Reset();
            PlayerPrefs.Reload();
            UM_InAppPurchaseManager.Reset();
            UM_AdManager.Reset();
            Application.targetFrameRate = -1;
        }

        // What the builder creates is an asset (a prefab or data): not live until instantiated.
        public static T BuildAssets<T>(Func<T> builder)
        {
            Runtime.buildingAssets = true;
            try
            {
                return builder();
            }
            finally
            {
                Runtime.buildingAssets = false;
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            Runtime.sceneBuilders[name] = builder;
        }

        public static void LoadScene(string name)
        {
            Runtime.LoadScene(name);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Runtime.quitRequested; i++)
            {
                Runtime.Step();
            }
        }

        // Runs the frames of that many seconds of the player's time.
        public static void Run(float seconds)
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            Step(Math.Max(1, (int)Math.Round(seconds * fps)));
        }

        public static bool QuitRequested { get { return Runtime.quitRequested; } }

        public static IReadOnlyList<string> Log { get { return Runtime.log; } }

        public static int ExceptionCount { get { return Runtime.exceptionCount; } }

        // The pointer goes to a screen point; what is under it there gets the touch.
        public static void MovePointer(Vector2 screenPoint)
        {
            Input.MovePointer(screenPoint);
        }

        public static void PressPointer()
        {
            Input.Press();
        }

        public static void ReleasePointer()
        {
            Input.Release();
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // Where an object is on the screen: a UI element's centre, or the world position through the camera.
        public static Vector2 ScreenPointOf(GameObject go)
        {
            if (go.transform is RectTransform rt)
            {
                return rt.ScreenRect().center;
            }
            Camera cam = Camera.main;
            Collider2D col = go.GetComponent<Collider2D>();
            Vector3 world = col != null ? (Vector3)col.WorldCenter : go.transform.position;
            return cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world);
        }

        public static Sprite NewSprite(string name, float width, float height)
        {
            return new Sprite { name = name, size = new Vector2(width, height) };
        }

        public static AudioClip NewAudioClip(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }

        public static VideoClip NewVideoClip(string name, uint width, uint height, double length)
        {
            return new VideoClip { name = name, width = width, height = height, length = length };
        }

        public static void AddAnimatorState(Animator animator, string state, float length)
        {
            animator.AddState(state, length);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            return Runtime.LiveObjects();
        }
    }
}
