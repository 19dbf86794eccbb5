// The host side of the engine stand-in: what the Unity player does for the game. It registers scene builders, loads scenes, runs frames and sets the player's folders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        /// <summary>Simulated seconds that each frame adds to Time.</summary>
        public static float FrameStep { get => Time.Step; set => Time.Step = value; }

        /// <summary>Where a person watches: each frame also waits its step in real time.</summary>
        public static bool RealTime { get; set; }

        /// <summary>Debug.Log and LogError go to standard error too.</summary>
        public static bool Verbose { get => Debug.Verbose; set => Debug.Verbose = value; }

        /// <summary>Every LogError and LogException message so far.</summary>
        public static IReadOnlyList<string> Errors => Debug.Errors;

        /// <summary>Every Debug.Log message so far (warnings too).</summary>
        public static IReadOnlyList<string> Logs => Debug.Logs;

        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }

        /// <summary>Host names the code uses (auth.example, game-assets.example, the server in ServerConfig) to "127.0.0.1:PORT".</summary>
        public static IDictionary<string, string> HostMap => UnityEngine.Networking.UnityWebRequest.HostMap;

        /// <summary>Sends every mapped host to one address, e.g. the server stand-in's "127.0.0.1:PORT".</summary>
        public static void PointHostsAt(string address)
        {
            foreach (string host in HostMap.Keys.ToArray()) HostMap[host] = address;
        }

        /// <summary>The Google account signed in on the device; null for none.</summary>
        public static string GoogleAccount { get => GooglePlayGames.PlayGamesPlatform.Account; set => GooglePlayGames.PlayGamesPlatform.Account = value; }

        public static void Seed(int seed) => UnityEngine.Random.InitState(seed);

        public static void RegisterScene(string name, Action builder)
        {
            SceneManager.Builders[name] = builder;
            if (!SceneManager.BuildOrder.Contains(name)) SceneManager.BuildOrder.Add(name);
        }

        /// <summary>Loads the scene as Unity would and runs the frame in which it appears.</summary>
        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Frame();
        }

        public static string ActiveScene => SceneManager.GetActiveScene().name;

        /// <summary>A prefab made in code, as a scene builder makes a scene's objects: outside every scene, for Instantiate.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            Runtime.PrefabDepth++;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                Runtime.PrefabDepth--;
            }
        }

        public static void Frame()
        {
            Runtime.RunFrame();
            if (RealTime) Thread.Sleep(TimeSpan.FromSeconds(FrameStep));
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the simulated time runs out; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 600f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        /// <summary>Every live object, for a reader of what the player would see.</summary>
        public static IEnumerable<GameObject> Objects => Runtime.LiveObjects();

        /// <summary>
        /// What a player would read: the texts of the active text components, in hierarchy order,
        /// under root or in the whole scene.
        /// </summary>
        public static List<string> Texts(GameObject root = null)
        {
            var texts = new List<string>();
            IEnumerable<GameObject> roots = root != null ? new[] { root } : Runtime.LiveObjects().Where(g => g.transform.parent == null);
            foreach (GameObject r in roots)
                foreach (Component c in r.GetComponentsInChildren(typeof(Component), false))
                {
                    string text = c is UnityEngine.UI.Text t && t.enabled ? t.text : c is TMPro.TMP_Text m && m.enabled ? m.text : null;
                    if (!string.IsNullOrWhiteSpace(text)) texts.Add(text);
                }
            return texts;
        }

        /// <summary>A tap on a button: it only reaches a button the player could tap.</summary>
        public static bool Tap(UnityEngine.UI.Button button)
        {
            if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>A tap on an OnGUI button with this caption in the next frame; tells whether a button took it.</summary>
        public static bool TapGui(string caption)
        {
            GUI.Pressed = caption;
            Frame();
            return GUI.Hit;
        }

        /// <summary>A key press that the game reads in the next frame (Escape is the phone's back key).</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressed = key;
            Input.pressedFrame = Time.frameCount + 1;
        }

        /// <summary>
        /// A finger put down at from and moved in a straight line to to over the given simulated
        /// seconds, then lifted; the game reads each step in its frame.
        /// </summary>
        public static void Drag(Vector2 from, Vector2 to, float seconds)
        {
            Input.mousePosition = from;
            Input.mouseHeld = true;
            Input.mouseDownFrame = Time.frameCount + 1;
            Frame();
            int steps = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = Vector2.Lerp(from, to, (float)i / steps);
                Frame();
            }
            Input.mouseHeld = false;
            Input.mouseUpFrame = Time.frameCount + 1;
            Frame();
        }

        /// <summary>Ends every object and scene, as when the player quits; the next test starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Runtime.LiveObjects().Where(g => g.transform.parent == null).ToArray()) Runtime.DestroyNow(go);
            Runtime.NewScene("");
            Debug.Errors.Clear();
            Debug.Logs.Clear();
            Bazaar.Reset();
            Ads.Reset();
            LocalNotificationManager.QueuedPromotions.Clear();
            Input.mouseHeld = false;
        }
    }
}
