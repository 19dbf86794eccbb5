/*
 * Plays the first spinner light clip on start and queues the second to play after it finishes.
 */
using UnityEngine;

public class SpinnerAnimationControler : MonoBehaviour
{
    private const string AnimationName_0 = "SpinnerInLIght";
    private const string AnimationName_1 = "SpinnerInLIght_1";

    private Animation anim;
    void Start()
    {
        anim = GetComponent<Animation>();
        anim.Play(AnimationName_0);
        anim.PlayQueued(AnimationName_1);
    }
}
