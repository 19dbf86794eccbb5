/*
 * Base class for popups: every shown popup is pushed onto a shared static stack, and one
 * coroutine, started once per scene, closes the topmost popup when Escape is pressed. Showing and
 * hiding restart the configured open and close tweens, and hiding turns the object off once the
 * longest close tween ends. Loading a new scene empties the stack so popups from the old scene are
 * not left in it.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Crashlytics;
using ZenvoTor.UnityUI.UITweene;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupUI : MonoBehaviour
{
    /// <summary>
    /// Ensures only one Escape-watching coroutine is started per scene.
    /// </summary>
    private static bool isInit;

    /// <summary>
    /// Set when the popup is pushed and cleared on the coroutine's next pass, so the Escape press
    /// that opened a popup cannot also close it in the same frame.
    /// </summary>
    private bool OpendInThisFrame;

    /// <summary>
    /// Stops a second HidePopup call during the close animation from playing the tweens again and
    /// popping the stack a second time.
    /// </summary>
    private bool _isMarkedForClosing;

    private static Stack<PopupUI> OpenedPopupUis = new Stack<PopupUI>();
    public static int OpenPopupCount => OpenedPopupUis.Count;
    public UITweener[] openForward;

    public UITweener[] openReverse;

    public UITweener[] closeForward;

    public UITweener[] closeReverse;

    /// <summary>
    /// The scene-change handler is static, so it is subscribed only once for the whole run.
    /// </summary>
    private static bool regsceneLoaded;

    void Awake()
    {
        if (!isInit)
        {
            CoroutineManager.Instance.StartCoroutine(WaitForEscape());
            isInit = true;
        }

        if (!regsceneLoaded)
        {
            UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneLoaded;
            regsceneLoaded = true;
        }
    }

    /// <summary>
    /// Resetting isInit makes the first popup to wake in the new scene start a fresh Escape
    /// coroutine.
    /// </summary>
    private static void OnSceneLoaded(Scene arg0, Scene arg1)
    {
        OpenedPopupUis.Clear();
        isInit = false;
    }

    /// <summary>
    /// Stack.Peek throws when no popup is open, so check OpenPopupCount first.
    /// </summary>
    public static PopupUI CurrentPopup => OpenedPopupUis.Peek();

    public void ShowPopup()
    {
        _isMarkedForClosing = false;

        // Each tween is reset to its start (factor 0 for forward, 1 for reverse) so it replays
        // fully every time the popup opens.
        foreach (var it in openForward)
        {
            it.tweenFactor = 0f;
            it.PlayForward();
        }

        foreach (var it in openReverse)
        {
            it.tweenFactor = 1f;
            it.PlayReverse();
        }

        // The flag is set on the entry just pushed, which is this popup.
        OpenedPopupUis.Push(this);
        OpenedPopupUis.Peek().OpendInThisFrame = true;
        gameObject.SetActive(true);
    }

    public void HidePopup()
    {
        // An inactive popup is not on screen, so hiding it again is skipped and the stack is left
        // alone.
        if (!isActiveAndEnabled)
            return;

        if (_isMarkedForClosing)
            return;

        _isMarkedForClosing = true;

        foreach (var it in closeForward)
        {
            it.tweenFactor = 0f;
            it.PlayForward();
        }

        foreach (var it in closeReverse)
        {
            it.tweenFactor = 1f;
            it.PlayReverse();
        }


        if (closeForward.Length != 0 || closeReverse.Length != 0)
        {
            // Deactivation waits for the longest close tween to finish, once.
            UITweener longest = closeForward.Concat(closeReverse).OrderByDescending(q => q.duration).First();
            UnityEngine.Events.UnityAction deactivate = null;
            // The handler removes itself so it runs only on this close; the null check covers a
            // popup destroyed before the tween finishes.
            deactivate = () =>
            {
                longest.onFinished.RemoveListener(deactivate);
                if (gameObject != null)
                    gameObject.SetActive(false);
            };
            longest.onFinished.AddListener(deactivate);
        }
        else
        {
            gameObject.SetActive(false);
        }


        // Stack.Pop removes whatever is on top, and throws when the stack is empty; that exception
        // is reported rather than stopping the close.
        try
        {
            OpenedPopupUis.Pop();
        }
        catch (System.Exception e)
        {
            Crashlytics.LogException(e);
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Runs on CoroutineManager's instance, once per frame, for the life of the scene.
    /// </summary>
    IEnumerator WaitForEscape()
    {
        while (true)
        {
            if (OpenedPopupUis.Count > 0)
            {
                PopupUI popupUi = OpenedPopupUis.Peek();

                if (Input.GetKeyDown(KeyCode.Escape) && !popupUi.OpendInThisFrame)
                {
                    // Entries for popups that were destroyed compare equal to null in Unity and
                    // are discarded until a live popup is found, which is then asked to close.
                    while (OpenedPopupUis.Count > 0)
                    {
                        if (OpenedPopupUis.Peek() == null)
                        {
                            OpenedPopupUis.Pop();
                        }
                        else
                        {
                            OpenedPopupUis.Peek().HidePopup();
                            break;
                        }
                    }
                }

                // Clears the flag on the popup that was on top at the start of this pass.
                popupUi.OpendInThisFrame = false;
            }

            yield return null;
        }
    }
}
