using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows a spinner in place of its label while its request runs (the scene wires
/// ShowLoading to the click, before the handler); it cannot be pressed meanwhile.
/// </summary>
public class LoadingButtonView : MonoBehaviour
{
    public Button button;
    public GameObject Label;
    public GameObject Loading;

    public void ShowLoading()
    {
        button.interactable = false;
        Label.SetActive(false);
        Loading.SetActive(true);
    }

    public void HideLoading(bool interactable = true)
    {
        button.interactable = interactable;
        Label.SetActive(true);
        Loading.SetActive(false);
    }
}
