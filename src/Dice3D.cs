/*
 * Plays a configured roll sequence on this object's legacy Animation component and swaps the die's
 * material between a numbered and a plain variant. StartAnimation builds clip names from IsNumber
 * plus the StartFrom, LoopNumber and EndTo fields. It plays one start clip, queues the loop clip
 * LoopNumberOfTimes times, then queues one end clip. PlayNextClipBackward is a coroutine that
 * waits for the Animation to go idle and then plays a given clip in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dice3D : MonoBehaviour
{
    public Material NoNumberMaterial;
    public Material NumberMaterial;
    #region Constants Declearation
    private const string Start_NoNumber_1 = "Start_NoNumber_1";
    private const string Start_NoNumber_2 = "Start_NoNumber_2";
    private const string Start_NoNumber_3 = "Start_NoNumber_3";
    private const string Start_NoNumber_4 = "Start_NoNumber_4";
    private const string Start_NoNumber_5 = "Start_NoNumber_5";
    private const string Start_NoNumber_6 = "Start_NoNumber_6";
    private const string End_NoNumber_1 = "End_NoNumber_1";
    private const string End_NoNumber_2 = "End_NoNumber_2";
    private const string End_NoNumber_3 = "End_NoNumber_3";
    private const string End_NoNumber_4 = "End_NoNumber_4";
    private const string End_NoNumber_5 = "End_NoNumber_5";
    private const string End_NoNumber_6 = "End_NoNumber_6";
    private const string Loop_NoNumber_1 = "Loop_NoNumber_1";
    private const string Loop_NoNumber_2 = "Loop_NoNumber_2";
    private const string Loop_NoNumber_3 = "Loop_NoNumber_3";
    private const string Loop_NoNumber_4 = "Loop_NoNumber_4";
    private const string Loop_NoNumber_5 = "Loop_NoNumber_5";
    private const string Start_Number_1 = "Start_Number_1";
    private const string Start_Number_2 = "Start_Number_2";
    private const string Start_Number_3 = "Start_Number_3";
    private const string Start_Number_4 = "Start_Number_4";
    private const string Start_Number_5 = "Start_Number_5";
    private const string Start_Number_6 = "Start_Number_6";
    private const string End_Number_1 = "End_Number_1";
    private const string End_Number_2 = "End_Number_2";
    private const string End_Number_3 = "End_Number_3";
    private const string End_Number_4 = "End_Number_4";
    private const string End_Number_5 = "End_Number_5";
    private const string End_Number_6 = "End_Number_6";
    private const string Loop_Number_1 = "Loop_Number_1";
    private const string Loop_Number_2 = "Loop_Number_2";
    private const string Loop_Number_3 = "Loop_Number_3";
    private const string Loop_Number_4 = "Loop_Number_4";
    private const string Loop_Number_5 = "Loop_Number_5";
    #endregion
    private Animation anim;
    /// <summary>
    /// StartFrom and EndTo pick the 1 to 6 suffix of the Start_ and End_ clips; the Range attribute
    /// only limits the Inspector slider, not values set from code.
    /// </summary>
    [Range(1, 6)]
    public int StartFrom = 1;
    [Range(1, 6)]
    public int EndTo = 6;
    /// <summary>
    /// Only five loop clips per variant exist in the names above, so this range stops at 5.
    /// </summary>
    [Range(1, 5)]
    public int LoopNumber = 1;
    /// <summary>
    /// Zero or a negative value makes the loop below run no times, so the end clip is queued
    /// straight after the start clip.
    /// </summary>
    public int LoopNumberOfTimes = 1;
    public bool IsNumber;

    private void Awake()
    {
        anim = GetComponent<Animation>();
    }

    [ContextMenu("Start")]
    public void StartAnimation()
    {
        // Fetched again here so anim is set even when this is called before Awake has run.
        anim = GetComponent<Animation>();

        // Takes the first MeshRenderer found on this object or its children.
        GetComponentInChildren<MeshRenderer>().material = IsNumber ? NumberMaterial : NoNumberMaterial;

        // Play stops any running clip, so each call restarts the sequence; for example IsNumber
        // false with StartFrom 3 plays "Start_NoNumber_3".
        anim.Play($"Start_{(IsNumber ? "" : "No")}Number_{StartFrom}");

        for (int i = LoopNumberOfTimes; i > 0; i--)
        {
            // Each PlayQueued waits for what came before, so with LoopNumberOfTimes 2 and
            // LoopNumber 4 two copies of "Loop_Number_4" run back to back.
            anim.PlayQueued($"Loop_{(IsNumber ? "" : "No")}Number_{LoopNumber}");
        }

        anim.PlayQueued($"End_{(IsNumber ? "" : "No")}Number_{EndTo}");
    }

    private IEnumerator PlayNextClipBackward(Animation anim, string nextClip)
    {
        // Wait until the current animation finishes
        yield return new WaitWhile(() => anim.isPlaying);

        // Reverse the target animation and start it from its end
        anim[nextClip].speed = -1;
        // With speed -1 the clip has to start at its last frame so that it runs backward to time
        // zero.
        anim[nextClip].time = anim[nextClip].length;
        // Play the next animation in reverse order
        anim.Play(nextClip);
    }
}
