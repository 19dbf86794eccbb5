/*
 * Only one page is visible at a time: the static CurrentPage holds the page shown last, and
 * showing another page first hides it.
 */
using UnityEngine;

public class PageUI : MonoBehaviour
{
    [HideInInspector]
    public static PageUI CurrentPage;

    public void ShowPage()
    {
        // Calling ShowPage on the page already current hides it here and turns it back on two
        // lines later, so the net result is still shown.
        if (CurrentPage != null)
            CurrentPage.HidePage();

        CurrentPage = this;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only turns the page off; CurrentPage still points at this page, so the next ShowPage call
    /// hides it again, which does nothing more.
    /// </summary>
    public void HidePage()
    {
        gameObject.SetActive(false);
    }
}
