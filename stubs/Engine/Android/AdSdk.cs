// Stand-in for the Android ad SDK's Java classes (agency.lorlevan.sdk: Ads, its banner/video/native builders and ads, NativeResponse, Links, the two enums) and the java.lang String and reflect.Array they pass. A played video is ready, then completes after StandIn.Ads.VideoSeconds; with StandIn.Ads.NoFill it reports "no ad available". A native ad goes to the listener that asked for it and, as a file, to "LorlevanMessage".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace StandIn.Android
{
    internal class AdSdk : JavaObject
    {
        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "createBanner":
                case "createVideo":
                case "createNative":
                    return new AdBuilder(method.Substring(6));
            }
            return base.Call(method, args);
        }
    }

    internal class AdBuilder : JavaObject
    {
        private readonly string kind;
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        public AdBuilder(string kind) { this.kind = kind; }

        public override object Call(string method, object[] args)
        {
            if (method == "build")
            {
                switch (kind)
                {
                    case "Video": return new VideoAd((AndroidJavaProxy)settings.GetValueOrDefault("setCallBack"));
                    case "Native": return new NativeAd();
                    default: return new BannerAd();
                }
            }
            if (!method.StartsWith("set")) return base.Call(method, args);
            settings[method] = args.Length == 1 ? args[0] : args;
            return this;
        }
    }

    internal class BannerAd : JavaObject
    {
    }

    internal class VideoAd : JavaObject
    {
        private readonly AndroidJavaProxy listener;

        public VideoAd(AndroidJavaProxy listener) { this.listener = listener; }

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "play":
                    Runtime.StartCoroutine(null, Play());
                    return null;
                case "canRequest":
                    return !Ads.NoFill;
                case "getDownloadProgress":
                    return Ads.NoFill ? 0 : 100;
            }
            return base.Call(method, args);
        }

        private IEnumerator Play()
        {
            yield return null;
            if (Ads.NoFill)
            {
                Java.Invoke(listener, "videoError", "no ad available");
                yield break;
            }
            Java.Invoke(listener, "videoReady");
            yield return new WaitForSecondsRealtime(Ads.VideoSeconds);
            Java.Invoke(listener, "videoComplete", true);
        }
    }

    /// <summary>Hands the ad to Unity as the plugin does: to the listener, and written to a file whose path goes to "LorlevanMessage".</summary>
    internal class NativeAd : JavaObject
    {
        public override object Call(string method, object[] args)
        {
            if (method != "getObject") return base.Call(method, args);
            var listener = (AndroidJavaProxy)args[0];
            Java.Later(() =>
            {
                GameObject receiver = GameObject.Find("LorlevanMessage");
                if (Ads.NoFill)
                {
                    Java.Invoke(listener, "onError", "no ad available");
                    receiver.SendMessage("OnErrorNative", "no ad available");
                    return;
                }
                Java.Invoke(listener, "onSuccess", new NativeModel { Links = new JavaLinks { Url = Ads.NativeUrl, Clicktrackers = Ads.NativeClicktrackers }, Imptrackers = Ads.NativeImptrackers });
                string path = Path.Combine(Application.temporaryCachePath, "native_ad.bin");
                Directory.CreateDirectory(Application.temporaryCachePath);
                File.WriteAllBytes(path, Encode());
                receiver.SendMessage("OnNative", path);
            });
            return null;
        }

        private static byte[] Field(byte[] value) => BigEndian(value.Length).Concat(value).ToArray();

        private static byte[] Field(string value) => Field(Encoding.UTF8.GetBytes(value));

        private static byte[] BigEndian(int value) => BitConverter.GetBytes(value).Reverse().ToArray();

        private static byte[] Group(params byte[][] items) => BigEndian(items.Length).Concat(items.SelectMany(Field)).ToArray();

        private static byte[] Encode()
        {
            byte[] links = Field(Ads.NativeUrl).Concat(Ads.NativeClicktrackers.SelectMany(Field)).ToArray();
            byte[] title = Field("1").Concat(Field(Ads.NativeTitle)).ToArray();
            byte[] image = Field("1").Concat(Field(new byte[0])).Concat(Field(BigEndian(1))).Concat(Field(BigEndian(1))).ToArray();
            byte[] assets = Group(title).Concat(Group()).Concat(Group(image)).ToArray();
            string[] imp = Ads.NativeImptrackers;
            return new[] { Field("1"), Field(links), Field(""), Field(assets), Field(imp.Length > 0 ? imp[0] : ""), Field(imp.Length > 1 ? imp[1] : "") }
                .SelectMany(b => b).ToArray();
        }
    }

    internal class NativeModel : JavaObject
    {
        internal JavaLinks Links = new JavaLinks();
        internal string[] Imptrackers = new string[0];

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "setLinks":
                    Links = (JavaLinks)args[0];
                    return null;
                case "setImptrackers":
                    Imptrackers = ((JavaArray)args[0]).Strings;
                    return null;
                case "onNativeAdDisplay":
                    Ads.Reported.AddRange(Imptrackers);
                    return null;
                case "onNativeAdClick":
                    Ads.Reported.AddRange(Links.Clicktrackers);
                    Application.OpenURL(Links.Url);
                    return null;
                case "getVersion":
                    return "1";
                case "getLinks":
                    return Links;
                case "getImptrackers":
                    return Imptrackers;
                case "getJstracker":
                    return "";
                case "getAssets":
                    return new JavaGetters(("getTitel", new JavaGetters(("getId", "1"), ("getTitel", Ads.NativeTitle))), ("getData", new JavaGetters()),
                        ("getImage", new JavaGetters(("getImageByteArray", new byte[0]))));
            }
            return base.Call(method, args);
        }
    }

    internal class JavaLinks : JavaObject
    {
        internal string Url;
        internal string[] Clicktrackers = new string[0];

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "setUrl":
                    Url = (string)args[0];
                    return null;
                case "setClicktrackers":
                    Clicktrackers = ((JavaArray)args[0]).Strings;
                    return null;
                case "getUrl":
                    return Url;
                case "getClicktrackers":
                    return Clicktrackers;
            }
            return base.Call(method, args);
        }
    }

    /// <summary>A part of the SDK's ad model whose getters answer fixed values.</summary>
    internal class JavaGetters : JavaObject
    {
        private readonly Dictionary<string, object> values;

        public JavaGetters(params (string getter, object value)[] values) { this.values = values.ToDictionary(v => v.getter, v => v.value); }

        public override object Call(string method, object[] args) => values.TryGetValue(method, out object value) ? value : base.Call(method, args);
    }

    internal class JavaEnum : JavaObject
    {
        private readonly string[] names;
        public JavaEnum(params string[] names) { this.names = names; }

        public override object Get(string field) => names.Contains(field) ? new JavaEnum() : base.Get(field);
    }

    internal class JavaString : JavaObject
    {
        internal readonly string Value;

        public JavaString(string value) { Value = value; }
    }

    internal class JavaArray : JavaObject
    {
        internal object[] Items;

        internal string[] Strings => Items.Select(i => (i as JavaString)?.Value).ToArray();

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "newInstance":
                    // The component class in args[0] is ignored and the array is untyped, so set
                    // stores any value, where java.lang.reflect.Array.set throws
                    // IllegalArgumentException for a value the component type cannot hold.
                    return new JavaArray { Items = new object[(int)args[1]] };
                case "set":
                    ((JavaArray)args[0]).Items[(int)args[1]] = args[2];
                    return null;
            }
            return base.Call(method, args);
        }
    }
}
