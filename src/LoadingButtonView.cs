using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that shows a spinner in place of its label from the press until its caller hides it
/// again; it cannot be pressed meanwhile.
/// </summary>
public class LoadingButtonView : MonoBehaviour
{
    public Button button;
    public GameObject Label;
    public GameObject Loading;

    void Awake()
    {
        button.onClick.AddListener(ShowLoading);
        Loading.SetActive(false);
    }

    public void ShowLoading()
    {
        button.interactable = false;
        Label.SetActive(false);
        Loading.SetActive(true);
    }

    public void HideLoading()
    {
        button.interactable = true;
        Label.SetActive(true);
        Loading.SetActive(false);
    }
}
