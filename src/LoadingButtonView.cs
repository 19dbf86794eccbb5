using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows a spinner, and takes no taps, while its request is on the way.
/// </summary>
public class LoadingButtonView : MonoBehaviour
{
    public Button button;
    public GameObject loading;

    public void ShowLoading()
    {
        loading.SetActive(true);
        button.interactable = false;
    }

    public void HideLoading(bool interactable = true)
    {
        loading.SetActive(false);
        button.interactable = interactable;
    }
}
