using System;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with Yes/No or Ok buttons, or a tooltip that goes by itself, shown under
/// /Canvas/MessageBoxSpawnHere. OnResult gets the button that closed it.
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
        GameObject spawnPoint = GameObject.Find("/Canvas/MessageBoxSpawnHere");
        if (spawnPoint != null)
            box.transform.SetParent(spawnPoint.transform, false);

        var messageBox = box.AddComponent<MessageBox>();
        messageBox.Title.text = title;
        messageBox.Message.text = message;
        messageBox.YesButton.gameObject.SetActive(type == MessageBoxType.YesNo);
        messageBox.NoButton.gameObject.SetActive(type == MessageBoxType.YesNo);
        messageBox.OkButton.gameObject.SetActive(type == MessageBoxType.Ok);
        return messageBox;
    }

    /// <summary>
    /// A duration of float.PositiveInfinity keeps the tooltip until it is destroyed.
    /// </summary>
    public static MessageBox ShowTooltip(string message, string title = null, float duration = 2f)
    {
        MessageBox tooltip = Show(message, title, MessageBoxType.Tooltip);
        if (!float.IsPositiveInfinity(duration))
            Destroy(tooltip.gameObject, duration);
        return tooltip;
    }

    private void Awake()
    {
        YesButton.onClick.AddListener(() => Close(MessageBoxButtonType.Yes));
        NoButton.onClick.AddListener(() => Close(MessageBoxButtonType.No));
        OkButton.onClick.AddListener(() => Close(MessageBoxButtonType.Ok));
    }

    private void Close(MessageBoxButtonType button)
    {
        Destroy(gameObject);
        if (OnResult != null)
            OnResult(button);
    }
}
