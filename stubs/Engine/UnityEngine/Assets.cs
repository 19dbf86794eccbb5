// Stand-in for Unity's assets: art is a blank placeholder that holds its name and size; nothing is drawn.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Runtime.Create(type);
            Runtime.Send(so, "Awake");
            Runtime.Send(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            data = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels = { new Color32(255, 255, 255, 255) };

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        private void Resize(int w, int h)
        {
            this.width = w;
            this.height = h;
            pixels = new Color32[Math.Max(1, w * h)];
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        /// <summary>Reads the size from a PNG header; the pixels stay blank.</summary>
        public bool LoadImage(byte[] data)
        {
            // JPEG data, which Unity also loads, fails here.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            int Read(int i) => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
            Resize(Read(16), Read(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Never assigned, so always null; a Unity sprite reports its texture.
        /// </summary>
        public Texture2D texture { get; private set; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Shader shader { get; set; }

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = Array.Empty<Keyframe>();

        /// <summary>Linear between keys; the curve is flat before the first key and after the last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            // Unity interpolates with each key's tangents, so values between keys generally differ
            // from these straight lines.
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get; internal set; }
    }
}
