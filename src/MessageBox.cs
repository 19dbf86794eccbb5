using System;
using System.Linq;
using RTLTMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A message with Yes/No or Ok buttons, or a tooltip that goes by itself, shown under
/// /Canvas/MessageBoxSpawnHere, the active scene's where it has one; a box shown on the splash
/// moves to the next scene's, so it outlives the splash. OnResult gets the button that closed it.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public RTLTextMeshPro Title;
    public RTLTextMeshPro Message;
    public Button YesButton;
    public Button NoButton;
    public Button OkButton;

    public Action<MessageBoxButtonType> OnResult;

    public static MessageBox Show(string message)
    {
        return Show(message, "", MessageBoxType.Ok);
    }

    public static MessageBox Show(string message, string title, MessageBoxType type)
    {
        var box = new GameObject("MessageBox");
        Transform spawnPoint = SpawnPoint();
        if (spawnPoint != null)
        {
            box.transform.SetParent(spawnPoint, false);
        }

        var messageBox = box.AddComponent<MessageBox>();
        messageBox.Title.text = title;
        messageBox.Message.text = message;
        messageBox.YesButton.gameObject.SetActive(type == MessageBoxType.YesNo);
        messageBox.NoButton.gameObject.SetActive(type == MessageBoxType.YesNo);
        messageBox.OkButton.gameObject.SetActive(type == MessageBoxType.Ok);
        return messageBox;
    }

    private static Transform SpawnPoint()
    {
        Transform spawnPoint = SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "Canvas")
            .Select(g => g.transform.Find("MessageBoxSpawnHere")).FirstOrDefault(t => t != null);
        return spawnPoint != null ? spawnPoint : GameObject.Find("/Canvas/MessageBoxSpawnHere")?.transform;
    }

    /// <summary>
    /// A duration of float.PositiveInfinity keeps the tooltip until it is destroyed.
    /// </summary>
    public static MessageBox ShowTooltip(string message, string title = null, float duration = 2f)
    {
        MessageBox tooltip = Show(message, title, MessageBoxType.Tooltip);
        if (!float.IsPositiveInfinity(duration))
        {
            Destroy(tooltip.gameObject, duration);
        }
        return tooltip;
    }

    private void Awake()
    {
        YesButton.onClick.AddListener(() => Close(MessageBoxButtonType.Yes));
        NoButton.onClick.AddListener(() => Close(MessageBoxButtonType.No));
        OkButton.onClick.AddListener(() => Close(MessageBoxButtonType.Ok));
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Transform spawnPoint = SpawnPoint();
        if (spawnPoint != null)
        {
            transform.SetParent(spawnPoint, false);
        }
    }

    private void Close(MessageBoxButtonType button)
    {
        Destroy(gameObject);
        if (OnResult != null)
        {
            OnResult(button);
        }
    }
}
