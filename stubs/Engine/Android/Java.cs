// Stand-in for the Java side of the device: the registry of Java classes the code names, each a small C# handler (JavaObject), and the passing of values across the bridge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn.Android
{
    /// <summary>A Java object (or a class, for its static members) as the device would answer.</summary>
    internal abstract class JavaObject
    {
        public virtual object Call(string method, object[] args) => throw new AndroidJavaException("java.lang.NoSuchMethodError: " + GetType().Name + "." + method);

        public virtual object Get(string field) => throw new AndroidJavaException("java.lang.NoSuchFieldError: " + GetType().Name + "." + field);
    }

    internal static class Java
    {
        /// <summary>Classes by Java name: their static members.</summary>
        internal static readonly Dictionary<string, Func<JavaObject>> Classes = new Dictionary<string, Func<JavaObject>>
        {
            ["com.unity3d.player.UnityPlayer"] = () => new UnityPlayer(),
            ["com.android.vending.billing.IInAppBillingService$Stub"] = () => new AidlStub(),
            ["com.farsitel.bazaar.ILoginCheckService$Stub"] = () => new AidlStub(),
            ["agency.lorlevan.sdk.BannerPosition"] = () => new JavaEnum("TOP", "TOP_LEFT", "TOP_RIGHT", "CENTER", "CENTER_LEFT", "CENTER_RIGHT", "BOTTOM", "BOTTOM_RIGHT", "BOTTOM_LEFT"),
            ["agency.lorlevan.sdk.VideoOrientation"] = () => new JavaEnum("LANDSCAPE_ONLY", "PORTRAIT_ONLY", "LANDSCAPE_OR_REVERSE", "PORTRAIT_OR_REVERSE", "DEFAULT"),
            ["java.lang.String"] = () => new JavaString(null),
            ["java.lang.reflect.Array"] = () => new JavaArray(),
            ["android.net.Uri"] = () => new Uri(null),
        };

        /// <summary>Classes by Java name: their constructors.</summary>
        internal static readonly Dictionary<string, Func<object[], JavaObject>> Constructors = new Dictionary<string, Func<object[], JavaObject>>
        {
            ["android.content.Intent"] = args => new Intent((string)args[0], args.Length > 1 ? (Uri)args[1] : null),
            ["android.os.Bundle"] = args => new Bundle(),
            ["java.util.ArrayList"] = args => new ArrayList(),
            ["java.lang.String"] = args => new JavaString((string)args[0]),
            ["agency.lorlevan.sdk.Ads"] = args => new AdSdk(),
            ["agency.lorlevan.sdk.NativeResponse"] = args => new NativeModel(),
            ["agency.lorlevan.sdk.Links"] = args => new JavaLinks(),
        };

        internal static JavaObject Class(string name) =>
            Classes.TryGetValue(name, out var make) ? make() : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);

        internal static JavaObject New(string name, object[] args) =>
            Constructors.TryGetValue(name, out var make) ? make(args) : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);

        internal static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.Target : a).ToArray();

        internal static T Wrap<T>(object value) => value is JavaObject o ? (T)(object)new AndroidJavaObject(o) : (T)value;

        /// <summary>Java calls into a proxy that the code handed over.</summary>
        internal static void Invoke(AndroidJavaProxy proxy, string method, params object[] args) =>
            proxy.Invoke(method, args.Select(a => a is JavaObject o ? new AndroidJavaObject(o) : a).ToArray());

        /// <summary>Java answers from its own thread: the answer reaches the game in a later frame.</summary>
        internal static void Later(Action action) => Runtime.StartCoroutine(null, AfterAFrame(action));

        private static IEnumerator AfterAFrame(Action action)
        {
            yield return null;
            action();
        }
    }

    /// <summary>A service's binder: asInterface gives the service itself.</summary>
    internal class AidlStub : JavaObject
    {
        public override object Call(string method, object[] args) => method == "asInterface" ? args[0] : base.Call(method, args);
    }
}
