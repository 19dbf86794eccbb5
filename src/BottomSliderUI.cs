using UnityEngine;

/// <summary>
/// The main menu's bottom bar of tabs: it slides down out of sight while the arena is open and up
/// again when it closes.
/// </summary>
public class BottomSliderUI : MonoBehaviour
{
    public Animation slideAnimation;

    public void PlayAnimationDown()
    {
        slideAnimation.Play("BottomSliderDown");
    }

    public void PlayAnimationUp()
    {
        slideAnimation.Play("BottomSliderUp");
    }
}
