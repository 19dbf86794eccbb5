/*
 * Keeps the splash alive across scene loads until OnSplashEneded sets the shared flag. It then
 * eases its alpha toward zero each frame and destroys itself once alpha reaches 0.05.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
    public CanvasGroup _canvasGroup;

    private static bool fade;

    void Start()
    {
        fade = false;
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (fade)
        {
            _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, 0, Time.deltaTime * 5);

            if (_canvasGroup.alpha <= 0.05)
                Destroy(this.gameObject);
        }
    }

    public static void OnSplashEneded()
    {
        fade = true;
    }
}
