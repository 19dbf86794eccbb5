// Stand-in for the Unity activity on an Android device (com.unity3d.player.UnityPlayer.currentActivity: services, screens, runOnUiThread) and the platform objects it takes: Intent, Uri, Bundle, ArrayList.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn.Android
{
    internal class UnityPlayer : JavaObject
    {
        internal static readonly Activity CurrentActivity = new Activity();

        public override object Get(string field) => field == "currentActivity" ? CurrentActivity : base.Get(field);
    }

    internal class Activity : JavaObject
    {
        /// <summary>Services of the installed apps, by "package/action" of the intent that binds them.</summary>
        internal static readonly Dictionary<string, Func<JavaObject>> Services = new Dictionary<string, Func<JavaObject>>
        {
            [Bazaar.Package + "/ir.cafebazaar.pardakht.InAppBillingService.BIND"] = () => new BazaarBilling(),
            [Bazaar.Package + "/com.farsitel.bazaar.service.LoginCheckService.BIND"] = () => new BazaarLoginCheck(),
        };

        /// <summary>Screens of the installed apps, by "package/action" of the intent that opens them.</summary>
        internal static readonly Dictionary<string, Action<Intent>> Screens = new Dictionary<string, Action<Intent>>
        {
            [Bazaar.Package + "/com.farsitel.bazaar.LOGIN"] = intent => Bazaar.LoggedIn = true,
            [Bazaar.Package + "/android.intent.action.EDIT"] = intent => Bazaar.RatingPagesOpened.Add(intent.Data.Text),
        };

        /// <summary>The app that opens a link of this scheme when the intent names no package.</summary>
        internal static readonly Dictionary<string, string> Schemes = new Dictionary<string, string>
        {
            ["bazaar"] = Bazaar.Package,
        };

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "getPackageName":
                    return Application.identifier;
                case "bindService":
                    // The flags in args[2] are ignored, and onServiceConnected gets null for the
                    // component name, where Android passes the bound service's ComponentName.
                    if (!Services.TryGetValue(((Intent)args[0]).Key, out var bind)) return false;
                    JavaObject binder = bind();
                    Java.Later(() => Java.Invoke((AndroidJavaProxy)args[1], "onServiceConnected", null, binder));
                    return true;
                case "startActivity":
                    var intent = (Intent)args[0];
                    if (!Screens.TryGetValue(intent.Key, out var screen)) throw new AndroidJavaException("android.content.ActivityNotFoundException: " + intent.Key);
                    Show(() => screen(intent));
                    return null;
                case "runOnUiThread":
                    Java.Later(() => ((AndroidJavaRunnable)args[0])());
                    return null;
            }
            return base.Call(method, args);
        }

        /// <summary>Another app's screen covers the game while it runs, then closes.</summary>
        private static void Show(Action screen)
        {
            Focus(false);
            screen();
            // Focus comes back through Java.Later without the user leaving the screen, unlike
            // Android, where the covering screen stays until the user leaves it.
            Java.Later(() => Focus(true));
        }

        private static void Focus(bool focus)
        {
            foreach (GameObject go in Runtime.LiveObjects())
                if (go.activeInHierarchy) go.SendMessage("OnApplicationFocus", focus, SendMessageOptions.DontRequireReceiver);
        }
    }

    internal class Intent : JavaObject
    {
        private readonly string action;
        private string package;
        internal readonly Uri Data;

        public Intent(string action, Uri data) { this.action = action; Data = data; }

        internal string Key => (package ?? (Data != null && Activity.Schemes.TryGetValue(Data.Scheme, out string app) ? app : null)) + "/" + action;

        public override object Call(string method, object[] args)
        {
            if (method != "setPackage") return base.Call(method, args);
            package = (string)args[0];
            return this;
        }
    }

    /// <summary>android.net.Uri: the class parses a link.</summary>
    internal class Uri : JavaObject
    {
        internal readonly string Text;

        public Uri(string text) { Text = text; }

        internal string Scheme => Text.Split(':')[0];

        public override object Call(string method, object[] args) => method == "parse" ? new Uri((string)args[0]) : base.Call(method, args);
    }

    internal class Bundle : JavaObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "getInt":
                    return Values.TryGetValue((string)args[0], out object i) ? i : 0;
                case "getStringArrayList":
                    return Values.TryGetValue((string)args[0], out object o) ? o : null;
                case "putStringArrayList":
                    Values[(string)args[0]] = args[1];
                    return null;
            }
            return base.Call(method, args);
        }
    }

    internal class ArrayList : JavaObject
    {
        internal readonly List<object> Items = new List<object>();

        public override object Call(string method, object[] args)
        {
            switch (method)
            {
                case "add":
                    Items.Add(args[0]);
                    return true;
                case "get":
                    return Items[(int)args[0]];
                case "size":
                    return Items.Count;
            }
            return base.Call(method, args);
        }
    }
}
