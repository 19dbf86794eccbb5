using UnityEngine;

/// <summary>
/// The spinner shown over an image while it downloads.
/// </summary>
public class ImageLoadingController : MonoBehaviour
{
    public void ShowLoading()
    {
        gameObject.SetActive(true);
    }

    public void HideLoading()
    {
        gameObject.SetActive(false);
    }
}
