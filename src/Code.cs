/*
 * Collects small Unity helpers: a localization binder that rewrites Text and RTLTextMeshPro labels
 * from a key whenever Localization raises onLocalize, forwarders and a one-time initializer for
 * the Metrix SDK, a DOTween sequence that spins pieces into a crown, a panel resizer, Persian
 * right-to-left string fixing, a video-ad hook that mutes audio and shows a connecting tooltip,
 * and Firebase Analytics event wrappers. The types share no state with one another. Three of them
 * look up a root GameObject named Canvas. The MonoBehaviours do their setup from Unity lifecycle
 * callbacks, while StartAnimation, RtlFix and the analytics methods are called by other code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using RTLTMPro;
using Firebase.Analytics;
using MetrixSDK;

#region UILocalyze

/// <summary>
/// Attaching this script to a label or other text-based widget will automatically localize it.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(MaskableGraphic))]
public class UILocalize : MonoBehaviour
{
    public string key;
    /// <summary>
    /// The setter ignores null or empty text, so a missing translation leaves the current label as
    /// it is; it writes to whichever of Text and RTLTextMeshPro are present, both if both exist.
    /// </summary>
    bool mStarted = false; public string value { set { if (!string.IsNullOrEmpty(value)) { Text label = GetComponent<Text>(); RTLTextMeshPro labelTMPro = GetComponent<RTLTextMeshPro>(); if (label != null) label.text = value; if (labelTMPro != null) labelTMPro.text = value; } } }
    /// <summary>
    /// On the first enable Start has not run yet, so localizing is left to Start; on later enables
    /// the label is refreshed in case the language changed while it was disabled.
    /// </summary>
    void OnEnable() { if (mStarted) OnLocalize(); Localization.onLocalize += OnLocalize; }

    /// <summary>
    /// Unsubscribing keeps disabled labels from being updated and stops the static event from
    /// holding a reference to this component after it is destroyed.
    /// </summary>
    void OnDisable() { Localization.onLocalize -= OnLocalize; }

    void Start() { mStarted = true; OnLocalize(); }


    void OnLocalize()
    {
        // If no localization key has been specified, use the label's text as the key
        if (string.IsNullOrEmpty(key))
        {
            Text label = GetComponent<Text>();
            RTLTextMeshPro labelTMPro = GetComponent<RTLTextMeshPro>();
            if (labelTMPro != null) key = labelTMPro.text;
            // When both components exist, the Text label's content wins because it is assigned
            // last. The key is stored, so later language switches look up this original key
            // instead of the already translated text.
            if (label != null) key = label.text;
        }
        // If we still don't have a key, leave the value as blank
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key, true);
    }
}
#endregion

#region MetrixMessageHandler

public class MetrixMessageHandler : MonoBehaviour
{
    // Called from Metrix iOS SDK

    public void OnDeferredDeeplink(string uri)
    {
        // Each handler only forwards its string argument to the matching static Metrix method.
        MetrixSDK.Metrix.OnDeferredDeeplink(uri);
    }

    // Called from Metrix Unity SDK
    public void OnSessionIdListener(string sessionId)
    {
        MetrixSDK.Metrix.OnSessionIdListener(sessionId);
    }

    public void OnReceiveUserIdListener(string userId)
    {
        MetrixSDK.Metrix.OnReceiveUserIdListener(userId);
    }
}

#endregion

#region MetrixInitializer   

public class MetrixInitializer : MonoBehaviour
{
    public static MetrixInitializer Instance => instance;
    static MetrixInitializer instance;

    private void Start()
    {
        // Any later copy, such as one from reloading the scene that holds it, destroys itself, so
        // Metrix.OnCreate runs once for the surviving instance.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Save the instance
        instance = this;

        // Mark UI Component to never be destroyed when scene is changed
        DontDestroyOnLoad(gameObject);

        // The store, logging and log level must be set on the config before Metrix.OnCreate
        // receives it.
        MetrixConfig config = new MetrixConfig("YOUR_METRIX_APP_ID");
        config.SetStore(VersionManager.marketName);
        config.EnableLogging(true);
        config.SetLogLevel(MetrixLogLevel.Info);
        Metrix.OnCreate(config);
    }

}

#endregion

#region PiceToCrown

public class PiceToCrown : MonoBehaviour
{
    #region Attributes
    public float FirstMoveDistance = 20;
    private const float RotaionDuration = 1.5f;
    private Vector3 endValueRotaion = new Vector3(0, 0, 1080);//3*360
    private Vector2 DefultPivot = new Vector2(0.5f, 0.5f);

    public RectTransform[] Pices;
    public Transform Center;
    public Animator lightAnimator;
    public Image lightImage;
    public Transform lightTransform;
    public Transform Destenition;
    #endregion

    #region MonoBehaviour Callback

    private void Awake()
    {
        // Scales the light down for canvases narrower than 1080 units and never enlarges it: with
        // a canvas 720 wide and a light 600 wide the size becomes 600 * 720 / 1080 = 400; a canvas
        // 1440 wide is capped to 1080, giving a factor of 1.
        var width = GameObject.Find("/Canvas").GetComponent<RectTransform>().rect.width;
        width = Mathf.Min(1080, width);

        var royalLightSize = lightImage.rectTransform.rect.width * (width / 1080);
        lightImage.rectTransform.sizeDelta = new Vector2(royalLightSize, royalLightSize);
    }
    [ContextMenu("startAnimation")]
    public void Test()
    {
        StartAnimation(Pices, lightTransform.GetComponent<Image>(), Destenition, null);
    }

    #endregion

    #region Methods

    public void StartAnimation(RectTransform[] piecesPosition, Image crownSpirte, Transform destenition, Action onEndOfAnimation)
    {
        foreach (RectTransform item in piecesPosition)
        {
            // Reparenting under this object and moving to sibling index 0 draws each piece behind
            // this object's other children.
            item.SetParent(this.transform);
            item.SetSiblingIndex(0);
            item.DORotate(new Vector3(0, 0, 90), 1, RotateMode.LocalAxisAdd);

        }

        /// set the first destination point for every pieces
        piecesPosition[0].DOPivot(new Vector2(1.5f, 1.5f), 1);
        // Indexes 0 to 3 are used directly, so at least four pieces are required. With a pivot
        // outside 0..1 the rect lies beside its position: pivot (1.5, 1.5) places piece 0 below
        // and left of the destination, and the other three go to the other corners as they travel
        // there.
        piecesPosition[1].DOPivot(new Vector2(1.5f, -0.5f), 1);
        piecesPosition[2].DOPivot(new Vector2(-0.5f, 1.5f), 1);
        // Only the fourth piece's pivot tween drives the rest of the sequence; all pieces'
        // one-second tweens start in the same frame, so it finishes together with the others.
        piecesPosition[3].DOPivot(new Vector2(-0.5f, -0.5f), 1).OnComplete(() =>
        {
            //start second move of pieces
            foreach (RectTransform item in piecesPosition)
            {
                item.DORotate(endValueRotaion, RotaionDuration, RotateMode.LocalAxisAdd);
                // Spinning three full turns while the pivot returns to the centre pulls the spread
                // pieces back together at the destination over 1.5 seconds.
                item.DOPivot(DefultPivot, RotaionDuration);
            }
            lightImage.DOFade(1f, RotaionDuration).OnComplete(() =>
            {

                lightTransform.gameObject.SetActive(true);
                lightTransform.position = destenition.position;

                lightImage.DOFade(1, 0.5f).OnComplete(() =>
                    {
                        foreach (RectTransform item in piecesPosition)
                            item.gameObject.SetActive(false);
                    });
                // The CROWN trigger fires as soon as this 0.2 second scale ends, while the
                // callback waits for the crown sprite's 0.5 second delay and 0.3 second colour
                // tween.
                transform.DOScaleX(1, 0.2f).OnComplete(() =>
                {
                    crownSpirte.DOColor(Color.white, 0.3f).SetDelay(.5f).OnComplete(() =>
                        {
                            onEndOfAnimation?.Invoke();
                        });
                    lightAnimator.SetTrigger("CROWN");
                });

            });



        });
        // The moves are started after the pivot chain is set up but in the same call, so movement,
        // rotation and pivot shift run at once.
        foreach (RectTransform item in piecesPosition)
        {
            //start First move of pieces
            item.DOMove(destenition.position, 1);
        }
    }

    #endregion
}



#endregion

#region ResizeToCanvasSize

public class ResizeToCanvasSize : MonoBehaviour
{

    public bool IsWidthNeedResize;
    public RectTransform Top;
    public RectTransform Right;
    public RectTransform Left;
    public RectTransform Bottom;
    private void OnEnable()
    {
        // Runs on every enable, so the panels follow the current canvas size. Top and Bottom keep
        // their widths and take the canvas height; Left and Right take the canvas width and twice
        // its height.
        var canvasRect = GameObject.Find("/Canvas").GetComponent<RectTransform>().rect;
        Top.sizeDelta = new Vector2(Top.sizeDelta.x, canvasRect.height);
        Right.sizeDelta = new Vector2(canvasRect.width, canvasRect.height * 2);
        Left.sizeDelta = new Vector2(canvasRect.width, canvasRect.height * 2);
        Bottom.sizeDelta = new Vector2(Bottom.sizeDelta.x, canvasRect.height);
    }



}
#endregion

#region UPersianUtils

public static class UPersianUtils
{
    public static string RtlFix(this string str)
    {
        // Null and empty input both return an empty string; text with no Arabic-script character
        // is returned unchanged.
        if (string.IsNullOrEmpty(str))
            return "";

        if (!IsRtl(str))
            return str;

        // Swaps the Persian yeh and keheh for characters from the Arabic presentation-forms range
        // before shaping.
        str = str.Replace('ی', 'ﻱ');
        str = str.Replace('ک', 'ﻙ');

        // Each leading punctuation mark is moved to the end after a space, and the checks run in
        // sequence on the updated string: ":!x" becomes "!x :" and then "x : !".
        if (str.StartsWith(":"))
        {
            str = str.Substring(1);
            str += " :";
        }

        if (str.StartsWith("!"))
        {
            str = str.Substring(1);
            str += " !";
        }

        if (str.StartsWith("?"))
        {
            str = str.Substring(1);
            str += " ?";
        }

        if (str.StartsWith("%"))
        {
            str = str.Substring(1);
            str += " %";
        }

        if (str.StartsWith(" ...") || str.StartsWith("..."))
        {
            // IndexOf finds the leading dots, so " ...متن" becomes "متن ...".
            str = str.Substring(str.IndexOf("...") + 3);
            str += " ...";
        }

        // After shaping, one character in the fixer's output is mapped back to alef with madda.
        str = ArabicSupport.ArabicFixer.Fix(str, true, false);
        str = str.Replace('ﺃ', 'آ');

        return str;
    }

    public static bool IsRtl(this string str)
    {
        bool isRtl = false;

        foreach (var item in str)
        {
            // Returns true at the first character in the Arabic block U+0600 to U+06FF or Arabic
            // Presentation Forms-B U+FE70 to U+FEFF; an empty string yields false.
            if ((item >= 0x600 && item <= 0x6ff) ||
                (item >= 0xfe70 && item <= 0xfeff))
            {
                isRtl = true;
                break;
            }
        }

        return isRtl;
    }
}


#endregion

#region VideoAdInitializer

public class AdInitializer : MonoBehaviour
{
    static GameObject connecting;
    static GameObject adCam;
    static List<GameObject> disabledList = new List<GameObject>();
    static List<Behaviour> disabledList2 = new List<Behaviour>();
    void Start()
    {
        var serverInfo = Resources.Load<GameServerInfo>("ServerConfig/ServerConfig");
        // The ad config URL is the server base URL plus "Users/adsAgency", loaded from the
        // ServerConfig asset in Resources.
        ZenvoTor.Advertisment.VideoAdController.Init(new ZenvoTor.Advertisment.InitSetting() { confURL = serverInfo.GetBaseURL() + "Users/adsAgency", market = VersionManager.marketName, version = Application.version, RetryInit = true }, null);
        ZenvoTor.Advertisment.VideoAdController.BeganVideoAd += OnStart;
        ZenvoTor.Advertisment.VideoAdController.GlobalResultListener += OnEnd;
    }

    private void OnEnd(ZenvoTor.Advertisment.VideoAdResult arg1, string arg2)
    {
        // Volume is restored to full regardless of its level before the ad started.
        AudioListener.volume = 1;

        // Because Unity reports destroyed objects as null, OnStart can show a fresh tooltip for
        // the next ad.
        if (connecting != null)
            Destroy(connecting);
    }

    private static void OnStart()
    {
        AudioListener.volume = 0;

        // The tooltip stays up indefinitely and is shown only when the spawn point exists and no
        // tooltip is already tracked; it is removed by OnEnd.
        if (connecting == null && GameObject.Find("/Canvas/MessageBoxSpawnHere") != null)
            connecting = MessageBox.ShowTooltip(Localization.Get("ConnectingServer", true), null, float.PositiveInfinity).gameObject;
    }
}

#endregion

#region FirebaseAnalyticManager

public class FirebaseAnalyticManager
{
    public static void LogLocalNotification(string name)
    {
        // Every method in this class returns without logging when Firebase is not yet initialized,
        // so those events are dropped rather than queued.
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent("LocalNotifClick", new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterMedium, name),
        new Parameter(FirebaseAnalytics.ParameterCampaign, "LocalNotif")
        });
    }

    public static void SpendVirtualCurrency(string item, float price, string currencyName, int count = 1)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        // Value is the total and price the unit amount: price 50 with count 3 logs value 150,
        // price 50 and quantity 3.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterItemName, item),
        new Parameter(FirebaseAnalytics.ParameterValue, (double)(price*count)),
        new Parameter(FirebaseAnalytics.ParameterPrice, (double)price),
        new Parameter(FirebaseAnalytics.ParameterQuantity, (long)count),
        new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currencyName)
        });
    }

    public static void EarnVirtualCurrency(string item, int value, string currencyName)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterItemName, item),
        new Parameter(FirebaseAnalytics.ParameterValue, (long)value),
        new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currencyName)
        });

    }

    public static void LogPurchase(string itemId, string currencyCode, double value, string transactionID)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        // The item id is sent as both id and name, and the same amount as both value and price.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventEcommercePurchase, new Parameter[]
        {
        new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemId, itemId),
        new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemName, itemId),
        new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterCurrency, currencyCode),
        new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, value),
        new Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterPrice, value),
        new Parameter(FirebaseAnalytics.ParameterTransactionId, transactionID)
        });
    }


    public static void LogWatchVideoAnalytics(string method)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterContentType, "WatchVideo"),
        new Parameter(FirebaseAnalytics.ParameterItemId, method)
        });
    }
    public static void LogPopupRate(string action)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        var parameters = new List<Parameter>
        {
            new Parameter("action", action)
        };

        Firebase.Analytics.FirebaseAnalytics.LogEvent("PopupRate", parameters.ToArray());
    }
    public static void LogTutorialBegin()
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
    }
    public static void LogTutorialComplete()
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
    }
    public static void LogLogin(string method)
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin, new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterMethod, method)
        });
    }
    public static void LogShare()
    {
        if (!FirebaseInitializer.IsInitialized)
            return;

        // The share event always carries the same fixed content type and item id.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare, new Parameter[]
        {
        new Parameter(FirebaseAnalytics.ParameterContentType, "FreeCoinPopup"),
        new Parameter(FirebaseAnalytics.ParameterItemId, "SimpleClick")
        });
    }
}
#endregion
